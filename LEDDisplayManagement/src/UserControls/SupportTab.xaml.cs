/*
 * Loads stored settings into the shared ApplicationVM singleton when the control is built and
 * handles the support tab's buttons and checkboxes. Settings come from the "Support", "Options"
 * and "Login" sections of the LEDWorkflowCLIWrapper app settings, and then from an XML config
 * file. Most buttons open a modal dialog owned by and centred on the main window. The password
 * handlers read login data from the same wrapper and write the "UsePassword" setting back. Mouse
 * handlers on the scroll viewer share three fields to drag-scroll the content, and the spinner
 * handlers cut entered text at its first colon.
 */
using LEDDisplayManagement.Controls;
using LEDDisplayManagement.Dialogs;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;
using LEDWorkflowCLIWrapper;
using System;
using System.Data;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
namespace LEDDisplayManagement.UserControls
{
    /// <summary>
    /// Interaction logic for SupportTab.xaml
    /// </summary>
    public partial class SupportTab : UserControl
    {
        /// <summary>
        /// InitializeFromDB runs after DataContext is set on every construction, so each new
        /// instance reloads stored settings into the shared view models and repeats the log
        /// deletion step when log backup is on.
        /// </summary>
        public SupportTab()
        {
            this.InitializeComponent();
            DataContext = ApplicationVM.Instance;
            InitializeFromDB();
        }

        /// <summary>
        /// Drag-scroll state: a left-button press sets these, and release or mouse leave clears the
        /// flag; vOffset keeps the vertical offset at press time so each move scrolls relative to
        /// where the drag began.
        /// </summary>
        private bool mouseLeftButtonDown = false;
        private Point mouseLeftButtonDownPoint = new Point();
        private double vOffset = 1.0;

