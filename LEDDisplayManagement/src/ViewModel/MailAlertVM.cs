/*
 * Fields of the mail alert dialog (SMTP server, port, sender, three recipients, SSL and the
 * sender's password). The dialog fills them from the "Faultalert" app settings, validates them
 * and writes them back; the mail client reads them when it sends a fault alert.
 */
namespace LEDDisplayManagement.ViewModel
{
    public class MailAlertVM : ViewModelBase
    {
        private string smtpServer = string.Empty;
        private string serverPortNumber = "25";
        private string senderEmailAddress = string.Empty;
        private string recipientEmailAddress1 = string.Empty;
        private string recipientEmailAddress2 = string.Empty;
        private string recipientEmailAddress3 = string.Empty;
        private bool useSSL;
        private string authPassword = string.Empty;

        public string SmtpServer
        {
            get { return this.smtpServer; }
            set { this.SetProperty(ref this.smtpServer, value); }
        }

        public string ServerPortNumber
        {
            get { return this.serverPortNumber; }
            set { this.SetProperty(ref this.serverPortNumber, value); }
        }

        public string SenderEmailAddress
        {
            get { return this.senderEmailAddress; }
            set { this.SetProperty(ref this.senderEmailAddress, value); }
        }

        public string RecipientEmailAddress1
        {
            get { return this.recipientEmailAddress1; }
            set { this.SetProperty(ref this.recipientEmailAddress1, value); }
        }

        public string RecipientEmailAddress2
        {
            get { return this.recipientEmailAddress2; }
            set { this.SetProperty(ref this.recipientEmailAddress2, value); }
        }

        public string RecipientEmailAddress3
        {
            get { return this.recipientEmailAddress3; }
            set { this.SetProperty(ref this.recipientEmailAddress3, value); }
        }

        public bool UseSSL
        {
            get { return this.useSSL; }
            set { this.SetProperty(ref this.useSSL, value); }
        }

        public string AuthPassword
        {
            get { return this.authPassword; }
            set { this.SetProperty(ref this.authPassword, value ?? string.Empty); }
        }
    }
}
