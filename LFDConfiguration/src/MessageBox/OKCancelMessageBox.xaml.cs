/*
 * Shows a message with OK and Cancel buttons and hands the choice to a callback. The constructor
 * sets Message, whose change callback copies the text into messageTextBox, then subscribes the
 * callback to ButtonClick and focuses OK. OKClick and CancelClick raise ButtonClick with OK or
 * Cancel and then close, so the callback runs while the window is still open.
 */
namespace LEDDisplayManagement.MessageBox
{
    using System.Windows;
    using LEDDisplayManagement.Helpers;

    public partial class OKCancelMessageBox : BasePopupWindow
    {
        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register(
            "Message",
            typeof(string),
            typeof(OKCancelMessageBox),
            new UIPropertyMetadata(string.Empty, OnMessagePropertyChangeCallback));

        public event LEDMessageBox.MessageBoxButtonClicked ButtonClick;

        public OKCancelMessageBox(string message, string caption, LEDMessageBox.MessageBoxButtonClicked onOkCancelButtonClick)
        {
            this.InitializeComponent();

            // An empty message equals the default value, so no change callback fires and the text
            // stays blank.
            this.Message = message;
            this.ButtonClick += onOkCancelButtonClick;
            this.Title = caption;

            this.okButton.Focus();
        }

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        private static void OnMessagePropertyChangeCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            OKCancelMessageBox messageBox = d as OKCancelMessageBox;
            if (messageBox != null)
            {
                messageBox.SetMessage((string)e.NewValue);
            }
        }

        private void SetMessage(string message)
        {
            // Null or empty text is skipped rather than clearing what is shown.
            if (!string.IsNullOrEmpty(message))
            {
                this.messageTextBox.Text = message;
            }
        }

        private void OKClick(object sender, RoutedEventArgs e)
        {
            if (this.ButtonClick != null)
            {
                this.ButtonClick(sender, LEDMessageBoxResult.OK);
            }

            this.Close();
        }

        private void CancelClick(object sender, RoutedEventArgs e)
        {
            // There is no subscriber when a null callback was passed; Cancel then only closes the
            // window.
            if (this.ButtonClick != null)
            {
                this.ButtonClick(sender, LEDMessageBoxResult.Cancel);
            }

            this.Close();
        }
    }
}
