/*
 * Checks that AutoBrightnessVM maps a controller's light-sensor reading to a backlight level and
 * writes that level to each cabinet in the controller's cabinet groups. The class shares an xUnit
 * collection with the other workflow-wrapper tests, so those tests run one at a time. The
 * constructor restarts the wrapper before each case.
 */
using System.Linq;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;
using Xunit;

namespace LEDDisplayManagement.Tests
{
    [Collection("LEDWorkflow stand-in")]
    public class AutoBrightnessVMTests
    {
        public AutoBrightnessVMTests()
        {
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.Restart(null);
        }

        // Ten levels for 0-99, 100-199, ... lux; the last takes all above; no reading (-1) changes nothing.
        [Theory]
        [InlineData(250, 30)]
        [InlineData(5000, 100)]
        [InlineData(-1, 0)]
        public void SensorReading_SetsTheCabinetsBacklightLevel(int lux, int backlight)
        {
            AutoBrightnessVM vm = new AutoBrightnessVM();
            // Levels 10 to 100 are added in list order, so 250 lux falls in the third band
            // (200-299) and each cabinet gets 30.
            foreach (int level in Enumerable.Range(1, 10).Select(x => x * 10))
            {
                vm.BrightnessValues.Add(level);
            }

            DeviceInfo sbox = new DeviceInfo { IPAddress = "10.65.0.1", ModelType = ModelType.WithCabinetIPUHD, ConnectionStatus = true, LightSensorLuxValue = lux };
            DeviceInfo group = new DeviceInfo { IPAddress = "10.65.0.2", IPAddressParent = sbox.IPAddress };
            group.SubDevices.Add(new DeviceInfo { IPAddress = "10.65.0.2", SetId = 1 });
            group.SubDevices.Add(new DeviceInfo { IPAddress = "10.65.0.2", SetId = 2 });
            sbox.SubDevices.Add(group);

            vm.ApplyAutoBrightness(sbox);

            Assert.All(group.SubDevices, x => Assert.Equal(backlight, x.Backlight));
        }
    }
}
