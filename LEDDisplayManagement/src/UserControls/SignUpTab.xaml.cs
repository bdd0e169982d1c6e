/*
 * Handles the password setup screen. Two password boxes feed the shared ApplicationVM on every
 * edit, Enter triggers the start button, and a checkbox can disable both boxes to go without a
 * password. On click, the no-password choice saves UsePassword as False. Otherwise the new
 * password must pass a pattern check and match its confirmation; only then are it and
 * UsePassword=True saved through the workflow wrapper, and the new-connection tab is shown. Each
 * failure shows a message and returns focus to the first box. The background is the same centred
 * crop used at sign-in, with a fallback size when the window size is zero.
 */
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.MessageBox;
using LEDDisplayManagement.ViewModel;
using LEDWorkflowCLIWrapper;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace LEDDisplayManagement.UserControls
{
    /// <summary>
    /// Interaction logic for SignUpTab.xaml
    /// </summary>
    public partial class SignUpTab : UserControl
    {
        public SignUpTab()
        {
            this.InitializeComponent();
            // Binds the XAML to the shared singleton, so its bindings read ApplicationVM.Instance.
            this.DataContext = ApplicationVM.Instance;
            this.Loaded += this.SignUpTab_Loaded;
        }

        private void SignUpTab_Loaded(object sender, RoutedEventArgs e)
        {
            SetPwdControlFocus();
        }

        private void SetPwdControlFocus()
        {
            this.passwordBoxSet.Focus();
            Keyboard.Focus(this.passwordBoxSet);
        }
        private void ClearPwdControlFocus()
        {
            // Empties both boxes, which raises PasswordChanged and so also empties the copies held
            // in ApplicationVM.
            this.passwordBoxSet.Clear();
            this.passwordBoxConfirm.Clear();
        }
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter && e.Key != Key.Return)
                return;

            e.Handled = true;

            this.startBtn.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // Both values are refreshed together on each call. The click handler compares these
            // copies, not the boxes.
            ApplicationVM.Instance.SetPassword = passwordBoxSet.Password;
            ApplicationVM.Instance.ConfirmPassword = passwordBoxConfirm.Password;
        }

        private void startBtn_Click(object sender, RoutedEventArgs e)
        {
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            {
                // The checkbox takes priority over any typed password: when it is checked, the
                // boxes are ignored. IsChecked is nullable, and GetValueOrDefault treats an
                // indeterminate state as unchecked.
                if(this.chkNoPasswd.IsChecked.GetValueOrDefault())
                {
                    ApplicationVM.Instance.ShowHideMainWindowTabs(MainWindowTabs.NewConnectionTab);
                    ledCLIWrapper.UpdateAppSettingData(AppConfigReader.UsePassword, "False");
                    ApplicationVM.Instance.SupportVM.UsePasswordChk = false;
                }

                else if (!string.IsNullOrEmpty(ApplicationVM.Instance.SetPassword) && !string.IsNullOrEmpty(ApplicationVM.Instance.ConfirmPassword)) {

                    // Check password pattern
                    var pwdStatus = CommonHelper.VerifyPasswordPattern(ApplicationVM.Instance.SetPassword);

                    // The pattern is checked before the two entries are compared, so an invalid
                    // password is reported even when both boxes agree. If either box is empty,
                    // nothing happens at all.
                    if (pwdStatus == PwdConst.PWD_SUCCESS)
                    {
                        // Check password conflicts with confirm password
                        if (ApplicationVM.Instance.SetPassword.Equals(ApplicationVM.Instance.ConfirmPassword))
                        {
                            // On success the tab is switched first, then the password is passed to
                            // the wrapper as typed, followed by the UsePassword flag.
                            ApplicationVM.Instance.ShowHideMainWindowTabs(MainWindowTabs.NewConnectionTab);
                            ledCLIWrapper.UpdateAppSettingData(AppConfigReader.Password, ApplicationVM.Instance.SetPassword);
                            ledCLIWrapper.UpdateAppSettingData(AppConfigReader.UsePassword, "True");
                        }
                        else
                        {
                            LEDMessageBox.Show(string.Format(CultureInfo.CurrentCulture, LanguageHelper.GetString(LEDDisplayManagement.MessageHelper.PasswordMismatch)), MessageBox.LEDMessageBoxType.Close);
                            // A mismatch clears both boxes, so both must be typed again.
                            this.ClearPwdControlFocus();
                            this.SetPwdControlFocus();
                        }
                    }
                    else if(pwdStatus == PwdConst.PWD_LENGTH_ERROR)
                    {
                        LEDMessageBox.Show(LanguageHelper.GetString(LEDDisplayManagement.MessageHelper.PasswordInvalidLength));
                        // Unlike the other failures, a length error keeps the typed text so it can
                        // be edited.
                        this.SetPwdControlFocus();
                    }
                    else if (pwdStatus == PwdConst.PWD_ERROR_INVALID_CHAR)
                    {
                        LEDMessageBox.Show($"Entered password character doesn't allowed.");
                        this.ClearPwdControlFocus();
                        this.SetPwdControlFocus();
                    }
                    else if (pwdStatus == PwdConst.PWD_ERROR_CONSECUTIVE_CHAR)
                    {
                        LEDMessageBox.Show(LanguageHelper.GetString(LEDDisplayManagement.MessageHelper.InValidPasswordFormat));
                        this.ClearPwdControlFocus();
                        // Status values not tested here fall through with no message and no
                        // change.
                        this.SetPwdControlFocus();
                    }
                    else if (pwdStatus == PwdConst.PWD_ERROR_SAME_CHAR_REPEATED)
                    {
                        LEDMessageBox.Show(LanguageHelper.GetString(LEDDisplayManagement.MessageHelper.PasswordCharRepeatedMoreThanTwice));
                        this.ClearPwdControlFocus();
                        this.SetPwdControlFocus();
                    }
                }
            }
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.UpdateUserControlBackground();
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.UpdateUserControlBackground();
        }

        private void UpdateUserControlBackground()
        {
            ImageBrush myBrush = new ImageBrush();
            Uri BgImageUri = new Uri("pack://application:,,,/Images/signin_blur_bg_3840.png", UriKind.RelativeOrAbsolute);
            myBrush.ImageSource = new BitmapImage(BgImageUri);
            myBrush.ViewportUnits = BrushMappingMode.Absolute;
            // A zero width or height falls back to 1272x862 so the crop still has a size; larger
            // values are then capped at 3840x2160.
            var appWidth = ApplicationVM.Instance.SupportVM.AppWidth == 0 ? 1272 : ApplicationVM.Instance.SupportVM.AppWidth;
            var appHeight = ApplicationVM.Instance.SupportVM.AppHeight == 0 ? 862 : ApplicationVM.Instance.SupportVM.AppHeight;
            appWidth = appWidth > 3840 ? 3840 : appWidth;
            appHeight = appHeight > 2160 ? 2160 : appHeight;
            if (appWidth <= myBrush.ImageSource.Width && appHeight <= myBrush.ImageSource.Height)
            {
                // This centres the crop: a 1272x862 window in a 3840x2160 image gives offsets 1284
                // and 649.
                var offsetX = (myBrush.ImageSource.Width - appWidth) / 2;
                var offsetY = (myBrush.ImageSource.Height - appHeight) / 2;
                var croppedBitmap = new CroppedBitmap(new BitmapImage(BgImageUri), new Int32Rect((int)offsetX, (int)offsetY, appWidth, appHeight));
                myBrush.ImageSource = croppedBitmap;
                myBrush.Viewport = new Rect(0, 0, appWidth, appHeight);
                this.Background = myBrush;
            }

        }

        private void chkNoPasswd_Checked(object sender, RoutedEventArgs e)
        {
            // Disabling does not clear the boxes. Any typed text stays, but the click handler
            // ignores it while the box is checked.
            this.passwordBoxSet.IsEnabled = false;
            this.passwordBoxConfirm.IsEnabled = false;
        }

        private void chkNoPasswd_Unchecked(object sender, RoutedEventArgs e)
        {
            this.passwordBoxSet.IsEnabled = true;
            this.passwordBoxConfirm.IsEnabled = true;
            // Unchecking re-enables both boxes and puts focus back in the first one.
            this.SetPwdControlFocus();
        }
    }
}
