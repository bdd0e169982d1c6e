/*
 * Shows a message with Start and Close buttons and reports the choice to a callback. The
 * constructor loads the XAML and writes the message both through the Message property and directly
 * through SetMessage. It then subscribes the callback and focuses Start. StartClick and CloseClick
 * raise ButtonClick with Start or Close, then close the window.
 */
namespace LEDDisplayManagement.MessageBox
{
    using System.Windows;
    using LEDDisplayManagement.Helpers;

    public partial class StartCloseMessageBox : BasePopupWindow
    {
        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register(
            "Message",
            typeof(string),
            typeof(StartCloseMessageBox),
            new UIPropertyMetadata(string.Empty, OnMessagePropertyChangeCallback));

        public event LEDMessageBox.MessageBoxButtonClicked ButtonClick;

        public StartCloseMessageBox(string message, string caption, LEDMessageBox.MessageBoxButtonClicked onChangeRJTypeButtonClick)
        {
            this.InitializeComponent();

            // Runs after InitializeComponent because SetMessage writes to messageTextBox.
            this.Message = message;
            this.SetMessage(message);
            this.ButtonClick += onChangeRJTypeButtonClick;
            this.Title = caption;

            this.startButton.Focus();
        }

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        private static void OnMessagePropertyChangeCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            StartCloseMessageBox messageBox = d as StartCloseMessageBox;
            if (messageBox != null)
            {
                messageBox.SetMessage((string)e.NewValue);
            }
        }

        private void SetMessage(string message)
        {
            // Null or empty text is ignored, so an empty message shows a blank box.
            if (!string.IsNullOrEmpty(message))
            {
                this.messageTextBox.Text = message;
            }
        }

        private void StartClick(object sender, RoutedEventArgs e)
        {
            // The callback runs before Close, so the window is still open while it executes.
            if (this.ButtonClick != null)
            {
                this.ButtonClick(sender, LEDMessageBoxResult.Start);
            }

            this.Close();
        }

        private void CloseClick(object sender, RoutedEventArgs e)
        {
            // Escape or Alt+F4 close the window through BasePopupWindow instead, and never reach
            // this handler or the callback.
            if (this.ButtonClick != null)
            {
                this.ButtonClick(sender, LEDMessageBoxResult.Close);
            }

            this.Close();
        }
    }
}
