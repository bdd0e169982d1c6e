/*
 * Edits the fault-alert mail settings held in the shared MailAlertVM instance, which the
 * constructor fills from the "Faultalert" app-setting table. Bindings and the PasswordBox handler
 * keep the view-model current as the user types. OK validates the fields and writes each one back
 * through the workflow wrapper before closing. Test runs the same validation, then sends a fixed
 * message on a BackgroundWorker while a progress bar is shown. The progressBar field is shared by
 * the worker's dispatcher callbacks and the completion handler; whichever runs first closes the
 * bar and nulls the field so it is closed once.
 */
using LDMSFileUtility;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.MessageBox;
using LEDDisplayManagement.ViewModel;
using LEDWorkflowCLIWrapper;
using Action = System.Action;
using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Net;
using System.Net.Mail;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

namespace LEDDisplayManagement.Dialogs
{
  /// <summary>
  /// Interaction logic for MailAlert.xaml
  /// </summary>
  public partial class MailAlert : BasePopupWindow
  {
    #region Variables

    /// <summary>
    /// reference to progress bar.
    /// </summary>
    private ProgressBar progressBar;

    #endregion

    #region Constructor
    /// <summary>
    /// default constructor.
    /// </summary>
    public MailAlert()
    {
      InitializeComponent();
      // The DataContext is the application-wide view-model, so edits made here stay in it even if
      // the dialog closes without OK; the next dialog reloads them from the database through
      // UpdateFields.
      DataContext = ApplicationVM.Instance.MailAlertVM;
      UpdateFields();
      // The password is set by hand after UpdateFields because a PasswordBox has no bindable text;
      // UpdateFields must run first so the decrypted value is available.
      pbAuthPassword.Password = ApplicationVM.Instance.MailAlertVM.AuthPassword;
    }

    #endregion

    #region Events

    /// <summary>
    /// A PasswordBox cannot be bound, so its text is handed to the view-model here.
    /// </summary>
    private void AuthPassword_PasswordChanged(object sender, RoutedEventArgs e)
    {
      // Runs on every keystroke, so the view-model holds the plain password until AddFieldsToDB
      // encrypts it for storage.
      ApplicationVM.Instance.MailAlertVM.AuthPassword = pbAuthPassword.Password;
    }

    /// <summary>
    /// Server PortNumber LostFocus.
    /// </summary>
    /// <param name="sender">sender as object.</param>
    /// <param name="e">RoutedEventArgs as arg.</param>
    private void ServerPortNumber_LostFocus(object sender, RoutedEventArgs e)
    {
      TextBox textbox = sender as TextBox;
      if (textbox != null && String.IsNullOrWhiteSpace(textbox.Text))
      {
        // A blank port is refilled with 25 when focus leaves; setting Text raises TextChanged,
        // which then pushes "25" to the view-model.
        textbox.Text = "25";
      } 
    }

    /// <summary>
    /// Server PortNumber TextChanged.
    /// </summary>
    /// <param name="sender">sender as object.</param>
    /// <param name="e">TextChangedEventArgs as arg.</param>
    private void ServerPortNumber_TextChanged(object sender, TextChangedEventArgs e)
    {
      string strValidatedText = string.Empty;
      TextBox textbox = sender as TextBox;
      // Splitting on an empty pattern yields each character as its own string (plus empty strings
      // at the ends), and only digits are kept, so "8a0" becomes "80".
      foreach (string strVal in System.Text.RegularExpressions.Regex.Split(textbox.Text, string.Empty))
      {
        // Check for any non numeric character.
        if (Regex.IsMatch(strVal, "[^0-9]") == false)
        {
          strValidatedText = strValidatedText + strVal;
        }
      }
      if (string.IsNullOrWhiteSpace(strValidatedText))
      {
        strValidatedText = string.Empty;
      }
      else if(strValidatedText.Length > 5 || int.Parse(strValidatedText,CultureInfo.InvariantCulture) > 65535)
      {
        strValidatedText = ApplicationVM.Instance.MailAlertVM.ServerPortNumber;
      }

      // Upodate the textbox text after validation.
      if (textbox != null)
      {
        // Writing Text back re-enters this handler, but the text is then all digits and within
        // range, so the second pass produces the same text.
        textbox.Text = strValidatedText;
        if (!string.IsNullOrWhiteSpace(strValidatedText))
        {
          // Empty text is not pushed to the source, so the view-model keeps its last port while
          // the box is blank until LostFocus fills in 25.
          textbox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }
      }
    }

