/*
 * Multiple-display ABL dialog: which groups and S-Boxes take part. The ticks are loaded from the
 * S-Boxes when the dialog opens and stored (device flag and database) when it closes.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;

    public class MultipleABLVM : ViewModelBase
    {
        private bool isDialogOpen;

        public ObservableCollection<SelectionItem> GroupCollection { get; } = new ObservableCollection<SelectionItem>();

        public ObservableCollection<SelectionItem> SBoxCollection { get; } = new ObservableCollection<SelectionItem>();

        public Action CloseDialog { get; set; }

        public bool IsDialogOpen
        {
            get { return this.isDialogOpen; }
            set
            {
                bool closing = this.isDialogOpen && !value;
                this.isDialogOpen = value;
                if (closing)
                {
                    SelectionItem.Store(this.GroupCollection.Concat(this.SBoxCollection), x => x.IsSelectedForMultipleABL, (device, selected) =>
                    {
                        device.IsSelectedForMultipleABL = selected;
                        LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().UpdateMultipleABLDB(device.IPAddress, selected);
                    });
                }
            }
        }

        public bool IsAllGroupsSelected
        {
            get { return this.GroupCollection.Count > 0 && this.GroupCollection.All(x => x.IsSelected); }
            set
            {
                this.GroupCollection.ToList().ForEach(x => x.IsSelected = value);
                this.UpdateUI();
            }
        }

        public bool IsAllSBoxesSelected
        {
            get { return this.SBoxCollection.Count > 0 && this.SBoxCollection.All(x => x.IsSelected); }
            set
            {
                this.SBoxCollection.ToList().ForEach(x => x.IsSelected = value);
                this.UpdateUI();
            }
        }

        public void Initialize()
        {
            SelectionItem.Load(this.GroupCollection, this.SBoxCollection, x => x.IsSelectedForMultipleABL);
            this.UpdateUI();
        }

        public void UpdateUI()
        {
            this.NotifyPropertyChanged(nameof(this.IsAllGroupsSelected));
            this.NotifyPropertyChanged(nameof(this.IsAllSBoxesSelected));
        }
    }
}
