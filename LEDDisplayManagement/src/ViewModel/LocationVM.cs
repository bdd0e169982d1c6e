/*
 * Location text per group and per S-Box that is in no group. A group's location is shown when
 * all its S-Boxes share it; setting a row's location stores it on each of the row's S-Boxes and
 * in the database. The dialog's text boxes push their values only when OK is pressed.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    public class LocationVM : ViewModelBase
    {
        public class LocationRow : GroupRow
        {
            private string location = string.Empty;

            public string Location
            {
                get { return this.location; }
                set
                {
                    if (this.SetProperty(ref this.location, value ?? string.Empty))
                    {
                        foreach (DeviceInfo device in this.Devices)
                        {
                            device.Location = this.location;
                            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().UpdateLocationDB(device.IPAddress, this.location);
                        }
                    }
                }
            }

            internal void Load()
            {
                List<string> locations = this.Devices.Select(x => x.Location ?? string.Empty).Distinct().ToList();
                this.location = locations.Count == 1 ? locations[0] : string.Empty;
            }
        }

        public ObservableCollection<LocationRow> GroupCollection { get; } = new ObservableCollection<LocationRow>();

        public ObservableCollection<LocationRow> SBoxCollection { get; } = new ObservableCollection<LocationRow>();

        public void Initialize()
        {
            GroupRow.Fill(this.GroupCollection, this.SBoxCollection, row => row.Load());
        }
    }
}
