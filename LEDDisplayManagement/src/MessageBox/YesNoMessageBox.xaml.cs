/*
 * Shows a popup with a message and Yes and No buttons, and reports the choice to an optional
 * callback. It can also show a do-not-show-again check box. Message is a dependency property whose
 * change callback copies non-empty text into messageTextBox. A second constructor chains to the
 * first, assigns an owner and positions the window once it has loaded. Callers reveal the check
 * box with SetDoNotShowAgain and read it with GetDoNotShowAgain.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;

namespace LEDDisplayManagement.MessageBox
{
    /// <summary>
    /// Interaction logic for YesNoMessageBox.xaml
    /// </summary>
    public partial class YesNoMessageBox : Helpers.BasePopupWindow
    {
        #region Events
        public event LEDMessageBox.MessageBoxButtonClicked ButtonClick;
        #endregion

        #region Constructors
        /// <summary>
        /// The callback defaults to null. In that case no subscriber is added and the buttons only
        /// close the window.
        /// </summary>
        public YesNoMessageBox(string message, string caption, LEDMessageBox.MessageBoxButtonClicked onOkCancelButtonClick = null)
        {
            InitializeComponent();
            Message = message;
            ButtonClick += onOkCancelButtonClick;
            Title = caption;
            yesButton.Focus();
        }

        public YesNoMessageBox(System.Windows.Window owner, double left, double top, string message, string caption, LEDMessageBox.MessageBoxButtonClicked onOkCancelButtonClick) : this(message, caption, onOkCancelButtonClick)
        {
            this.Owner = owner;
            // Left and Top are applied when the window loads, not in the constructor. If Owner is
            // null by then, the supplied position is ignored.
            this.Loaded += (s, e) =>
            {
                if (this.Owner != null)
                {
                    this.Left = left;
                    this.Top = top;
                }
            };
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Only changes visibility. The box's checked state is read separately by
        /// GetDoNotShowAgain.
        /// </summary>
        public void SetDoNotShowAgain()
        {
            cbDNSA.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Returns the inverse of the check box: true when it is unchecked and false when it is
        /// checked. IsChecked.Value throws if the box is in the indeterminate null state.
        /// </summary>
        public bool GetDoNotShowAgain()
        {
            return !cbDNSA.IsChecked.Value;
        }
        #endregion

        #region Dependency Properties

        /// <summary>
        /// Dependency Property 'Message'
        /// </summary>
        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.Register("Message",
                typeof(String),
                typeof(YesNoMessageBox),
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
            YesNoMessageBox owner = d as YesNoMessageBox;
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
        #endregion

    }
}
