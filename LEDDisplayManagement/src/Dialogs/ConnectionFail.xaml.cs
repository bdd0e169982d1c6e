/*
 * Sizes a connection failure dialog, bound to the shared ConnectionFailVM, to fit its list.
 */
using System;
using System.Windows;
using LEDDisplayManagement.Helpers;
using System.Windows.Controls;
using LEDDisplayManagement.ViewModel;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Interaction logic for ConnectionFail
    /// </summary>
    public partial class ConnectionFail : BasePopupWindow
    {
        public ConnectionFail()
        {
            InitializeComponent();
            DataContext = ApplicationVM.Instance.ConnectionFailVM;
            Loaded += ConnectionFail_Loaded;
        }

        void ConnectionFail_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on Loaded because the list's ActualHeight is measured by then; the height is
            // rounded up, and the margins plus fixed 57 and 68 are added.
            this.Height = Math.Ceiling(listView.ActualHeight) + listView.Margin.Top + listView.Margin.Bottom + 57 + 68;
        }
    }
}
