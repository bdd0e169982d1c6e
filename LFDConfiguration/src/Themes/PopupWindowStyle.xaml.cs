using System.Windows;

namespace LEDDisplayManagement.Themes
{
    /// <summary>
    /// Interaction logic for PopupWindowStyle.xaml
    /// </summary>
    public partial class PopupWindowStyle : ResourceDictionary
    {
        /// <summary>
        /// No code of its own; it exists so the XAML dictionary has a code-behind class.
        /// </summary>
        public PopupWindowStyle()
        {
        }
    }
}
