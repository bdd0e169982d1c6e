/*
 * Checks how DSTControlVM shows and edits a controller's daylight-saving clock through its string
 * indexer. A read fills the fields from the workflow wrapper, and each value written through the
 * indexer is converted to its field's type.
 */
using LEDDisplayManagement.ViewModel;
using Xunit;

namespace LEDDisplayManagement.Tests
{
    [Collection("LEDWorkflow stand-in")]
    public class DSTControlVMTests
    {
        public DSTControlVMTests()
        {
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.Restart(null);
        }

        [Fact]
        public void ReadDSTClock_ShowsTheControllersDSTByFieldName()
        {
            DeviceInfo sbox = new DeviceInfo { IPAddress = "10.61.0.1" };
            // The clock is stored in the wrapper first, so ReadDSTClock has a record to fetch
            // under the controller's IP.
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetDSTClock(sbox.IPAddress,
                new ManagedDSTClock { DST = 1, MonthStartDate = 3, HourStartDate = 2, MonthEndDate = 10, Tuner = true });
            DSTControlVM vm = new DSTControlVM();

            vm.ReadDSTClock(sbox);

            Assert.Equal(1, vm["DST"]);
            Assert.Equal(3, vm["MonthStartDate"]);
            Assert.Equal(10, vm["MonthEndDate"]);
            Assert.True(vm.TunerModel);
        }

        [Fact]
        public void EditedField_IsConvertedToItsType_UnknownNamesAreIgnored()
        {
            DSTControlVM vm = new DSTControlVM();

            vm["HourEndDate"] = "23";
            // An unknown name neither throws nor adds a field, and reading it back gives null.
            vm["NoSuchField"] = "1";

            Assert.Equal(23, vm.Data.HourEndDate);
            Assert.Null(vm["NoSuchField"]);
        }
    }
}
