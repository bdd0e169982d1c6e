/*
 * A modal busy window with an animated loading GIF and an optional cancel button, bound to the
 * shared ProgressBarVM. The constructor resets that view model and the wrapper's cancel flag for
 * the new task. ShowProgress shows the window modally and blocks until CloseProgress, usually
 * called from a worker's completion handler, stops the animation thread and closes it.
 */
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;
using LEDWorkflowCLIWrapper;
using Action = System.Action;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Interaction logic for ProgressBar.xaml
    /// </summary>
    public partial class ProgressBar : Window
    {
        private Thread th;
        /// <summary>
        /// Written by CloseProgress on the UI thread and read by the animation thread; volatile
        /// makes the loop see the update.
        /// </summary>
        private volatile bool stopAnimation;

        public ProgressBar(string progressMessage, bool showCancelButton = false, ProgressBarVM.CancelCallback cancelCallback = null, bool bSetOwner = true,
            bool Canceled = false, bool syncStatus = false, Action updateProgressAction = null, bool enableCancelButton = false)
        {
            InitializeComponent();
            this.Loaded += (s, e) =>
            {
                var decoder = new GifBitmapDecoder(new Uri(@"pack://application:,,,/Images/i_img_loading.gif"), BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
                int frameCount = decoder.Frames.Count;
                // Cycles through the GIF frames, one every 15 ms plus dispatch time, until
                // stopAnimation is set. Invoke is synchronous, so each frame index is read before
                // the loop moves on.
                th = new Thread(new ThreadStart(() => {
                    while (!stopAnimation)
                    {
                        for (int i = 0; i < frameCount && !stopAnimation; i++)
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                BitmapSource bitmapSource = decoder.Frames[i];
                                GIF.Source = bitmapSource;
                            }));
                            Thread.Sleep(15);
                        }
                    }
                }));
                th.Start();             
            };

            // When the main window is a MainWindow, the dialog is owned by it and centred on it;
            // otherwise it is centred on the screen without an owner.
            if (bSetOwner)
            {
                if (Application.Current.MainWindow is MainWindow)
                {
                    Owner = Application.Current.MainWindow;
                    WindowStartupLocation = WindowStartupLocation.CenterOwner;
                }
                else
                {
                    WindowStartupLocation = WindowStartupLocation.CenterScreen;
                }
            }

            ButtonClose.Visibility = showCancelButton || Canceled || enableCancelButton ? Visibility.Visible : Visibility.Collapsed;

            // Clears the cancel state left by an earlier task so the new task does not start as
            // cancelled.
            ApplicationVM.Instance.ProgressBarVM.HCancelCallback = cancelCallback;
            ApplicationVM.Instance.ProgressBarVM.CancelTask = false;
            ApplicationVM.Instance.ProgressBarVM.IsCancelEnabled = true;
            ApplicationVM.Instance.ProgressBarVM.ProgressMessage = progressMessage;
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetCancelTask(false);
            PreviewKeyDown += HandleEsc;
            this.DataContext = ApplicationVM.Instance.ProgressBarVM;
        }

        /// <summary>
        /// Swallows Alt+F4 and Alt+Space, the system menu key, so neither the shortcut nor that
        /// menu can close the window.
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (Keyboard.Modifiers == ModifierKeys.Alt && e.SystemKey == Key.F4)
            {
                e.Handled = true;
            }

            if (Keyboard.Modifiers == ModifierKeys.Alt && e.SystemKey == Key.Space)
            {
                e.Handled = true;
            }
        }

        #region UI Event
        // Cancel LEDWorkflowCLIWrapper API.
        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            ApplicationVM.Instance.ProgressBarVM.SetTaskCancel();
        }
        #endregion

        #region Method
        public void ShowProgress()
        {
            CommonHelper.SetWaitCursor();
            // ShowDialog blocks the caller until Close is called.
            this.ShowDialog();
        }

        public void CloseProgress()
        {
            CommonHelper.SetDefaultCursor();
            stopAnimation = true;
            Close();
        }
        #endregion
    }
}
