/*
 * Checks that firmware-update progress callbacks reach handlers attached to the MACProtocolWrapper
 * that GetInstance returns. After DeleteInstance, GetInstance returns an instance without those
 * handlers, so the second report is not recorded.
 */
using System.Collections.Generic;
using MACProtocolCLIWrapper;
using Xunit;

namespace LEDDisplayManagement.Tests
{
    public class MACProtocolWrapperTests
    {
        [Fact]
        public void ProgressReports_ReachSubscribersOfTheSharedWrapper()
        {
            MACProtocolWrapper wrapper = MACProtocolWrapper.GetInstance();
            List<string> reports = new List<string>();
            wrapper.OnShowFwUpdateProgress += (ip, percentage, status) => reports.Add(ip + " " + percentage + " " + status);

            MACProtocolWrapper.GetInstance().FwUpdateProgressCallBack("127.0.0.1", 40, 1);
            MACProtocolWrapper.DeleteInstance();
            MACProtocolWrapper.GetInstance().FwUpdateProgressCallBack("127.0.0.1", 100, 3);

            Assert.Equal(new[] { "127.0.0.1 40 1" }, reports);
            // Deleted again so that later tests don't inherit this instance.
            MACProtocolWrapper.DeleteInstance();
        }
    }
}
