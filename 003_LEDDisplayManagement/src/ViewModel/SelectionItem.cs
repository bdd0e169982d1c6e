/*
 * A tickable row of the auto-brightness and multiple-display ABL dialogs: a group (with its
 * S-Boxes) or a single S-Box that is in no group. Load builds both lists from the device tree,
 * a group row being ticked when all its S-Boxes are; Store writes the ticks back to the S-Boxes.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    public class SelectionItem : ViewModelBase
    {
        private bool isSelected;

        public string Name { get; set; }

        public List<DeviceInfo> Devices { get; } = new List<DeviceInfo>();

        public bool IsSelected
        {
            get { return this.isSelected; }
            set { this.SetProperty(ref this.isSelected, value); }
        }

        public static void Load(ObservableCollection<SelectionItem> groups, ObservableCollection<SelectionItem> sboxes, Func<DeviceInfo, bool> isSelected)
        {
            groups.Clear();
            sboxes.Clear();
            foreach (object node in ApplicationVM.Instance.TreeViewVM.GroupInfoCollection)
            {
                SelectionItem item = new SelectionItem();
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

                item.IsSelected = item.Devices.Count > 0 && item.Devices.All(isSelected);
            }
        }

        /// <summary>
        /// Calls store(device, ticked) for every S-Box whose tick differs from isSelected.
        /// </summary>
        public static void Store(IEnumerable<SelectionItem> items, Func<DeviceInfo, bool> isSelected, Action<DeviceInfo, bool> store)
        {
            foreach (SelectionItem item in items)
            {
                foreach (DeviceInfo device in item.Devices.Where(x => isSelected(x) != item.IsSelected))
                {
                    store(device, item.IsSelected);
                }
            }
        }
    }
}
