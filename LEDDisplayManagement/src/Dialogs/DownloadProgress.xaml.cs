/*
 * Topmost progress window whose closing, however it is triggered, runs the OnCancelling callback
 * its user assigns. The Cancel button, Escape and Alt+F4 all close it through Close, so each of
 * them reaches that callback. DownloadCompleted and args are plain holders with no logic in this
 * class.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using SWUpdaterUtilityCLIWrapper;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Interaction logic for DownloadProgress.xaml
    /// </summary>
    public partial class DownloadProgress : Window
    {
        #region Fields

        private Action onCancelling;
        private Action<DownloadCompletedEventArgs> downloadCompleted;

        #endregion Fields

        #region Properties

        public DownloadCompletedEventArgs args { get; set; }

        public Action OnCancelling
        {
            get
            {
                return onCancelling;
            }

            set
            {
                onCancelling = value;
            }
        }

        public Action<DownloadCompletedEventArgs> DownloadCompleted
        {
            get
            {
                return downloadCompleted;
            }

            set
            {
                downloadCompleted = value;
            }
        }

        #endregion Properties

        #region Constructor

        public DownloadProgress()
        {
            InitializeComponent();
            PreviewKeyDown += HandleEsc;
            Topmost = true;
            Closing += DownloadProgress_Closing;
            
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// The close is never cancelled here, and the callback runs on every close, including one
        /// started from code rather than by the user.
        /// </summary>
        private void DownloadProgress_Closing(object sender, CancelEventArgs e)
        {
            if (OnCancelling != null)
                OnCancelling();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion Methods

        #region Events

        /// <summary>
        /// Handles the Escape button key event
        /// </summary>
        /// <param name="sender">object of sender</param>
        /// <param name="e">KeyEventArgs</param>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            // && binds tighter than ||, so this matches Escape alone, or F4 with Alt as the only
            // modifier; Alt+F4 arrives as a system key, which is why SystemKey is read. Hooking
            // PreviewKeyDown lets the window see the key before its child controls do.
            if (e.Key == Key.Escape || Keyboard.Modifiers == ModifierKeys.Alt && e.SystemKey == Key.F4)
            {
                Close();
            }
        }

        #endregion Events
    }
}
