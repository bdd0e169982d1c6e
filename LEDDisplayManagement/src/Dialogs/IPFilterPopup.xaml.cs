/*
 * A dialog for choosing which IP addresses the monitor window shows, bound directly to the shared
 * MonitorWindowVM. Loaded takes a copy of every address and its selection state; each checkbox
 * click then writes straight into the live collection. OK sets IsOKPressed before closing, and
 * Closed reads that flag: without it, the live collection is rebuilt from the copy, which undoes
 * every click.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Interaction logic for IPFilterPopup.xaml
    /// </summary>
    public partial class IPFilterPopup : BasePopupWindow
    {
         /// <summary>
         /// Snapshot filled on Loaded and replayed on Closed when OK was not pressed.
         /// </summary>
         private ObservableCollection<IPFilter> tempIPListCollection = new ObservableCollection<IPFilter>();

        public IPFilterPopup()
        {
            InitializeComponent();

            this.DataContext = ApplicationVM.Instance.MonitorWindowVM;
        }

        private void cb_CheckedUnchecked(object sender, RoutedEventArgs e)
        {
            var cb = sender as CheckBox;
            if (cb != null)
            {
                // Pushes the checkbox state into its bound item immediately, so UpdateUI below
                // already sees the new selection.
                var bindingExpression = cb.GetBindingExpression(CheckBox.IsCheckedProperty);
                if (bindingExpression != null)
                {
                    bindingExpression.UpdateSource();
                }
            }
            ApplicationVM.Instance.MonitorWindowVM.UpdateUI();
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            // Must be set before Close, because IPFilterDlg_Closed reads it to decide whether to
            // roll back.
            ApplicationVM.Instance.MonitorWindowVM.IsOKPressed = true;
            ApplicationVM.Instance.MonitorWindowVM.UpdateIPFilter();
            //If user selects to display only few SmartBoxes - then IsIPFilterChecked = true else false
            ApplicationVM.Instance.MonitorWindowVM.IsIPFilterChecked = !ApplicationVM.Instance.MonitorWindowVM.AllIPSelected;
            Close();
        }


        private void IPFilterDlg_Closed(object sender, System.EventArgs e)
        {
            if (!ApplicationVM.Instance.MonitorWindowVM.IsOKPressed)
            {
                // Rollback: empties the live collection and re-adds each snapshot entry with its
                // saved selection.
                ApplicationVM.Instance.MonitorWindowVM.IPAddressCollection.Clear();
                foreach (var item in tempIPListCollection)
                {
                    ApplicationVM.Instance.MonitorWindowVM.UpdateIPAddressCollection(item.IPAddress, true, item.IsSelected);
                }

            }
            // there is no else case as already IPAddressCollection gets updated when any CB gets pressed.
        }

        private void IPFilterDlg_Loaded(object sender, RoutedEventArgs e)
        {
            ApplicationVM.Instance.MonitorWindowVM.IsOKPressed = false;
            ApplicationVM.Instance.MonitorWindowVM.IsOKEnabled = false;
            // Cleared first so a repeated Loaded replaces the snapshot instead of appending to it.
            tempIPListCollection.Clear();
            foreach (var item in ApplicationVM.Instance.MonitorWindowVM.IPAddressCollection)
            {
                // New IPFilter objects, so later checkbox edits to the live items leave the
                // snapshot unchanged.
                tempIPListCollection.Add(new IPFilter(item.IPAddress, item.IsSelected));
            }
        }
    }
}
