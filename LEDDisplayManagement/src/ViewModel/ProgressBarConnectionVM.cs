/*
 * Progress of a connect/edit run: the connection workers count the cabinets they expect and the
 * ones they have finished, and poll CancelTask to stop early.
 */
namespace LEDDisplayManagement.ViewModel
{
    public class ProgressBarConnectionVM : ViewModelBase
    {
        private bool cancelTask;
        private int totalCabinets;
        private int connectedCabinets;

        public bool CancelTask
        {
            get { return this.cancelTask; }
            set { this.SetProperty(ref this.cancelTask, value); }
        }

        public int TotalCabinets
        {
            get { return this.totalCabinets; }
            set { this.SetProperty(ref this.totalCabinets, value); }
        }

        public int ConnectedCabinets
        {
            get { return this.connectedCabinets; }
            set { this.SetProperty(ref this.connectedCabinets, value); }
        }
    }
}
