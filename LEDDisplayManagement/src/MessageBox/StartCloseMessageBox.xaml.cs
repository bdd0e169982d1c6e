/*
 * Shows a popup with a message and Start and Close buttons, and reports the choice to a callback
 * the caller supplies. The constructor stores the message in the Message dependency property and
 * also writes it to messageTextBox directly. It then subscribes the callback, sets the title and
 * asks for focus on the Start button. Each button handler raises ButtonClick with its result and
 * then closes the window.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace LEDDisplayManagement.MessageBox
{
    /// <summary>
    /// Interaction logic for StartCloseMessageBox.xaml
    /// </summary>
    public partial class StartCloseMessageBox : Helpers.BasePopupWindow
    {
        #region Events
        public event LEDMessageBox.MessageBoxButtonClicked ButtonClick;
        #endregion

        #region Constructors
        public StartCloseMessageBox(string message, string caption, LEDMessageBox.MessageBoxButtonClicked onStartCloseButtonClick)
        {
            InitializeComponent();
            Message = message;
            SetMessage(message);
            ButtonClick += onStartCloseButtonClick;
            Title = caption;
            startButton.Focus();
        }
        #endregion

        #region Dependency Properties

        /// <summary>
        /// Dependency Property 'Message'
        /// </summary>
        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.Register("Message",
                typeof(String),
                typeof(StartCloseMessageBox),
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
        /// This callback is static because the property metadata shares it across all instances. It
        /// casts the changed object back to this class and does nothing for any other type.
        /// </summary>
        private static void OnMessagePropertyChangeCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            StartCloseMessageBox owner = d as StartCloseMessageBox;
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
            // Null or empty text is skipped. Setting Message to empty after a non-empty value
            // therefore leaves the earlier text shown.
            if (!String.IsNullOrEmpty(message))
            {
                messageTextBox.Text = message;
            }
        }
        #endregion

        #region Event Handlers
        private void StartClick(object sender, RoutedEventArgs e)
        {
            if (ButtonClick != null)
            {
                ButtonClick(sender, LEDMessageBoxResult.Start);
            }
            this.Close();
        }

        /// <summary>
        /// Both Start and Close shut the window after the callback has run, so only the result
        /// value tells the subscriber which button was pressed.
        /// </summary>
        private void CloseClick(object sender, RoutedEventArgs e)
        {
            if (ButtonClick != null)
            {
                ButtonClick(sender, LEDMessageBoxResult.Close);
            }
            this.Close();
        }
        #endregion

    }
}
