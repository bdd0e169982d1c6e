/*
 * LSC firmware update: one row per cabinet group (card) of the current S-Box with its
 * redundant partner's address; only connected cards can be ticked. Several firmware files may
 * be picked and are sent one after the other.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using LEDDisplayManagement.Helpers;

    public class LSCFirmwareUpdateVM : FirmwareUpdateVM
    {
        public ObservableCollection<LSCFirmwareUpdateRowData> FirmwareUpdateCollection { get; } = new ObservableCollection<LSCFirmwareUpdateRowData>();

        protected override IEnumerable<string> SelectedIPAddresses
        {
            get { return this.FirmwareUpdateCollection.Where(x => x.IsSelected && x.IsSelectEnabled).Select(x => x.IPAddress); }
        }

        public void LoadFirmwareData()
        {
            this.FirmwareUpdateCollection.Clear();
            DeviceInfo sbox = DeviceInfoHelper.CurrentSBox;
            if (sbox != null)
            {
                foreach (DeviceInfo card in sbox.IsTizenSBox ? sbox.SubDevices : new List<DeviceInfo> { sbox })
                {
                    this.FirmwareUpdateCollection.Add(new LSCFirmwareUpdateRowData
                    {
                        IPAddress = card.IPAddress,
                        RedunIPAddress = card.RedunIPAddress,
                        IsSelectEnabled = card.ConnectionStatus
                    });
                }
            }

            this.UpdateUI();
        }
    }
}
