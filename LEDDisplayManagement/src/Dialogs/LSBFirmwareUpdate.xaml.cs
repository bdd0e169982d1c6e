/*
 * Updates firmware on LSB units, bound to its own LSBFirmwareUpdateVM, which loads the rows when
 * the window loads and does the browsing and updating. Ticking a row's checkbox copies its
 * selection onto each enabled row whose IP or redundant IP equals the clicked row's IP, then
 * refreshes the view model's UI state. Alt+F4 and closing are refused while an update is in
 * progress; otherwise closing shuts the view model down and drops it.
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
    /// Interaction logic for LSBFirmwareUpdate.xaml
    /// </summary>
    public partial class LSBFirmwareUpdate : BasePopupWindow
    {
        LSBFirmwareUpdateVM lsbFirmwareUpdateVM = new LSBFirmwareUpdateVM();
        public LSBFirmwareUpdate()
        {
            InitializeComponent();
            this.DataContext = lsbFirmwareUpdateVM;
            this.Loaded += LSBFirmwareUpdate_Loaded;
        }

        private void LSBFirmwareUpdate_Loaded(object sender, RoutedEventArgs e)
        {
            lsbFirmwareUpdateVM.LoadFirmwareData();
        }

        private void cb_CheckedUnchecked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if(cb != null)
            {
                // The row is the checkbox's DataContext, that is the bound row object.
                LSBFirmwareUpdateRowData lsbFWData = cb.DataContext as LSBFirmwareUpdateRowData;
                if(lsbFWData != null)
                {
                    // The loop also matches the clicked row itself and does not stop at the first
                    // hit, so every enabled row sharing that address, including a redundant
                    // partner, ends up with the same selection.
                    foreach (LSBFirmwareUpdateRowData tableRow in lsbFirmwareUpdateVM.FirmwareUpdateCollection)
                    {
                        if (tableRow.IPAddress == lsbFWData.IPAddress || tableRow.RedunIPAddress == lsbFWData.IPAddress)
                        {
                            if (tableRow.IsSelectEnabled)
                            {
                                tableRow.IsSelected = lsbFWData.IsSelected;
                            }
                        }
                    }
                }
            }

            lsbFirmwareUpdateVM.UpdateUI();
        }
        private void button_Browse_Click(object sender, RoutedEventArgs e)
        {
            lsbFirmwareUpdateVM.BrowseFirmwareFile();
        }

        private void button_Update_Click(object sender, RoutedEventArgs e)
        {
            lsbFirmwareUpdateVM.UpdateFirmware();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Alt+F4 arrives as a system key, so SystemKey is checked rather than Key.
            if (Keyboard.Modifiers == ModifierKeys.Alt && e.SystemKey == Key.F4)
            {
                if (lsbFirmwareUpdateVM.IsUpdateInProgress())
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
            if (lsbFirmwareUpdateVM.IsUpdateInProgress())
            {
                e.Cancel = true;
                return;
            }

            // Reached only when no update is running; the view model is closed and uninitialized
            // before the reference is dropped.
            lsbFirmwareUpdateVM.Close();
            lsbFirmwareUpdateVM.UnIntialize();
            lsbFirmwareUpdateVM = null;
        }
    }
}
