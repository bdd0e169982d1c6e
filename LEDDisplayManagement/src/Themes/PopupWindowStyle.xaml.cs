using System;
using System.Windows;

namespace LEDDisplayManagement.Themes
{
    /// <summary>
    /// Code of PopupWindowStyle.xaml, the dictionary holding CustomPopupWindowStyle.
    /// </summary>
    public partial class PopupWindowStyle : ResourceDictionary
    {
        /// <summary>
        /// Closes the popup after any handler the popup itself hooked on this button has run,
        /// unless one of them has closed it already.
        /// </summary>
        private void btnTitleClose_Click(object sender, RoutedEventArgs e)
        {
            Window window = Window.GetWindow((DependencyObject)sender);
            window.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (window.IsVisible)
                {
                    window.Close();
                }
            }));
        }
    }
}
