/*
 * Cabinet toggle handlers for gradation calibration that keep one selected cabinet in the shared
 * GradationCalibrationVM. Checking a cabinet resets the previously stored one, then stores and
 * highlights the new cabinet and loads its data. Unchecking clears the highlight, resets, wipes
 * each module's gradation RGB data and forgets the cabinet.
 */
using LEDDisplayManagement.ViewModel;
using OemBase;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace LEDDisplayManagement.UserControls
{
    /// <summary>
    /// Interaction logic for ViewportGradationDevice.xaml
    /// </summary>
    public partial class ViewportGradationDevice : UserControl
    {
        public ViewportGradationDevice()
        {
            InitializeComponent();

        }

        private void tbCabinet_Checked(object sender, RoutedEventArgs e)
        {
            // Reset the last selected blocks
            if (ApplicationVM.Instance.GradationCalibrationVM.LastSelectedDeviceInfoCabinet != null)
            {
                // Runs only when a cabinet was stored earlier, so the first check of a session
                // skips this reset.
                ApplicationVM.Instance.GradationCalibrationVM.LastSelectedDeviceInfoCabinet.IsSelectedForGradation = false;
                ApplicationVM.Instance.GradationCalibrationVM.Reset();
            }

            // Highlight the currently selected cabinet
            ApplicationVM.Instance.GradationCalibrationVM.LastSelectedDeviceInfoCabinet = (sender as ToggleButton).DataContext as DeviceInfo;
            ApplicationVM.Instance.GradationCalibrationVM.LastSelectedDeviceInfoCabinet.IsHighlighted = true;


            ApplicationVM.Instance.GradationCalibrationVM.LoadData();
        }

        private void tbCabinet_Unchecked(object sender, RoutedEventArgs e)
        {
            // Assumes tbCabinet_Checked stored a cabinet. The module data is cleared before the
            // reference is nulled because the modules are reached through that reference.
            ApplicationVM.Instance.GradationCalibrationVM.LastSelectedDeviceInfoCabinet.IsHighlighted = false;
            ApplicationVM.Instance.GradationCalibrationVM.Reset();
            ApplicationVM.Instance.GradationCalibrationVM.LastSelectedDeviceInfoCabinet.ModuleInfoCollection.ToList().ForEach(x => { x.ClearGradationRGBData(); });
            ApplicationVM.Instance.GradationCalibrationVM.LastSelectedDeviceInfoCabinet = null;
        }

    }
}
