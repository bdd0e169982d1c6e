/*
 * Checks that app settings written through the workflow wrapper are kept in its database file and
 * come back as SupportVM's window size after a restart. The constructor resets the wrapper with
 * null before each test, and the xUnit collection keeps tests that share this static wrapper from
 * running in parallel.
 */
using System.IO;
using LEDDisplayManagement.ViewModel;
using Xunit;

namespace LEDDisplayManagement.Tests
{
    [Collection("LEDWorkflow stand-in")]
    public class SupportVMTests
    {
        public SupportVMTests()
        {
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.Restart(null);
        }

        // The window size stored at exit (as CommonHelper.AddFieldsToDB stores it) is the size of the next start.
        [Fact]
        public void WindowSizeStoredAtExit_IsReadByTheNextStart()
        {
            // A random temp file name keeps each run's database separate.
            string database = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.Restart(database);
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().UpdateAppSettingData("AppWidth", "1400");
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().UpdateAppSettingData("AppHeight", "900");

            // Reopening the same file acts as the next start, so the asserted sizes come from what
            // was stored there.
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.Restart(database);
            SupportVM vm = new SupportVM();

            Assert.Equal(1400, vm.AppWidth);
            Assert.Equal(900, vm.AppHeight);
            // The wrapper is detached from the file before the file is deleted.
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.Restart(null);
            File.Delete(database);
        }
    }
}
