/*
 * Dialog that changes the stored password, bound to the shared ApplicationVM.Instance. The three
 * password boxes copy their text into the view-model on each change, and Apply reads those copies.
 * It checks the current password through the LEDWorkflowCLIWrapper instance, then requires both
 * new fields, then runs CommonHelper's pattern check, then requires the two new fields to match.
 * Only after all of that does it write the "Password" app setting and close. A failed check shows
 * a message for it and puts focus back on the new-password box, leaving the dialog open.
 */
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;
using System.Windows;
using System.Windows.Input;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Interaction logic for ChangePassword.xaml
    /// </summary>
    public partial class ChangePassword : BasePopupWindow
    {
        public ChangePassword()
        {
            InitializeComponent();
            DataContext = ApplicationVM.Instance;
            Loaded += UsePassword_Loaded;
        }

        /// <summary>
        /// Focus is set once the window has loaded, and it goes to the new-password box rather than
        /// the current-password box.
        /// </summary>
        private void UsePassword_Loaded(object sender, RoutedEventArgs e)
        {
            SetPwdControlFocus();
        }

        private void SetPwdControlFocus()
        {
            passwordBoxSet.Focus();
            Keyboard.Focus(passwordBoxSet);
        }

        /// <summary>
        /// Enter raises the Apply button's Click event, so keyboard submission runs the same checks
        /// as a click; marking the key handled stops it from reaching other handlers.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Return)
            {
                e.Handled = true;
                btnApply.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Button.ClickEvent));
            }
        }

        // A PasswordBox cannot be bound, so the typed passwords are handed to the view-model here.
        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // All three boxes are copied whenever any of them changes, so the view-model always
            // mirrors their current text.
            ApplicationVM.Instance.CurrentPassword = passwordBoxCurrent.Password;
            ApplicationVM.Instance.SetPassword = passwordBoxSet.Password;
            ApplicationVM.Instance.ConfirmPassword = passwordBoxConfirm.Password;
        }

        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            var db = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            // The current password is checked first, so a wrong or empty current password is
            // reported even when the new fields are also empty.
            if (!string.IsNullOrEmpty(ApplicationVM.Instance.CurrentPassword) && db.VerifyPassword(ApplicationVM.Instance.CurrentPassword))
            {
                if (!string.IsNullOrEmpty(ApplicationVM.Instance.SetPassword) && !string.IsNullOrEmpty(ApplicationVM.Instance.ConfirmPassword))
                {
                    int passwordPattenrtRes = CommonHelper.VerifyPasswordPattern(ApplicationVM.Instance.SetPassword);
                    if (passwordPattenrtRes == PwdConst.PWD_SUCCESS)
                    {
                        // The match check runs only after the pattern check passes, so a too-short
                        // password is reported as a length error even if the confirmation differs.
                        if (ApplicationVM.Instance.SetPassword.Equals(ApplicationVM.Instance.ConfirmPassword))
                        {
                            var encrytedPwd = ApplicationVM.Instance.SetPassword;
                            // Only this path writes the "Password" app setting and closes the
                            // dialog.
                            db.UpdateAppSettingData("Password", encrytedPwd);
                            Close();
                        }
                        else
                        {
                            MessageBox.LEDMessageBox.Show(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Password and confirm password do not match."));
                            SetPwdControlFocus();
                        }
                    }
                    else if (passwordPattenrtRes == PwdConst.PWD_LENGTH_ERROR)
                    {
                        MessageBox.LEDMessageBox.Show(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Password should be minimum 4 character long"));
                        SetPwdControlFocus();
                    }
                    else if (passwordPattenrtRes == PwdConst.PWD_ERROR_INVALID_CHAR)
                    {
                        MessageBox.LEDMessageBox.Show(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Entered password character doesn't allowed"));
                        SetPwdControlFocus();
                    }
                }
                else
                {
                    MessageBox.LEDMessageBox.Show(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Please enter password."));
                    SetPwdControlFocus();
                }
            }
            else
            {
                MessageBox.LEDMessageBox.Show(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Please check the current password."));
                SetPwdControlFocus();
            }
        }
    }
}
