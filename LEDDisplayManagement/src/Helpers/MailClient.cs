/*
 * Sends the fault alert mail while the fault alert is on: every SupportVM.MailAlertTime minutes
 * it mails the faults the connected devices report, with the mail server settings of
 * MailAlertVM, to the alert's recipients. Nothing is sent while no device reports a fault.
 */
namespace LEDDisplayManagement.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.Mail;
    using System.Text;
    using System.Threading;
    using LEDDisplayManagement.ViewModel;

    /// <summary>
    /// A single shared instance owns at most one threading timer. Start and Stop replace or drop
    /// that timer under the sync lock, so calls from different threads swap it one at a time.
    /// </summary>
    internal sealed class MailClient
    {
        private readonly object sync = new object();
        private Timer timer;

        private MailClient()
        {
        }

        public static MailClient Instance { get; } = new MailClient();

        public void Start()
        {
            lock (sync)
            {
                timer?.Dispose();
                // The period is at least one minute: a MailAlertTime of 0 or below gives 1 minute,
                // and 15 gives 15. The first mail comes one full interval after Start, not at
                // once, and calling Start again restarts the wait.
                TimeSpan interval = TimeSpan.FromMinutes(Math.Max(1, ApplicationVM.Instance.SupportVM.MailAlertTime));
                timer = new Timer(_ => SendFaultAlert(), null, interval, interval);
            }
        }

        public void Stop()
        {
            lock (sync)
            {
                timer?.Dispose();
                timer = null;
            }
        }

        private static void SendFaultAlert()
        {
            try
            {
                // Both collections are copied with ToList before they are enumerated, and the
                // faults of all devices are flattened into one list. An empty list means no mail
                // is sent and nothing is logged.
                List<DeviceFaultItem> faults = ApplicationVM.Instance.TreeViewVM.DeviceInfoCollection.ToList().SelectMany(x => x.DeviceFaultList.ToList()).ToList();
                if (faults.Count == 0)
                {
                    return;
                }

                MailAlertVM mailAlertVM = ApplicationVM.Instance.MailAlertVM;
                StringBuilder body = new StringBuilder("Hello,\n\nThe following devices report faults:\n\n");
                // Each fault becomes one line of the form "ID [IP]: type value". TrimEnd drops the
                // trailing space left when the value is empty.
                faults.ForEach(x => body.AppendLine(string.Format("{0} [{1}]: {2} {3}", x.ID, x.IPAddress, x.ErrType, x.Value).TrimEnd()));
                body.Append("\n\nNote: This mail is automated system generated mail.");

                using (MailMessage mailMsg = new MailMessage())
                using (SmtpClient mailClient = new SmtpClient(mailAlertVM.SmtpServer))
                {
                    // An empty or unparsable port leaves serverPort at 0. SmtpClient.Port rejects
                    // 0 with an exception, which the catch below logs.
                    int.TryParse(mailAlertVM.ServerPortNumber, out int serverPort);
                    mailClient.Port = serverPort;
                    mailMsg.From = new MailAddress(mailAlertVM.SenderEmailAddress);
                    // Only non-empty recipient fields are added, so the mail goes to one to three
                    // addresses.
                    foreach (string recipient in new[] { mailAlertVM.RecipientEmailAddress1, mailAlertVM.RecipientEmailAddress2, mailAlertVM.RecipientEmailAddress3 }.Where(x => !string.IsNullOrEmpty(x)))
                    {
                        mailMsg.To.Add(recipient);
                    }

                    mailMsg.Subject = "[LED Display Management] Faulty Device Alert";
                    mailMsg.Body = body.ToString();
                    // The sender address also serves as the user name for the server login.
                    mailClient.Credentials = new NetworkCredential(mailAlertVM.SenderEmailAddress, mailAlertVM.AuthPassword);
                    mailClient.EnableSsl = mailAlertVM.UseSSL;
                    mailClient.Send(mailMsg);
                }

                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, "localhost", "Fault alert mail sent.", true);
            }
            catch (Exception ex)
            {
                // Any failure while collecting faults or building and sending the mail is logged
                // and swallowed, so the timer keeps firing at the next interval.
                Logger.Log(ex);
            }
        }
    }
}
