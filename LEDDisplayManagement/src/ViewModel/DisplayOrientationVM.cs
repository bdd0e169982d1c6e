/*
 * Menu and content orientation (landscape/portrait) of the current S-Box, written to every
 * selected S-Box on OK. The choices are UIHelpers.OrientationOptions.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System.Collections.Generic;
    using System.Linq;
    using LEDDisplayManagement.Helpers;

    /// <summary>
    /// The two orientation texts are the only state. ReadDisplayOrientation fills them from the
    /// current S-Box, and ApplyDisplayOrientation turns them into numbers through
    /// UIHelpers.OrientationDictionary, so both texts must stay keys of that dictionary.
    /// </summary>
    public class DisplayOrientationVM : ViewModelBase
    {
        private string menuOrientation = UIHelpers.DefaultOrientation;
        private string contentOrientation = UIHelpers.DefaultOrientation;

        public List<string> MenuOrientations
        {
            get { return UIHelpers.OrientationOptions; }
        }

        public List<string> ContentOrientations
        {
            get { return UIHelpers.OrientationOptions; }
        }

        public string MenuOrientation
        {
            get { return this.menuOrientation; }
            set { this.SetProperty(ref this.menuOrientation, value); }
        }

        public string ContentOrientation
        {
            get { return this.contentOrientation; }
            set { this.SetProperty(ref this.contentOrientation, value); }
        }

        public void ReadDisplayOrientation()
        {
            if (DeviceInfoHelper.CurrentSBox == null)
            {
                return;
            }

            // The zero values only seed the ref arguments. They are read back only when the call
            // reports success; otherwise both properties keep their previous text.
            int menu = 0;
            int content = 0;
            if (LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().GetDisplayOrientation(DeviceInfoHelper.CurrentSBox.IPAddress, ref menu, ref content))
            {
                this.MenuOrientation = ToText(menu);
                this.ContentOrientation = ToText(content);
            }
        }

        public void ApplyDisplayOrientation()
        {
            // Both numbers are looked up once, before the loop. A text that is not a dictionary
            // key throws KeyNotFoundException here, so no device is written.
            int menu = UIHelpers.OrientationDictionary[this.MenuOrientation];
            int content = UIHelpers.OrientationDictionary[this.ContentOrientation];
            foreach (DeviceInfo device in TreeViewVM.GetSelectedDeviceList(false))
            {
                // A failure on one device is logged and the loop moves on, so the remaining
                // selected devices are still written.
                if (!LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetDisplayOrientation(device.IPAddress, menu, content))
                {
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, device.IPAddress, "Failed to set Display Orientation.", true, true);
                }
            }
        }

        private static string ToText(int value)
        {
            // With no match, FirstOrDefault yields the default pair, whose Key is null, and the ??
            // falls back to UIHelpers.DefaultOrientation. For example, a device value missing from
            // the dictionary shows as the default text. When several keys share a value, the first
            // one enumerated wins.
            return UIHelpers.OrientationDictionary.FirstOrDefault(x => x.Value == value).Key ?? UIHelpers.DefaultOrientation;
        }
    }
}
