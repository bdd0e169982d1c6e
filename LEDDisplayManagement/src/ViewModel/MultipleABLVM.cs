/*
 * Multiple-display ABL dialog: which groups and S-Boxes take part. The ticks are loaded from the
 * S-Boxes when the dialog opens and stored (device flag and database) when it closes.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System.Linq;

    public class MultipleABLVM : SelectionListVM
    {
        private bool isDialogOpen;

        public bool IsDialogOpen
        {
            get { return this.isDialogOpen; }
            set
            {
                bool closing = this.isDialogOpen && !value;
                this.isDialogOpen = value;
                if (closing)
                {
                    this.StoreTicks(this.GroupCollection.Concat(this.SBoxCollection), (device, selected) =>
                    {
                        device.IsSelectedForMultipleABL = selected;
                        LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().UpdateMultipleABLDB(device.IPAddress, selected);
                    });
                }
            }
        }

        protected override bool IsTicked(DeviceInfo device)
        {
            return device.IsSelectedForMultipleABL;
        }
    }
}
