/*
 * Shows a popup with a message and Apply and Cancel buttons, and reports the user's choice through
 * a handler the caller supplies. The constructor stores the message in the Message dependency
 * property and also writes it straight into the text box. It then hooks the handler, sets the
 * window title and focuses the start button. Each button click passes its result to the handler,
 * then closes the window.
 */
using LEDDisplayManagement.Helpers;
using System.Windows;
using System.Windows.Controls;

namespace LEDDisplayManagement.MessageBox
{
    /// <summary>
    /// Interaction logic for ApplyCancelMessageBox.xaml
    /// </summary>
    public partial class ApplyCancelMessageBox : BasePopupWindow
    {
        #region Class Varaibles
        /// <summary>
        /// Raised with Apply or Cancel just before the window closes; the constructor adds the
        /// caller's handler here.
        /// </summary>
        public event LEDMessageBox.MessageBoxButtonClicked ButtonClick;
        #endregion

        #region Constructors
        public ApplyCancelMessageBox(string message, string caption, LEDMessageBox.MessageBoxButtonClicked onApplyCancelButtonClick)
        {
            // Required to initialise variables
            InitializeComponent();
            Message = message;
            SetMessage(message);
            ButtonClick += onApplyCancelButtonClick;
            this.Title = caption;
            startButton.Focus();
        }
        #endregion

        #region Dependancy Properties
        public static readonly DependencyProperty MessageProperty =
                DependencyProperty.Register(
                        "Message",
                        typeof(string),
                        typeof(OKCancelMessageBox),
                        new UIPropertyMetadata(string.Empty,
                                new PropertyChangedCallback(OnMessagePropertyChangeCallback)));

        public string Message
        {
            get { return (string)this.GetValue(MessageProperty); }
            set { this.SetValue(MessageProperty, value); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Runs when Message changes and pushes the new text into the text box, ignoring any object
        /// that is not this box type.
        /// </summary>
        private static void OnMessagePropertyChangeCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var message = d as ApplyCancelMessageBox;
            if (message != null)
            {
                message.SetMessage((string)e.NewValue);
            }
        }

        /// <summary>
        /// Null or empty text leaves the text box unchanged, so an earlier message stays shown.
        /// </summary>
        private void SetMessage(string message)
        {
            if (string.IsNullOrEmpty(message) == false)
            {
                messageTextBox.Text = message;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// The handler runs before Close, so it still sees the window open.
        /// </summary>
        private void ApplyClick(object sender, RoutedEventArgs e)
        {
            if (ButtonClick != null)
            {
                ButtonClick(sender, LEDMessageBoxResult.Apply);
            }
            Close();
        }

        private void CancelClick(object sender, RoutedEventArgs e)
        {
            if (ButtonClick != null)
            {
                ButtonClick(sender, LEDMessageBoxResult.Cancel);
            }
            Close();
        }

        #endregion
    }
}
