/*
 * LSB firmware update: one row per known S-Box with its redundant partner's address; only
 * connected S-Boxes can be ticked. Close releases the firmware update protocol when the dialog
 * goes away.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using MACProtocolCLIWrapper;

    public class LSBFirmwareUpdateVM : FirmwareUpdateVM
    {
        public ObservableCollection<LSBFirmwareUpdateRowData> FirmwareUpdateCollection { get; } = new ObservableCollection<LSBFirmwareUpdateRowData>();

        protected override IEnumerable<string> SelectedIPAddresses
        {
            get { return this.FirmwareUpdateCollection.Where(x => x.IsSelected && x.IsSelectEnabled).Select(x => x.IPAddress); }
        }

        public void LoadFirmwareData()
        {
            this.FirmwareUpdateCollection.Clear();
            foreach (DeviceInfo sbox in ApplicationVM.Instance.TreeViewVM.DeviceInfoCollection)
            {
                this.FirmwareUpdateCollection.Add(new LSBFirmwareUpdateRowData
                {
                    IPAddress = sbox.IPAddress,
                    RedunIPAddress = sbox.RedunIPAddress,
                    IsSelectEnabled = sbox.ConnectionStatus
                });
            }

            this.UpdateUI();
        }

        public void Close()
        {
            this.UnIntialize();
            MACProtocolWrapper.DeleteInstance();
        }
    }
}
