/*
 * On load, the six gain and offset values are read from the current S-Box and shown in spinners as
 * invariant-culture integers. Apply parses the spinners back with the same culture and sends all
 * six in a single write. If the device reports failure, a communications log entry is added. The
 * dialog closes whether or not the write succeeded.
 */
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;
using System.Globalization;
using System.Windows;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// White balance of the current S-Box: red, green and blue gain and offset, read from the
    /// device when the dialog opens and written back on Apply.
    /// </summary>
    public partial class WhiteBalance : BasePopupWindow
    {
        public WhiteBalance()
        {
            InitializeComponent();
            Loaded += WhiteBalance_Loaded;
        }

        private void WhiteBalance_Loaded(object sender, RoutedEventArgs e)
        {
            // A null read result is replaced by a fresh ManagedSBoxWBData, so the spinners show
            // its default values instead of staying empty.
            ManagedSBoxWBData data = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().GetSBoxWBData(DeviceInfoHelper.CurrentSBox.IPAddress) ?? new ManagedSBoxWBData();
            spnRedGain.SpinnerValue = data.RedGain.ToString(CultureInfo.InvariantCulture);
            spnGreenGain.SpinnerValue = data.GreenGain.ToString(CultureInfo.InvariantCulture);
            spnBlueGain.SpinnerValue = data.BlueGain.ToString(CultureInfo.InvariantCulture);
            spnRedOffset.SpinnerValue = data.RedOffset.ToString(CultureInfo.InvariantCulture);
            spnGreenOffset.SpinnerValue = data.GreenOffset.ToString(CultureInfo.InvariantCulture);
            spnBlueOffset.SpinnerValue = data.BlueOffset.ToString(CultureInfo.InvariantCulture);
        }

        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            // Using the invariant culture in both directions keeps the text round trip the same
            // under any user locale. int.Parse throws if a spinner holds text that is not an
            // integer, and the write is then never sent.
            ManagedSBoxWBData data = new ManagedSBoxWBData
            {
                RedGain = int.Parse(spnRedGain.SpinnerValue, CultureInfo.InvariantCulture),
                GreenGain = int.Parse(spnGreenGain.SpinnerValue, CultureInfo.InvariantCulture),
                BlueGain = int.Parse(spnBlueGain.SpinnerValue, CultureInfo.InvariantCulture),
                RedOffset = int.Parse(spnRedOffset.SpinnerValue, CultureInfo.InvariantCulture),
                GreenOffset = int.Parse(spnGreenOffset.SpinnerValue, CultureInfo.InvariantCulture),
                BlueOffset = int.Parse(spnBlueOffset.SpinnerValue, CultureInfo.InvariantCulture)
            };
            DeviceInfo sbox = DeviceInfoHelper.CurrentSBox;
            if (!LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetSBoxWBData(sbox.IPAddress, data))
            {
                // The log entry names the S-Box IP, so failures on different boxes can be told
                // apart in the monitor.
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, sbox.IPAddress, "Failed to set White Balance.", true, true);
            }
            Close();
        }
    }
}
