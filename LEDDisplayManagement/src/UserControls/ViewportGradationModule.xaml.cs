/*
 * Module block toggle handlers for gradation calibration. Checking a block resets the previous
 * selection and stores the block id from the button's Tag along with its ModuleInfo. It then shows
 * the target area, sends the block's RGB values to GradationHelper and reads back the luminance.
 * Unchecking only resets.
 */
using LEDDisplayManagement.ViewModel;
using OemBase;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace LEDDisplayManagement.UserControls
{
    /// <summary>
    /// Interaction logic for ViewportGradationModule.xaml
    /// </summary>
    public partial class ViewportGradationModule : UserControl
    {
        public ViewportGradationModule()
        {
            InitializeComponent();
        }

        private void toggleButton_Checked(object sender, RoutedEventArgs e)
        {
            // Tag must hold integer text; otherwise int.Parse throws after Reset has already run.
            ToggleButton toggleButton = sender as ToggleButton;

            // Reset the last selected blocks
            ApplicationVM.Instance.GradationCalibrationVM.Reset();
            // Store the currently selected block
            ApplicationVM.Instance.GradationCalibrationVM.LastSelectedBlockId = int.Parse(toggleButton.Tag.ToString());
            ApplicationVM.Instance.GradationCalibrationVM.LastSelectedDeviceInfoModule = toggleButton.DataContext as DeviceInfo.ModuleInfo;

            ApplicationVM.Instance.GradationCalibrationVM.ShowDisplayTargetArea();

            ApplicationVM.Instance.GradationCalibrationVM.GradationHelper.changeRGB(ApplicationVM.Instance.GradationCalibrationVM.BlockR,
                                                                                    ApplicationVM.Instance.GradationCalibrationVM.BlockG,
                                                                                    ApplicationVM.Instance.GradationCalibrationVM.BlockB);
            // Rounds the reading to two decimals by formatting and reparsing: 12.3456 becomes
            // "12.35", which then becomes 12.35.
            ApplicationVM.Instance.GradationCalibrationVM.Luminance = double.Parse(ApplicationVM.Instance.GradationCalibrationVM.GradationHelper.getLumiValue().ToString("F2"));
        }

        private void toggleButton_UnChecked(object sender, RoutedEventArgs e)
        {
            ApplicationVM.Instance.GradationCalibrationVM.Reset();
        }
    }
}
