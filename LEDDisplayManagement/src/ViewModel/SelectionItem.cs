/*
 * Rows of the auto-brightness, multiple-display ABL and location dialogs: a group (with its
 * S-Boxes) or a single S-Box that is in no group. GroupRow.Fill builds the group list and the
 * S-Box list from the device tree. A SelectionItem is a tickable row, a group row being ticked
 * when all its S-Boxes are. SelectionListVM is the part the auto-brightness and multiple-display
 * ABL view-models share: the two lists and their select-all ticks, IsTicked reading an S-Box's
 * stored tick and StoreTicks writing the changed ticks back to the S-Boxes.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    public class GroupRow : ViewModelBase
    {
        public string Name { get; set; }

        public List<DeviceInfo> Devices { get; } = new List<DeviceInfo>();

        /// <summary>
        /// Clears both lists and adds a row per group and per S-Box in no group; setUp is
        /// called on each new row.
        /// </summary>
        public static void Fill<T>(ObservableCollection<T> groups, ObservableCollection<T> sboxes, Action<T> setUp) where T : GroupRow, new()
        {
            groups.Clear();
            sboxes.Clear();
            foreach (object node in ApplicationVM.Instance.TreeViewVM.GroupInfoCollection)
            {
                T item = new T();
                if (node is GroupInfo group)
                {
                    item.Name = group.Name;
                    item.Devices.AddRange(group.SubDevices);
                    groups.Add(item);
                }
                else if (node is DeviceInfo sbox)
                {
                    item.Name = sbox.Name;
                    item.Devices.Add(sbox);
                    sboxes.Add(item);
                }

                setUp(item);
            }
        }
    }

    public class SelectionItem : GroupRow
    {
        private bool isSelected;

        public bool IsSelected
        {
            get { return this.isSelected; }
            set { this.SetProperty(ref this.isSelected, value); }
        }
    }

    public abstract class SelectionListVM : ViewModelBase
    {
        public ObservableCollection<SelectionItem> GroupCollection { get; } = new ObservableCollection<SelectionItem>();

        public ObservableCollection<SelectionItem> SBoxCollection { get; } = new ObservableCollection<SelectionItem>();

        public Action CloseDialog { get; set; }

        public bool IsAllGroupsSelected
        {
            get { return this.GroupCollection.Count > 0 && this.GroupCollection.All(x => x.IsSelected); }
            set
            {
                this.GroupCollection.ToList().ForEach(x => x.IsSelected = value);
                this.UpdateUI();
            }
        }

        public bool IsAllSBoxesSelected
        {
            get { return this.SBoxCollection.Count > 0 && this.SBoxCollection.All(x => x.IsSelected); }
            set
            {
                this.SBoxCollection.ToList().ForEach(x => x.IsSelected = value);
                this.UpdateUI();
            }
        }

        public void Initialize()
        {
            GroupRow.Fill(this.GroupCollection, this.SBoxCollection, item => item.IsSelected = item.Devices.Count > 0 && item.Devices.All(this.IsTicked));
            this.UpdateUI();
        }

        public void UpdateUI()
        {
            this.NotifyPropertyChanged(nameof(this.IsAllGroupsSelected));
            this.NotifyPropertyChanged(nameof(this.IsAllSBoxesSelected));
        }

        protected abstract bool IsTicked(DeviceInfo device);

        /// <summary>
        /// Calls store(device, ticked) for every S-Box whose tick differs from its stored one.
        /// </summary>
        protected void StoreTicks(IEnumerable<SelectionItem> items, Action<DeviceInfo, bool> store)
        {
            foreach (SelectionItem item in items)
            {
                foreach (DeviceInfo device in item.Devices.Where(x => this.IsTicked(x) != item.IsSelected))
                {
                    store(device, item.IsSelected);
                }
            }
        }
    }
}
