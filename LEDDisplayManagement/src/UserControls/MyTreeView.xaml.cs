/*
 * Left navigation tree of the main window: groups, controllers (SBoxes) and their cabinet groups
 * from TreeViewVM.GroupInfoCollection. A node selected by the user, or by code through
 * DeviceInfo.IsSelectedInTreeView, becomes TreeViewVM.SelectedNode. Selecting a group flags its
 * SBoxes IsGroupSelected and makes its first SBox the selected node, so that settings go to the
 * whole group; selecting a cabinet listed under an SBox without cabinet IPs selects that SBox. The
 * viewport then shows the node's cabinets (an SBox's first cabinet group), no cabinet is selected,
 * and the group layout follows the node's SBox.
 */
using LEDDisplayManagement.ViewModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace LEDDisplayManagement.UserControls
{
    /// <summary>
    /// Interaction logic for MyTreeView.xaml
    /// </summary>
    public partial class MyTreeView : UserControl
    {
        // Set while a group selection moves the tree's selection to the group's first SBox.
        private bool selectingGroup;

        public MyTreeView()
        {
            InitializeComponent();
        }

        private void treeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (selectingGroup)
            {
                return;
            }

            TreeViewVM treeViewVM = ApplicationVM.Instance.TreeViewVM;
            GroupInfo group = e.NewValue as GroupInfo;
            foreach (DeviceInfo sbox in treeViewVM.DeviceInfoCollection)
            {
                sbox.IsGroupSelected = group != null && group.SubDevices.Contains(sbox);
            }

            DeviceInfo node = e.NewValue as DeviceInfo ?? group?.SubDevices.FirstOrDefault();
            // A cabinet listed under an SBox without cabinet IPs is no node of its own: its SBox is selected.
            node = node?.Parent?.IsTizenSBox == false ? node.Parent : node;
            if (node != null)
            {
                selectingGroup = node != e.NewValue;
                treeViewVM.SelectedNode = node;
                selectingGroup = false;
                ApplicationVM.Instance.LastSelectedDevice = null;
                ApplicationVM.Instance.ViewPortVM.ViewportDictionary.Values.SelectMany(x => x.ViewPortDevices).ToList().ForEach(x => x.IsSelectedInViewPort = false);
                ApplicationVM.Instance.ViewPortVM.UpdateViewport(node.IsTizenSBox && node.SubDevices.Count > 0 ? node.SubDevices[0].IPAddress : node.IPAddress);
                ApplicationVM.Instance.GroupLayoutVM.RefreshGroupLayoutViews();
            }
        }
    }
}
