/*
 * Creates a new device group or edits an existing one through the shared DeviceGroupingVM, tree
 * view model and workflow wrapper singletons. The constructor stores the group's original name in
 * the view model, loads the candidate devices and sets their IsSelectedForGrouping flags, and OK
 * reads those flags back. OK checks the typed name against existing groups and then creates or
 * renames the group. It picks a master device and one random token, moves newly checked devices
 * into the group and moves unchecked members back to the top level of the tree. Each change is
 * written through the workflow database calls, and the views are refreshed afterwards. Ungroup
 * confirms first, moves every member out and then deletes the group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using LEDDisplayManagement.ViewModel;
using LEDWorkflowCLIWrapper;

using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.MessageBox;
using System.Security.Cryptography;

namespace LEDDisplayManagement.Dialogs
{ 
    public partial class DeviceGrouping : BasePopupWindow
    {
        /// <summary>
        /// Set once by the constructor. True means a new group is being created; false means the
        /// group named by OldGroupName is being edited.
        /// </summary>
        readonly bool addDialog = true;

        public DeviceGrouping(bool addDlg, string groupName)
        {
            InitializeComponent();

            this.DataContext = LEDDisplayManagement.ViewModel.ApplicationVM.Instance.DeviceGroupingVM;

            addDialog = addDlg;

            // OldGroupName keeps the name the dialog opened with, and both button handlers use it
            // to find the existing group even after the text box is changed.
            ApplicationVM.Instance.DeviceGroupingVM.OldGroupName = groupName;
            ApplicationVM.Instance.DeviceGroupingVM.NewGroupName = groupName;

            sboxSelectAllChkBx.IsChecked = false;
            ApplicationVM.Instance.DeviceGroupingVM.AllSBoxesSelected = false;

            if (addDialog == true)
            {
                this.Title = LanguageHelper.GetString("LID_LBL_Device_Grouping");
                btnUngroup.Visibility = System.Windows.Visibility.Collapsed;
                ApplicationVM.Instance.DeviceGroupingVM.LoadAllSBoxCollection(string.Empty);
                // In add mode the check marks are cleared on the tree's device collection, so no
                // device starts out selected.
                ApplicationVM.Instance.TreeViewVM.DeviceInfoCollection.ToList().ForEach(x => { x.IsSelectedForGrouping = false; });

                tbGroupName.Focus();
                Keyboard.Focus(tbGroupName);
                // Puts the caret after any text already in the name box.
                tbGroupName.CaretIndex = tbGroupName.Text.Length;
            }
            else
            {
                this.Title = LanguageHelper.GetString("LID_LBL_Group_Edit");
                btnUngroup.Visibility = System.Windows.Visibility.Visible;
                ApplicationVM.Instance.DeviceGroupingVM.LoadAllSBoxCollection(ApplicationVM.Instance.DeviceGroupingVM.OldGroupName);

                // In edit mode every flag is cleared first and then set again on the group's
                // current members, so the checkboxes start out showing the group's present
                // membership.
                ApplicationVM.Instance.DeviceGroupingVM.AllSBoxCollection.ToList().ForEach(x => { x.IsSelectedForGrouping = false; });
                GroupInfo groupInfo = ApplicationVM.Instance.TreeViewVM.GroupInfoCollection.OfType<GroupInfo>().FirstOrDefault<GroupInfo>(x => x.Name == ApplicationVM.Instance.DeviceGroupingVM.OldGroupName);
                if (groupInfo != null)
                {
                    groupInfo.SubDevices.ToList().ForEach(x => { x.IsSelectedForGrouping = true; });
                }
            }
        }

        private void cb_CheckedUnchecked(object sender, RoutedEventArgs e)
        {
            ApplicationVM.Instance.DeviceGroupingVM.UpdateUI();
        }

        private void ButtonUngroup_Click(object sender, RoutedEventArgs e)
        {
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper workflow = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            // Nothing changes unless the user answers Yes.
            if (LEDMessageBox.Show(LanguageHelper.GetString("LID_Msg_Ungroup"), LEDMessageBoxType.YesNo) == LEDMessageBoxResult.Yes)
            {
                GroupInfo groupInfo = ApplicationVM.Instance.TreeViewVM.GroupInfoCollection.OfType<GroupInfo>().FirstOrDefault<GroupInfo>(x => x.Name == ApplicationVM.Instance.DeviceGroupingVM.OldGroupName);
                if (groupInfo != null)
                {
                    // Each member is returned to the top level of the tree. An empty group name is
                    // written to the database, and group play is switched off with an empty master
                    // address and token.
                    foreach (DeviceInfo device in groupInfo.SubDevices)
                    {
                        device.GroupName = string.Empty;
                        device.IsGroupSelected = false;
                        workflow.UpdateGroupDeviceDB(device.GroupName, device.IPAddress, 0);
                        ApplicationVM.Instance.TreeViewVM.GroupInfoCollection.Add(device);
                        ApplicationVM.Instance.DeviceGroupingVM.SetGroupPlayAsync(device, false, "", "");
                    }
                    ApplicationVM.Instance.TreeViewVM.SelectedNode.IsSelectedInTreeView = true;
                    // The group node is removed from the tree and the database only after its
                    // members have been moved out.
                    ApplicationVM.Instance.TreeViewVM.GroupInfoCollection.Remove(groupInfo);
                    workflow.DeleteGroupDB(groupInfo.Name);
                }
                ApplicationVM.Instance.ViewPortVM.UpdateViewportLabel();
                // The refresh calls run even when no group with the old name was found.
                ApplicationVM.Instance.TreeViewVM.SyncGroupAndDeviceInfoCollections();

                this.Close();
            }
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            // Takes a snapshot of the checked devices before the collections are changed below.
            List<DeviceInfo> selectedDevices = ApplicationVM.Instance.DeviceGroupingVM.AllSBoxCollection.Where(x => x.IsSelectedForGrouping == true).ToList();
            GroupInfo groupInfo = null;
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper workflow = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            if (addDialog)
            {
                // Names are compared ignoring case under the current culture, so an existing group
                // whose name differs from the typed one only by case also blocks the add. The
                // handler then returns and the dialog stays open with nothing changed.
                GroupInfo existingGroup = ApplicationVM.Instance.TreeViewVM.GroupInfoCollection.OfType<GroupInfo>().FirstOrDefault(x => x.Name.Equals(tbGroupName.Text, StringComparison.CurrentCultureIgnoreCase));
                if (existingGroup != null)
                {
                    LEDMessageBox.Show(LanguageHelper.GetString("LID_Msg_Group_Exists"));
                    return;
                }
                groupInfo = new GroupInfo(tbGroupName.Text);
                workflow.AddGroupDB(tbGroupName.Text);
            }
            else
            {
                // Equals here is case-sensitive, so a change of case alone counts as a rename. The
                // search below skips the group being edited, so renaming it to the same letters in
                // upper case is allowed: the only group that matches ignoring case is the old one,
                // and it is excluded.
                if (!ApplicationVM.Instance.DeviceGroupingVM.OldGroupName.Equals(tbGroupName.Text))
                {
                    GroupInfo existingGroup = ApplicationVM.Instance.TreeViewVM.GroupInfoCollection.OfType<GroupInfo>().FirstOrDefault(x => x.Name.Equals(tbGroupName.Text, StringComparison.CurrentCultureIgnoreCase) && x.Name != ApplicationVM.Instance.DeviceGroupingVM.OldGroupName);
                    if (existingGroup != null)
                    {
                        LEDMessageBox.Show(LanguageHelper.GetString("LID_Msg_Group_Exists"));
                        return;
                    }
                }
                groupInfo = ApplicationVM.Instance.TreeViewVM.GroupInfoCollection.OfType<GroupInfo>().FirstOrDefault<GroupInfo>(x => x.Name == ApplicationVM.Instance.DeviceGroupingVM.OldGroupName);
                if (groupInfo != null && !ApplicationVM.Instance.DeviceGroupingVM.OldGroupName.Equals(tbGroupName.Text))
                {
                    groupInfo.Name = tbGroupName.Text;
                    // The new name is passed first and the old name second. Every member's
                    // GroupName is updated too, so it matches the renamed group.
                    workflow.RenameGroupDB(groupInfo.Name,ApplicationVM.Instance.DeviceGroupingVM.OldGroupName);
                    groupInfo.SubDevices.ToList().ForEach(x => { x.GroupName = groupInfo.Name; });
                }
            }
            // groupInfo is null only in edit mode when no group has the old name, and then just
            // the refresh calls run.
            if (groupInfo != null)
            {
                bool gotMaster = false;
                // The master defaults to the first checked device. The first checked device that
                // has any sub-device with LightSensorLuxValue above 0 replaces it. For example,
                // with A, B and C checked and only B's sub-device reading 5, B becomes the master.
                // With nothing checked the master is null and the address is empty.
                DeviceInfo masterDevice = selectedDevices.FirstOrDefault();
                foreach (DeviceInfo device in selectedDevices)
                {
                    foreach (DeviceInfo subDevices in device.SubDevices)
                    {
                        if (subDevices.LightSensorLuxValue > 0)
                        {
                            masterDevice = device;
                            gotMaster = true;
                            break;
                        }
                    }
                    if (gotMaster) break;
                }
                // After getting the Master. Generating Random token. 
                string computationIPAddress = masterDevice != null ? masterDevice.IPAddress : string.Empty;
                // 16 random bytes encode to a 24-character Base64 token, and every device added in
                // this call receives the same token.
                byte[] data = new byte[16];
                new RNGCryptoServiceProvider().GetBytes(data);
                string token = Convert.ToBase64String(data);

                foreach (DeviceInfo device in selectedDevices)
                {
                    // Only devices that are not already members are moved. They are taken off the
                    // top level, their group play is set with the master address and token, and
                    // three picture settings are reset. Members that stay keep their settings and
                    // get no new token.
                    if (!groupInfo.SubDevices.Contains(device))
                    {
                        device.IsGroupSelected = false;
                        device.GroupName = groupInfo.Name;
                        ApplicationVM.Instance.TreeViewVM.GroupInfoCollection.Remove(device);
                        groupInfo.SubDevices.Add(device);
                        workflow.UpdateGroupDeviceDB(device.GroupName, device.IPAddress,0);
                        ApplicationVM.Instance.DeviceGroupingVM.SetGroupPlayAsync(device, true, computationIPAddress , token);
                        device.InverseToneMapping = false;
                        device.DynamicPeaking = 0;
                        device.ColorMapping = false;
                    }

                    // Clock sync is applied to every checked device of these three series, whether
                    // it was just added or was already a member.
                    if (device.ModelNameSeries == ModelNameSeries.eCX4B || device.ModelNameSeries == ModelNameSeries.eCV4B || device.ModelNameSeries == ModelNameSeries.eCS4B)
                    {
                        ApplicationVM.Instance.ClockSetVM.ApplyGroupSyncClock(device);
                    }
                }
                // ToList makes a copy, so removing items from SubDevices inside the loop does not
                // disturb the enumeration. Members left unchecked go back to the top level with
                // group play switched off.
                foreach (DeviceInfo device in groupInfo.SubDevices.Where(x => x.IsSelectedForGrouping == false).ToList())
                {
                    device.GroupName = string.Empty;
                    device.IsGroupSelected = false;
                    workflow.UpdateGroupDeviceDB(device.GroupName, device.IPAddress,0);
                    groupInfo.SubDevices.Remove(device);
                    ApplicationVM.Instance.TreeViewVM.GroupInfoCollection.Add(device);                    
                    ApplicationVM.Instance.DeviceGroupingVM.SetGroupPlayAsync(device, false, "", "");
                }

                // A new group is inserted just before the first standalone device. For [G1, G2,
                // D1] it goes in at index 2. If the top level holds no devices, the group is added
                // at the end.
                if (!ApplicationVM.Instance.TreeViewVM.GroupInfoCollection.Contains(groupInfo))
                {
                    DeviceInfo measureViewMenuItem = ApplicationVM.Instance.TreeViewVM.GroupInfoCollection.OfType<DeviceInfo>().FirstOrDefault();
                    if (measureViewMenuItem != null)
                    {
                        int index = ApplicationVM.Instance.TreeViewVM.GroupInfoCollection.IndexOf(measureViewMenuItem);
                        ApplicationVM.Instance.TreeViewVM.GroupInfoCollection.Insert(index, groupInfo);
                    }
                    else
                    {
                        ApplicationVM.Instance.TreeViewVM.GroupInfoCollection.Add(groupInfo);
                    }
                }
                // Layout indexes are renumbered 0 to n−1 in member order, so after the second of
                // three members is removed the remaining two become 0 and 1.
                int layoutIndex = 0;
                foreach (var subDevice in groupInfo.SubDevices)
                {
                    subDevice.LayoutIndex = layoutIndex;
                    layoutIndex++;
                }
                groupInfo.SubDevices.ToList().ForEach(x => { x.IsGroupSelected = false; });
                ApplicationVM.Instance.TreeViewVM.SelectedNode.IsSelectedInTreeView = true;
            }

            // Runs even when the name check returned early in no case here, since that path
            // already left the method.
            ApplicationVM.Instance.GroupLayoutVM.RefreshGroupLayoutViews();
            ApplicationVM.Instance.ViewPortVM.UpdateViewportLabel();
            ApplicationVM.Instance.TreeViewVM.SyncGroupAndDeviceInfoCollections();
            this.Close();
        }
    }
}
