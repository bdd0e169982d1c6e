/*
 * A named group of S-Boxes in the device tree. A group can be reported on when one of its
 * S-Boxes can.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System.Collections.ObjectModel;
    using System.Linq;

    public class GroupInfo : ViewModelBase
    {
        private string name;
        private bool isSelectedForReporting;

        public GroupInfo(string name)
        {
            this.name = name;
        }

        public string Name { get => name; set => SetProperty(ref name, value); }

        public ObservableCollection<DeviceInfo> SubDevices { get; } = new ObservableCollection<DeviceInfo>();

        public bool IsSelectedForReporting { get => isSelectedForReporting; set => SetProperty(ref isSelectedForReporting, value); }

        public bool IsEnabledForReporting => SubDevices.Any(x => x.IsEnabledForReporting);
    }
}