    /// <summary>
    /// OkClick event for the Mail Alert Dialog.
    /// </summary>
    /// <param name="sender">OkClick sender</param>
    /// <param name="e">OkClick e.</param>
    private void OkClick(object sender, RoutedEventArgs e)
    {
      if (!ValidateFields())
      {
        return;
      }
      // Settings are saved only after every check in ValidateFields has passed, and the dialog
      // closes only after saving.
      AddFieldsToDB();

      Close();
    }

    /// <summary>
    /// TestClick event for the Mail Alert Dialog.
    /// </summary>
    /// <param name="sender">TestClick sender</param>
    /// <param name="e">TestClick e.</param>
    private void TestClick(object sender, RoutedEventArgs e)
    {
      if (!ValidateFields())
      {
        return;
      }

      progressBar = new ProgressBar(LanguageHelper.GetString("ALERT_PROGRESSBAR_INFO"));
      if (progressBar != null)
      {
        // The worker object is disposed when this block ends, right after RunWorkerAsync starts
        // it; the work it has already queued still runs.
        using (var wk = new BackgroundWorker())
        {
          wk.DoWork += new DoWorkEventHandler(bgworker_TestMail_DoWork);
          wk.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_RunWorkerCompleted);

          // The wait cursor is reset inside the DoWork dispatcher callbacks, not in the completion
          // handler.
          CommonHelper.SetWaitCursor();
          wk.RunWorkerAsync(null);
        }

        progressBar.ShowProgress();
      }
    }

