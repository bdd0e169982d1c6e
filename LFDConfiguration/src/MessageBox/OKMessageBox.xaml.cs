/*
 * Shows a message with a single OK button. Three constructors cover three cases: an empty box
 * titled Notice, a message with caption, callback and optional size, and the same with an owner
 * window that Loaded centres on. Message changes flow through the change callback into
 * messageTextBox. OKClicked raises ButtonClick with OK before closing.
 */
namespace LEDDisplayManagement.MessageBox
{
    using LEDDisplayManagement.Helpers;
    using System.Windows;

    public partial class OKMessageBox : BasePopupWindow
    {
        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register(
            "Message",
            typeof(string),
            typeof(OKMessageBox),
            new UIPropertyMetadata(string.Empty, OnMessagePropertyChangeCallback));

        public event LEDMessageBox.MessageBoxButtonClicked ButtonClick;

        public OKMessageBox()
        {
            this.InitializeComponent();

            this.Message = "";
            this.Title = "Notice";

            this.okButton.Focus();
        }

        /// <summary>
        /// Replaces only the OK button's caption; the result passed to ButtonClick stays OK.
        /// </summary>
        public void SetButtonContent(string content)
        {
            if (okButton != null)
            {
                okButton.Content = content;
            }
        }

        /// <summary>
        /// Height and width are assigned last, so they override any size from the XAML; when
        /// omitted they default to 227 by 429.
        /// </summary>
        public OKMessageBox(string message, string caption, LEDMessageBox.MessageBoxButtonClicked onOkCancelButtonClick, int height = 227, int width = 429)
        {
            this.InitializeComponent();

            this.Message = message;
            this.ButtonClick += onOkCancelButtonClick;
            this.Title = caption;

            this.okButton.Focus();

            this.Height = height;
            this.Width = width;
        }

        /// <summary>
        /// Chains to the sized constructor with the default size, then sets Owner so the Loaded
        /// handler in BasePopupWindow centres the popup on that window.
        /// </summary>
        public OKMessageBox(Window owner, string message, string caption, LEDMessageBox.MessageBoxButtonClicked onOkCancelButtonClick) : this(message, caption, onOkCancelButtonClick)
        {
            this.Owner = owner;
        }

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        private static void OnMessagePropertyChangeCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            OKMessageBox messageBox = d as OKMessageBox;
            if (messageBox != null)
            {
                messageBox.SetMessage((string)e.NewValue);
            }
        }

        private void SetMessage(string message)
        {
            // Null or empty text leaves the previous text in place.
            if (!string.IsNullOrEmpty(message))
            {
                this.messageTextBox.Text = message;
            }
        }

        private void OKClicked(object sender, RoutedEventArgs e)
        {
            if (this.ButtonClick != null)
            {
                this.ButtonClick(sender, LEDMessageBoxResult.OK);
            }

            this.Close();
        }
    }
}
