/*
 * Handles the password sign-in screen. Focus goes to the password box when the control loads, each
 * edit copies the password into the shared ApplicationVM, and Enter triggers the start button. On
 * click, a non-empty password is checked through the workflow wrapper: a match turns on the
 * password setting and loads connections from the database, while a mismatch shows an error and
 * resets the box. The background is a centred crop of a large image, rebuilt on load and on every
 * resize.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Controls;
using LEDWorkflowCLIWrapper;
using LEDDisplayManagement.ViewModel;
using LEDDisplayManagement.Helpers;
using System.Globalization;
using LEDDisplayManagement.MessageBox;

namespace LEDDisplayManagement.UserControls
{
    /// <summary>
    /// Interaction logic for SignInTab.xaml
    /// </summary>
    public partial class SignInTab : UserControl
    {
        public SignInTab()
        {
            this.InitializeComponent();
            this.Loaded += SignInTab_Loaded;
        }

        private void SignInTab_Loaded(object sender, RoutedEventArgs e)
        {
            SetPwdControlFocus();
        }

        private void SetPwdControlFocus()
        {
            // Both calls are made so the box gets logical focus and keyboard focus.
            this.passwordBoxSet.Focus();
            Keyboard.Focus(this.passwordBoxSet);
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter && e.Key != Key.Return)
                return;

            // Marked handled so the Enter key goes no further along its route once it has been
            // turned into a click.
            e.Handled = true;

            // Raising Click sends Enter through the same handler as a mouse click on the button.
            this.startBtn.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }


        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // The click handler reads this copy, not the box itself.
            ApplicationVM.Instance.CurrentPassword = passwordBoxSet.Password;
        }

        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            // With an empty password the handler does nothing at all, not even show a message.
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            // Check password
            if (!string.IsNullOrEmpty(ApplicationVM.Instance.CurrentPassword))
            {
                if (ledCLIWrapper.VerifyPassword(ApplicationVM.Instance.CurrentPassword))
                {
                    ApplicationVM.Instance.SupportVM.UsePasswordChk = true;
                    // Load connections data from DB
                    ApplicationVM.LoadConnectionsFromDB();
                }
                else
                {
                    LEDMessageBox.Show(string.Format(CultureInfo.CurrentCulture, LanguageHelper.GetString(LEDDisplayManagement.MessageHelper.IncorrectPassword)), MessageBox.LEDMessageBoxType.Close);
                    // Clearing and refocusing lets the user retype at once after the error.
                    this.passwordBoxSet.Clear();
                    this.SetPwdControlFocus();
                    return;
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

            var appWidth = LEDDisplayManagement.ViewModel.ApplicationVM.Instance.SupportVM.AppWidth;
            var appHeight = LEDDisplayManagement.ViewModel.ApplicationVM.Instance.SupportVM.AppHeight;
            // The window size is capped at 3840x2160. The crop runs only when both capped sizes
            // fit inside the loaded image; otherwise the background is left as it was.
            appWidth = appWidth > 3840 ? 3840 : appWidth;
            appHeight = appHeight > 2160 ? 2160 : appHeight;
            if (appWidth <= myBrush.ImageSource.Width && appHeight <= myBrush.ImageSource.Height)
            {
                // The offsets centre the crop: a 3840x2160 image in a 1920x1080 window gives
                // offsets 960 and 540.
                var offsetX = (myBrush.ImageSource.Width - appWidth) / 2;
                var offsetY = (myBrush.ImageSource.Height - appHeight) / 2;
                var croppedBitmap = new CroppedBitmap(new BitmapImage(BgImageUri), new Int32Rect((int)offsetX, (int)offsetY, appWidth, appHeight));
                myBrush.ImageSource = croppedBitmap;
                // With absolute units, the crop is drawn at exactly the window size from the
                // top-left corner instead of being stretched to the control's bounds.
                myBrush.Viewport = new Rect(0, 0, appWidth, appHeight);
                this.Background = myBrush;
            }
        }

    }
}
