/*
 * Shows the current cabinet's modules and fills in their project numbers and production dates once
 * the window has loaded. The Loaded handler starts a BackgroundWorker that asks the workflow
 * wrapper for the module data and copies it onto the matching modules, while a progress indicator
 * is shown. The completion handler then closes that indicator. The mouse handlers share the press
 * point, the starting offset and a pressed flag, so that dragging with the left button scrolls the
 * list vertically.
 */
using LEDDisplayManagement.Helpers;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Interaction logic for ModuleInformation.xaml
    /// </summary>
    public partial class ModuleInformation : BasePopupWindow
    {
        /// <summary>
        /// Created on load and set back to null on completion, so the completion handler closes it
        /// at most once.
        /// </summary>
        private ProgressBar progressBar;

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }


        #region Private Data Members
        /// <summary>
        /// Set on button press, read while the mouse moves, and the flag is cleared on release or
        /// when the pointer leaves the viewer.
        /// </summary>
        double vOffset = 1f;
        bool mouseLeftButtonDown = false;
        Point mouseLeftButtonDownPoint;
        #endregion


        public ModuleInformation()
        {
            InitializeComponent();
            // The grid binds to this cabinet's ModuleInfoCollection, so the background work
            // updates the same items the grid shows.
            this.DataContext = DeviceInfoHelper.CurrentCabinet;
            this.Loaded += ModuleInformationLoaded;
        }

        void ModuleInformationLoaded(object sender, RoutedEventArgs e)
        {
            progressBar = new ProgressBar(LanguageHelper.GetString("MsgCaptionGettingProperties"), false, null, true);
            if (progressBar != null)
            {
                using (var bWorker = new BackgroundWorker())
                {
                    bWorker.DoWork += new DoWorkEventHandler(bgworker_LoadModuleInformation_DoWork);
                    bWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_RunWorkerCompleted);
                    bWorker.RunWorkerAsync();
                }
                progressBar.ShowProgress();
            }
        }

        void bgworker_LoadModuleInformation_DoWork(object sender, DoWorkEventArgs e)
        {
            // Without a current SBox or cabinet nothing is fetched, but the completion handler
            // still closes the indicator.
            if (DeviceInfoHelper.CurrentSBox != null && DeviceInfoHelper.CurrentCabinet != null)
            {
                var workFlowWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

                // The controller address is the IP of the cabinet's parent device, which is looked
                // up by the cabinet's own IP.
                var sBoxIp = DeviceInfoHelper.GetDeviceInfoParent(DeviceInfoHelper.CurrentCabinet.IPAddress).IPAddress;
                var moduleInfoCollection = workFlowWrapper.GetModulesInformation(sBoxIp, DeviceInfoHelper.CurrentCabinet.IPAddress, DeviceInfoHelper.CurrentCabinet.ZoneId, DeviceInfoHelper.CurrentCabinet.SetId);

                foreach (var moduleInformation in moduleInfoCollection)
                {
                    // Results are matched to modules by Id. Results with no matching module are
                    // dropped, and if Ids repeat, the first match wins.
                    var module = DeviceInfoHelper.CurrentCabinet.ModuleInfoCollection.FirstOrDefault(x => x.Id == moduleInformation.ModuleId);
                    if (module != null)
                    {
                        module.ProjectNumber = moduleInformation.ProjectNumber;
                        module.ProductionDate = moduleInformation.ProductionDate;
                    }
                }
            }
        }

        void bgworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (progressBar != null)
            {
                // Pauses 500 ms before the indicator closes.
                Thread.Sleep(500);
                progressBar.CloseProgress();
                progressBar = null;
            }
            if (e.Error != null)
            {
                MessageBox.LEDMessageBox.Show(e.Error.Message);
            }
        }

        private void scrollViewer_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mouseLeftButtonDownPoint = e.GetPosition(scrollViewer);
            vOffset = scrollViewer.VerticalOffset;
            mouseLeftButtonDown = true;
        }

        private void scrollViewer_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Moves whose source is a scrollbar Thumb are left to the thumb's own dragging.
            if (mouseLeftButtonDown == true && (!(e.OriginalSource is System.Windows.Controls.Primitives.Thumb)))
            {
                // Pressed at Y=200 with offset 50, moving up to Y=170 gives 50+30=80, so the
                // content follows the pointer.
                if ((mouseLeftButtonDownPoint.Y - e.GetPosition(scrollViewer).Y) != 0)
                    scrollViewer.ScrollToVerticalOffset(vOffset + (mouseLeftButtonDownPoint.Y - e.GetPosition(scrollViewer).Y));
            }
        }

        private void scrollViewer_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            mouseLeftButtonDown = false;
        }

        /// <summary>
        /// Ends the drag here, otherwise a release outside the viewer would leave the flag set and
        /// later moves would keep scrolling.
        /// </summary>
        private void scrollViewer_MouseLeave(object sender, MouseEventArgs e)
        {
            mouseLeftButtonDown = false;
        }
    }
}
