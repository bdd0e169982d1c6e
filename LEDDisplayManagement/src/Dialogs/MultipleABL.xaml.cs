/*
 * Code-behind for a dialog bound to the shared MultipleABLVM. It gives the view model this
 * window's Close method and sets IsDialogOpen to true while the window is loaded, until it closes.
 * It also asks the view model to refresh whenever a checkbox changes.
 */
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;
using System.Windows;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Interaction logic for MultipleABL.xaml
    /// </summary>
    public partial class MultipleABL : BasePopupWindow
    {
        public MultipleABL()
        {
            InitializeComponent();
            DataContext = ApplicationVM.Instance.MultipleABLVM;
            Loaded += MultipleABL_Loaded;
            Closing += MultipleABL_Closing;
            // The view model can close the window through this delegate.
            ApplicationVM.Instance.MultipleABLVM.CloseDialog = Close;
        }

        private void MultipleABL_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Whichever way the window closes, it runs this, so the flag is cleared.
            ApplicationVM.Instance.MultipleABLVM.IsDialogOpen = false;
        }

        private void MultipleABL_Loaded(object sender, RoutedEventArgs e)
        {
            ApplicationVM.Instance.MultipleABLVM.Initialize();
            // The flag is set only after Initialize finishes.
            ApplicationVM.Instance.MultipleABLVM.IsDialogOpen = true;
        }

        private void cb_CheckedUnchecked(object sender, RoutedEventArgs e)
        {
            ApplicationVM.Instance.MultipleABLVM.UpdateUI();
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
