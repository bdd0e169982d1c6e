/*
 * Code-behind for a selection dialog bound to the shared MultiLinkHDRVM, which is cleared when the
 * window is built and filled again once it has loaded. The checkbox handlers number the selected
 * rows in the order they were checked, from 1 upward. Unchecking a row closes the gap, and the
 * Checked handler turns down any selection past four. The buttons pass Deselect All and OK
 * straight to the view model.
 */
using LEDDisplayManagement.MessageBox;
using LEDDisplayManagement.ViewModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Interaction logic for MultiLinkHDR.xaml
    /// </summary>
    public partial class MultiLinkHDR : LEDDisplayManagement.Helpers.BasePopupWindow
    {
        public MultiLinkHDR()
        {
            InitializeComponent();
            Loaded += MultiLinkHDRLoaded;
            this.DataContext = ApplicationVM.Instance.MultiLinkHDRVM;
            // Clearing happens here and LoadData runs on Loaded, so each opening of the dialog
            // starts empty and then refills.
            ApplicationVM.Instance.MultiLinkHDRVM.ClearData();
        }

        void MultiLinkHDRLoaded(object sender, RoutedEventArgs e)
        {
            ApplicationVM.Instance.MultiLinkHDRVM.LoadData();
        }

        private void ItemChkBx_Checked(object sender, RoutedEventArgs e)
        {

            CheckBox chkBx = sender as CheckBox;
            // Check for Maximum number of boxes that can be selected
            if (ApplicationVM.Instance.MultiLinkHDRVM.MultiLinkHDRCollection.Count(x => x.IsSelected == true) > 4)
            {
                (chkBx.DataContext as MultiLinkHDRRowData).ID = ApplicationVM.Instance.MultiLinkHDRVM.MultiLinkHDRCollection.Count(x => x.IsSelected == true);
                (chkBx.DataContext as MultiLinkHDRRowData).IsSelected = false;
                LEDMessageBox.Show("The maximum number of S-Boxes has been selected.");
                return;
            }
            // The count includes this row, so it gets its 1-based position: the third row checked
            // gets ID 3.
            int numOfChk = ApplicationVM.Instance.MultiLinkHDRVM.MultiLinkHDRCollection.Count(x => x.IsSelected == true);
            (chkBx.DataContext as MultiLinkHDRRowData).ID = numOfChk;
        }

        private void ItemChkBx_Unchecked(object sender, RoutedEventArgs e)
        {
            
            CheckBox chkBx = sender as CheckBox;
            int uncheckedID = (chkBx.DataContext as MultiLinkHDRRowData).ID;
            // Later rows move down by one to keep the IDs contiguous. For example, with IDs 1,2,3,
            // unchecking ID 2 turns 3 into 2.
            ApplicationVM.Instance.MultiLinkHDRVM.MultiLinkHDRCollection.Where(x => x.IsSelected == true && x.ID > uncheckedID).ToList().ForEach(x =>
            {
                x.ID--;
            });
        }

        private void button_DeselectAll_Click(object sender, RoutedEventArgs e)
        {
            ApplicationVM.Instance.MultiLinkHDRVM.DeselectAll();
        }

        private void button_Ok_Click(object sender, RoutedEventArgs e)
        {
            // This only applies the data; this handler does not close the window.
            ApplicationVM.Instance.MultiLinkHDRVM.ApplyData();
        }
    }
}
