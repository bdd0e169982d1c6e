using System;
using System.IO;
using Xunit;
using Wrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper;

namespace LEDDisplayManagement.Tests
{
    [Collection("LEDWorkflow stand-in")]
    public class SBoxRecordTests
    {
        // The settings view sends Network Standby On and a colour tone; each refresh then writes the application's record
        // as ApplicationVM.AddSboxDataDB builds it (NetworkStandby false, ColorTone of the text-mode table), and the
        // program starts again over the same database file. The controller keeps its settings; the record gives the rest.
        [Fact]
        public void RecordWrite_KeepsTheControllersSettings()
        {
            const string ip = "10.66.0.1";
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            Wrapper.Restart(file);
            try
            {
                Wrapper wrapper = Wrapper.GetInstance();
                wrapper.AddConnection(string.Empty, ip, 1, false, false, string.Empty, string.Empty, false);
                wrapper.SetSystemSetting(ManagedSystemSettingCommand.CONTROL_SYSTEM_CONTROL_SBOX_NETWORK_STANDBY, ip, false, new byte[] { 1 });
                wrapper.SetPictureSetting(ManagedPictureSettingCommand.COLOR_TONE, ip, false, new[] { 3 });
                for (int refresh = 0; refresh < 2; refresh++)
                {
                    wrapper.AddSBoxDataDB(new ManagedSBoxData { IPAddress = ip, Name = "Lobby", DimmingLocationLongitude = "13.40", NetworkStandby = false });
                    Wrapper.Restart(file);
                    wrapper = Wrapper.GetInstance();
                }

                ManagedSBoxData data = wrapper.GetSBoxData(ip);
                Assert.True(data.NetworkStandby);
                Assert.Equal(3, data.ColorTone);
                Assert.Equal("Lobby", data.Name);
                Assert.Equal("13.40", data.DimmingLocationLongitude);
            }
            finally
            {
                Wrapper.Restart(null);
                File.Delete(file);
            }
        }
    }
}
