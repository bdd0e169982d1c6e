using LEDDisplayManagement.ViewModel;
using Xunit;

namespace LEDDisplayManagement.Tests
{
    public class ConnectionAddressTests
    {
        [Fact]
        public void AddressTypedInEditConnection_ReachesWhatApplyReads()
        {
            DeviceInfo cabinetGroup = new DeviceInfo { IPAddress = "fd00::66:2" };

            cabinetGroup.IPAddressHelper.IPAddress = "fd00::66:9";

            Assert.Equal("fd00::66:9", cabinetGroup.IPAddress);
        }
    }
}
