/*
 * Checks the holiday list in HolidayManagementVM. Rows read from a device are added as numbers and
 * rows from the user as text, and a delete must match all four fields. Rows renders each entry as
 * month/day-month/day so that lists compare as strings.
 */
using System.Linq;
using LEDDisplayManagement.ViewModel;
using Xunit;

namespace LEDDisplayManagement.Tests
{
    public class HolidayManagementVMTests
    {
        private static string[] Rows(HolidayManagementVM vm)
        {
            return vm.HolidayCollection.Select(x => x.StartMonth + "/" + x.StartDate + "-" + x.EndMonth + "/" + x.EndDate).ToArray();
        }

        [Fact]
        public void DeviceHolidays_ThenUserAddsAndDeletes_KeepsTheList()
        {
            HolidayManagementVM vm = new HolidayManagementVM();
            vm.AddExistingHoliday(1, 1, 1, 2);
            vm.AddExistingHoliday(12, 24, 12, 26);

            vm.AddNewHoliday("5", "5", "5", "6");
            Assert.True(vm.DeleteHoliday("1", "1", "1", "2"));

            // The deleted row came first, and the user's row follows the remaining device row in
            // insertion order.
            Assert.Equal(new[] { "12/24-12/26", "5/5-5/6" }, Rows(vm));
        }

        [Fact]
        public void DeleteOfUnknownRow_IsRefusedAndClearResetsDeleteAll()
        {
            HolidayManagementVM vm = new HolidayManagementVM();
            vm.AddExistingHoliday(3, 1, 3, 2);

            // Only the end day differs, so nothing is removed and false comes back.
            Assert.False(vm.DeleteHoliday("3", "1", "3", "3"));
            Assert.Single(vm.HolidayCollection);

            vm.DeleteAll = true;
            vm.ClearHolidays();
            Assert.Empty(vm.HolidayCollection);
            Assert.False(vm.DeleteAll);
        }
    }
}
