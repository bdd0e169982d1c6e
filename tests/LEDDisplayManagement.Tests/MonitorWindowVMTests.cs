/*
 * Checks MonitorWindowVM's log view and log export. FilteredLogs combines a per-type filter with a
 * per-address selection, and a change to the address selection shows only after UpdateIPFilter.
 * SaveLogWorkbook writes rows to an xlsx file and returns null on success or an error string on
 * failure.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Xml.Linq;
using LEDDisplayManagement.ViewModel;
using Xunit;

namespace LEDDisplayManagement.Tests
{
    public class MonitorWindowVMTests
    {
        private static readonly XNamespace Sml = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";

        /// <summary>
        /// Builds a log entry with a fixed time stamp, so only type, address and message vary.
        /// </summary>
        private static MonitorWindowVM.LogItem Item(MonitorWindowVM.LogType type, string ip, string message)
        {
            return new MonitorWindowVM.LogItem { LogType = type, TimeStamp = "2024-03-01 08:00:00", DeviceAddress = ip, Message = message };
        }

        [Fact]
        public void LogFilter_HidesUntickedTypesAndAddresses()
        {
            MonitorWindowVM vm = new MonitorWindowVM();
            // Both addresses are registered and ticked. The later call with false as the last flag
            // unticks the second one.
            vm.UpdateIPAddressCollection("10.0.0.1", true, true);
            vm.UpdateIPAddressCollection("10.0.0.2", true, true);
            vm.LogItems.Add(Item(MonitorWindowVM.LogType.Communications, "10.0.0.1", "a"));
            vm.LogItems.Add(Item(MonitorWindowVM.LogType.MDCCommands, "10.0.0.1", "b"));
            vm.LogItems.Add(Item(MonitorWindowVM.LogType.Communications, "10.0.0.2", "c"));
            // This entry's address was never added to the address collection.
            vm.LogItems.Add(Item(MonitorWindowVM.LogType.Communications, "localhost", "d"));

            vm.UpdateLogFilter(MonitorWindowVM.LogType.MDCCommands, false);
            vm.UpdateIPAddressCollection("10.0.0.2", true, false);
            vm.UpdateIPFilter();
            // The type filter hides b and the unticked address hides c. The localhost entry stays,
            // so an address that was never added is not hidden.
            Assert.Equal(new[] { "a", "d" }, vm.FilteredLogs.Select(x => x.Message));
            Assert.False(vm.AllIPSelected);

            // Clearing AllIPSelected disables OK. Setting it again and re-enabling MDCCommands
            // brings back all four entries.
            vm.AllIPSelected = false;
            Assert.False(vm.IsOKEnabled);
            vm.AllIPSelected = true;
            vm.UpdateLogFilter(MonitorWindowVM.LogType.MDCCommands, true);
            Assert.True(vm.IsOKEnabled);
            Assert.Equal(new[] { "a", "b", "c", "d" }, vm.FilteredLogs.Select(x => x.Message));
        }

        [Fact]
        public void LogExport_WritesTheRowsAsASheet()
        {
            string path = Path.Combine(Path.GetTempPath(), "ledlog_" + Guid.NewGuid().ToString("N") + ".xlsx");
            try
            {
                // Null means success. Each input row is type, time, address and message, and the
                // export puts a running number in front.
                Assert.Null(MonitorWindowVM.SaveLogWorkbook(path, new[]
                {
                    new[] { "Communications", "2024-03-01 08:00:00", "10.0.0.1", "Fan stopped" },
                    new[] { "MDCCommands", "2024-03-01 08:01:00", "10.0.0.2", "Power on" },
                }));

                using (Package package = Package.Open(path, FileMode.Open, FileAccess.Read))
                {
                    // The worksheet is found by its content type, not by part name.
                    PackagePart sheet = package.GetParts().Single(p => p.ContentType.EndsWith("worksheet+xml", StringComparison.Ordinal));
                    string[][] rows = XDocument.Load(sheet.GetStream()).Descendants(Sml + "row")
                        .Select(r => r.Elements(Sml + "c").Select(c => c.Value).ToArray()).ToArray();
                    // A header row plus the two data rows; the header contents are not checked
                    // here.
                    Assert.Equal(3, rows.Length);
                    Assert.Equal(new[] { "1", "Communications", "2024-03-01 08:00:00", "10.0.0.1", "Fan stopped" }, rows[1]);
                    Assert.Equal(new[] { "2", "MDCCommands", "2024-03-01 08:01:00", "10.0.0.2", "Power on" }, rows[2]);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void LogExport_ToMissingFolder_ReturnsTheError()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "log.xlsx");

            // The folder in this path is never created, so the save fails.
            string error = MonitorWindowVM.SaveLogWorkbook(path, new[] { new[] { "Communications", "t", "10.0.0.1", "m" } });

            Assert.StartsWith("ERROR: ", error);
            Assert.False(File.Exists(path));
        }
    }
}