    /// <summary>
    /// Background works that needs to be performed outside the UI thread.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void bgworker_TestMail_DoWork(object sender, DoWorkEventArgs e)
    {
      try
      {
        using (var mailMsg = new MailMessage())
        {
          using (var mailClient = new SmtpClient(ApplicationVM.Instance.MailAlertVM.SmtpServer))
          {
            // serverPort stays 0 when the text is not numeric; the TextChanged filter normally
            // keeps the view-model value to digits only.
            int serverPort = 0;
            if (!int.TryParse(ApplicationVM.Instance.MailAlertVM.ServerPortNumber, out serverPort))
            {
              mailClient.Port = 0;
            }
            mailClient.Port = serverPort;
            mailMsg.From = new MailAddress(ApplicationVM.Instance.MailAlertVM.SenderEmailAddress);

            // Only non-empty recipient slots are added; ValidateFields has already made sure at
            // least one is filled and that each filled one is a bare address.
            if (!string.IsNullOrEmpty(ApplicationVM.Instance.MailAlertVM.RecipientEmailAddress1))
            {
              mailMsg.To.Add(ApplicationVM.Instance.MailAlertVM.RecipientEmailAddress1);
            }

            if (!string.IsNullOrEmpty(ApplicationVM.Instance.MailAlertVM.RecipientEmailAddress2))
            {
              mailMsg.To.Add(ApplicationVM.Instance.MailAlertVM.RecipientEmailAddress2);
            }

            if (!string.IsNullOrEmpty(ApplicationVM.Instance.MailAlertVM.RecipientEmailAddress3))
            {
              mailMsg.To.Add(ApplicationVM.Instance.MailAlertVM.RecipientEmailAddress3);
            }

            mailMsg.Subject = "[LED Signage Manager] Faulty Device Alert";
            mailMsg.Body = "Hello,\n\nLSM has been configured to send you faulty device alert.\n\n\nThanks & Regards,\nLSM Software\n\nNote: This mail is automated system generated mail.";
            // The sender address is also used as the SMTP user name, with the password typed in
            // the dialog.
            mailClient.Credentials = new NetworkCredential(ApplicationVM.Instance.MailAlertVM.SenderEmailAddress, ApplicationVM.Instance.MailAlertVM.AuthPassword);
            mailClient.EnableSsl = ApplicationVM.Instance.MailAlertVM.UseSSL;
            // Send blocks the worker thread until the server accepts the message or throws.
            mailClient.Send(mailMsg);

            // The progress bar and message box are UI objects, so they are handled through a
            // synchronous Invoke on the UI dispatcher; nulling the field stops the completion
            // handler from closing the bar again.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
              if (progressBar != null)
              {
                progressBar.CloseProgress();
                progressBar = null; //so that it wont be handled in completed also.
              }
              CommonHelper.SetDefaultCursor();
              MessageBox.LEDMessageBox.Show(LanguageHelper.GetString("ALERT_TEST_MAILSUCCESS"));
            }));
          }
        }
      }
      catch (SmtpException)
      {
        // SMTP errors and any other failure, such as a malformed sender or a rejected port, show
        // the same failure message and clean up the same way.
        Application.Current.Dispatcher.Invoke(new Action(() =>
        {
          if (progressBar != null)
          {
            progressBar.CloseProgress();
            progressBar = null; //so that it wont be handled in completed also.
          }
          CommonHelper.SetDefaultCursor();
          MessageBox.LEDMessageBox.Show(LanguageHelper.GetString("ALERT_TEST_MAILFAILURE"));
        }));
      }
      catch (Exception)
      {
        Application.Current.Dispatcher.Invoke(new Action(() =>
        {
          if (progressBar != null)
          {
            progressBar.CloseProgress();
            progressBar = null; //so that it wont be handled in completed also.
          }
          CommonHelper.SetDefaultCursor();
          MessageBox.LEDMessageBox.Show(LanguageHelper.GetString("ALERT_TEST_MAILFAILURE"));
        }));
      }
    }

    /// <summary>
    /// Corresponding continuation/event handler of the background worker that needs to run in UI thread.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void bgworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      // Every DoWork path closes the bar and nulls the field through a synchronous Invoke before
      // returning, so this branch acts only as a fallback if that step did not run.
      if (progressBar != null)
      {
        progressBar.CloseProgress();
        progressBar = null;
      }
    }
    #endregion

    #region Methods

    public static void UpdateFields()
    {
      // Only the first row of the settings table is read; each column name here matches a key
      // written by AddFieldsToDB.
      DataTable alertData = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().GetAppSettingData("Faultalert");
      ApplicationVM.Instance.MailAlertVM.ServerPortNumber = alertData.Rows[0]["SMTPPort"].ToString();
      ApplicationVM.Instance.MailAlertVM.RecipientEmailAddress1 = alertData.Rows[0]["Recipients1"].ToString();
      ApplicationVM.Instance.MailAlertVM.RecipientEmailAddress2 = alertData.Rows[0]["Recipients2"].ToString();
      ApplicationVM.Instance.MailAlertVM.RecipientEmailAddress3 = alertData.Rows[0]["Recipients3"].ToString();
      ApplicationVM.Instance.MailAlertVM.SenderEmailAddress = alertData.Rows[0]["SenderID"].ToString();
      ApplicationVM.Instance.MailAlertVM.SmtpServer = alertData.Rows[0]["SMTPServer"].ToString();
      // Convert.ToBoolean accepts "True" or "False" in any letter case, which matches what
      // AddFieldsToDB stores; any other text throws a FormatException.
      ApplicationVM.Instance.MailAlertVM.UseSSL = Convert.ToBoolean(alertData.Rows[0]["UseSSL"].ToString());
      // An empty stored password is copied as is rather than decrypted, mirroring the empty case
      // in AddFieldsToDB.
      if (alertData.Rows[0]["SenderPwd"].ToString().Length > 0)
      {
        ApplicationVM.Instance.MailAlertVM.AuthPassword = CryptoHelper.Decrypt(alertData.Rows[0]["SenderPwd"].ToString());
      }
      else
      {
        ApplicationVM.Instance.MailAlertVM.AuthPassword = alertData.Rows[0]["SenderPwd"].ToString();
      }
    }

    /// <summary>
    /// Function to update alert changes in the DB
    /// </summary>
    private static void AddFieldsToDB()
    {
      // Each setting is written with its own call, keyed by the same names UpdateFields reads
      // back.
      LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper cliWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();


      cliWrapper.UpdateAppSettingData("SMTPPort", ApplicationVM.Instance.MailAlertVM.ServerPortNumber);
      cliWrapper.UpdateAppSettingData("Recipients1", ApplicationVM.Instance.MailAlertVM.RecipientEmailAddress1);
      cliWrapper.UpdateAppSettingData("Recipients2", ApplicationVM.Instance.MailAlertVM.RecipientEmailAddress2);
      cliWrapper.UpdateAppSettingData("Recipients3", ApplicationVM.Instance.MailAlertVM.RecipientEmailAddress3);
      cliWrapper.UpdateAppSettingData("SenderID", ApplicationVM.Instance.MailAlertVM.SenderEmailAddress);
      cliWrapper.UpdateAppSettingData("SMTPServer", ApplicationVM.Instance.MailAlertVM.SmtpServer);
      // bool.ToString stores "True" or "False", which Convert.ToBoolean in UpdateFields reads
      // back.
      cliWrapper.UpdateAppSettingData("UseSSL", ApplicationVM.Instance.MailAlertVM.UseSSL.ToString());
      // When called from OkClick, ValidateFields has already rejected an empty password, so the
      // stored value is the encrypted form.
      if (ApplicationVM.Instance.MailAlertVM.AuthPassword.Length > 0)
      {
        cliWrapper.UpdateAppSettingData("SenderPwd", CryptoHelper.Encrypt(ApplicationVM.Instance.MailAlertVM.AuthPassword));
      }
      else
      {
        cliWrapper.UpdateAppSettingData("SenderPwd", ApplicationVM.Instance.MailAlertVM.AuthPassword);
      }


    }


    /// <summary>
    /// Validates the mail alert fields.
    /// </summary>
    private static bool ValidateFields()
    {
      // Checks run in a fixed order, and the first failure shows its message and returns false, so
      // the user sees one problem at a time.
      if (string.IsNullOrEmpty(ApplicationVM.Instance.MailAlertVM.SmtpServer))
      {
        MessageBox.LEDMessageBox.Show(LanguageHelper.GetString("ALERT_INFO_SMTP_MISSING"));
        return false;
      }

      if (string.IsNullOrEmpty(ApplicationVM.Instance.MailAlertVM.ServerPortNumber))
      {
        MessageBox.LEDMessageBox.Show(LanguageHelper.GetString("ALERT_INFO_PORT_MISSINIG"));
        return false;
      }

      if (string.IsNullOrEmpty(ApplicationVM.Instance.MailAlertVM.SenderEmailAddress))
      {
        MessageBox.LEDMessageBox.Show(LanguageHelper.GetString("ALERT_INFO_SENDER_MISSING"));
        return false;
      }

      if (string.IsNullOrEmpty(ApplicationVM.Instance.MailAlertVM.AuthPassword))
      {
        MessageBox.LEDMessageBox.Show(LanguageHelper.GetString("ALERT_INFO_PWD_MISSING"));
        return false;
      }

      bool isPrimaryAvailable = !string.IsNullOrEmpty(ApplicationVM.Instance.MailAlertVM.RecipientEmailAddress1);
      bool isSecondaryAvailable = !string.IsNullOrEmpty(ApplicationVM.Instance.MailAlertVM.RecipientEmailAddress2);
      bool isTertiaryAvailable = !string.IsNullOrEmpty(ApplicationVM.Instance.MailAlertVM.RecipientEmailAddress3);

      if (!isPrimaryAvailable && !isSecondaryAvailable && !isTertiaryAvailable)
      {
        MessageBox.LEDMessageBox.Show(LanguageHelper.GetString("ALERT_INFO_RECIPIENT_MISSING"));
        return false;
      }


      // A malformed sender address reuses the "sender missing" message rather than a separate one.
      if (!ValidateEmailAddress(ApplicationVM.Instance.MailAlertVM.SenderEmailAddress))
      {
        MessageBox.LEDMessageBox.Show(LanguageHelper.GetString("ALERT_INFO_SENDER_MISSING"));
        return false;
      }

      var regex = new Regex("[a-zA-Z][a-zA-Z|0-9|]*([_][a-zA-Z|0-9]+)*([.][a-zA-Z|0-9]+([_][a-zA-Z|0-9]+)*)?");
      if (!regex.IsMatch(ApplicationVM.Instance.MailAlertVM.SmtpServer) || !Regex.IsMatch(ApplicationVM.Instance.MailAlertVM.SmtpServer,
      @"^[^<>\\?*&+=,|:;'/\\\\[\\]*$") || ApplicationVM.Instance.MailAlertVM.SmtpServer.Contains("@"))
      {
        if (CommonHelper.IsIPValid(ApplicationVM.Instance.MailAlertVM.SmtpServer) == false)
        {
          MessageBox.LEDMessageBox.Show(LanguageHelper.GetString("ALERT_INFO_SMTP_MISSING"));
          return false;
        }
      }
      // An empty slot counts as valid; the numbers of invalid slots are joined into a list such as
      // "1, 3" when the first and third addresses are bad.
      bool isPrimaryEmailValid = String.IsNullOrEmpty(ApplicationVM.Instance.MailAlertVM.RecipientEmailAddress1) ? true : ValidateEmailAddress(ApplicationVM.Instance.MailAlertVM.RecipientEmailAddress1);
      string msgReciInvalid = string.Empty;
      if (!isPrimaryEmailValid)
      {
        if (string.IsNullOrEmpty(msgReciInvalid))
          msgReciInvalid += "1";
        else
          msgReciInvalid += ", 1";
      }
      bool isSecondaryEmailValid = String.IsNullOrEmpty(ApplicationVM.Instance.MailAlertVM.RecipientEmailAddress2) ? true : ValidateEmailAddress(ApplicationVM.Instance.MailAlertVM.RecipientEmailAddress2);
      if (!isSecondaryEmailValid)
      {
        if (string.IsNullOrEmpty(msgReciInvalid))
          msgReciInvalid += "2";
        else
          msgReciInvalid += ", 2";
      }
      bool isTertiaryEmailValid = String.IsNullOrEmpty(ApplicationVM.Instance.MailAlertVM.RecipientEmailAddress3) ? true : ValidateEmailAddress(ApplicationVM.Instance.MailAlertVM.RecipientEmailAddress3);
      if (!isTertiaryEmailValid)
      {
        if (string.IsNullOrEmpty(msgReciInvalid))
          msgReciInvalid += "3";
        else
          msgReciInvalid += ", 3";
      }
      if (!isPrimaryEmailValid || !isSecondaryEmailValid || !isTertiaryEmailValid)
      {
        // The localized message is a format string that receives the list of bad slot numbers, so
        // all invalid slots are reported in one message.
        MessageBox.LEDMessageBox.Show(string.Format(LanguageHelper.GetString("ALERT_INFO_RECIPIENT_INVALID"), msgReciInvalid));
        return false;
      }
     return true;
    }

    /// <summary>
    /// function to validate Email address.
    /// </summary>
    /// <param name="address">address as string.</param>
    /// <returns>bool.</returns>
    private static bool ValidateEmailAddress(string address)
    {
      bool status = true;
      try
      {
        MailAddress emailAddress = new MailAddress(address);

        if (!emailAddress.Address.Equals(address))
        {
          status = false;
        }
        else
        {
          status = true;
        }
      }
      catch (Exception ex)
      {
        // A null, empty or malformed address throws in the MailAddress constructor; the exception
        // is logged and the address counts as invalid.
        status = false;
        Logger.Log(ex);
      }
      return status;
    }
    #endregion


  }
}
