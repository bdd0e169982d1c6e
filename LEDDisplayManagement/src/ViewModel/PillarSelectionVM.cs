/*
 * Pillars (zones) of the current cabinet group, for commands that can be sent per pillar such
 * as the outdoor video path. Every pillar with a live cabinet is listed, ticked.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using LEDDisplayManagement.Helpers;

    public class PillarSelectionVM : ViewModelBase
    {
        public class Pillar : ViewModelBase
        {
            private bool isPillarSelected = true;

            public int PillarId { get; set; }

            public bool IsPillarSelected
            {
                get { return this.isPillarSelected; }
                set { this.SetProperty(ref this.isPillarSelected, value); }
            }
        }

        public ObservableCollection<Pillar> Pillars { get; } = new ObservableCollection<Pillar>();

        public void LoadPillarCollection()
        {
            this.Pillars.Clear();
            DeviceInfo cabinetGroup = DeviceInfoHelper.CurrentCabinetGroup;
            if (cabinetGroup == null)
            {
                return;
            }

            foreach (int zoneId in cabinetGroup.SubDevices.Where(x => x.AliveStatus && x.ZoneId > 0).Select(x => x.ZoneId).Distinct().OrderBy(x => x))
            {
                this.Pillars.Add(new Pillar { PillarId = zoneId });
            }
        }
    }
}
