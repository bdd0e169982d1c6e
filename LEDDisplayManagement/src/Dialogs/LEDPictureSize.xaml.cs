/*
 * A dialog for setting the LED picture size through a fresh LEDPictureSizeVM that it installs in
 * ApplicationVM. On load it hides grid rows the current device model does not use, shrinks the
 * window by their heights and then reads the current settings. A flag set by mouse, wheel and key
 * events on the combo boxes tells user-driven selection changes apart from those caused by
 * binding. OK closes the window only when the apply step returns Yes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;

namespace LEDDisplayManagement.Dialogs
{
    public partial class LEDPictureSize : BasePopupWindow
    {
        /// <summary>
        /// True from a preview mouse-down, wheel or key event on a combo until the mouse leaves it.
        /// </summary>
        private bool controlValueChangedByUser = false;
        public LEDPictureSize()
        {
            InitializeComponent();
            // Replaces any view model left over from an earlier opening, so this dialog starts
            // from new state.
            ApplicationVM.Instance.LEDPictureSizeVM = null;
            ApplicationVM.Instance.LEDPictureSizeVM = new LEDPictureSizeVM();
            this.DataContext = ApplicationVM.Instance.LEDPictureSizeVM;
            this.Loaded += new RoutedEventHandler(ledPictureSize_Loaded);
        }

        void ledPictureSize_Loaded(object sender, RoutedEventArgs e)
        {
            //Output resolution dislaying and hiding
            if(!DeviceInfoHelper.CurrentSBox.OutputResolutionSupported)
            {
                // The row height is parsed as a plain number, so the row needs a fixed pixel
                // height. For example, a window 300 high with a 40-high row becomes 260, and the
                // row then collapses to zero.
                this.Height = this.Height - int.Parse(gridRowOutRes.Height.ToString());
                gridRowOutRes.Height = new GridLength(0);
            }
            // The screen position row is hidden for T24 and T60. It is also hidden for T65, unless
            // the series is eCX4B or the type is WithCabinetIPUHD.
            if (DeviceInfoHelper.CurrentSBox.ModelCode == ModelCode.eSendBoxT24 || DeviceInfoHelper.CurrentSBox.ModelCode == ModelCode.eSendBoxT60 || (DeviceInfoHelper.CurrentSBox.ModelCode == ModelCode.eSendBoxT65 && DeviceInfoHelper.CurrentSBox.ModelNameSeries != ModelNameSeries.eCX4B && DeviceInfoHelper.CurrentSBox.ModelType != ModelType.WithCabinetIPUHD))
            {
                this.Height = this.Height - int.Parse(gridRowScrPos.Height.ToString());
                gridRowScrPos.Height = new GridLength(0);
            }
            //LEDPictureSize Screen Position and Fit to screen depands on only two models
            if (DeviceInfoHelper.CurrentSBox.ModelCode == ModelCode.eSendBoxT60 || (DeviceInfoHelper.CurrentSBox.ModelCode == ModelCode.eSendBoxT65 && DeviceInfoHelper.CurrentSBox.ModelNameSeries != ModelNameSeries.eCX4B && DeviceInfoHelper.CurrentSBox.ModelType != ModelType.WithCabinetIPUHD))
            {
                // Same model set as above but without T24, so T24 keeps this row. Each hidden row
                // subtracts its own height, so the reductions add up.
                this.Height = this.Height - int.Parse(gridRowFitScr.Height.ToString());
                gridRowFitScr.Height = new GridLength(0);
            }

            ApplicationVM.Instance.LEDPictureSizeVM.ReadLEDPictureSize();
        }

        private void combo_OutputResolution_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only a user-driven change resets the size to the default. Selections made while the
            // window is loading keep the value already in the view model.
            if (controlValueChangedByUser)
                ApplicationVM.Instance.LEDPictureSizeVM.LEDPictureSize = UIHelpers.DefaultLEDPictureSize;
           
            // The limits are recomputed on both paths, since a new resolution changes the allowed
            // range.
            ApplicationVM.Instance.LEDPictureSizeVM.SetResolutionMinMax();
        }

        private void combo_LEDPictureSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ApplicationVM.Instance.LEDPictureSizeVM.SetResolutionMinMax();
        }

        private void button_OK_Click(object sender, RoutedEventArgs e)
        {
            // Any other result keeps the dialog open so the user can adjust the values.
            if (ApplicationVM.Instance.LEDPictureSizeVM.ApplyLEDPictureSize() == MessageBox.LEDMessageBoxResult.Yes)
                this.Close();
        }

        private void combo_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            controlValueChangedByUser = true;
        }

        private void combo_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            controlValueChangedByUser = true;
        }

        private void combo_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            controlValueChangedByUser = true;
        }

        private void combo_MouseLeave(object sender, MouseEventArgs e)
        {
            // Clearing the flag here means later selection changes made by code are not treated as
            // user edits.
            controlValueChangedByUser = false;
        }
    }
}
