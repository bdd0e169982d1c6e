/*
 * Shows a yes/no prompt and reports the chosen answer to ButtonClick subscribers before the window
 * closes itself. The text comes through the Message dependency property, whose change callback
 * copies non-empty text into the text block. The caller's handler is attached in the first
 * constructor. The owner-aware constructor chains to it and waits until Loaded to place the
 * window.
 */
using System.Windows;
using System.Windows.Controls;

namespace LEDDisplayManagement.MessageBox
{
    /// <summary>
    /// Interaction logic for YesNoMessageBox.xaml
    /// </summary>
    public partial class YesNoMessageBox
    {
        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register(
            "Message",
            typeof(string),
            typeof(YesNoMessageBox),
            new UIPropertyMetadata(string.Empty, OnMessagePropertyChangeCallback));

        public YesNoMessageBox(string message, string caption, LEDMessageBox.MessageBoxButtonClicked onOkCancelButtonClick = null)
        {
            InitializeComponent();
            Message = message;
            ButtonClick += onOkCancelButtonClick;
            Title = caption;
            // Yes gets keyboard focus when the box is built.
            yesButton.Focus();
        }

        public YesNoMessageBox(Window owner, double left, double top, string message, string caption, LEDMessageBox.MessageBoxButtonClicked onOkCancelButtonClick) : this(message, caption, onOkCancelButtonClick)
        {
            Owner = owner;
            // Left and Top are applied only after the window has loaded, and only when an owner is
            // set; with a null owner the default startup position stays.
            Loaded += (s, e) =>
            {
                if (Owner != null)
                {
                    Left = left;
                    Top = top;
                }
            };
        }

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        private static void OnMessagePropertyChangeCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var msgBox = d as YesNoMessageBox;
            if (msgBox != null)
            {
                msgBox.SetMessage((string)e.NewValue);
            }
        }

        private void SetMessage(string message)
        {
            // Null or empty text is ignored, so the text block keeps whatever it showed before.
            if (!string.IsNullOrEmpty(message))
            {
                messageTextBox.Text = message;
            }
        }

        public event LEDMessageBox.MessageBoxButtonClicked ButtonClick;

        private void YesClick(object sender, RoutedEventArgs e)
        {
            if (ButtonClick != null)
            {
                // The handler runs before Close, so the caller's result is already set when the
                // dialog closes.
                ButtonClick(sender, LEDMessageBoxResult.Yes);
            }
            Close();
        }

        private void NoClick(object sender, RoutedEventArgs e)
        {
            if (ButtonClick != null)
            {
                ButtonClick(sender, LEDMessageBoxResult.No);
            }
            Close();
        }
    }
}
