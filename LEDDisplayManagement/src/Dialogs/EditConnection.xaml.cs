/*
 * Edits one controller and its cabinet groups in place on the DeviceInfo passed in, which is bound
 * as DataContext. The constructor pads the group list with default groups, snapshots the editable
 * values into DataBackUp objects and fills per-zone cabinet counts, and Loaded then widens or
 * narrows columns for the model. Apply_Click checks the addresses, sets isApplyClicked, closes the
 * window and hands names, old addresses and backups to ApplicationVM. EditConnection_Closing runs
 * on every close: when Apply was clicked it writes connection records through the workflow wrapper,
 * and otherwise it restores the snapshots and drops the default groups. Path type and IG resolution
 * handlers change pairing data and row enablement while the dialog is open.
 */
using LEDDisplayManagement.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using System.Text;
using LEDDisplayManagement.Helpers;
using LEDWorkflowCLIWrapper;
using System.Windows.Input;
using System.Windows.Controls;
using LEDDisplayManagement.Controls;
using LEDDisplayManagement.MessageBox;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Interaction logic for EditConnection.xaml
    /// </summary>
    public partial class EditConnection : BasePopupWindow
    {
        /// <summary>
        /// Set only by the key, mouse-down and wheel previews on cbIGResolution and cleared on
        /// mouse leave. cbIGResolution_SelectionChanged therefore acts on choices the user makes
        /// and ignores changes that come from the binding or from code.
        /// </summary>
        private bool controlValueChangedByUser = false;
        /// <summary>
        /// The controller being edited. The dialog writes into this object directly through
        /// bindings, so undoing a cancelled edit depends on the backups below.
        /// </summary>
        private DeviceInfo deviceInfoSBox = null;
        /// <summary>
        /// Read by EditConnection_Closing to tell Apply apart from any other close. Apply_Click
        /// sets it before calling Close.
        /// </summary>
        private bool isApplyClicked = false;
        /// <summary>
        /// Characters removed from pasted names. It also holds carriage return and line feed, which
        /// the typed-input filter does not check.
        /// </summary>
        private List<char> lstNameFilter = new List<char> { '\r', '\n', '\\', '/', ':', '*', '?', '"', '<', '>', '|' };
        /// <summary>
        /// Snapshot of the controller's name, cabinet count, IP address and IG order, taken in the
        /// constructor.
        /// </summary>
        private readonly DataBackUp sBoxDataBackUp = new DataBackUp();
        /// <summary>
        /// One snapshot per cabinet group, filled only for Tizen controllers. It is built in the
        /// same order as SubDevices, so index i of both lists refers to the same group.
        /// </summary>
        private readonly List<DataBackUp> cabinetGroupdataBackUp = new List<DataBackUp>();
        public EditConnection(DeviceInfo deviceInfoSBoxToEdit)
        {
            InitializeComponent();
            deviceInfoSBox = deviceInfoSBoxToEdit;
            // Kept so cbIGResolution_SelectionChanged can tell whether the resolution moved into
            // or out of index 2.
            deviceInfoSBox.IGResolutionBackup = deviceInfoSBox.IGResolution;
            this.DataContext = deviceInfoSBox;
            this.Loaded += EditConnection_Loaded;
            cabinetGroupdataBackUp.Clear();
            // New default groups get this address. On cancel, EditConnection_Closing removes every
            // group that still holds it.
            string defaultGatewayZeroIP = deviceInfoSBox.IPAddressHelper.DefaultGatewayZeroIP;
            // insert cg if it doesn't exist
            for (int i = 0; i < deviceInfoSBox.CabinetGroupCountMax; i++)
            {
                // Looks the group up by PortIndex rather than by position, so an existing group
                // keeps its object and only missing ports are filled.
                DeviceInfo deviceInfoCabinetGroup = deviceInfoSBox.SubDevices.FirstOrDefault(x => x.PortIndex == i);
                if (deviceInfoCabinetGroup == null)
                {
                    // These models get two groups per name with alternating port types. Example: i
                    // = 0 gives "Cabinet Group 1" IN, i = 1 gives "Cabinet Group 1" OUT, and i = 3
                    // gives "Cabinet Group 2" OUT. Other models number one name per port, so i = 2
                    // gives "Cabinet Group 3".
                    if (deviceInfoSBox.ModelType == ModelType.WithCabinetIP8K || deviceInfoSBox.ModelType == ModelType.WithCabinetIP4KPILLAR)
                    {
                        deviceInfoCabinetGroup = new DeviceInfo() { IsDefault = true, IPAddressParent = deviceInfoSBox.IPAddress, IPAddress = defaultGatewayZeroIP, Name = "Cabinet Group " + ((i / 2) + 1), PortIndex = i, PortType = ((i % 2 == 1) ? PortType.Back : PortType.Front) };
                    }
                    else
                    {
                        deviceInfoCabinetGroup = new DeviceInfo() { IsDefault = true, IPAddressParent = deviceInfoSBox.IPAddress, IPAddress = defaultGatewayZeroIP, Name = "Cabinet Group " + (i + 1), PortIndex = i };
                    }
                    // Inserting at position i keeps list position equal to PortIndex when the
                    // existing entries are in port order. The ContainerFromIndex(PortIndex) calls
                    // further down rely on this.
                    deviceInfoSBox.SubDevices.Insert(i, deviceInfoCabinetGroup);
                }
            }
            // The snapshots are taken after padding, so default groups get backups too. This lets
            // Closing walk backups and SubDevices in step by index.
            sBoxDataBackUp.Name = deviceInfoSBox.Name;
            sBoxDataBackUp.CabinetCount = deviceInfoSBox.CabinetCount;
            sBoxDataBackUp.IPAddress = deviceInfoSBox.IPAddress;
            sBoxDataBackUp.IGOrder = deviceInfoSBox.IGOrder;
            if (deviceInfoSBox.IsTizenSBox)
            {
                foreach (DeviceInfo deviceInfo in deviceInfoSBox.SubDevices)
                {
                    // Keeps the count from before editing on the group itself, alongside the
                    // backup below.
                    deviceInfo.CabinetCountOld = deviceInfo.CabinetCount;
                    DataBackUp cgBackUp = new DataBackUp();
                    cgBackUp.Name = deviceInfo.Name;
                    cgBackUp.CabinetCount = deviceInfo.CabinetCount;
                    cgBackUp.IPAddress = deviceInfo.IPAddress;
                    cgBackUp.IGIPAddress = deviceInfo.IGIPAddress;
                    cgBackUp.IsAutoSetId = deviceInfo.IsAutoSetId;
                    // Five zero slots, one per zone 1 to 5. They stay zero unless the controller
                    // is eCX4B.
                    cgBackUp.listCabinetCount = new List<int>(new int[5]);
                    if (deviceInfoSBox.ModelNameSeries == ModelNameSeries.eCX4B)
                    {
                        for (int i = 1; i <= 5; i++)
                        {
                            // Counts the group's cabinets in zone i whose IP equals the group's
                            // IP. Example: i = 1 fills slot 0.
                            cgBackUp.listCabinetCount[i - 1] = deviceInfo.SubDevices.Count(x => x.IPAddress == deviceInfo.IPAddress && x.ZoneId == i);
                        }
                    }
                    //Re-populate IGIP with the default gateway zero IP if empty
                    if (string.IsNullOrEmpty(deviceInfo.IGIPAddress) || "0.0.0.0" == deviceInfo.IGIPAddress)
                    {
                        deviceInfo.IGIPAddress = deviceInfo.IPAddressHelper.DefaultGatewayZeroIP;
                    }
                    cabinetGroupdataBackUp.Add(cgBackUp);
                }
            }

            // Applies the same per-zone count as above, written into each group's live
            // CabinetCountList. It assumes that list already has five slots.
            if (deviceInfoSBox.ModelNameSeries == ModelNameSeries.eCX4B)
            {
                foreach (DeviceInfo deviceInfoZoneCard in deviceInfoSBox.SubDevices)
                {
                    for (int i = 1; i <= 5; i++)
                    {
                        deviceInfoZoneCard.CabinetCountList[i - 1] = deviceInfoZoneCard.SubDevices.Count(x => x.IPAddress == deviceInfoZoneCard.IPAddress && x.ZoneId == i);
                    }
                }
            }
            isApplyClicked = false;
            // Closing is hooked here, so every close path goes through the write-back and restore
            // logic. That includes Apply, the IsCancel button and the title bar.
            this.Closing += EditConnection_Closing;
        }
        /// <summary>
        /// Runs after layout, when column definitions and row containers exist. Each model branch
        /// changes the window, the grid columns and the list width by the same amount so they stay
        /// aligned.
        /// </summary>
        private void EditConnection_Loaded(object sender, RoutedEventArgs e)
        {
            // These models add a 204-wide column and show the IG order header and combo in it.
            if (deviceInfoSBox.ModelType == ModelType.WithCabinetIP8K || deviceInfoSBox.ModelType == ModelType.WithCabinetIP4KPILLAR)
            {
                this.Width += 204;
                gridColIGOrderPathType.Width = new GridLength(204);
                myListView.Width += 204;
                tbIGOrder.Visibility = System.Windows.Visibility.Visible;
                cbIGOrder.Visibility = System.Windows.Visibility.Visible;
            }
            else if (deviceInfoSBox.ModelNameSeries == ModelNameSeries.eCX4B)
            {
                // The 30 added to the height is also added to the grid so the two stay the same.
                this.Width += 260; // 56(block) + 204 (IGOrder+PathType)
                this.Height += 30;
                gridMain.Height += 30;
                gridColIGOrderPathType.Width = new GridLength(204);//added 204(IGOrder+PathType)
                gridColBlock.Width = new GridLength(56);
                myListView.Width += 260; // 56(block) + 204(IGOrder+PathType)
                tbPathType.Visibility = System.Windows.Visibility.Visible;
                cbPathType.Visibility = Visibility.Visible;
                tbBlock.Visibility = System.Windows.Visibility.Visible;
            }
            else if (deviceInfoSBox.ModelType == ModelType.WithCabinetIPAllInOne)
            {
                // 231 is the three 77-wide NOC columns collapsed below. ASI1 and ASI3 are
                // collapsed as well, while ASI2 keeps its width.
                this.Width -= 231;
                gridColNOC1.Width = new GridLength(0);
                gridColNOC2.Width = new GridLength(0);
                gridColNOC3.Width = new GridLength(0);

                gridColASI1.Width = new GridLength(0);
                gridColASI3.Width = new GridLength(0);
                myListView.Width -= 231;
            }
            else if (deviceInfoSBox.UseIGIP == true)
            {
                // 156 is 130 for the IG IP column plus 26 for the column beside it, applied to the
                // window, the grid and the list.
                this.Width += 156;
                gridColIGIPColums.Width = new GridLength(130);
                gridColIGIP0.Width = new GridLength(26);
                gridMain.Width += 156;
                myListView.Width += 156;
            }
            // Focuses the first IP field of the list. The scroll back to the top happens only when
            // that control was found.
            IPControl cntrl = CommonHelper.GetFirstChildOfType<IPControl>(myListView);

            if (cntrl != null)
            {
                cntrl.SetFocus();
                ScrollViewer viewer = CommonHelper.GetScrollViewer(myListView);
                if (viewer != null)
                {
                    viewer.ScrollToTop();
                }
            }
            // IPv6 controllers must keep the existing settings. Checking the box here raises
            // cb_Existing_Checked, which disables the rows, and the box is then locked.
            if (deviceInfoSBox.IPAddressHelper.IsIPv6)
            {
                cbExisting.IsChecked = true;
                cbExisting.IsEnabled = false;
            }
            // cbPathType has no selected item by default, so its index is -1, which SetPathTypeCG
            // ignores. The call matters only when an item is already selected.
            SetPathTypeCG(cbPathType.SelectedIndex);
        }
        /// <summary>
        /// Keeps the window centred on its old centre when its size changes, because Loaded and
        /// SizeToContent resize it after placement. Example: a height change from 400 to 460 moves
        /// Top up by 30.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            // Check previous size value for required height
            if (sizeInfo.HeightChanged)
            {
                // PreviousSize is zero on the first layout pass. Skipping that case stops the
                // initial sizing from shifting the window.
                if (sizeInfo.PreviousSize.Height > 0)
                {
                    this.Top = this.Top + ((sizeInfo.PreviousSize.Height - sizeInfo.NewSize.Height) / 2);
                }
            }
            // Check previous size value for required width
            if (sizeInfo.WidthChanged)
            {
                if (sizeInfo.PreviousSize.Width > 0)
                {
                    this.Left = this.Left + ((sizeInfo.PreviousSize.Width - sizeInfo.NewSize.Width) / 2);
                }
            }
        }

        /// <summary>
        /// Runs on every close, Apply included. The connection records are written only when Apply
        /// was clicked. Otherwise the in-memory values are restored afterwards.
        /// </summary>
        private void EditConnection_Closing(object sender, CancelEventArgs e)
        {
            CommonHelper.SetWaitCursor();
            lstNameFilter.Clear();

            var communicationWorkFlow = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            // Pairs the pre-edit IP and cabinet count with the current name. An empty string is
            // passed as the parent address for the controller itself.
            if (isApplyClicked)
                communicationWorkFlow.EditConnectionDB(sBoxDataBackUp.IPAddress, deviceInfoSBox.Name, "", sBoxDataBackUp.CabinetCount, deviceInfoSBox.PortIndex, deviceInfoSBox.PINHelper.PIN);

            if (isApplyClicked && deviceInfoSBox.IsTizenSBox)
            {
                // Each group record is keyed by the group's old IP, with the controller's current
                // IP as its parent.
                for (int i = 0; i < cabinetGroupdataBackUp.Count; ++i)
                {
                    DeviceInfo deviceInfo = deviceInfoSBox.SubDevices[i];
                    communicationWorkFlow.EditConnectionDB(cabinetGroupdataBackUp[i].IPAddress, deviceInfo.Name, deviceInfoSBox.IPAddress, cabinetGroupdataBackUp[i].CabinetCount, deviceInfo.PortIndex, deviceInfoSBox.PINHelper.PIN);
                }
            }

            // Cancel path. The objects were edited live through bindings, so the snapshot values
            // are copied back into them.
            if (!isApplyClicked)
            {
                deviceInfoSBox.Name = sBoxDataBackUp.Name;
                deviceInfoSBox.CabinetCount = sBoxDataBackUp.CabinetCount;
                deviceInfoSBox.IPAddress = sBoxDataBackUp.IPAddress;
                deviceInfoSBox.IGOrder = sBoxDataBackUp.IGOrder;

                if (deviceInfoSBox.IsTizenSBox)
                {
                    for (int i = 0; i < cabinetGroupdataBackUp.Count; ++i)
                    {
                        DeviceInfo deviceInfo = deviceInfoSBox.SubDevices[i];
                        deviceInfo.CabinetCount = cabinetGroupdataBackUp[i].CabinetCount;
                        deviceInfo.IPAddress = cabinetGroupdataBackUp[i].IPAddress;
                        deviceInfo.IsAutoSetId = cabinetGroupdataBackUp[i].IsAutoSetId;
                        deviceInfo.Name = cabinetGroupdataBackUp[i].Name;
                        deviceInfo.IGIPAddress = cabinetGroupdataBackUp[i].IGIPAddress;
                    }
                }
                // Removes groups still at the default gateway zero IP. This takes out the default
                // groups the constructor inserted and any group left without an address.
                deviceInfoSBox.SubDevices.RemoveAll(x => x.IPAddress == deviceInfoSBox.IPAddressHelper.DefaultGatewayZeroIP);

                // Refreshes the tree's collections after the restore and removal.
                ApplicationVM.Instance.TreeViewVM.SyncGroupAndDeviceInfoCollections();
            }
            CommonHelper.SetDefaultCursor();
        }

        /// <summary>
        /// The Text binding is Explicit, so nothing reaches the model until UpdateSource is called.
        /// Blank or whitespace-only input is undone by reloading the model's Name. Otherwise the
        /// trimmed text is pushed to the model; for example, "  Wall A " becomes "Wall A".
        /// </summary>
        private void tb_SBoxName_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tbObj = sender as TextBox;
            if (string.IsNullOrEmpty(tbObj.Text) || string.IsNullOrWhiteSpace(tbObj.Text))
            {
                tbObj.Text = (tbObj.DataContext as DeviceInfo).Name;
            }
            else
            {
                tbObj.Text = tbObj.Text.Trim();
                tbObj.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            }
        }
        /// <summary>
        /// Follows the same rule for each row's name box. The DataContext is the row's cabinet
        /// group, so blank input reverts to that group's name.
        /// </summary>
        private void tb_CabinetGroupName_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tbObj = sender as TextBox;
            if (string.IsNullOrEmpty(tbObj.Text) || string.IsNullOrWhiteSpace(tbObj.Text))
            {
                tbObj.Text = (tbObj.DataContext as DeviceInfo).Name;
            }
            else
            {
                tbObj.Text = tbObj.Text.Trim();
                tbObj.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            }
        }

        /// <summary>
        /// The order of steps matters. First the addresses are checked. Then the name list and the
        /// reset decision are built from the live controls and objects. Then isApplyClicked is set
        /// and the window closed, so Closing skips the restore. Only then is the workflow called.
        /// </summary>
        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            // With "Use existing settings" checked the duplicate check is skipped, because the
            // rows' address fields are disabled.
            bool isIpExisting = cbExisting.IsChecked ?? false;
            if (!isIpExisting && anyDuplicateIPAddressPresent())
            {
                LEDMessageBox.Show(LanguageHelper.GetString(1051));
                return;
            }
            else
            {
                // When network reset is enabled there is a network mismatch caused, where changing from default to ip address is not allowed
                // since it is on a different network. This is a temporary fix.
                foreach (DeviceInfo cabinetGroup in deviceInfoSBox.SubDevices)
                {
                    // Only groups whose IP and IG IP are both set to something other than the
                    // default gateway zero IP are checked.
                    if (cabinetGroup.IPAddress != cabinetGroup.IPAddressHelper.DefaultGatewayZeroIP && cabinetGroup.IGIPAddress != cabinetGroup.IGIPAddressHelper.DefaultGatewayZeroIP)
                    {
                        DataBackUp cgBackUp = cabinetGroupdataBackUp.FirstOrDefault<DataBackUp>(x => x.IPAddress == cabinetGroup.IPAddress || x.IPAddress == cabinetGroup.IGIPAddress);
                        if (cgBackUp.IPAddress != null && (cabinetGroup.IGIPAddress == cgBackUp.IPAddress || cabinetGroup.IPAddress == cgBackUp.IGIPAddress))
                        {
                            cabinetGroup.IGIPAddress = cgBackUp.IGIPAddress;
                            LEDMessageBox.Show("Cannot set previous IG IP as new Cabinet Group IP or vice versa");
                            return;
                        }
                    }
                }
            }
            List<string> cgNames = new List<string>();
            // The first entry is always the controller name, read from its text box.
            cgNames.Add(sBoxName.Text);//SBoxname
                                       //Cabinet Group Names
            if (deviceInfoSBox.IsTizenSBox)
            {
                for (int i = 0; i < deviceInfoSBox.SubDevices.Count; ++i)
                {
                    // Only realized rows are read. A row whose container has not been generated
                    // contributes no name, so the list can be shorter than SubDevices.
                    ListViewItem item = myListView.ItemContainerGenerator.ContainerFromIndex(i) as ListViewItem;
                    if (item != null)
                    {
                        // The first TextBox in a row is the name box, as the item template places
                        // it.
                        TextBox textControl = CommonHelper.GetFirstChildOfType<TextBox>(item);
                        if (textControl != null)
                        {
                            cgNames.Add(textControl.Text);
                        }
                    }
                }
            }
            // A reset is needed when any group address changed. Example: old group IPs [A, B], new
            // [B, C]. A is no longer present, so it is collected in listOldIPAddressCG. B is still
            // present, but index 1 now holds C, which also sets the flag.
            bool performNetworkReset = false;
            List<string> listOldIPAddressCG = new List<string>();
            if (deviceInfoSBox.IsTizenSBox)
            {
                for (int i = 0; i < cabinetGroupdataBackUp.Count; ++i)
                {
                    if (deviceInfoSBox.SubDevices.Count(x => x.IPAddress == cabinetGroupdataBackUp[i].IPAddress) == 0)
                    {
                        performNetworkReset = true;
                        listOldIPAddressCG.Add(cabinetGroupdataBackUp[i].IPAddress);
                    }
                    else if (!(deviceInfoSBox.SubDevices[i].IPAddress.Equals(cabinetGroupdataBackUp[i].IPAddress)))
                    {
                        performNetworkReset = true;
                    }
                }
                // With IG IPs in use the reset is always requested.
                if (deviceInfoSBox.UseIGIP) // Issue seen with IG24 where wires are connected directly between prime CGs.
                {
                    performNetworkReset = true;
                }
            }
            else
            {
                //Always Perform default after EditConnection
                performNetworkReset = true;
            }
            // This must come before Close, which raises Closing at once. Otherwise the restore
            // branch would undo the edits.
            isApplyClicked = true;
            this.Close();
            if (deviceInfoSBox.IsTizenSBox)
            {
                var communicationWorkFlow = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
                // Refreshes IGResolution from the device at the controller's current IP before the
                // hand-off.
                if (communicationWorkFlow != null)
                    deviceInfoSBox.IGResolution = communicationWorkFlow.GetIGResolutionFromSBox(deviceInfoSBox.IPAddress, deviceInfoSBox.PINHelper.PIN);
                // Passes the per-group backups. The non-Tizen branch passes a list holding only
                // the controller snapshot in their place.
                ApplicationVM.Instance.EditConnection(deviceInfoSBox, isIpExisting, performNetworkReset, cgNames, listOldIPAddressCG, cabinetGroupdataBackUp);
            }
            else
            {
                List<DataBackUp> sBoxBackUp = new List<DataBackUp>();
                sBoxBackUp.Add(sBoxDataBackUp);

                // There will be no old iPAddress that needs to be set to default, since for SBox there is only one controller IP address that can be edited which will not be the current IP address.
                ApplicationVM.Instance.EditConnection(deviceInfoSBox, isIpExisting, performNetworkReset, cgNames, listOldIPAddressCG, sBoxBackUp);
            }
        }

        private bool anyDuplicateIPAddressPresent()
        {
            bool isDuplicatePresent = false;
            //validate Ip's for any duplicates in same group
            List<string> toBeValidatedIpAddresses = new List<string>();
            toBeValidatedIpAddresses.Add(deviceInfoSBox.IPAddress);
            if (deviceInfoSBox.IsTizenSBox)
            {
                foreach (DeviceInfo cg in deviceInfoSBox.SubDevices)
                {
                    toBeValidatedIpAddresses.Add(cg.IPAddressHelper.ActualIPOrZeroIPIfDefault);
                    //Let "0.0.0.0" be duplicate if present in current grid
                    if (deviceInfoSBox.UseIGIP)
                    {
                        toBeValidatedIpAddresses.Add(cg.IGIPAddressHelper.ActualIPOrZeroIPIfDefault);
                    }
                }
            }
            toBeValidatedIpAddresses.RemoveAll(x => x == "0.0.0.0");

            isDuplicatePresent = toBeValidatedIpAddresses.GroupBy(x => x).Any(g => g.Count() > 1);
            if (!isDuplicatePresent)
            {
                toBeValidatedIpAddresses.Clear();
                // Collects the controller and group IPs of all other controllers. The reference
                // comparison excludes this controller.
                foreach (DeviceInfo sBox in ApplicationVM.Instance.TreeViewVM.DeviceInfoCollection)
                {
                    if (sBox != deviceInfoSBox)
                    {
                        toBeValidatedIpAddresses.Add(sBox.IPAddress);
                        foreach (DeviceInfo cg in sBox.SubDevices)
                        {
                            toBeValidatedIpAddresses.Add(cg.IPAddress);
                        }
                    }
                }
                if (toBeValidatedIpAddresses.Contains(deviceInfoSBox.IPAddress))
                {
                    isDuplicatePresent = true;
                }
                else
                {
                    foreach (DeviceInfo cg in deviceInfoSBox.SubDevices)
                    {
                        // Group IPs are compared as stored, without the zero-IP mapping used
                        // above. An IG IP is compared only when IG IPs are in use and it is not
                        // the default gateway zero IP.
                        if (toBeValidatedIpAddresses.Contains(cg.IPAddress) || (deviceInfoSBox.UseIGIP && cg.IGIPAddress != cg.IGIPAddressHelper.DefaultGatewayZeroIP && toBeValidatedIpAddresses.Contains(cg.IGIPAddress)))
                        {
                            isDuplicatePresent = true;
                            break;
                        }
                    }
                }
            }
            return isDuplicatePresent;
        }

        private static bool IsModified(DeviceInfo original, DeviceInfo modified)
        {
            bool isModified = false;

            if (original.StartRange != modified.StartRange || original.EndRange != modified.EndRange || original.IsAutoSetId != modified.IsAutoSetId)
            {
                isModified = true;
            }
            else
            {
                isModified = false;
            }

            return isModified;
        }

        private void tb_Name_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Rejects typed input that contains any of the listed path-style characters.
            if (e.Text.Contains('\\') || e.Text.Contains('/') || e.Text.Contains(':') || e.Text.Contains('*') || e.Text.Contains('?') || e.Text.Contains('"') || e.Text.Contains('<') || e.Text.Contains('>') || e.Text.Contains('|'))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Takes over Paste. It removes every character in lstNameFilter, trims the rest to the
        /// room left under MaxLength and inserts it in place of the selection. Handled is set
        /// whenever the clipboard has text, so the built-in paste never runs, even when nothing is
        /// inserted.
        /// </summary>
        private void tb_Name_PreviewExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            // Check if the command is paste
            if (e.Command == System.Windows.Input.ApplicationCommands.Paste)
            {
                // Check if clipboard has text
                if (Clipboard.ContainsText())
                {
                    // Read string from clipboard
                    string strToPaste = Clipboard.GetText();
                    lstNameFilter.ForEach(ch => { strToPaste = strToPaste.Replace(ch.ToString(), string.Empty); });
                    if (strToPaste.Length > 0)
                    {
                        // create a reference for TextBox
                        TextBox txtBox = (TextBox)sender;
                        // Check available lenght of textbox
                        int availableLenght = (txtBox.MaxLength + txtBox.SelectionLength) - txtBox.Text.Length;
                        if (availableLenght > 0)
                        {
                            if (strToPaste.Length > availableLenght)
                            {
                                strToPaste = strToPaste.Substring(0, availableLenght);
                            }

                            // Get selection start point
                            int selectionIndex = txtBox.SelectionStart;

                            // Replace selected text
                            txtBox.SelectedText = strToPaste;

                            // Reset selection length
                            txtBox.SelectionLength = 0;

                            // Set cursor on caret
                            txtBox.SelectionStart = selectionIndex + strToPaste.Length;
                        }
                    }
                    // Set flag to true so the paste executed does not run
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Locks each realized row so the existing settings are kept: the name box, block spinner
        /// and IP control are disabled, and the auto-set box is cleared and locked except on IPv6.
        /// SetPathTypeCG then recomputes the combo, spinner and checkbox states for the current
        /// pairing mode.
        /// </summary>
        private void cb_Existing_Checked(object sender, RoutedEventArgs e)
        {
            if (deviceInfoSBox.IsTizenSBox)
            {
                for (int i = 0; i < deviceInfoSBox.SubDevices.Count; ++i)
                {
                    ListViewItem item = myListView.ItemContainerGenerator.ContainerFromIndex(i) as ListViewItem;
                    if (item != null)
                    {
                        TextBox textControl = CommonHelper.GetFirstChildOfType<TextBox>(item);
                        Spinner spinnerBlock = CommonHelper.GetFirstChildOfType<Spinner>(item);
                        CheckBox checkBox = CommonHelper.GetFirstChildOfType<CheckBox>(item);
                        IPControl ipControl = CommonHelper.GetFirstChildOfType<IPControl>(item);
                        textControl.IsEnabled = false;
                        if (spinnerBlock != null)
                            spinnerBlock.IsEnabled = false;
                        // On IPv6 controllers, which Loaded forces into this mode, the row
                        // checkbox keeps its value and enabled state.
                        if (!deviceInfoSBox.IPAddressHelper.IsIPv6)
                        {
                            if (checkBox != null)
                            {
                                checkBox.IsChecked = false;
                                checkBox.IsEnabled = false;
                            }
                        }
                        ipControl.IsEnabled = false;
                    }
                }

                SetPathTypeCG(cbPathType.SelectedIndex);
            }
        }

        /// <summary>
        /// Reverses cb_Existing_Checked by enabling every row control and checking auto-set.
        /// SetPathTypeCG then disables whatever the current pairing mode does not allow.
        /// </summary>
        private void cb_Existing_UnChecked(object sender, RoutedEventArgs e)
        {
            if (deviceInfoSBox.IsTizenSBox)
            {
                for (int i = 0; i < deviceInfoSBox.SubDevices.Count; ++i)
                {
                    ListViewItem item = myListView.ItemContainerGenerator.ContainerFromIndex(i) as ListViewItem;
                    if (item != null)
                    {
                        TextBox textControl = CommonHelper.GetFirstChildOfType<TextBox>(item);
                        Spinner spinnerBlock = CommonHelper.GetFirstChildOfType<Spinner>(item);
                        CheckBox checkBox = CommonHelper.GetFirstChildOfType<CheckBox>(item);
                        IPControl ipControl = CommonHelper.GetFirstChildOfType<IPControl>(item);
                        textControl.IsEnabled = true;
                        if (spinnerBlock != null)
                            spinnerBlock.IsEnabled = true;
                        if (checkBox != null)
                        {
                            checkBox.IsChecked = true;
                            checkBox.IsEnabled = true;
                        }
                        ipControl.IsEnabled = true;
                    }
                }

                SetPathTypeCG(cbPathType.SelectedIndex);
            }
        }

        /// <summary>
        /// Acts only in Custom mode and only for ports 1 and 2, whose combos are the editable ones.
        /// Choosing IN on one of them forces the other to OUT and sets the redundancy pairs to
        /// match. Port 1 IN gives pairs 0-2 and 1-3, and port 1 OUT gives 0-1 and 2-3; port 2
        /// mirrors this. At least four groups must exist.
        /// </summary>
        private void cbPathTypeCG_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox selectionChange = sender as ComboBox;
            if (selectionChange != null)
            {
                DeviceInfo deviceInfoCabinetGroup = selectionChange.DataContext as DeviceInfo;
                // cbPathType's index is compared with PairingMode values, which relies on the
                // combo items staying in the order Daisy Chain, Rotational, Custom.
                if (cbPathType.SelectedIndex == (int)(PairingMode.eCustom))
                {
                    if (deviceInfoCabinetGroup.PortIndex == 1 || deviceInfoCabinetGroup.PortIndex == 2)
                    {
                        if (deviceInfoCabinetGroup.PortIndex == 1)
                        {
                            if (selectionChange.SelectedIndex == 0) //IN
                            {
                                deviceInfoSBox.SubDevices[2].PathType = PathTypeConst.REVERSE;
                                deviceInfoSBox.SubDevices[0].RedunPortIndex = 2;
                                deviceInfoSBox.SubDevices[1].RedunPortIndex = 3;
                                deviceInfoSBox.SubDevices[2].RedunPortIndex = 0;
                                deviceInfoSBox.SubDevices[3].RedunPortIndex = 1;
                                // An IN group gets auto-set IDs unless existing settings are kept.
                                // An OUT group never gets them, as the branch below shows.
                                deviceInfoCabinetGroup.IsAutoSetIdList[0] = !cbExisting.IsChecked.Value;
                                deviceInfoCabinetGroup.IsAutoSetIdList[1] = !cbExisting.IsChecked.Value;
                                deviceInfoCabinetGroup.IsAutoSetIdList[2] = !cbExisting.IsChecked.Value;
                                deviceInfoCabinetGroup.IsAutoSetIdList[3] = !cbExisting.IsChecked.Value;
                                deviceInfoCabinetGroup.IsAutoSetIdList[4] = !cbExisting.IsChecked.Value;
                            }
                            else //OUT
                            {
                                deviceInfoSBox.SubDevices[2].PathType = PathTypeConst.FORWARD;
                                deviceInfoSBox.SubDevices[0].RedunPortIndex = 1;
                                deviceInfoSBox.SubDevices[1].RedunPortIndex = 0;
                                deviceInfoSBox.SubDevices[2].RedunPortIndex = 3;
                                deviceInfoSBox.SubDevices[3].RedunPortIndex = 2;
                                deviceInfoCabinetGroup.IsAutoSetIdList[0] = false;
                                deviceInfoCabinetGroup.IsAutoSetIdList[1] = false;
                                deviceInfoCabinetGroup.IsAutoSetIdList[2] = false;
                                deviceInfoCabinetGroup.IsAutoSetIdList[3] = false;
                                deviceInfoCabinetGroup.IsAutoSetIdList[4] = false;
                            }
                        }
                        else if (deviceInfoCabinetGroup.PortIndex == 2)
                        {
                            if (selectionChange.SelectedIndex == 0) //IN
                            {
                                deviceInfoSBox.SubDevices[1].PathType = PathTypeConst.REVERSE;
                                deviceInfoSBox.SubDevices[0].RedunPortIndex = 1;
                                deviceInfoSBox.SubDevices[1].RedunPortIndex = 0;
                                deviceInfoSBox.SubDevices[2].RedunPortIndex = 3;
                                deviceInfoSBox.SubDevices[3].RedunPortIndex = 2;
                                deviceInfoCabinetGroup.IsAutoSetIdList[0] = !cbExisting.IsChecked.Value;
                                deviceInfoCabinetGroup.IsAutoSetIdList[1] = !cbExisting.IsChecked.Value;
                                deviceInfoCabinetGroup.IsAutoSetIdList[2] = !cbExisting.IsChecked.Value;
                                deviceInfoCabinetGroup.IsAutoSetIdList[3] = !cbExisting.IsChecked.Value;
                                deviceInfoCabinetGroup.IsAutoSetIdList[4] = !cbExisting.IsChecked.Value;
                            }
                            else //OUT
                            {
                                deviceInfoSBox.SubDevices[1].PathType = PathTypeConst.FORWARD;
                                deviceInfoSBox.SubDevices[0].RedunPortIndex = 2;
                                deviceInfoSBox.SubDevices[1].RedunPortIndex = 3;
                                deviceInfoSBox.SubDevices[2].RedunPortIndex = 0;
                                deviceInfoSBox.SubDevices[3].RedunPortIndex = 1;
                                deviceInfoCabinetGroup.IsAutoSetIdList[0] = false;
                                deviceInfoCabinetGroup.IsAutoSetIdList[1] = false;
                                deviceInfoCabinetGroup.IsAutoSetIdList[2] = false;
                                deviceInfoCabinetGroup.IsAutoSetIdList[3] = false;
                                deviceInfoCabinetGroup.IsAutoSetIdList[4] = false;
                            }
                        }
                        // Uses PortIndex as the list position. PortIndex % 3 is non-zero only for
                        // ports 1 and 2, so only their combos stay enabled. Spinners and
                        // checkboxes are enabled only for IN rows.
                        ListViewItem item = myListView.ItemContainerGenerator.ContainerFromIndex(deviceInfoCabinetGroup.PortIndex) as ListViewItem;
                        if (item != null)
                        {
                            CommonHelper.GetFirstChildOfType<ComboBox>(item).IsEnabled = (Convert.ToBoolean(deviceInfoCabinetGroup.PortIndex % 3) && !cbExisting.IsChecked.Value);
                            CommonHelper.FindVisualChildren<Spinner>(item).ToList().ForEach(x => x.IsEnabled = (deviceInfoCabinetGroup.PathType == PathTypeConst.FORWARD) && !cbExisting.IsChecked.Value);
                            CommonHelper.FindVisualChildren<CheckBox>(item).ToList().ForEach(x => x.IsEnabled = (deviceInfoCabinetGroup.PathType == PathTypeConst.FORWARD) && !cbExisting.IsChecked.Value);
                        }
                        // Raises the change notice after the list writes, so bound controls read
                        // the new flags.
                        deviceInfoCabinetGroup.NotifyIsAutoSetIdListChanged();
                    }
                }

            }
        }

        private void cbPathType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any change of pairing mode reapplies path types to all groups.
            SetPathTypeCG(cbPathType.SelectedIndex);
        }

        /// <summary>
        /// Applies a pairing mode to every group by writing PathType (0 is IN and 1 is OUT, per the
        /// row combo), RedunPortIndex and IsAutoSetIdList, then sets the enablement of the realized
        /// rows. The data is written even for rows whose containers do not exist yet.
        /// </summary>
        private void SetPathTypeCG(int pathType)
        {
            switch (pathType)
            {
                // Daisy chain makes every group IN with no redundancy partner (-1). Combos are
                // locked, and spinners and checkboxes follow "Use existing settings".
                case (int)PairingMode.eDaisyChain: // Daisy Chain
                    {
                        foreach (DeviceInfo deviceInfoCabinetGroup in deviceInfoSBox.SubDevices)
                        {
                            deviceInfoCabinetGroup.PathType = PathTypeConst.FORWARD;
                            deviceInfoCabinetGroup.RedunPortIndex = -1;
                            ListViewItem item = myListView.ItemContainerGenerator.ContainerFromIndex(deviceInfoCabinetGroup.PortIndex) as ListViewItem;
                            if (item != null)
                            {
                                ComboBox cb = CommonHelper.GetFirstChildOfType<ComboBox>(item);
                                if (cb != null)
                                    cb.IsEnabled = false;
                                CommonHelper.FindVisualChildren<Spinner>(item).ToList().ForEach(x => x.IsEnabled = !cbExisting.IsChecked.Value);
                                CommonHelper.FindVisualChildren<CheckBox>(item).ToList().ForEach(x => x.IsEnabled = !cbExisting.IsChecked.Value);
                            }
                            for (int i = 0; i < deviceInfoCabinetGroup.IsAutoSetIdList.Count(); ++i)
                            {
                                deviceInfoCabinetGroup.IsAutoSetIdList[i] = !cbExisting.IsChecked.Value;
                            }
                            deviceInfoCabinetGroup.NotifyIsAutoSetIdListChanged();
                        }
                        break;
                    }
                // Rotational makes every group OUT with no partner. Row controls are locked and
                // auto-set IDs are turned off.
                case (int)PairingMode.eRotational: // Rotational
                    {
                        foreach (DeviceInfo cg in deviceInfoSBox.SubDevices)
                        {
                            cg.PathType = PathTypeConst.REVERSE;
                            cg.RedunPortIndex = -1;
                            ListViewItem item = myListView.ItemContainerGenerator.ContainerFromIndex(cg.PortIndex) as ListViewItem;
                            if (item != null)
                            {
                                CommonHelper.GetFirstChildOfType<ComboBox>(item).IsEnabled = false;
                                CommonHelper.FindVisualChildren<Spinner>(item).ToList().ForEach(x => x.IsEnabled = false);
                                CommonHelper.FindVisualChildren<CheckBox>(item).ToList().ForEach(x => x.IsEnabled = false);
                            }
                            for (int i = 0; i < cg.IsAutoSetIdList.Count(); ++i)
                            {
                                cg.IsAutoSetIdList[i] = false;
                            }
                            cg.NotifyIsAutoSetIdListChanged();
                        }
                        break;
                    }
                case (int)PairingMode.eCustom: // Custom
                    {
                        // The Custom layout depends on PairingType. With 0, groups 0 and 2 are IN
                        // and 1 and 3 are OUT, paired 0-1 and 2-3. Otherwise groups 0 and 1 are IN
                        // and 2 and 3 are OUT, paired 0-2 and 1-3. Indexes 0 to 3 must exist.
                        if (deviceInfoSBox.PairingType == PairingTypeConst.FBFB)
                        {
                            deviceInfoSBox.SubDevices[0].PathType = PathTypeConst.FORWARD;
                            deviceInfoSBox.SubDevices[0].RedunPortIndex = 1;
                            deviceInfoSBox.SubDevices[1].PathType = PathTypeConst.REVERSE;
                            deviceInfoSBox.SubDevices[1].RedunPortIndex = 0;
                            deviceInfoSBox.SubDevices[2].PathType = PathTypeConst.FORWARD;
                            deviceInfoSBox.SubDevices[2].RedunPortIndex = 3;
                            deviceInfoSBox.SubDevices[3].PathType = PathTypeConst.REVERSE;
                            deviceInfoSBox.SubDevices[3].RedunPortIndex = 2;
                        }
                        else
                        {
                            deviceInfoSBox.SubDevices[0].PathType = PathTypeConst.FORWARD;
                            deviceInfoSBox.SubDevices[0].RedunPortIndex = 2;
                            deviceInfoSBox.SubDevices[1].PathType = PathTypeConst.FORWARD;
                            deviceInfoSBox.SubDevices[1].RedunPortIndex = 3;
                            deviceInfoSBox.SubDevices[2].PathType = PathTypeConst.REVERSE;
                            deviceInfoSBox.SubDevices[2].RedunPortIndex = 0;
                            deviceInfoSBox.SubDevices[3].PathType = PathTypeConst.REVERSE;
                            deviceInfoSBox.SubDevices[3].RedunPortIndex = 1;
                        }

                        foreach (DeviceInfo deviceInfoCabinetGroup in deviceInfoSBox.SubDevices)
                        {
                            ListViewItem item = myListView.ItemContainerGenerator.ContainerFromIndex(deviceInfoCabinetGroup.PortIndex) as ListViewItem;
                            if (item != null)
                            {
                                // Example: PortIndex 0 and 3 give 0 % 3 == 0, so their combos are
                                // locked. Ports 1 and 2 give 1 and 2, so their combos are editable
                                // unless existing settings are kept.
                                CommonHelper.GetFirstChildOfType<ComboBox>(item).IsEnabled = (Convert.ToBoolean(deviceInfoCabinetGroup.PortIndex % 3) && !cbExisting.IsChecked.Value);
                                CommonHelper.FindVisualChildren<Spinner>(item).ToList().ForEach(x => x.IsEnabled = (deviceInfoCabinetGroup.PathType == PathTypeConst.FORWARD) && !cbExisting.IsChecked.Value);
                                CommonHelper.FindVisualChildren<CheckBox>(item).ToList().ForEach(x => x.IsEnabled = (deviceInfoCabinetGroup.PathType == PathTypeConst.FORWARD) && !cbExisting.IsChecked.Value);
                            }
                            for (int i = 0; i < deviceInfoCabinetGroup.IsAutoSetIdList.Count(); ++i)
                            {
                                // Auto-set IDs are on only for IN groups (PathType 0) when
                                // existing settings are not kept.
                                deviceInfoCabinetGroup.IsAutoSetIdList[i] = (!cbExisting.IsChecked.Value && !Convert.ToBoolean(deviceInfoCabinetGroup.PathType));
                            }
                            deviceInfoCabinetGroup.NotifyIsAutoSetIdListChanged();
                        }
                    }
                    break;
                // An unselected combo (-1) or any other value changes nothing.
                default:
                    break;
            }
        }
        /// <summary>
        /// Clears the user flag when the pointer leaves, so a later change from binding or code is
        /// not taken for a user choice.
        /// </summary>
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
        /// Acts only on user changes and when InformationVM.ExecuteCommand allows it, and it works
        /// on DeviceInfoHelper.CurrentSBox rather than deviceInfoSBox. On eCV4B controllers whose
        /// first group's first cabinet is eCabinetIVC, moving into or out of resolution index 2
        /// needs confirmation, and Cancel restores IGResolutionBackup. Other changes update the
        /// backup and go straight to SBoxIGResolutionEdit.
        /// </summary>
        private void cbIGResolution_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (controlValueChangedByUser && InformationVM.ExecuteCommand)
            {
                // Cleared first, so the revert below, which changes the bound selection again,
                // does not run this logic a second time.
                controlValueChangedByUser = false;
                DeviceInfo selectedSBox = DeviceInfoHelper.CurrentSBox;
                selectedSBox.IGResolutionHFRChanges = false;
                List<string> cgNames = new List<string>();
                cgNames.Add(selectedSBox.Name);
                if (selectedSBox.IsTizenSBox)
                {
                    for (int i = 0; i < selectedSBox.SubDevices.Count; ++i)
                    {
                        // Group names are made from position, not read from the rows. Index 2
                        // gives "Cabinet Group 3".
                        cgNames.Add("Cabinet Group " + (i + 1).ToString());
                    }
                }
                // Covers a move into index 2 from another value. Reading
                // SubDevices[0].SubDevices[0] requires the first group to hold at least one
                // cabinet.
                if (selectedSBox.IGResolutionBackup != 2 && selectedSBox.SubDevices.Count > 0 && selectedSBox.ModelNameSeries == ModelNameSeries.eCV4B && selectedSBox.SubDevices[0].SubDevices[0].DeviceType == DeviceType.eCabinetIVC && selectedSBox.IGResolution == 2)
                {
                    if (LEDMessageBox.Show(string.Format(System.Globalization.CultureInfo.InvariantCulture, LanguageHelper.GetString(1985), selectedSBox.IPAddress), LEDMessageBoxType.ApplyCancel) == LEDMessageBoxResult.Cancel)
                    {
                        selectedSBox.IGResolution = selectedSBox.IGResolutionBackup;
                        return;
                    }
                    else
                    {
                        if (selectedSBox.IsTizenSBox)
                        {
                            selectedSBox.IGResolutionHFRChanges = true;
                            ApplicationVM.Instance.SBoxIGResolutionEdit(selectedSBox, cgNames);
                        }
                    }
                }
                else if (selectedSBox.SubDevices.Count > 0 && selectedSBox.ModelNameSeries == ModelNameSeries.eCV4B && selectedSBox.SubDevices[0].SubDevices[0].DeviceType == DeviceType.eCabinetIVC && selectedSBox.IGResolutionBackup == 2)
                {
                    // Covers a move out of index 2 to another value. A selection that stays at 2
                    // does nothing.
                    if (selectedSBox.IGResolution != 2)
                    {
                        if (LEDMessageBox.Show(string.Format(System.Globalization.CultureInfo.InvariantCulture, LanguageHelper.GetString(1986), selectedSBox.IPAddress), LEDMessageBoxType.ApplyCancel) == LEDMessageBoxResult.Cancel)
                        {
                            selectedSBox.IGResolution = selectedSBox.IGResolutionBackup;
                            return;
                        }
                        else
                        {
                            if (selectedSBox.IsTizenSBox)
                            {
                                selectedSBox.IGResolutionHFRChanges = true;
                                ApplicationVM.Instance.SBoxIGResolutionEdit(selectedSBox, cgNames);
                            }
                        }
                    }
                }
                else
                {
                    if (selectedSBox.IsTizenSBox)
                    {
                        selectedSBox.IGResolutionHFRChanges = false;
                        // Only this branch moves the backup forward to the new value.
                        selectedSBox.IGResolutionBackup = selectedSBox.IGResolution;
                        ApplicationVM.Instance.SBoxIGResolutionEdit(selectedSBox, cgNames);
                    }
                }
            }
        }
    }
}
