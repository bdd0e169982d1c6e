/*
 * Group layout views (the S-Box's cabinet groups side by side). UpsidedownCabinetGroups holds
 * per output port (eight) whether that cabinet group is mounted upside down. The views listen
 * to RefreshGroupLayoutView; the update methods make them re-read the label and zoom of the
 * current S-Box.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System;
    using LEDDisplayManagement.Helpers;

    public class GroupLayoutVM : ViewModelBase
    {
        public event Action RefreshGroupLayoutView;

        public bool[] UpsidedownCabinetGroups { get; } = new bool[8];

        public DeviceInfo CurrentSBox
        {
            get { return DeviceInfoHelper.CurrentSBox; }
        }

        public GroupInfo CurrentGroup
        {
            get { return DeviceInfoHelper.CurrentSBox == null ? null : DeviceInfoHelper.CurrentGroup; }
        }

        public double ZoomFactor
        {
            get { return DeviceInfoHelper.CurrentSBox == null ? 1.0 : DeviceInfoHelper.CurrentSBox.ZoomFactorVP; }
        }

        public void RefreshGroupLayoutViews()
        {
            this.RefreshGroupLayoutView?.Invoke();
        }

        public void UpdateViewPortLabel()
        {
            this.NotifyPropertyChanged(nameof(this.CurrentSBox));
            this.NotifyPropertyChanged(nameof(this.CurrentGroup));
        }

        public void UpdateZoomFactor()
        {
            this.NotifyPropertyChanged(nameof(this.ZoomFactor));
        }
    }
}
