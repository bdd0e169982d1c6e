/*
 * Shows a popup with a message and OK and Cancel buttons, and reports the choice to a callback the
 * caller supplies. The constructor stores the text in the Message dependency property, whose
 * change callback copies non-empty text into messageTextBox. It then subscribes the callback, sets
 * the title and asks for focus on the OK button. Each button handler raises ButtonClick with its
 * result and then closes the window.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;

namespace LEDDisplayManagement.MessageBox
{
    /// <summary>
    /// Interaction logic for OKCancelMessageBox.xaml
    /// </summary>
    public partial class OKCancelMessageBox : Helpers.BasePopupWindow
    {
        #region Events
        public event LEDMessageBox.MessageBoxButtonClicked ButtonClick;
        #endregion

        #region Constructors
        public OKCancelMessageBox(string message, string caption, LEDMessageBox.MessageBoxButtonClicked onOkCancelButtonClick)
        {
            // InitializeComponent must run first, because the Message assignment and the focus
            // call below use controls it creates.
            InitializeComponent();
            // The change callback fires only when the value differs from the current one, which
            // starts as empty. Null or empty text leaves whatever messageTextBox already held.
            Message = message;
            ButtonClick += onOkCancelButtonClick;
            Title = caption;
            okButton.Focus();
        }
        #endregion

        #region Dependency Properties

        /// <summary>
        /// Dependency Property 'Message'
        /// </summary>
        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.Register("Message", 
                typeof(String), 
                typeof(OKCancelMessageBox), 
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
        private static void OnMessagePropertyChangeCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            OKCancelMessageBox owner = d as OKCancelMessageBox;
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
            if (!String.IsNullOrEmpty(message))
            {
                messageTextBox.Text = message;
            }
        }
        #endregion

        #region Event Handlers
        private void OKClick(object sender, RoutedEventArgs e)
        {
            if (ButtonClick != null)
            {
                // The subscriber runs before Close, so it sees the window still open. With no
                // subscriber, as when the constructor got null, the window just closes.
                ButtonClick(sender, LEDMessageBoxResult.OK);

            }
            this.Close();
        }

        private void CancelClick(object sender, RoutedEventArgs e)
        {
            if (ButtonClick != null)
            {
                ButtonClick(sender, LEDMessageBoxResult.Cancel);
            }
            this.Close();
        }

        #endregion

    }
}
