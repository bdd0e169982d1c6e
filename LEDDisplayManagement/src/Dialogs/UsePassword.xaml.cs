/*
 * Dialog that sets a new password in one of two modes, chosen by comparing its Title with the
 * localized "STR_SUPPORTTAB_UP_POPUP_TITLE" string. The new and confirm boxes are copied into
 * ApplicationVM.Instance on each change. Apply validates them with CommonHelper's pattern check
 * and a match check, then writes the "Password" app setting through the LEDWorkflowCLIWrapper
 * instance. In the title mode it also sets "UsePassword" to "True" and SupportVM.UsePasswordChk to
 * true, and closing without saving sets UsePasswordChk back to false.
 */
using System.Data;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.MessageBox;
using LEDDisplayManagement.ViewModel;
using LEDWorkflowCLIWrapper;
using System.ComponentModel;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Interaction logic for UsePassword.xaml
    /// </summary>
    public partial class UsePassword : BasePopupWindow
    {
        /// <summary>
        /// Stays true until a save succeeds; Closing reads it, so every path that saves must clear
        /// it before calling Close.
        /// </summary>
        bool isCancelled = true;

        public UsePassword()
        {
            InitializeComponent();
            DataContext = ApplicationVM.Instance;
            Loaded += UsePassword_Loaded;
            Closing += UsePassword_Closing;
        }

        private void UsePassword_Closing(object sender, CancelEventArgs e)
        {
            // Both conditions are needed: a successful save clears isCancelled, and outside the
            // title mode UsePasswordChk is left alone even when the dialog is dismissed.
            if( isCancelled && Title.Equals(LanguageHelper.GetString("STR_SUPPORTTAB_UP_POPUP_TITLE")) )
            {
                ApplicationVM.Instance.SupportVM.UsePasswordChk = false;
            }
        }

        private void UsePassword_Loaded(object sender, RoutedEventArgs e)
        {
            SetPwdControlFocus();
        }

        /// <summary>
        /// Empties both new-password boxes; it is called after a mismatch so the user retypes both.
        /// </summary>
        private void ClearPwdControlFocus()
        {
            passwordBoxSet.Clear();
            passwordBoxConfirm.Clear();
        }

        private void SetPwdControlFocus()
        {
            passwordBoxSet.Focus();
            Keyboard.Focus(passwordBoxSet);
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Enter raises btnOk's Click event, so keyboard submission and the button go through
            // the same Apply checks.
            if (e.Key == Key.Return || e.Key == Key.Return)
            {
                e.Handled = true;
                btnOk.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Button.ClickEvent));
            }
        }

        // A PasswordBox cannot be bound, so the typed passwords are handed to the view-model here.
        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            ApplicationVM.Instance.SetPassword = passwordBoxSet.Password;
            ApplicationVM.Instance.ConfirmPassword = passwordBoxConfirm.Password;
        }

        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            // If either field is empty the click does nothing: no message appears and focus does
            // not move.
            if (!string.IsNullOrEmpty(ApplicationVM.Instance.SetPassword) && !string.IsNullOrEmpty(ApplicationVM.Instance.ConfirmPassword))
            {
                int passwordPattenrtRes = CommonHelper.VerifyPasswordPattern(ApplicationVM.Instance.SetPassword);
                if (passwordPattenrtRes == PwdConst.PWD_SUCCESS)
                {
                    // The match check runs only after the pattern check passes, so a pattern error
                    // is reported first even when the two fields differ.
                    if (ApplicationVM.Instance.SetPassword.Equals(ApplicationVM.Instance.ConfirmPassword))
                    {
                        var db = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
                        if (Title.Equals(LanguageHelper.GetString("STR_SUPPORTTAB_UP_POPUP_TITLE")))
                        {
                            db.UpdateAppSettingData("Password", ApplicationVM.Instance.SetPassword);
                            db.UpdateAppSettingData("UsePassword", "True");
                            ApplicationVM.Instance.SupportVM.UsePasswordChk = true;
                            // isCancelled is cleared before Close because Close raises Closing,
                            // whose handler would otherwise reset UsePasswordChk to false right
                            // after it was set.
                            isCancelled = false;
                            Close();
                        }
                        else
                        {
                            // Outside the title mode, an empty CurrentPassword is filled from the
                            // "Password" column of row 0 of GetLoginData before the new password
                            // is saved, so the view-model holds the value stored before this
                            // change; an empty table throws here.
                            if (string.IsNullOrEmpty(ApplicationVM.Instance.CurrentPassword))
                            {
                                var dt = db.GetLoginData();
                                ApplicationVM.Instance.CurrentPassword = dt.Rows[0]["Password"].ToString();
                            }
                            isCancelled = false;
                            db.UpdateAppSettingData("Password", ApplicationVM.Instance.SetPassword);
                            Close();
                        }
                    }
                    else
                    {
                        LEDDisplayManagement.MessageBox.LEDMessageBox.Show(string.Format(CultureInfo.CurrentCulture, LanguageHelper.GetString(1010)), LEDMessageBoxType.Close);
                        // On a mismatch both boxes are emptied, unlike the pattern errors below,
                        // which keep the typed text.
                        ClearPwdControlFocus();
                        SetPwdControlFocus();
                    }
                }
                else if (passwordPattenrtRes == PwdConst.PWD_LENGTH_ERROR)
                {
                    MessageBox.LEDMessageBox.Show(LanguageHelper.GetString(1876));
                    SetPwdControlFocus();
                }
                else if (passwordPattenrtRes == PwdConst.PWD_ERROR_INVALID_CHAR)
                {
                    MessageBox.LEDMessageBox.Show(string.Format(CultureInfo.CurrentCulture, "Entered password character doesn't allowed."));
                    SetPwdControlFocus();
                }
                else if (passwordPattenrtRes == PwdConst.PWD_ERROR_CONSECUTIVE_CHAR)
                {
                    MessageBox.LEDMessageBox.Show(LanguageHelper.GetString(1877));
                    SetPwdControlFocus();
                }
                else if (passwordPattenrtRes == PwdConst.PWD_ERROR_SAME_CHAR_REPEATED)
                {
                    MessageBox.LEDMessageBox.Show(LanguageHelper.GetString(1878));
                    SetPwdControlFocus();
                }
            }
        
        }

    }
}
