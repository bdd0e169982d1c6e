/*
 * State of the modal progress window. The window sets the message, the cancel callback and
 * resets CancelTask when it opens; long-running workers poll CancelTask and stop when it is set.
 * SetTaskCancel is the window's cancel button: it flags the task, stops the wrapper's running
 * command and hands the request to the opener's callback, if one was given.
 */
namespace LEDDisplayManagement.ViewModel
{
    public class ProgressBarVM : ViewModelBase
    {
        public delegate void CancelCallback(object sender);

        private bool cancelTask;
        private bool isCancelEnabled = true;
        private string progressMessage = string.Empty;

        public CancelCallback HCancelCallback { get; set; }

        public bool CancelTask
        {
            get { return this.cancelTask; }
            set { this.SetProperty(ref this.cancelTask, value); }
        }

        public bool IsCancelEnabled
        {
            get { return this.isCancelEnabled; }
            set { this.SetProperty(ref this.isCancelEnabled, value); }
        }

        public string ProgressMessage
        {
            get { return this.progressMessage; }
            set { this.SetProperty(ref this.progressMessage, value); }
        }

        public void SetTaskCancel()
        {
            // A second click has nothing left to cancel.
            this.IsCancelEnabled = false;
            this.CancelTask = true;
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetCancelTask(true);
            this.HCancelCallback?.Invoke(this);
        }
    }
}
