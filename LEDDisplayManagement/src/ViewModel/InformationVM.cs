/*
 * Shared state of the information (settings) views. ExecuteCommand is cleared while the views
 * load values into their controls, so that the controls' change handlers do not send those
 * values back to the devices. Cabinet is the cabinet selected in the viewport.
 */
namespace LEDDisplayManagement.ViewModel
{
    using LEDDisplayManagement.Helpers;

    public class InformationVM : ViewModelBase
    {
        private int currentBrightnessPercent;
        private bool isMinimumOneEdgeSelected;
        private bool isOffsetChanged;

        public static bool ExecuteCommand { get; set; } = true;

        public DeviceInfo Cabinet
        {
            get { return DeviceInfoHelper.CurrentCabinet; }
        }

        public int CurrentBrightnessPercent
        {
            get { return this.currentBrightnessPercent; }
            set { this.SetProperty(ref this.currentBrightnessPercent, value); }
        }

        public bool IsMinimumOneEdgeSelected
        {
            get { return this.isMinimumOneEdgeSelected; }
            set { this.SetProperty(ref this.isMinimumOneEdgeSelected, value); }
        }

        public bool IsOffsetChanged
        {
            get { return this.isOffsetChanged; }
            set { this.SetProperty(ref this.isOffsetChanged, value); }
        }

        public void NotifyUI()
        {
            this.NotifyPropertyChanged(string.Empty);
        }
    }
}
