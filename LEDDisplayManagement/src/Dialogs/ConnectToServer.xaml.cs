/*
 * Edits the server connection settings held in the shared ConnectToServerVM. The view model is
 * cleared and bound on construction, filled when the Loaded event fires, and written back only
 * when OK is clicked.
 */
using System.Windows;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Interaction logic for ConnectToServer.xaml
    /// </summary>
    public partial class ConnectToServer : BasePopupWindow
    {
        public ConnectToServer()
        {
            InitializeComponent();
            ApplicationVM.Instance.ConnectToServerVM.Clear();
            DataContext = ApplicationVM.Instance.ConnectToServerVM;
            Loaded += connectToServer_Loaded;
        }

        void connectToServer_Loaded(object sender, RoutedEventArgs e)
        {
            //Store the initial values in the data members in the UserControl.
            ApplicationVM.Instance.ConnectToServerVM.LoadData();
        }

        private void button_OK_Click(object sender, RoutedEventArgs e)
        {
            // Closing the dialog any other way leaves the edited data unapplied.
            ApplicationVM.Instance.ConnectToServerVM.ApplyData();
            Close();
        }
    }
}
