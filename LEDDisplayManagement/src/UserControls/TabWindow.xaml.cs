/*
 * Code-behind for a tab window user control that only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace LEDDisplayManagement.UserControls
{
    /// <summary>
    /// Interaction logic for TabWindow.xaml
    /// </summary>
    public partial class TabWindow : UserControl
    {
        public TabWindow()
        {
            this.InitializeComponent();
        }
    }
}
