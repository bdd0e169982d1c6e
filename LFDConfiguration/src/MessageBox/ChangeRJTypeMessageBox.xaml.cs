/*
 * Shows a message with Start and Close buttons and reports the choice. The constructor fills in
 * the text, subscribes the caller's callback to ButtonClick and focuses Start. Each click raises
 * ButtonClick with the button as sender and Start or Close as the result, then closes the window.
 * Closing by Escape or Alt+F4 raises no ButtonClick.
 */
namespace LEDDisplayManagement.MessageBox
{
    using System.Windows;
    using LEDDisplayManagement.Helpers;

    public partial class ChangeRJTypeMessageBox : BasePopupWindow
    {
        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register(
            "Message",
            typeof(string),
            typeof(ChangeRJTypeMessageBox),
            new UIPropertyMetadata(string.Empty, OnMessagePropertyChangeCallback));

        public event LEDMessageBox.MessageBoxButtonClicked ButtonClick;

        public ChangeRJTypeMessageBox(string message, string caption, LEDMessageBox.MessageBoxButtonClicked onStartCloseButtonClick)
        {
            this.InitializeComponent();

            // Setting Message after InitializeComponent matters because the change callback writes
            // to messageTextBox, which exists only once the XAML is loaded.
            this.Message = message;
            this.SetMessage(message);
            this.ButtonClick += onStartCloseButtonClick;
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
            ChangeRJTypeMessageBox messageBox = d as ChangeRJTypeMessageBox;
            if (messageBox != null)
            {
                messageBox.SetMessage((string)e.NewValue);
            }
        }

        /// <summary>
        /// Null or empty text is ignored, so the TextBlock keeps whatever it showed before.
        /// </summary>
        private void SetMessage(string message)
        {
            if (!string.IsNullOrEmpty(message))
            {
                this.messageTextBox.Text = message;
            }
        }

        private void StartClick(object sender, RoutedEventArgs e)
        {
            // Subscribing a null callback leaves the event null, so this check keeps the click
            // from throwing.
            if (this.ButtonClick != null)
            {
                this.ButtonClick(sender, LEDMessageBoxResult.Start);
            }

            this.Close();
        }

        private void CloseClick(object sender, RoutedEventArgs e)
        {
            if (this.ButtonClick != null)
            {
                this.ButtonClick(sender, LEDMessageBoxResult.Close);
            }

            this.Close();
        }
    }
}
