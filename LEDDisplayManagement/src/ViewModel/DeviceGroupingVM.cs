/*
 * Group editor: the S-Boxes that may join the group (those in no group plus the group's own
 * members), the old and new group name, and the group-play command that links or unlinks an
 * S-Box. SetGroupPlayAsync sends the command on a worker thread so the dialog can close.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;

    public class DeviceGroupingVM : ViewModelBase
    {
        private string oldGroupName = string.Empty;
        private string newGroupName = string.Empty;

        public ObservableCollection<DeviceInfo> AllSBoxCollection { get; } = new ObservableCollection<DeviceInfo>();

        public string OldGroupName
        {
            get { return this.oldGroupName; }
            set { this.SetProperty(ref this.oldGroupName, value ?? string.Empty); }
        }

        public string NewGroupName
        {
            get { return this.newGroupName; }
            set { this.SetProperty(ref this.newGroupName, value ?? string.Empty); }
        }

        /// <summary>
        /// True when every listed S-Box is ticked; setting it ticks or clears them all.
        /// </summary>
        public bool AllSBoxesSelected
        {
            get { return this.AllSBoxCollection.Count > 0 && this.AllSBoxCollection.All(x => x.IsSelectedForGrouping); }
            set
            {
                this.AllSBoxCollection.ToList().ForEach(x => x.IsSelectedForGrouping = value);
                this.UpdateUI();
            }
        }

        public void LoadAllSBoxCollection(string groupName)
        {
            this.AllSBoxCollection.Clear();
            foreach (DeviceInfo sbox in ApplicationVM.Instance.TreeViewVM.DeviceInfoCollection.Where(x => string.IsNullOrEmpty(x.GroupName) || (!string.IsNullOrEmpty(groupName) && x.GroupName == groupName)))
            {
                this.AllSBoxCollection.Add(sbox);
            }

            this.UpdateUI();
        }

        public void UpdateUI()
        {
            this.NotifyPropertyChanged(nameof(this.AllSBoxesSelected));
        }

        /// <param name="isGroupPlay">True when the S-Box joins the group, false when it leaves.</param>
        /// <param name="computationIPAddress">S-Box that leads the group (the one with a light sensor if any).</param>
        /// <param name="token">Random token shared by the group's members.</param>
        public void SetGroupPlayAsync(DeviceInfo deviceInfoSBox, bool isGroupPlay, string computationIPAddress, string token)
        {
            Task.Run(() =>
            {
                if (!LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetGroupPlay(deviceInfoSBox.IPAddress, isGroupPlay, computationIPAddress, token))
                {
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, "Failed to set Group Play.", true, true);
                }
            });
        }
    }
}
