/*
 * Multi-link HDR: up to four S-Boxes are linked and numbered by the order in which they were
 * ticked (the row ID). One row per known S-Box, in tree order; ApplyData switches the feature on
 * for the ticked S-Boxes with their ID and the link size, and off for the others that had it.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    public class MultiLinkHDRVM : ViewModelBase
    {
        private readonly List<DeviceInfo> rowDevices = new List<DeviceInfo>();

        public ObservableCollection<MultiLinkHDRRowData> MultiLinkHDRCollection { get; } = new ObservableCollection<MultiLinkHDRRowData>();

        public void ClearData()
        {
            this.MultiLinkHDRCollection.Clear();
            this.rowDevices.Clear();
        }

        public void LoadData()
        {
            this.ClearData();
            foreach (DeviceInfo sbox in ApplicationVM.Instance.TreeViewVM.DeviceInfoCollection)
            {
                this.rowDevices.Add(sbox);
                this.MultiLinkHDRCollection.Add(new MultiLinkHDRRowData { IsSelected = sbox.MultiLinkHDR, ID = sbox.MultiLinkHDR ? sbox.MultiLinkHDRDeviceID : 0 });
            }
        }

        public void DeselectAll()
        {
            foreach (MultiLinkHDRRowData row in this.MultiLinkHDRCollection)
            {
                row.IsSelected = false;
                row.ID = 0;
            }
        }

        public void ApplyData()
        {
            int total = this.MultiLinkHDRCollection.Count(x => x.IsSelected);
            for (int index = 0; index < this.rowDevices.Count; index++)
            {
                DeviceInfo sbox = this.rowDevices[index];
                MultiLinkHDRRowData row = this.MultiLinkHDRCollection[index];
                if (!row.IsSelected && !sbox.MultiLinkHDR)
                {
                    continue;
                }

                int deviceId = row.IsSelected ? row.ID : 0;
                int deviceCount = row.IsSelected ? total : 0;
                if (LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetMultiLinkHDR(sbox.IPAddress, row.IsSelected, deviceId, deviceCount))
                {
                    sbox.MultiLinkHDR = row.IsSelected;
                    sbox.MultiLinkHDRDeviceID = deviceId;
                    sbox.MultiLinkHDRTotalDeviceNum = deviceCount;
                }
                else
                {
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, sbox.IPAddress, "Failed to set Multi Link HDR.", true, true);
                }
            }
        }
    }
}
