/*
 * Diagnostics view of one S-Box: its cabinet group and that group's cabinets. Previous/next
 * step through the known S-Boxes in tree order (wrapping around) and select the new one in the
 * tree. The NotifyUI methods make the view re-read the values after a refresh.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System.Collections.Generic;
    using System.Linq;
    using LEDDisplayManagement.Helpers;

    public class DiagnosticsInfoVM : ViewModelBase
    {
        private DeviceInfo currentSBox;

        /// <summary>
        /// The selected cabinet group when it belongs to this S-Box, else the S-Box's first
        /// group (or, for an S-Box without groups, the S-Box itself).
        /// </summary>
        private DeviceInfo CurrentCabinetGroup
        {
            get
            {
                if (this.currentSBox == null)
                {
                    return null;
                }

                DeviceInfo selected = DeviceInfoHelper.CurrentCabinetGroup;
                if (selected != null && (selected == this.currentSBox || selected.IPAddressParent == this.currentSBox.IPAddress))
                {
                    return selected;
                }

                return this.currentSBox.IsTizenSBox ? this.currentSBox.SubDevices.FirstOrDefault() : this.currentSBox;
            }
        }

        public List<DeviceInfo> Cabinets
        {
            get { return this.CurrentCabinetGroup == null ? new List<DeviceInfo>() : this.CurrentCabinetGroup.SubDevices; }
        }

        public void SetCurrentSBox(DeviceInfo deviceInfoSBox)
        {
            this.currentSBox = deviceInfoSBox;
            this.NotifyUI();
        }

        public void SetPrevSBox()
        {
            this.Step(-1);
        }

        public void SetNextSBox()
        {
            this.Step(1);
        }

        public void NotifyUI()
        {
            this.NotifyPropertyChanged(string.Empty);
        }

        public void NotifyUICG()
        {
            this.NotifyPropertyChanged(nameof(this.Cabinets));
        }

        private void Step(int direction)
        {
            IList<DeviceInfo> sboxes = ApplicationVM.Instance.TreeViewVM.DeviceInfoCollection;
            if (sboxes.Count == 0)
            {
                return;
            }

            int index = sboxes.IndexOf(this.currentSBox);
            DeviceInfo next = sboxes[((index < 0 ? 0 : index + direction) + sboxes.Count) % sboxes.Count];
            next.IsSelectedInTreeView = true;
            this.SetCurrentSBox(next);
        }
    }
}
