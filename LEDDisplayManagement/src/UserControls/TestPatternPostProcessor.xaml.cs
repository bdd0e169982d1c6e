/*
 * Sends a one-byte test pattern command to each device selected in the tree view, with a wait
 * dialog open until every send has finished. Clicking the image sends the value 255, and checking
 * a toggle button sends the byte parsed from that button's Tag as hex. Each device gets its own
 * BackgroundWorker for the send, and a shared count of outstanding workers lets the completion
 * handler close the dialog after the last one. The eight toggle buttons act as one exclusive
 * group: reset unchecks them all, the chosen one is checked again, and a flag swallows the Checked
 * event that re-check raises.
 */
using LEDDisplayManagement.Dialogs;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;
using LEDWorkflowCLIWrapper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using ProgressBar = LEDDisplayManagement.Dialogs.ProgressBar;

namespace LEDDisplayManagement.UserControls
{
    /// <summary>
    /// Interaction logic for TestPatternPostProcessor.xaml
    /// </summary>
    public partial class TestPatternPostProcessor : UserControl
    {
        /// <summary>
        /// Outstanding background sends: raised once per worker started, lowered once per
        /// completion, and the dialog closes when it reaches zero.
        /// </summary>
        private int progressBarCount;
        private ProgressBar progressBar = null;
        /// <summary>
        /// False only between this control setting IsChecked itself and the Checked event that
        /// assignment raises, which is then ignored.
        /// </summary>
        private bool handleEvent = true;

        public TestPatternPostProcessor()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(TestPattern_Loaded);
        }

        private void TestPattern_Loaded(object sender, RoutedEventArgs e)
        {
            this.reset();
        }

        #region TestPattern Methods
        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.reset();
            progressBar = new ProgressBar(LanguageHelper.GetString("LID_LB_PleaseWait"), false, null, true);
            if (progressBar == null) return;

            // With three selected devices the loop leaves this at 3, and the third completion
            // brings it to 0 and closes the dialog.
            this.progressBarCount = 0;
            progressBar = new ProgressBar(LanguageHelper.GetString("LID_LB_PleaseWait"), false, null, true);
            if (progressBar != null)
            {
                List<DeviceInfo> deviceList = TreeViewVM.GetSelectedDeviceList(false);
                if (deviceList.Count > 0)
                {
                    foreach (DeviceInfo device in deviceList)
                    {
                        using (BackgroundWorker bgWorker = new BackgroundWorker())
                        {
                            bgWorker.DoWork += new DoWorkEventHandler(bgworker_TestPattern_DoWork);
                            bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_GroupCommands_WorkCompleted);
                            // The boxed int 255 is turned into a byte by Convert.ToByte in the
                            // work handler.
                            List<object> args = new List<object>() { device, 255 };
                            bgWorker.RunWorkerAsync(args);
                            this.progressBarCount++;
                        }
                    }
                }
                // With no devices selected nothing starts, the count stays 0 and no dialog
                // appears.
                if (this.progressBarCount > 0)
                {
                    progressBar.ShowProgress();
                }
            }
        }

        private void toggleButton_Checked(object sender, RoutedEventArgs e)
        {
            // If the sender is one of the eight buttons, reset unchecks it, so setting IsChecked
            // back to true raises Checked again; that nested call takes the else branch.
            if (this.handleEvent)
            {
                this.reset();
                var toggleButton = sender as ToggleButton;
                if (toggleButton != null)
                {
                    handleEvent = false;
                    toggleButton.IsChecked = true;

                    this.progressBarCount = 0;
                    progressBar = new ProgressBar(LanguageHelper.GetString("LID_LB_PleaseWait"), false, null, true);
                    if (progressBar != null)
                    {
                        List<DeviceInfo> deviceList = TreeViewVM.GetSelectedDeviceList(false);
                        if (deviceList.Count > 0)
                        {
                            foreach (DeviceInfo device in deviceList)
                            {
                                using (BackgroundWorker bgWorker = new BackgroundWorker())
                                {
                                    bgWorker.DoWork += new DoWorkEventHandler(bgworker_TestPattern_DoWork);
                                    bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_GroupCommands_WorkCompleted);
                                    // The Tag is parsed as hex text, so a Tag of "1A" sends 26; a
                                    // missing or non-hex Tag throws here.
                                    List<object> args = new List<object>() { device, byte.Parse(toggleButton.Tag.ToString(), System.Globalization.NumberStyles.HexNumber) };
                                    bgWorker.RunWorkerAsync(args);
                                    this.progressBarCount++;
                                }
                            }
                        }
                        if (this.progressBarCount > 0)
                        {
                            progressBar.ShowProgress();
                        }
                    }
                }
            }
            else
            {
                handleEvent = true;
            }
        }

        /// <summary>
        /// Runs on a worker thread and sends the value as a one-byte payload with the test pattern
        /// command to the device's IP address. It logs a communications item when the call returns
        /// false.
        /// </summary>
        private void bgworker_TestPattern_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> args = e.Argument as List<object>;
            DeviceInfo device = args[0] as DeviceInfo;
            // Accepts both the int from the image click and the byte from a toggle button.
            byte b = Convert.ToByte(args[1]);
            byte[] data = new byte[1] { b };

            if (!LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetSystemSetting(ManagedSystemSettingCommand.CMD_SSSET_TEST_PATTERN, device.IPAddress, false, data))
            {
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, device.IPAddress, "Failed to set Test Pattern.", true, true);
            }
        }

        /// <summary>
        /// Raised once per worker even when the send fails or throws. The last one restores the
        /// default cursor and closes the shared dialog.
        /// </summary>
        private void bgworker_GroupCommands_WorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.progressBarCount--;
            if (this.progressBarCount <= 0)
            {
                CommonHelper.SetDefaultCursor();
                if (this.progressBar != null)
                {
                    this.progressBar.CloseProgress();
                    this.progressBar = null;
                }
            }
        }

        /// <summary>
        /// Unchecks all eight pattern buttons, so at most the one chosen next stays checked.
        /// </summary>
        private void reset()
        {
            tb62.IsChecked = false;
            tb63.IsChecked = false;
            tb64.IsChecked = false;
            tb65.IsChecked = false;
            tb66.IsChecked = false;
            tb67.IsChecked = false;
            tb68.IsChecked = false;
            tb69.IsChecked = false;
        }
        #endregion
    }
}
