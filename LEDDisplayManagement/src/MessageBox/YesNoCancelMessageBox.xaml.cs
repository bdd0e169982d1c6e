/*
 * Shows a popup with a message and Yes, No and Cancel buttons, and reports the choice to a
 * callback the caller supplies. The constructor sets the Message dependency property, whose change
 * callback copies non-empty text into messageTextBox. It then subscribes the callback, sets the
 * title and asks for focus on the Yes button. Each of the three handlers raises ButtonClick with
 * its own result before closing the window, so the subscriber runs while the window is still open.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;

namespace LEDDisplayManagement.MessageBox
{
    /// <summary>
    /// Interaction logic for YesNoCancelMessageBox.xaml
    /// </summary>
    public partial class YesNoCancelMessageBox : Helpers.BasePopupWindow
    {
        #region Events
        public event LEDMessageBox.MessageBoxButtonClicked ButtonClick;
        #endregion

        #region Constructors
        public YesNoCancelMessageBox(string message, string caption, LEDMessageBox.MessageBoxButtonClicked onOkCancelButtonClick)
        {
            InitializeComponent();
            Message = message;
            // A null callback adds no subscriber, so clicks then only close the window.
            ButtonClick += onOkCancelButtonClick;
            Title = caption;
            yesButton.Focus();
        }
        #endregion

        #region Dependency Properties

        /// <summary>
        /// Dependency Property 'Message'
        /// </summary>
        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.Register("Message",
                typeof(String),
                typeof(YesNoCancelMessageBox),
                new UIPropertyMetadata(String.Empty, new PropertyChangedCallback(OnMessagePropertyChangeCallback)));


        /// <summary>
        /// Message property
        /// </summary>
        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }
        #endregion

        #region Dependency properties callback
        /// <summary>
        /// Runs only when Message actually changes value. A non-empty string assigned in the
        /// constructor triggers it, because the default value is empty.
        /// </summary>
        private static void OnMessagePropertyChangeCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            YesNoCancelMessageBox owner = d as YesNoCancelMessageBox;
            if (owner != null)
                owner.SetMessage((string)e.NewValue);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Sets the value of the Message.
        /// </summary>
        /// <param name="message"></param>
        private void SetMessage(string message)
        {
            // Null or empty text is ignored, which leaves messageTextBox as it was.
            if (!String.IsNullOrEmpty(message))
            {
                messageTextBox.Text = message;
            }
        }
        #endregion

        #region Event Handlers
        private void YesClick(object sender, RoutedEventArgs e)
        {
            if (ButtonClick != null)
            {
                ButtonClick(sender, LEDMessageBoxResult.Yes);
            }
            this.Close();
        }

        private void NoClick(object sender, RoutedEventArgs e)
        {
            if (ButtonClick != null)
            {
                ButtonClick(sender, LEDMessageBoxResult.No);
            }
            this.Close();
        }

        private void CancelClick(object sender, RoutedEventArgs e)
        {
            if (ButtonClick != null)
            {
                // Cancel is reported as its own result, separate from No.
                ButtonClick(sender, LEDMessageBoxResult.Cancel);
            }
            this.Close();
        }

        #endregion

    }
}
