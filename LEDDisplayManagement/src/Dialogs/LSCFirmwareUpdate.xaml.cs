/*
 * Updates firmware on LSC units through its own LSCFirmwareUpdateVM, which loads the rows when the
 * window loads and does the browsing and updating. A checkbox change copies the clicked row's
 * selection onto at most one other enabled row whose IP or redundant IP equals the clicked row's
 * IP, then refreshes the view model's UI. While an update runs, Alt+F4 and window closing are
 * refused; otherwise closing uninitializes the view model and clears the field.
 */
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Interaction logic for LSCFirmwareUpdate.xaml
    /// </summary>
    public partial class LSCFirmwareUpdate : BasePopupWindow
    {
        LSCFirmwareUpdateVM lscFirmwareUpdateVM = new LSCFirmwareUpdateVM();
        public LSCFirmwareUpdate()
        {
            InitializeComponent();
            this.DataContext = lscFirmwareUpdateVM;
            this.Loaded += LSBFirmwareUpdate_Loaded;
        }

        private void LSBFirmwareUpdate_Loaded(object sender, RoutedEventArgs e)
        {
            lscFirmwareUpdateVM.LoadFirmwareData();
        }

        private void cb_CheckedUnchecked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb != null)
            {
                LSCFirmwareUpdateRowData lscFWData = cb.DataContext as LSCFirmwareUpdateRowData;
                // The view model check covers events that still arrive after OnClosing has set the
                // field to null.
                if (lscFWData != null && lscFirmwareUpdateVM != null)
                {
                    foreach (LSCFirmwareUpdateRowData tableRow in lscFirmwareUpdateVM.FirmwareUpdateCollection)
                    {
                        // The clicked row is skipped by reference, and the loop stops after the
                        // first enabled match. Example: row A has IP x and row B has redundant IP
                        // x; ticking A sets B.IsSelected and ends the loop, so a third matching
                        // row would be left unchanged.
                        if (!ReferenceEquals(tableRow, lscFWData) && (tableRow.IPAddress == lscFWData.IPAddress || tableRow.RedunIPAddress == lscFWData.IPAddress))
                        {
                            if (tableRow.IsSelectEnabled)
                            {
                                tableRow.IsSelected = lscFWData.IsSelected;
                                break;
                            }
                        }
                    }
                }
            }

            // Same null guard as above, since UI refresh can be requested after the view model has
            // been released.
            if (lscFirmwareUpdateVM != null)
            {
                lscFirmwareUpdateVM.UpdateUI();   
            }
        }
        private void button_Browse_Click(object sender, RoutedEventArgs e)
        {
            lscFirmwareUpdateVM.BrowseFirmwareFile(true);
        }

        private void button_Update_Click(object sender, RoutedEventArgs e)
        {
            lscFirmwareUpdateVM.UpdateFirmware();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Alt+F4 arrives as a system key, so SystemKey is checked rather than Key.
            if (Keyboard.Modifiers == ModifierKeys.Alt && e.SystemKey == Key.F4)
            {
                if (lscFirmwareUpdateVM.IsUpdateInProgress())
                {
                    e.Handled = true;
                }
                else
                {
                    e.Handled = false;
                }
            }
            base.OnPreviewKeyDown(e);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (lscFirmwareUpdateVM.IsUpdateInProgress())
            {
                e.Cancel = true;
                return;
            }

            // Reached only when no update is running; clearing the field afterwards is what the
            // null checks in cb_CheckedUnchecked guard against.
            lscFirmwareUpdateVM.UnIntialize();
            lscFirmwareUpdateVM = null;
        }
    }
}
