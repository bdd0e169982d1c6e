/*
 * Edits one entry of the shared new-connection list through a NewConnectionVM taken from the
 * DataContext, keeping the view model and sibling controls in step. Handlers delete the entry
 * after confirmation, force Existing for IPv6 addresses or the all-in-one cabinet model, and keep
 * the two hybrid path-type combo boxes opposite while setting port pairing and Automatic flags. A
 * user-made IG resolution change walks every connection in the list, asks for confirmation when a
 * value moves to or from 2, and starts one BackgroundWorker per connection to push it through the
 * CLI wrapper. A shared counter tracks the running workers so the progress dialog closes after the
 * last one finishes, and checking IG IP reads each resolution back from the device.
 */
using LEDDisplayManagement.Controls;
using LEDDisplayManagement.Dialogs;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.MessageBox;
using LEDDisplayManagement.ViewModel;
using LEDWorkflowCLIWrapper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LEDDisplayManagement.UserControls
{
    /// <summary>
    /// Interaction logic for NewConnectionTemplate.xaml
    /// </summary>
    public partial class NewConnectionTemplate : UserControl
    {
        /// <summary>
        /// Set by the key, mouse-down and wheel previews on cbIGResolution and cleared on mouse
        /// leave or once handled, so SelectionChanged pushes only user-made changes and not
        /// SelectedIndex assignments such as the one in cbIGIP_Checked.
        /// </summary>
        private bool controlValueChangedByUser = false;

        /// <summary>
        /// Count of background workers still running; raised once per started worker and lowered in
        /// bgworker_WorkCompleted, which closes the dialog when it reaches zero.
        /// </summary>
        private int progressBarCount = 0;
        private ProgressBarConnection progressBarConnection;
        /// <summary>
        /// Non-null while a resolution push is running; cbIGResolution_SelectionChanged starts no
        /// new workers while it is set.
        /// </summary>
        private Dialogs.ProgressBar progressBar;

        public NewConnectionTemplate()
        {
            InitializeComponent();
            this.Loaded += NewConnectionTemplate_Loaded;
        }

        private void NewConnectionTemplate_Loaded(object sender, RoutedEventArgs e)
        {
            cbModelType.Focus();
            Keyboard.Focus(cbModelType); // Set Keyboard focus.
        }

        /// <summary>
        /// Confirms with the entry's IP address formatted into a localized message, removes the
        /// view model from the shared list, then clears the margin of whichever item container is
        /// now first.
        /// </summary>
        private void Button_Delete_Click(object sender, RoutedEventArgs e)
        {
            var newConnectionVM = this.DataContext as NewConnectionVM;
            if (LEDMessageBox.Show(string.Format(CultureInfo.InvariantCulture, LanguageHelper.GetString(1042), newConnectionVM.IPAddress), LEDMessageBoxType.YesNo) == LEDMessageBoxResult.Yes)
            {
                // Looked up before Remove, while this control still sits inside the list's visual
                // tree.
                var listView = grid.FindAncestor<ListView>();
                ApplicationVM.Instance.NewConnectionList.Remove(newConnectionVM);

                if (listView != null)
                {
                    if (ApplicationVM.Instance.NewConnectionList.Count > 0)
                    {
                        // ContainerFromIndex can return null when no container has been generated
                        // for that index, hence the check below.
                        var item = (ListViewItem)listView.ItemContainerGenerator.ContainerFromIndex(0);
                        if (item != null)
                        {
                            item.Margin = new Thickness(0, 0, 0, 0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For an IPv6 address, checking Existing locks it on by disabling the checkbox so it
        /// cannot be unchecked again.
        /// </summary>
        private void cb_Existing_Checked(object sender, RoutedEventArgs e)
        {
            NewConnectionVM vm = this.DataContext as NewConnectionVM;

            if (vm.IPAddressHelper.IsIPv6)
            {
                vm.Existing = true;
                cbExisting.IsEnabled = false;
            }
        }

        /// <summary>
        /// The all-in-one cabinet-IP model forces Existing and hides the cabinet-count option;
        /// every other model shows it, and UpdateData runs in both cases.
        /// </summary>
        private void cbModelType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            NewConnectionVM vm = this.DataContext as NewConnectionVM;
            if (vm != null)
            {
                if (vm.ModelType == ModelType.WithCabinetIPAllInOne)
                {
                    vm.Existing = true;
                    cbShowNumberOfCabinets.Visibility = Visibility.Collapsed;
                }
                else
                {
                    cbShowNumberOfCabinets.Visibility = Visibility.Visible;
                }
                vm.UpdateData();
            }
        }

        /// <summary>
        /// Only in hybrid mode are CG2 and CG3 kept opposite. Setting cbPathTypeCG3.SelectedIndex
        /// raises its own handler, so for CG2 = 0 the CG3 handler runs first with index 1 and
        /// applies {2,3,0,1} and Automatic[10..14] = false. This handler then reapplies the same
        /// pairing and sets Automatic[5..9]. CG2 is already 0 by then, so no further event fires.
        /// </summary>
        private void cbPathTypeCG2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            NewConnectionVM vm = this.DataContext as NewConnectionVM;
            if (cb != null && vm != null && vm.PathType == PathTypeConst.HYBRID)
            {
                if (cb.SelectedIndex == 0)
                {
                    cbPathTypeCG3.SelectedIndex = 1;
                    // Each entry holds the partner port of its index: {2,3,0,1} pairs 0 with 2 and
                    // 1 with 3, while the else branch's {1,0,3,2} pairs 0 with 1 and 2 with 3.
                    vm.RedunPairPortIndex[0] = 2;
                    vm.RedunPairPortIndex[1] = 3;
                    vm.RedunPairPortIndex[2] = 0;
                    vm.RedunPairPortIndex[3] = 1;

                    // True unless the connection is existing and IPv4; for example, Existing =
                    // true on an IPv4 address gives false for slots 5 through 9.
                    vm.Automatic[5] = !vm.Existing || vm.IPAddressHelper.IsIPv6;
                    vm.Automatic[6] = !vm.Existing || vm.IPAddressHelper.IsIPv6;
                    vm.Automatic[7] = !vm.Existing || vm.IPAddressHelper.IsIPv6;
                    vm.Automatic[8] = !vm.Existing || vm.IPAddressHelper.IsIPv6;
                    vm.Automatic[9] = !vm.Existing || vm.IPAddressHelper.IsIPv6;
                }
                else
                {
                    cbPathTypeCG3.SelectedIndex = 0;
                    vm.RedunPairPortIndex[0] = 1;
                    vm.RedunPairPortIndex[1] = 0;
                    vm.RedunPairPortIndex[2] = 3;
                    vm.RedunPairPortIndex[3] = 2;

                    // The other CG2 choice clears slots 5 through 9 whatever Existing and the
                    // address family are.
                    vm.Automatic[5] = false;
                    vm.Automatic[6] = false;
                    vm.Automatic[7] = false;
                    vm.Automatic[8] = false;
                    vm.Automatic[9] = false;
                }
                vm.UpdateUI();
            }
        }

        /// <summary>
        /// Mirror of the CG2 handler, covering Automatic slots 10 through 14; choosing index 0 here
        /// sets CG2 to 1 and applies the {1,0,3,2} pairing.
        /// </summary>
        private void cbPathTypeCG3_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            NewConnectionVM vm = this.DataContext as NewConnectionVM;
            if (cb != null && vm != null && vm.PathType == PathTypeConst.HYBRID)
            {
                if (cb.SelectedIndex == 0)
                {
                    cbPathTypeCG2.SelectedIndex = 1;
                    vm.RedunPairPortIndex[0] = 1;
                    vm.RedunPairPortIndex[1] = 0;
                    vm.RedunPairPortIndex[2] = 3;
                    vm.RedunPairPortIndex[3] = 2;

                    vm.Automatic[10] = !vm.Existing || vm.IPAddressHelper.IsIPv6;
                    vm.Automatic[11] = !vm.Existing || vm.IPAddressHelper.IsIPv6;
                    vm.Automatic[12] = !vm.Existing || vm.IPAddressHelper.IsIPv6;
                    vm.Automatic[13] = !vm.Existing || vm.IPAddressHelper.IsIPv6;
                    vm.Automatic[14] = !vm.Existing || vm.IPAddressHelper.IsIPv6;
                }
                else
                {
                    cbPathTypeCG2.SelectedIndex = 0;
                    vm.RedunPairPortIndex[0] = 2;
                    vm.RedunPairPortIndex[1] = 3;
                    vm.RedunPairPortIndex[2] = 0;
                    vm.RedunPairPortIndex[3] = 1;

                    vm.Automatic[10] = false;
                    vm.Automatic[11] = false;
                    vm.Automatic[12] = false;
                    vm.Automatic[13] = false;
                    vm.Automatic[14] = false;
                }
                vm.UpdateUI();
            }
        }


        private void cbIGResolution_MouseLeave(object sender, MouseEventArgs e)
        {
            controlValueChangedByUser = false;
        }

        private void cbIGResolution_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            controlValueChangedByUser = true;
        }

        private void cbIGResolution_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            controlValueChangedByUser = true;
        }

        private void cbIGResolution_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            controlValueChangedByUser = true;
        }

        /// <summary>
        /// Runs only for user-made changes while InformationVM.ExecuteCommand is set, and only when
        /// no earlier push is still in progress.
        /// </summary>
        private void cbIGResolution_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (controlValueChangedByUser && InformationVM.ExecuteCommand)
            {
                // Cleared first so that resolution changes made while the loop runs are not
                // treated as user changes.
                controlValueChangedByUser = false;

                if (progressBar == null)
                {
                    // Created before any worker starts, so bgworker_WorkCompleted finds it to
                    // close.
                    progressBar = new Dialogs.ProgressBar("Set IG Resolution from SBox", true, null, true);
                    progressBarCount = 0;

                    if (progressBar != null)
                    {
                        var enumerator = ApplicationVM.Instance.NewConnectionList.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            var connection = enumerator.Current;
                            // Reset for every connection; only a confirmed change to or from 2
                            // sets it, which later makes the worker wait.
                            connection.IGResolutionHFRChanges = false;

                            using (var bgworker = new BackgroundWorker())
                            {
                                // Moving to resolution 2 needs confirmation (message 1985). Cancel
                                // restores the backup and skips this connection without starting a
                                // worker.
                                if (connection.UseIGIP && connection.IGResolution == 2)
                                {
                                    LEDMessageBoxResult result = LEDMessageBox.Show(string.Format(CultureInfo.InvariantCulture, LanguageHelper.GetString(1985), connection.IPAddress), LEDMessageBoxType.ApplyCancel);
                                    if (result == LEDMessageBoxResult.Cancel)
                                    {
                                        connection.IGResolution = connection.IGResolutionBackup;
                                        continue;
                                    }
                                    else
                                    {
                                        connection.IGResolutionHFRChanges = true;
                                    }

                                    bgworker.DoWork += bgworker_SetIGResolutionFromSBox_DoWork;
                                    bgworker.RunWorkerCompleted += bgworker_WorkCompleted;
                                    bgworker.RunWorkerAsync(connection);
                                    progressBarCount++;
                                }
                                else if (connection.UseIGIP && connection.IGResolutionBackup == 2 && connection.IGResolution != 2)
                                {
                                    LEDMessageBoxResult result = LEDMessageBox.Show(string.Format(CultureInfo.InvariantCulture, LanguageHelper.GetString(1986), connection.IPAddress), LEDMessageBoxType.ApplyCancel);
                                    if (result == LEDMessageBoxResult.Cancel)
                                    {
                                        connection.IGResolution = connection.IGResolutionBackup;
                                        continue;
                                    }
                                    else
                                    {
                                        connection.IGResolutionHFRChanges = true;
                                    }

                                    bgworker.DoWork += bgworker_SetIGResolutionFromSBox_DoWork;
                                    bgworker.RunWorkerCompleted += bgworker_WorkCompleted;
                                    bgworker.RunWorkerAsync(connection);
                                    progressBarCount++;
                                }
                                else
                                {
                                    // Every other connection, including those not using IG IP,
                                    // records its current value as the backup before the push and
                                    // gets no post-push wait.
                                    connection.IGResolutionBackup = connection.IGResolution;
                                    connection.IGResolutionHFRChanges = false;
                                    bgworker.DoWork += bgworker_SetIGResolutionFromSBox_DoWork;
                                    bgworker.RunWorkerCompleted += bgworker_WorkCompleted;
                                    bgworker.RunWorkerAsync(connection);
                                    progressBarCount++;
                                }
                            }
                        }

                        // When every connection was cancelled no worker runs, so the dialog is
                        // never shown and the field is cleared to let the next change start a
                        // push.
                        if (progressBarCount > 0 && progressBar != null)
                        {
                            progressBar.ShowProgress();
                        }
                        else
                        {
                            progressBar = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs on a worker thread, and the loop body runs once. A false return or an exception
        /// restores the resolution from its backup and clears the changes flag. Success commits the
        /// new value as the backup.
        /// </summary>
        private void bgworker_SetIGResolutionFromSBox_DoWork(object sender, DoWorkEventArgs e)
        {
            var LEDWorkflowCLIWrapperInstance = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            var connection = e.Argument as NewConnectionVM;
            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, connection.IPAddress, string.Format(CultureInfo.InvariantCulture, "Set IG Resolution status from SBox start [{0}].", connection.ModelType), true, false);

            for (int i = 0; i < 1; i++)
            {
                try
                {
                    if (LEDWorkflowCLIWrapperInstance.SetIGResolutionFromSBox(connection.Name, connection.IPAddress, connection.IGResolution, connection.PINHelper.PIN) == false)
                    {
                        connection.IGResolution = connection.IGResolutionBackup;
                        connection.IGResolutionHFRChanges = false;
                    }
                    else
                    {
                        connection.IGResolutionBackup = connection.IGResolution;
                    }

                    if (connection.IGResolutionHFRChanges == true)
                    {
                        // Holds this worker, and so the progress dialog, for 15 seconds after a
                        // confirmed change to or from resolution 2.
                        Thread.Sleep(15 * 1000);
                    }
                }
                catch (Exception exc)
                {
                    Logger.Log(exc);
                    connection.IGResolution = connection.IGResolutionBackup;
                    connection.IGResolutionHFRChanges = false;
                }
            }
            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, connection.IPAddress, string.Format(CultureInfo.InvariantCulture, "Set IG Resolution status from SBox end."), true, false);

            // The completion handler does not read this result.
            e.Result = false;
        }

        /// <summary>
        /// Runs once per finished worker; the last one restores the cursor, closes the dialog and
        /// clears the field so later changes can start a new push.
        /// </summary>
        private void bgworker_WorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            progressBarCount--;
            if (progressBarCount <= 0)
            {
                CommonHelper.SetDefaultCursor();

                if (progressBar != null)
                {
                    progressBar.CloseProgress();
                    progressBar = null;
                }
            }
        }

        /// <summary>
        /// Runs synchronously on the UI thread. Every connection using IG IP first has its
        /// resolution reset to 0, which is kept if the PIN check fails or the read returns a
        /// negative value.
        /// </summary>
        private void cbIGIP_Checked(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as NewConnectionVM;

            var enumerator = ApplicationVM.Instance.NewConnectionList.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var connection = enumerator.Current;
                using (var bgworker = new BackgroundWorker())
                {
                    if (connection.UseIGIP)
                    {
                        connection.IGResolution = 0;
                        LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper LEDWorkflowCLIWrapperInstance = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
                        if (object.ReferenceEquals(connection, vm))
                        {
                            // Only the connection shown by this control takes its PIN from the
                            // password box; the others use their stored PIN.
                            connection.PINHelper.PIN = this.sUsePIN.tbPIN.Password;
                        }
                        var pinStatus = LEDWorkflowCLIWrapperInstance.CheckPINValidToConnectFromSBox(connection.IPAddress, connection.PINHelper.PIN);
                        if (pinStatus > 0)
                        {
                            // Called only after a positive PIN status; a non-negative result
                            // becomes both the backup and the current value.
                            int resolution = LEDWorkflowCLIWrapperInstance.GetIGResolutionFromSBox(connection.IPAddress, connection.PINHelper.PIN);
                            if (resolution >= 0)
                            {
                                connection.IGResolutionBackup = resolution;
                                connection.IGResolution = resolution;
                                if (object.ReferenceEquals(connection, vm))
                                {
                                    // The combo box index equals the resolution value. This
                                    // assignment does not trigger a push unless the user-change
                                    // flag is still set.
                                    this.cbIGResolution.SelectedIndex = resolution;
                                }
                            }
                        }
                    }
                }
            }
        }

    }
}
