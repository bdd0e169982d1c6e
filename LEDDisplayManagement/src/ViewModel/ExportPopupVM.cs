/*
 * Options of the log export dialog: target folder, date range (yyyy-MM-dd) and which log types
 * to include. The support tab loads them from the "Support" app settings; every change is
 * written back to the same settings so the dialog reopens with the last choice.
 */
namespace LEDDisplayManagement.ViewModel
{
    public class ExportPopupVM : ViewModelBase
    {
        private string filePath = string.Empty;
        private string date1 = string.Empty;
        private string date2 = string.Empty;
        private bool cbMDCCommands;
        private bool cbCommunications;

        public string FilePath
        {
            get { return this.filePath; }
            set { this.Store(ref this.filePath, value ?? string.Empty, "ExpFilePath"); }
        }

        public string Date1
        {
            get { return this.date1; }
            set { this.Store(ref this.date1, value ?? string.Empty, "ExpStartDate"); }
        }

        public string Date2
        {
            get { return this.date2; }
            set { this.Store(ref this.date2, value ?? string.Empty, "ExpEndDate"); }
        }

        public bool CBMDCCommands
        {
            get { return this.cbMDCCommands; }
            set { this.Store(ref this.cbMDCCommands, value, "ExpMDCCommands"); }
        }

        public bool CBCommunications
        {
            get { return this.cbCommunications; }
            set { this.Store(ref this.cbCommunications, value, "ExpCommunications"); }
        }
    }
}
