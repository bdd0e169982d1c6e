/*
 * The device tree. DeviceInfoCollection lists every S-Box (grouped or not), GroupInfoCollection
 * is the tree's top level: groups (GroupInfo, with their S-Boxes) and S-Boxes in no group.
 * A node is selected by setting its IsSelectedInTreeView; the last node so flagged becomes
 * SelectedNode and the previous one is cleared. SelectedNodeParent is the S-Box the selected
 * node belongs to. GetSelectedDeviceList gives the S-Boxes the settings commands go to (every
 * S-Box flagged IsGroupSelected when a group is selected), or with cabinetGroups their cabinet
 * groups (the selected one alone when a cabinet group is selected).
 */
namespace LEDDisplayManagement.ViewModel
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using LEDDisplayManagement.Helpers;

    public class TreeViewVM : ViewModelBase
    {
        private readonly HashSet<DeviceInfo> watchedNodes = new HashSet<DeviceInfo>();
        private DeviceInfo selectedNode;
        private int deviceTabInformationViewWidth = 310;
        private bool isTizenSBoxSelected;

        public TreeViewVM()
        {
            this.DeviceInfoCollection.CollectionChanged += (sender, e) => this.Watch(this.AllNodes());
        }

        public ObservableCollection<DeviceInfo> DeviceInfoCollection { get; } = new ObservableCollection<DeviceInfo>();

        public ObservableCollection<object> GroupInfoCollection { get; } = new ObservableCollection<object>();

        public int DeviceTabInformationViewWidth
        {
            get { return this.deviceTabInformationViewWidth; }
            set { this.SetProperty(ref this.deviceTabInformationViewWidth, value); }
        }

        public bool IsTizenSBoxSelected
        {
            get { return this.isTizenSBoxSelected; }
            set { this.SetProperty(ref this.isTizenSBoxSelected, value); }
        }

        public DeviceInfo SelectedNode
        {
            get
            {
                List<DeviceInfo> nodes = this.AllNodes();
                this.Watch(nodes);

                // Keeps a selection whose flag was cleared or whose node left the tree from
                // sticking while another node is flagged.
                if (this.selectedNode == null || !this.selectedNode.IsSelectedInTreeView || !nodes.Contains(this.selectedNode))
                {
                    DeviceInfo flagged = nodes.FirstOrDefault(x => x.IsSelectedInTreeView && x != this.selectedNode);
                    if (flagged != null)
                    {
                        this.Select(flagged);
                    }
                }

                return nodes.Contains(this.selectedNode) ? this.selectedNode : null;
            }

            set
            {
                if (value != null)
                {
                    value.IsSelectedInTreeView = true;
                }

                this.Select(value);
            }
        }

        public DeviceInfo SelectedNodeParent
        {
            get
            {
                DeviceInfo node = this.SelectedNode;
                if (node == null || string.IsNullOrEmpty(node.IPAddressParent))
                {
                    return node;
                }

                return this.DeviceInfoCollection.FirstOrDefault(x => x.IPAddress == node.IPAddressParent) ?? node;
            }
        }

        public static List<DeviceInfo> GetSelectedDeviceList(bool cabinetGroups = false)
        {
            TreeViewVM treeViewVM = ApplicationVM.Instance.TreeViewVM;
            DeviceInfo node = treeViewVM.SelectedNode;
            List<DeviceInfo> result = new List<DeviceInfo>();
            if (node == null)
            {
                return result;
            }

            bool groupSelected = node.IsGroupSelected;
            List<DeviceInfo> sboxes = groupSelected ? treeViewVM.DeviceInfoCollection.Where(x => x.IsGroupSelected).ToList() : new List<DeviceInfo> { treeViewVM.SelectedNodeParent };
            if (!cabinetGroups)
            {
                return sboxes;
            }

            foreach (DeviceInfo sbox in sboxes)
            {
                if (!sbox.IsTizenSBox)
                {
                    result.Add(sbox);
                }
                else if (!groupSelected && node != sbox && sbox.SubDevices.Contains(node))
                {
                    result.Add(node);
                }
                else
                {
                    result.AddRange(sbox.SubDevices);
                }
            }

            return result;
        }

        /// <summary>
        /// Puts the S-Boxes of DeviceInfoCollection in tree order: group members where their
        /// group stands, then the S-Boxes that are not in the tree.
        /// </summary>
        public void SyncGroupAndDeviceInfoCollections()
        {
            List<DeviceInfo> ordered = new List<DeviceInfo>();
            foreach (object node in this.GroupInfoCollection)
            {
                if (node is GroupInfo group)
                {
                    ordered.AddRange(group.SubDevices.Where(x => this.DeviceInfoCollection.Contains(x)));
                }
                else if (node is DeviceInfo sbox && this.DeviceInfoCollection.Contains(sbox))
                {
                    ordered.Add(sbox);
                }
            }

            ordered = ordered.Distinct().Concat(this.DeviceInfoCollection.Where(x => !ordered.Contains(x)).ToList()).ToList();
            for (int index = 0; index < ordered.Count; index++)
            {
                int oldIndex = this.DeviceInfoCollection.IndexOf(ordered[index]);
                if (oldIndex != index)
                {
                    this.DeviceInfoCollection.Move(oldIndex, index);
                }
            }
        }

        /// <summary>
        /// Takes the node out of the tree (the S-Box lists, the top level and every group) and
        /// drops its viewport, on the UI thread. A cabinet group stays in its S-Box's sub-devices.
        /// </summary>
        public void RemoveDeviceInfo(DeviceInfo deviceInfo)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                this.DeviceInfoCollection.Remove(deviceInfo);
                this.GroupInfoCollection.Remove(deviceInfo);
                foreach (GroupInfo group in this.GroupInfoCollection.OfType<GroupInfo>())
                {
                    group.SubDevices.Remove(deviceInfo);
                }

                ApplicationVM.Instance.ViewPortVM.ViewportDictionary.Remove(deviceInfo.IPAddress);
                if (this.selectedNode == deviceInfo)
                {
                    this.Select(null);
                }
            });
        }

        /// <summary>
        /// Puts the new node where the old one stood, in every list that held the old one.
        /// </summary>
        public void RemoveAndAddDeviceInfo(DeviceInfo oldDeviceInfo, DeviceInfo newDeviceInfo)
        {
            Replace(this.DeviceInfoCollection, oldDeviceInfo, newDeviceInfo);
            Replace(this.GroupInfoCollection, oldDeviceInfo, newDeviceInfo);
            foreach (GroupInfo group in this.GroupInfoCollection.OfType<GroupInfo>())
            {
                Replace(group.SubDevices, oldDeviceInfo, newDeviceInfo);
            }

            if (this.selectedNode == oldDeviceInfo)
            {
                this.SelectedNode = newDeviceInfo;
            }
        }

        private static void Replace<T>(IList<T> list, DeviceInfo oldDeviceInfo, DeviceInfo newDeviceInfo) where T : class
        {
            int index = list.IndexOf(oldDeviceInfo as T);
            if (index >= 0)
            {
                list[index] = newDeviceInfo as T;
            }
        }

        /// <summary>
        /// S-Boxes and their cabinet groups (the nodes a tree can select).
        /// </summary>
        private List<DeviceInfo> AllNodes()
        {
            List<DeviceInfo> nodes = this.DeviceInfoCollection.ToList();
            nodes.AddRange(nodes.Where(x => x.IsTizenSBox).SelectMany(x => x.SubDevices).ToList());
            return nodes;
        }

        /// <summary>
        /// Listens to the selection flag of nodes not yet watched; a new node that is already
        /// flagged is selected, as its flag was set just before it joined the tree.
        /// </summary>
        private void Watch(IEnumerable<DeviceInfo> nodes)
        {
            DeviceInfo flagged = null;
            List<DeviceInfo> newNodes;
            lock (this.watchedNodes)
            {
                newNodes = nodes.Where(x => this.watchedNodes.Add(x)).ToList();
            }

            foreach (DeviceInfo node in newNodes)
            {
                node.PropertyChanged += this.Node_PropertyChanged;
                flagged = node.IsSelectedInTreeView ? node : flagged;
            }

            if (flagged != null)
            {
                this.Select(flagged);
            }
        }

        private void Node_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            DeviceInfo node = sender as DeviceInfo;
            if (e.PropertyName == nameof(DeviceInfo.IsSelectedInTreeView) && node != null && node.IsSelectedInTreeView && node != this.selectedNode)
            {
                this.Select(node);
            }
        }

        private void Select(DeviceInfo node)
        {
            DeviceInfo old = this.selectedNode;
            this.selectedNode = node;
            if (old != null && old != node && old.IsSelectedInTreeView)
            {
                old.IsSelectedInTreeView = false;
            }

            if (old != node)
            {
                this.NotifyPropertyChanged(nameof(this.SelectedNode));
                this.NotifyPropertyChanged(nameof(this.SelectedNodeParent));
            }
        }
    }
}
