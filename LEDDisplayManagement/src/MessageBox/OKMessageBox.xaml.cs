/*
 * Shows a popup with a message and a single OK button, and reports OK to an optional callback when
 * the button is pressed. Message is a dependency property whose change callback pushes non-empty
 * text into messageTextBox. There are three constructors: a parameterless one with an empty
 * message and a localized information title, one that also sets the window size, and one that
 * chains to it and assigns an owner window. Clicking OK raises ButtonClick with OK and then closes
 * the window.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Forms;
namespace LEDDisplayManagement.MessageBox
{
    /// <summary>
    /// Interaction logic for OKMessageBox.xaml
    /// </summary>
    public partial class OKMessageBox : Helpers.BasePopupWindow
    {
        #region Events
        public event LEDMessageBox.MessageBoxButtonClicked ButtonClick;
        #endregion

        #region Constructors
        /// <summary>
        /// Message stays empty, so the change callback does not fire and messageTextBox keeps its
        /// XAML text. The title comes from the language helper's Information string.
        /// </summary>
        public OKMessageBox()
        {
            InitializeComponent();
            Message = "";
            this.ButtonClick += null;
            Title = Helpers.LanguageHelper.GetString(Helpers.StringTable.Information);
            okButton.Focus();
        }

        /// <summary>
        /// Replaces the OK button's caption. The call does nothing if okButton is null.
        /// </summary>
        public void SetButtonContent(string content)
        {
            if (this.okButton != null)
            {
                okButton.Content = content;
            }
        }
        public OKMessageBox(string message, string caption, LEDMessageBox.MessageBoxButtonClicked onOkCancelButtonClick, int height = 227, int width = 429)
        {
            InitializeComponent();
            Message = message;
            ButtonClick += onOkCancelButtonClick;
            Title = caption;
            okButton.Focus();
            // Height and Width are set after InitializeComponent, so they override any size given
            // in the XAML. With the defaults the window is 227 high and 429 wide.
            this.Height = height;
            this.Width = width;
        }

        /// <summary>
        /// Chains to the sized constructor, so the window gets the default size of 227 by 429.
        /// Owner is set after that constructor has finished.
        /// </summary>
        public OKMessageBox(System.Windows.Window owner, string message, string caption, LEDMessageBox.MessageBoxButtonClicked onOkCancelButtonClick) : this(message, caption, onOkCancelButtonClick) => this.Owner = owner;
        #endregion

        #region Dependency Properties

        /// <summary>
        /// Dependency Property 'Message'
        /// </summary>
        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.Register("Message",
                typeof(String),
                typeof(OKMessageBox),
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
            OKMessageBox owner = d as OKMessageBox;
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
        private void OKClicked(object sender, RoutedEventArgs e)
        {
            if (ButtonClick != null)
            {
                ButtonClick(sender, LEDMessageBoxResult.OK);

            }
            this.Close();
        }

        #endregion
    }
}
