/*
 * Gathers the displays the user wants to connect to and then starts the connection. Addresses come
 * from typing one into a form or from a host discovery run, whose results fill
 * NewSearchedConnectionList. The Add button moves valid, non-duplicate entries into
 * NewConnectionList, Apply PIN copies one PIN to all of them, and Connect checks the whole set for
 * clashes before handing it to ApplicationVM. All lists and the form live on the shared
 * ApplicationVM.Instance, which is also the DataContext. Around this flow the tab adds
 * drag-to-scroll for the list and filtering of name text as it is typed or pasted.
 */
using HostDiscoveryUtilityCLIWrapper;
using LEDDisplayManagement.Controls;
using LEDDisplayManagement.Dialogs;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.MessageBox;
using LEDDisplayManagement.ViewModel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace LEDDisplayManagement.UserControls
{
    /// <summary>
    /// Interaction logic for NewConnectionTab.xaml
    /// </summary>
    public partial class NewConnectionTab : UserControl
    {
        /// <summary>
        /// Progress dialog for a discovery run. It is created on the Discover click and closed and
        /// cleared in the stop-discovery handler.
        /// </summary>
        private Dialogs.ProgressBar progressBar;

        /// <summary>
        /// Characters refused when a name is typed and stripped from pasted text: line breaks and
        /// the characters \ / : * ? " &lt; &gt; |.
        /// </summary>
        List<char> lstNameFilter = new List<char> { '\r', '\n', '\\', '/', ':', '*', '?', '"', '<', '>', '|' };

        /// <summary>
        /// Drag-to-scroll state. Mouse down records the start point and offset, and mouse up or
        /// leaving the control ends the drag.
        /// </summary>
        bool mouseLeftButtonDown = false;
        Point mouseLeftButtonDownPoint;
        double vOffset = 1.0;

        public NewConnectionTab()
        {
            InitializeComponent();

            // Bindings in the XAML resolve against the shared application view model.
            this.DataContext = ApplicationVM.Instance;
            
            // The finder is initialised before its search filter is set and its four events are
            // hooked.
            ApplicationVM.Instance.ManagedHostFinder.Initialize();
            ApplicationVM.Instance.ManagedHostFinder.SetSearchFilter("[LED S/Box]", "LFD");
            ApplicationVM.Instance.ManagedHostFinder.OnStartDiscoveryEvent += managedHostFinder_OnStartDiscoveryEvent;
            ApplicationVM.Instance.ManagedHostFinder.OnStopDiscoveryEvent += managedHostFinder_OnStopDiscoveryEvent;
            ApplicationVM.Instance.ManagedHostFinder.OnHostDiscoveredEvent += managedHostFinder_OnHostDiscoveredEvent;
            ApplicationVM.Instance.ManagedHostFinder.OnDiscoveryCompletedEvent += managedHostFinder_OnDiscoveryCompletedEvent;

            IsVisibleChanged += addConnectionTab_VisibleChanged;
        }

        /// <summary>
        /// Gives every ComboBox in the list the current model-type options. Each box's index is
        /// saved first so the same position is selected again in the new options.
        /// </summary>
        public void UpdateCombosItemsSource()
        {
            foreach(ComboBox cb in listView.FindVisualChildren<ComboBox>())
            {
                int selectedIndex = cb.SelectedIndex;
                cb.ItemsSource = UIHelpers.ModelTypeOptions;
                cb.SelectedIndex = selectedIndex;
            }
        }

        /// <summary>
        /// Each time the tab becomes visible the manual-entry form is cleared. The select-all state
        /// is reset only when no discovered hosts are waiting.
        /// </summary>
        private void addConnectionTab_VisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IsVisible)
            {
                ApplicationVM.Instance.NewConnection.Clear();

                if (ApplicationVM.Instance.NewSearchedConnectionList.Count == 0)
                {
                    ApplicationVM.Instance.NewConnection.IsSelectAll = false;
                }
            }
        }

        #region - Discovery -

        private void button_Discover_Click(object sender, RoutedEventArgs e)
        {
            // The dialog takes CancelCallback, so cancelling the dialog stops a discovery that is
            // still running.
            progressBar = new Dialogs.ProgressBar(LanguageHelper.GetString(1022), true, CancelCallback, true);
            if (progressBar != null)
            {
                ApplicationVM.Instance.ManagedHostFinder.StartDiscovery();
                progressBar.ShowProgress();
            }
        }

        private void managedHostFinder_OnStartDiscoveryEvent(object sender, StartDiscoveryEventArgs e)
        {
            // Discover stays disabled while a search runs. Completion or cancel enables it again,
            // and CancelCallback uses this state to tell whether a search is active.
            this.btnDiscover.IsEnabled = false;
        }

        private void managedHostFinder_OnStopDiscoveryEvent(object sender, StopDiscoveryEventArgs e)
        {
            // The dialog is set to null after closing so that a later stop event does not try to
            // close it again.
            if (progressBar != null)
            {
                progressBar.CloseProgress();
                progressBar = null;
            }
        }

        private void managedHostFinder_OnHostDiscoveredEvent(object sender, HostDiscoveredEventArgs e)
        {
            if ((!ApplicationVM.Instance.NewSearchedConnectionList.Count(x => x.IPAddress.Equals(e.HostIP)).Equals(0))
                || (!ApplicationVM.Instance.NewConnectionList.Count(x => x.IPAddress.Equals(e.HostIP)).Equals(0))
                || (!ApplicationVM.Instance.TreeViewVM.DeviceInfoCollection.Count(x => x.IPAddress.Equals(e.HostIP)).Equals(0)))
            {
            }
            else
            {
                // Sub-devices of each known device are also checked. A match returns at once, so
                // the host is not listed.
                foreach(DeviceInfo di in ApplicationVM.Instance.TreeViewVM.DeviceInfoCollection)
                {
                    if (!di.SubDevices.Count(x => x.IPAddress.Equals(e.HostIP)).Equals(0))
                    {
                        return;
                    }
                }

                // New hosts arrive preselected, named by the model name the discovery reported.
                NewConnectionVM item = new NewConnectionVM() { Name = e.ModelName, IPAddress = e.HostIP, IsSelected = true };
                ApplicationVM.Instance.NewSearchedConnectionList.Add(item);
            }
        }

        private void managedHostFinder_OnDiscoveryCompletedEvent(object sender, DiscoveryCompletedEventArgs e)
        {
            // Re-enables Discover and ends the search. The progress dialog itself is closed only
            // in the stop-event handler.
            this.btnDiscover.IsEnabled = true;
            ApplicationVM.Instance.ManagedHostFinder.StopDiscovery();
        }

        /// <summary>
        /// Progress bar Cancel callback.
        /// </summary>
        /// <param name="sender"></param>
        public void CancelCallback(object sender)
        {
            // A disabled Discover button means a search is in progress. If the button is enabled,
            // the cancel does nothing.
            if (!this.btnDiscover.IsEnabled)
            {
                this.btnDiscover.IsEnabled = true;
                ApplicationVM.Instance.ManagedHostFinder.StopDiscovery();
            }
        }

        #endregion

        private void tb_SBoxName_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            // IsNullOrWhiteSpace alone already covers empty text. Blank input is thrown away by
            // reloading the bound value into the box, so the previous name returns. Any other text
            // is written back to the view model.
            if (string.IsNullOrEmpty(tb.Text) || string.IsNullOrWhiteSpace(tb.Text))
            {
                tb.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
                return;
            }
            tb.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        private void cb_Connection_Checked(object sender, RoutedEventArgs e)
        {
            // The select-all box is ticked only once every discovered entry is selected.
            if (ApplicationVM.Instance.NewSearchedConnectionList.All(x => x.IsSelected))
            {
                ApplicationVM.Instance.NewConnection.IsSelectAll = true;
            }
        }

        private void cb_Connection_Unchecked(object sender, RoutedEventArgs e)
        {
            // The select-all box is cleared only when no entry is selected; UpdateSelectAllStatus
            // then runs in every case.
            if (ApplicationVM.Instance.NewSearchedConnectionList.All(x => !(x.IsSelected)))
            {
                ApplicationVM.Instance.NewConnection.IsSelectAll = false;
            }
            ApplicationVM.Instance.NewConnection.UpdateSelectAllStatus();
        }

        #region - Add Button Event -

        private void button_Add_Click(object sender, RoutedEventArgs e)
        {
            // Moving focus to the grid takes it away from any text box being edited, so that box's
            // lost-focus handling runs before the form values are read.
            dataGrid.Focus();

            bool isNewAdded = false;
            // The typed address is handled first, then each selected discovered entry. Each one
            // must pass the validity and duplicate checks before it joins NewConnectionList.
            if (isValidIPAddress(ApplicationVM.Instance.NewConnection.IPAddress))
            {
                if (!isDuplicateIPAddress(ApplicationVM.Instance.NewConnection.IPAddress))
                {
                    NewConnectionVM newConnection = new NewConnectionVM() { IPAddress = ApplicationVM.Instance.NewConnection.IPAddress, IsSelected = true };
                    // When the address type cannot be worked out from the text, the IPv4/IPv6
                    // choice from the entry form is used.
                    if (newConnection.IPAddress.GetIPType().Equals(AddressFamily.Unknown))
                    {
                        newConnection.IPAddressHelper.SetIPType(ApplicationVM.Instance.NewConnection.IPAddressHelper.IsIPv6);
                    }
                    // Every cabinet-group and IG address of the new entry starts as the helper's
                    // zero gateway address.
                    newConnection.IPAddressesCG.ForEach(x => x.IPAddress = newConnection.IPAddressHelper.DefaultGatewayZeroIP);
                    newConnection.IPAddressesIG.ForEach(x => x.IPAddress = newConnection.IPAddressHelper.DefaultGatewayZeroIP);
                    ApplicationVM.Instance.NewConnectionList.Add(newConnection);
                    isNewAdded = true;
                }
                else
                {
                    // A duplicate typed address stops the whole add before any discovered entry is
                    // looked at.
                    LEDMessageBox.Show(LanguageHelper.GetString(1051));
                    return;
                }
            }

            bool isSelectAdded = false;
            // Loops over a ToList copy because moved entries are removed from
            // NewSearchedConnectionList inside the loop.
            foreach (NewConnectionVM n in ApplicationVM.Instance.NewSearchedConnectionList.ToList())
            {
                if (n.IsSelected && isValidIPAddress(n.IPAddress))
                {
                    if (!isDuplicateIPAddress(n.IPAddress))
                    {
                        NewConnectionVM newConnection = new NewConnectionVM() { IPAddress = n.IPAddress, Name = n.Name, IsSelected = true };
                        if (newConnection.IPAddress.GetIPType().Equals(AddressFamily.Unknown))
                        {
                            newConnection.IPAddressHelper.SetIPType(ApplicationVM.Instance.NewConnection.IPAddressHelper.IsIPv6);
                        }
                        newConnection.IPAddressesCG.ForEach(x => x.IPAddress = newConnection.IPAddressHelper.DefaultGatewayZeroIP);
                        newConnection.IPAddressesIG.ForEach(x => x.IPAddress = newConnection.IPAddressHelper.DefaultGatewayZeroIP);
                        ApplicationVM.Instance.NewConnectionList.Add(newConnection);
                        ApplicationVM.Instance.NewSearchedConnectionList.Remove(n);
                        isSelectAdded = true;
                    }
                    else
                    {
                        // A duplicate stops the loop here. Entries already moved stay in the
                        // pending list, and the form is not cleared.
                        LEDMessageBox.Show(LanguageHelper.GetString(1051));
                        return;
                    }
                }
            }

            // The form is cleared only when at least one entry was added. If nothing was added,
            // message 1029 is shown instead.
            if (isNewAdded || isSelectAdded)
            {
                ApplicationVM.Instance.NewConnection.Clear();
            }
            
            if(!isNewAdded && !isSelectAdded)
            {
                LEDMessageBox.Show(LanguageHelper.GetString(1029));
                return;
            }
            
            dataGrid.Focus();
            if (scrollViewer != null)
            {
                // Scrolls to the end so the rows just added are visible.
                scrollViewer.ScrollToBottom();                
            }

            if(ApplicationVM.Instance.NewSearchedConnectionList.Count == 0)
            {
                ApplicationVM.Instance.NewConnection.IsSelectAll = false;
            }
        }

        #endregion
        
        #region - PIN Apply Button Event -

        private void button_ApplyPIN_Click(object sender, RoutedEventArgs e)
        {
            // Copies the PIN from the entry form onto every pending connection, then clears the
            // form's PIN.
            foreach (NewConnectionVM n in ApplicationVM.Instance.NewConnectionList)
            {
                n.PINHelper.PIN = ApplicationVM.Instance.NewConnection.PINHelper.PIN;
            }
            ApplicationVM.Instance.NewConnection.PINHelper.PIN = string.Empty;
        }

        #endregion
        
        private void button_GridRowDelete_Click(object sender, RoutedEventArgs e)
        {
            // Deletes the grid's current item from the discovered list after a Yes answer. Its
            // address is formatted into prompt string 1042.
            NewConnectionVM selectedItem = (NewConnectionVM)dataGrid.CurrentItem;
            if (LEDMessageBox.Show(string.Format(CultureInfo.InvariantCulture, LanguageHelper.GetString(1042), selectedItem.IPAddress), LEDMessageBoxType.YesNo) == LEDMessageBoxResult.Yes)
            {
                ApplicationVM.Instance.NewSearchedConnectionList.Remove(selectedItem);
            }
        }

        private void button_Connect_Click(object sender, RoutedEventArgs e)
        {
            // Any clash among the pending addresses, or with devices already present, blocks the
            // whole connect.
            if (anyDuplicateIPAddressPresent())
            {
                LEDMessageBox.Show(LanguageHelper.GetString(1051));
                return;
            }

            if (ApplicationVM.Instance.NewConnectionList.Count > 0)
            {                
                // Auto-refresh is switched off before connecting; StartThreads runs after
                // AddConnections.
                ApplicationVM.Instance.SupportVM.IsAutoRefreshOn = false;                
                
                LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper _SWUpdateUtilityWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
                foreach (NewConnectionVM nc in ApplicationVM.Instance.NewConnectionList)
                {
                    if (nc.UseIGIP)
                    {
                        // Only entries using an IG address are checked. A positive result from the
                        // PIN check leads to a read of the IG resolution with the same address and
                        // PIN.
                        int ret = _SWUpdateUtilityWrapper.CheckPINValidToConnectFromSBox(nc.IPAddress, nc.PINHelper.PIN);
                        if (ret > 0)
                        {
                            nc.IGResolution = _SWUpdateUtilityWrapper.GetIGResolutionFromSBox(nc.IPAddress, nc.PINHelper.PIN);
                        }
                    }
                }

                ApplicationVM.Instance.AddConnections(LanguageHelper.GetString(1046));
                ApplicationVM.Instance.SupportVM.StartThreads();
            }
        }

        private void button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Leaves for the device tab only after a Yes answer. The pending lists are left as
            // they are.
            if (LEDMessageBox.Show(LanguageHelper.GetString(1055), LEDMessageBoxType.YesNo) == LEDMessageBoxResult.Yes)
            {
                ApplicationVM.Instance.ShowHideMainWindowTabs(MainWindowTabs.DeviceTab);
            }
        }

        #region - Select All -

        /// <summary>
        /// Select-all and its reverse set IsSelected on every discovered entry.
        /// </summary>
        private void cb_All_Checked(object sender, RoutedEventArgs e)
        {
            foreach(NewConnectionVM nc in ApplicationVM.Instance.NewSearchedConnectionList)
            {
                nc.IsSelected = true;
            }
        }

        private void cb_All_Unchecked(object sender, RoutedEventArgs e)
        {
            foreach (NewConnectionVM nc in ApplicationVM.Instance.NewSearchedConnectionList)
            {
                nc.IsSelected = false;
            }
        }

        #endregion
        
        #region - Validation Helper -

        private bool isValidIPAddress(string ipAddress)
        {
            if (string.IsNullOrEmpty(ipAddress) || string.IsNullOrWhiteSpace(ipAddress) || ipAddress.Equals("0.0.0.0") || ipAddress.Equals("::"))
            {
                return false;
            }

            return true;
        }

        private bool isDuplicateIPAddress(string ipAddress)
        {
            bool isDuplicateIPAddress = false;
            foreach (NewConnectionVM nc in ApplicationVM.Instance.NewConnectionList)
            {
                if (ipAddress.Equals(nc.IPAddress))
                {
                    isDuplicateIPAddress = true;
                }
                else
                {
                    // The inner loop stops once a match is found. CG and IG lists are read at each
                    // index up to CabinetGroupCountMax, so both lists must hold at least that many
                    // items.
                    for (int index = 0; index < nc.CabinetGroupCountMax && !isDuplicateIPAddress; index++)
                    {
                        if (ipAddress.Equals(nc.IPAddressesCG[index].ActualIPOrZeroIPIfDefault))
                        {
                            isDuplicateIPAddress = true;
                        }
                        else if (ipAddress.Equals(nc.IPAddressesIG[index].ActualIPOrZeroIPIfDefault))
                        {
                            isDuplicateIPAddress = true;
                        }                      
                    }
                }

                if (isDuplicateIPAddress)
                {
                    break;
                }
            }

            if (!isDuplicateIPAddress)
            {
                foreach (DeviceInfo di in ApplicationVM.Instance.TreeViewVM.DeviceInfoCollection)
                {
                    if (ipAddress.Equals(di.IPAddress))
                    {
                        isDuplicateIPAddress = true;
                    }
                    else
                    {
                        foreach (DeviceInfo sdi in di.SubDevices)
                        {
                            if (ipAddress.Equals(sdi.IPAddress))
                            {
                                isDuplicateIPAddress = true;
                            }
                        }
                    }

                    if (isDuplicateIPAddress)
                    {
                        break;
                    }
                }
            }

            return isDuplicateIPAddress;
        }

        /// <summary>
        /// Returns true if an address is used twice among the pending connections, or if one is
        /// already used by a known device.
        /// </summary>
        private bool anyDuplicateIPAddressPresent()
        {
            List<string> ncipList = new List<string>();
            foreach (NewConnectionVM nc in ApplicationVM.Instance.NewConnectionList)
            {
                if (isValidIPAddress(nc.IPAddress))
                {
                    ncipList.Add(nc.IPAddress);
                }
                
                // Validity is judged on ActualIPOrZeroIPIfDefault, but the raw IPAddress is what
                // gets collected.
                for (int index = 0; index < nc.CabinetGroupCountMax; index++)
                {
                    if (isValidIPAddress(nc.IPAddressesCG[index].ActualIPOrZeroIPIfDefault))
                    {
                        ncipList.Add(nc.IPAddressesCG[index].IPAddress);
                    }
                    if (isValidIPAddress(nc.IPAddressesIG[index].ActualIPOrZeroIPIfDefault))
                    {
                        ncipList.Add(nc.IPAddressesIG[index].IPAddress);
                    }
                }
            }

            List<string> lstCheckIPAddressesAvailables = new List<string>();
            // Every top-level device address is collected. Sub-device addresses are collected only
            // for Tizen S/Box devices, and IG sub-devices only when UseIGIP is set.
            foreach (DeviceInfo di in ApplicationVM.Instance.TreeViewVM.DeviceInfoCollection)
            {
                lstCheckIPAddressesAvailables.Add(di.IPAddress);
                if (di.IsTizenSBox)
                {
                    foreach (DeviceInfo sdi in di.SubDevices)
                    {
                        if (isValidIPAddress(sdi.IPAddressHelper.ActualIPOrZeroIPIfDefault))
                        {
                            lstCheckIPAddressesAvailables.Add(sdi.IPAddress);
                        }
                    }
                    if (di.UseIGIP)
                    {
                        foreach (DeviceInfo sdi in di.SubDevicesIG)
                        {
                            if (isValidIPAddress(sdi.IPAddressHelper.ActualIPOrZeroIPIfDefault))
                            {
                                lstCheckIPAddressesAvailables.Add(sdi.IPAddress);
                            }
                        }
                    }

                }
            }

            if (!ncipList.GroupBy(x => x).Any(g => g.Count() > 1) && lstCheckIPAddressesAvailables.Intersect(ncipList).Count() <= 0)               
            {
                return false;
            }

            return true;
        }


        #endregion

        #region ListBox Selection on mouse move

        /// <summary>
        /// Saves the press point and current offset. Without a ScrollViewer in the list, no drag
        /// starts.
        /// </summary>
        private void scrollViewer_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var scrollViewer = listView.GetFirstChildOfType<ScrollViewer>();

            if (scrollViewer != null)
            {
                mouseLeftButtonDownPoint = e.GetPosition(scrollViewer);
                vOffset = scrollViewer.VerticalOffset;
                mouseLeftButtonDown = true;
            }
        }

        private void scrollViewer_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            var scrollViewer = listView.GetFirstChildOfType<ScrollViewer>();

            // Presses on a Thumb are left to the scrollbar's own dragging. A move without a
            // recorded press is ignored.
            if (scrollViewer != null && mouseLeftButtonDown && !(e.OriginalSource is Thumb))
            {
                if ((mouseLeftButtonDownPoint.Y - e.GetPosition(scrollViewer).Y) != 0)
                {
                    // The new offset is the start offset plus the upward distance moved. For
                    // example, starting at offset 100 and dragging up 30 pixels scrolls to 130.
                    scrollViewer.ScrollToVerticalOffset(vOffset + (mouseLeftButtonDownPoint.Y - e.GetPosition(scrollViewer).Y));
                }
            }
        }

        private void scrollViewer_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            mouseLeftButtonDown = false;
        }

        private void scrollViewer_MouseLeave(object sender, MouseEventArgs e)
        {
            mouseLeftButtonDown = false;
        }

        #endregion

        #region - TextBox Validation n Copy Paste -

        /// <summary>
        /// Rejects the whole text input if it contains any filtered character.
        /// </summary>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            foreach (char ch in lstNameFilter)
            {
                if (e.Text.Contains(ch))
                {
                    e.Handled = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Takes over Paste in name boxes. Filtered characters are removed, and the text is cut to
        /// fit MaxLength.
        /// </summary>
        private void TextBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste && Clipboard.ContainsText())
            {
                string str = Clipboard.GetText();

                lstNameFilter.ForEach(ch =>
                {
                    str = str.Replace(ch.ToString(), string.Empty);
                });

                if (str.Length > 0)
                {
                    TextBox tb = (TextBox)sender;
                    // Selected text will be replaced, so its length counts as free room. For
                    // example, MaxLength 20 with 18 characters and 3 selected leaves 5.
                    int remainingLength = tb.MaxLength + tb.SelectionLength - tb.Text.Length;

                    if (remainingLength > 0)
                    {
                        if (str.Length > remainingLength)
                        {
                            str = str.Substring(0, remainingLength);
                        }

                        int currentCaretPosition = tb.SelectionStart;
                        tb.SelectedText = str;
                        tb.SelectionLength = 0;
                        // Puts the caret just after the inserted text.
                        tb.SelectionStart = currentCaretPosition + str.Length;
                    }
                }

                // The default paste is always suppressed for text on the clipboard, even when
                // nothing was inserted.
                e.Handled = true;
            }
        }

        #endregion
    }
}