        private void ButtonEditBrightnessSensor_Click(object sender, RoutedEventArgs e)
        {
            // Owner plus CenterOwner centres the dialog on the main window, and ShowDialog blocks
            // this handler until the dialog closes; the other dialog buttons follow the same
            // pattern.
            AutoBrightness popup = new AutoBrightness
            {
                Owner = System.Windows.Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            popup.ShowDialog();
        }

        private void ButtonMultipleDisplayABL_Click(object sender, RoutedEventArgs e)
        {
            MultipleABL popup = new MultipleABL
            {
                Owner = System.Windows.Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            popup.ShowDialog();
        }

        private void ButtonMultiLinkHDR_Click(object sender, RoutedEventArgs e)
        {
            MultiLinkHDR popup = new MultiLinkHDR
            {
                Owner = System.Windows.Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            popup.ShowDialog();
        }

        private void BtnEditLocation_Click(object sender, RoutedEventArgs e)
        {
            Location popup = new Location
            {
                Owner = System.Windows.Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            popup.ShowDialog();
        }
        private void btn_ClockSync_Click(object sender, RoutedEventArgs e)
        {
            // The clock is applied at once, with no confirmation dialog.
            ApplicationVM.Instance.ClockSetVM.ApplyCurrentClock();
        }

        private void BtnLogBackup_Click(object sender, RoutedEventArgs e)
        {
            ExportPopup popup = new ExportPopup
            {
                Owner = System.Windows.Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            popup.ShowDialog();
        }

        private void BtnDeleteLog_Click(object sender, RoutedEventArgs e)
        {
            DeleteLogs popup = new DeleteLogs
            {
                Owner = System.Windows.Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            popup.ShowDialog();
        }

        private void ChkBoxUsePW_Click(object sender, RoutedEventArgs e)
        {
            // Only row 0 of the login data is used; if the table has no rows, the handler does
            // nothing and the checkbox change is not stored.
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper db = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            DataTable dt = db.GetLoginData();
            // A missing row and an empty stored password both give an empty string, which the
            // check below treats as "no password set".
            string strPassword = dt.Rows.Count > 0 ? dt.Rows[0]["Password"].ToString() : string.Empty;
            if (dt.Rows.Count > 0)
            {
                if (UsePasswdChkBx.IsChecked.GetValueOrDefault())
                {
                    // "True" is written before the password dialog opens, so the setting is
                    // already on while the dialog is shown.
                    db.UpdateAppSettingData("UsePassword", "True");
                    // If password is not available then popup password window
                    if (strPassword == string.Empty)
                    {
                        ApplicationVM.Instance.SetPassword = string.Empty;
                        ApplicationVM.Instance.ConfirmPassword = string.Empty;
                        UsePassword popup = new UsePassword
                        {
                            Owner = System.Windows.Application.Current.MainWindow,
                            Title = LanguageHelper.GetString("STR_SUPPORTTAB_UP_POPUP_TITLE"),
                            WindowStartupLocation = WindowStartupLocation.CenterOwner
                        };
                        popup.ShowDialog();
                        // After the dialog closes, a false UsePasswordChk rolls back both the
                        // checkbox and the "True" value written above.
                        if (ApplicationVM.Instance.SupportVM.UsePasswordChk == false)
                        {
                            UsePasswdChkBx.IsChecked = false;
                            db.UpdateAppSettingData("UsePassword", "False");
                        }
                    }
                }
                else
                {
                    // Unchecking only clears the flag and the stored setting; the stored password
                    // itself is not touched.
                    ApplicationVM.Instance.SupportVM.UsePasswordChk = false;
                    db.UpdateAppSettingData("UsePassword", "False");
                }
            }
        }

        // This event is used to change the existing password
        private void BtnChangePassWdClk(object sender, RoutedEventArgs e)
        {
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper db = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            DataTable dt = db.GetLoginData();
            // With a stored password, the UsePassword dialog opens with cleared fields and the
            // change-password title. Without one, UsePasswordChk is set true and the enable flow
            // in ChkBoxUsePW_Click runs, which acts on UsePasswdChkBx.IsChecked at that moment and
            // not on the view-model flag.
            if (dt.Rows.Count > 0)
            {
                if (!dt.Rows[0]["Password"].ToString().Equals(string.Empty))
                {
                    ApplicationVM.Instance.SetPassword = string.Empty;
                    ApplicationVM.Instance.ConfirmPassword = string.Empty;
                    UsePassword popup = new UsePassword
                    {
                        Owner = System.Windows.Application.Current.MainWindow,
                        Title = LanguageHelper.GetString("STR_SUPPORTTAB_CP_POPUP_TITLE"),
                        WindowStartupLocation = WindowStartupLocation.CenterOwner
                    };
                    popup.ShowDialog();
                }
                else
                {
                    ApplicationVM.Instance.SupportVM.UsePasswordChk = true;
                    ChkBoxUsePW_Click(sender, e);
                }
            }
        }

        private void FaultAlertChkBx_Click(object sender, RoutedEventArgs e)
        {
            // Fields are updated before the mail client starts, so it starts with the current
            // alert settings.
            MailAlert.UpdateFields();
            MailClient.Instance.Start();
        }

        private void FaultAlertChkBx_UnClick(object sender, RoutedEventArgs e)
        {
            // Stop the mail client if the fault alert is disabled
            MailClient.Instance.Stop();
        }

        private void Spinner_FaultAlertInterval_ValueChanged(object sender, EventArgs e)
        {
            // The mail client takes the interval when it starts, so a running one starts again.
            if (ApplicationVM.Instance.SupportVM.IsFaultAlertOn)
            {
                MailClient.Instance.Start();
            }
        }

        private void ChkBoxAutoRefresh_Click(object sender, RoutedEventArgs e)
        {
            SupportVM.SetAutoRefreshOnOff(ApplicationVM.Instance.SupportVM.IsAutoRefreshOn);
        }

        private void btnMailServer_Click(object sender, RoutedEventArgs e)
        {
            SupportVM.MailAlertSetting();
        }

        private void btnCheckForUpdate_Click(object sender, RoutedEventArgs e)
        {
            // A new helper is created on each click.
            SWUpdateHelper upDateCall = new SWUpdateHelper(false);
            upDateCall.CheckforUpdate(); //Call for software update
        }

        private void BtnOpenSourceDetails_Click(object sender, RoutedEventArgs e)
        {
            LicensePopup popup = new LicensePopup
            {
                Owner = System.Windows.Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            popup.ShowDialog();
        }
        /// <summary>
        /// Each section is read from row 0 of its table, and every value is converted from text
        /// with the invariant culture, so booleans must read "True" or "False" and numbers must be
        /// plain integers. Any exception, such as a missing row or column, a bad format or a
        /// missing XML node, is caught and logged. Settings assigned before the failure are
        /// kept and the later ones are not loaded.
        /// </summary>
        private static void InitializeFromDB()
        {
            try
            {
                LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper db = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
                DataTable dt = db.GetAppSettingData(Convert.ToString("Support", CultureInfo.InvariantCulture));
                ApplicationVM.Instance.ExportPopupVM.FilePath = dt.Rows[0]["ExpFilePath"].ToString();
                ApplicationVM.Instance.ExportPopupVM.Date1 = dt.Rows[0]["ExpStartDate"].ToString();
                ApplicationVM.Instance.ExportPopupVM.Date2 = dt.Rows[0]["ExpEndDate"].ToString();
                ApplicationVM.Instance.ExportPopupVM.CBMDCCommands = Convert.ToBoolean(dt.Rows[0]["ExpMDCCommands"].ToString(), CultureInfo.InvariantCulture);
                ApplicationVM.Instance.ExportPopupVM.CBCommunications = Convert.ToBoolean(dt.Rows[0]["ExpCommunications"].ToString(), CultureInfo.InvariantCulture);
                ApplicationVM.Instance.SupportVM.MailAlertTime = Convert.ToInt32(dt.Rows[0]["FaultAlertInterval"].ToString(), CultureInfo.InvariantCulture);
                ApplicationVM.Instance.SupportVM.IsFaultAlertOn = Convert.ToBoolean(dt.Rows[0]["FaultAlert"].ToString(), CultureInfo.InvariantCulture);
                ApplicationVM.Instance.SupportVM.IsLogBackupOn = Convert.ToBoolean(dt.Rows[0]["LogBackup"].ToString(), CultureInfo.InvariantCulture);
                ApplicationVM.Instance.SupportVM.LogBackupDays = Convert.ToInt32(dt.Rows[0]["LogBackupDays"].ToString(), CultureInfo.InvariantCulture);
                // Log deletion at load runs only when log backup is on, and it uses the
                // LogBackupDays value read just above, so it must come after that assignment.
                if (ApplicationVM.Instance.SupportVM.IsLogBackupOn)
                {
                    SupportVM.DeleteLogs(ApplicationVM.Instance.SupportVM.LogBackupDays);
                }
                dt = db.GetAppSettingData(Convert.ToString("Options", CultureInfo.InvariantCulture));
                ApplicationVM.Instance.SupportVM.IsTempAlertOn = Convert.ToBoolean(dt.Rows[0]["TempAlert"].ToString(), CultureInfo.InvariantCulture);
                ApplicationVM.Instance.SupportVM.TempAlertValue = Convert.ToInt32(dt.Rows[0]["TempAlertValue"].ToString(), CultureInfo.InvariantCulture);
                ApplicationVM.Instance.SupportVM.IsTempAlertCGOn = Convert.ToBoolean(dt.Rows[0]["TempAlertCG"].ToString(), CultureInfo.InvariantCulture);
                ApplicationVM.Instance.SupportVM.TempAlertCGValue = Convert.ToInt32(dt.Rows[0]["TempAlertCGValue"].ToString(), CultureInfo.InvariantCulture);
                ApplicationVM.Instance.SupportVM.IsTempAlertSBoxOn = Convert.ToBoolean(dt.Rows[0]["TempAlertSBox"].ToString(), CultureInfo.InvariantCulture);
                ApplicationVM.Instance.SupportVM.TempAlertSBoxValue = Convert.ToInt32(dt.Rows[0]["TempAlertSBoxValue"].ToString(), CultureInfo.InvariantCulture);
                ApplicationVM.Instance.SupportVM.ClockSyncValue = Convert.ToInt32(dt.Rows[0]["ClockSyncValue"].ToString(), CultureInfo.InvariantCulture);
                // The stored number is cast straight to the enum; for example, a stored "1"
                // becomes the AutoBrightnessPref member whose value is 1.
                ApplicationVM.Instance.SupportVM.AutoBrightness = (AutoBrightnessPref)Convert.ToInt16(dt.Rows[0]["AutoBrightness"].ToString(), CultureInfo.InvariantCulture);
                // Auto-refresh on/off is set through a method, not a property setter.
                SupportVM.SetAutoRefreshOnOff(Convert.ToBoolean(dt.Rows[0]["AutoRefreshOn"].ToString(), CultureInfo.InvariantCulture));
                ApplicationVM.Instance.SupportVM.AutoRefreshInterval = Convert.ToInt32(dt.Rows[0]["AutoRefreshInterval"].ToString(), CultureInfo.InvariantCulture);
                ApplicationVM.Instance.SupportVM.RetryCount = Convert.ToInt32(dt.Rows[0]["RetryCount"].ToString(), CultureInfo.InvariantCulture);

                dt = db.GetAppSettingData(Convert.ToString("Login", CultureInfo.InvariantCulture));
                ApplicationVM.Instance.SupportVM.UsePasswordChk = Convert.ToBoolean(dt.Rows[0]["UsePassword"].ToString(), CultureInfo.InvariantCulture);
                XMLHelper xMLHelper = new XMLHelper();
                xMLHelper.LoadXmlFileInAppPath("LEDDisplayManagement_Config.xml");
                // The XML overrides are skipped when the config file does not exist at the path
                // LoadXmlFileInAppPath resolved.
                if (System.IO.File.Exists(xMLHelper.FilePath))
                {
                    var xEle = XMLHelper.Parse(xMLHelper.XDoc.ToString());
                    var node = XMLHelper.SelectElement(xEle, "ErrorStatusInterval", null);
                    // Only a positive ErrorStatusInterval overrides the interval loaded from the
                    // Options section. A value of 0 or -5 keeps the database value, while 30 is
                    // passed on. The XML value wins because it is applied after the database
                    // value.
                    if (Convert.ToInt32(node.Value, CultureInfo.InvariantCulture) > 0)
                    {
                        ApplicationVM.Instance.SupportVM.SetXMLAutoRefreshInterval(Convert.ToInt32(node.Value, CultureInfo.InvariantCulture));
                    }
                    node = XMLHelper.SelectElement(xEle, "ShowAdvancedSettings", null);
                    // Only the value 1 turns advanced settings on, in both the view model and the
                    // wrapper; any other number leaves them unchanged, since nothing here turns
                    // them off.
                    if (Convert.ToInt32(node.Value, CultureInfo.InvariantCulture) == 1)
                    {
                        ApplicationVM.Instance.ShowAdvancedSettings = true;
                        db.SetLoadAdvancedSettings(true);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
        }

        private void radioButton_AutoBrightness_Checked(object sender, RoutedEventArgs e)
        {
            // Only radio-button senders refresh the information view.
            if (sender is RadioButton)
            {
                ApplicationVM.Instance.RefreshInformationView();
            }
        }

        private void scrollViewer_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Positions are taken relative to scrollViewer so that later move events compare in
            // the same coordinates.
            mouseLeftButtonDownPoint = e.GetPosition(scrollViewer);
            vOffset = scrollViewer.VerticalOffset;
            mouseLeftButtonDown = true;
        }

        private void scrollViewer_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Drags over a scrollbar Thumb or inside a ComboBox are ignored so those controls keep
            // their own mouse handling. The new offset is the press-time offset plus the upward
            // distance moved: a press at Y=200 with offset 50, moved to Y=150, scrolls to 100, so
            // the content follows the pointer.
            if (mouseLeftButtonDown && !(e.OriginalSource is Thumb) && !(e.Source is ComboBox))
            {
                // Moves with no vertical change leave the offset alone.
                if((mouseLeftButtonDownPoint.Y - e.GetPosition(scrollViewer).Y) != 0)
                {
                    scrollViewer.ScrollToVerticalOffset(vOffset + (mouseLeftButtonDownPoint.Y - e.GetPosition(scrollViewer).Y));
                }
            }
        }

        private void scrollViewer_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing the button ends the drag, so later moves without a press do not scroll.
            mouseLeftButtonDown = false;
        }

        private void scrollViewer_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the viewer also ends the drag, so a button released outside it does not
            // leave dragging on when the pointer comes back.
            mouseLeftButtonDown = false;
        }

        private void Spinner_KeyUp(object sender, KeyEventArgs e)
        {
            Spinner spinner = sender as Spinner;
            // Enter keeps only the text before the first colon and writes it to both SpinnerValue
            // and SpinnerText. For example, "45:30" becomes "45", and text with no colon is kept
            // whole.
            if (e.Key == Key.Return)
            {
                string first = spinner.spinnerText.Text.Split(':')[0];
                spinner.SpinnerValue = first;
                spinner.SpinnerText = first;
                // The value is committed here, before the spinner's own delayed commit, which then
                // raises no ValueChanged.
                Spinner_ClockSync_ValueChanged(spinner, e);
            }
        }

        private void Spinner_ClockSync_ValueChanged(object sender, EventArgs e)
        {
            // A 24-hour spinner holds "h:00", which a binding cannot hand back to the hour, so the
            // hour is stored from the unformatted value.
            ApplicationVM.Instance.SupportVM.ClockSyncValue = Convert.ToInt32(Convert.ToDouble((sender as Spinner).SpinnerValue, CultureInfo.InvariantCulture));
        }

        private void Spinner_LostFocus(object sender, RoutedEventArgs e)
        {
            // Losing focus trims the text the same way Enter does, so a value typed without
            // pressing Enter is still applied.
            Spinner spinner = sender as Spinner;
            string first = spinner.spinnerText.Text.Split(':')[0];
            spinner.SpinnerValue = first;
            spinner.SpinnerText = first;
        }
    }
}
