/*
 * Asks a three-way question and reports Yes, No or Cancel to a callback. The constructor sets
 * Message, whose change callback copies the text into messageTextBox, then subscribes the callback
 * to ButtonClick and focuses Yes. Each click handler raises ButtonClick with the clicked button as
 * sender and its result, then closes the window.
 */
namespace LEDDisplayManagement.MessageBox
{
    using System.Windows;
    using LEDDisplayManagement.Helpers;

    public partial class YesNoCancelMessageBox : BasePopupWindow
    {
        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register(
            "Message",
            typeof(string),
            typeof(YesNoCancelMessageBox),
            new UIPropertyMetadata(string.Empty, OnMessagePropertyChangeCallback));

        public event LEDMessageBox.MessageBoxButtonClicked ButtonClick;

        public YesNoCancelMessageBox(string message, string caption, LEDMessageBox.MessageBoxButtonClicked onOkCancelButtonClick)
        {
            this.InitializeComponent();

            // Must follow InitializeComponent, because the change callback writes into
            // messageTextBox, which the XAML creates.
            this.Message = message;
            this.ButtonClick += onOkCancelButtonClick;
            this.Title = caption;

            this.yesButton.Focus();
        }

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        /// <summary>
        /// Static because the callback is registered once for the type; the instance arrives as d.
        /// </summary>
        private static void OnMessagePropertyChangeCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            YesNoCancelMessageBox messageBox = d as YesNoCancelMessageBox;
            if (messageBox != null)
            {
                messageBox.SetMessage((string)e.NewValue);
            }
        }

        private void SetMessage(string message)
        {
            // Skipping null or empty text leaves the previous text in place rather than clearing
            // it.
            if (!string.IsNullOrEmpty(message))
            {
                this.messageTextBox.Text = message;
            }
        }

        private void YesClick(object sender, RoutedEventArgs e)
        {
            if (this.ButtonClick != null)
            {
                this.ButtonClick(sender, LEDMessageBoxResult.Yes);
            }

            this.Close();
        }

        private void NoClick(object sender, RoutedEventArgs e)
        {
            if (this.ButtonClick != null)
            {
                this.ButtonClick(sender, LEDMessageBoxResult.No);
            }

            this.Close();
        }

        /// <summary>
        /// In this class Cancel is reported only by this button; Escape closes the window without
        /// raising ButtonClick.
        /// </summary>
        private void CancelClick(object sender, RoutedEventArgs e)
        {
            if (this.ButtonClick != null)
            {
                this.ButtonClick(sender, LEDMessageBoxResult.Cancel);
            }

            this.Close();
        }
    }
}
