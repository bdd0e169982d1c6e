namespace LEDDisplayManagement.Dialogs
{
    using LEDDisplayManagement.Controls;
    using LEDDisplayManagement.Helpers;
    using LEDDisplayManagement.MessageBox;
    using LEDDisplayManagement.ViewModel;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for GradationCalibration.xaml
    /// </summary>
    public partial class GradationCalibration : BasePopupWindow
    {
        CabinetCalibration parentWindow;

        /// <summary>
        /// Initializes a new instance of the <see cref="GradationCalibration" /> class.
        /// </summary>
        public GradationCalibration()
        {
            this.InitializeComponent();

            ApplicationVM.Instance.GradationCalibrationVM = null;
            ApplicationVM.Instance.GradationCalibrationVM = new GradationCalibrationVM();

            this.DataContext = ApplicationVM.Instance.GradationCalibrationVM;

            this.Loaded += GradationCalibration_Loaded;

            this.Closing += GradationCalibration_Closing;

            this.scrollViewer.Loaded += this.scrollViewer_Loaded;
        }

        /// <summary>
        /// Scroll Viewer loaded event
        /// </summary>
        /// <param name="sender">Object on which event triggered</param>
        /// <param name="e">Event Arguments</param>
        private void scrollViewer_Loaded(object sender, RoutedEventArgs e)
        {
            object corner = this.scrollViewer.Template.FindName("Corner", this.scrollViewer);
            if (corner != null)
                (corner as System.Windows.Shapes.Rectangle).Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Sets the parent.
        /// </summary>
        /// <param name="parent">The parent.</param>
        public void SetParent(CabinetCalibration parent)
        {
            this.parentWindow = parent;
        }

        private void GradationCalibration_Loaded(object sender, RoutedEventArgs e)
        {
            this.parentWindow.Opacity = 0;
        }

        private void GradationCalibration_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!ApplicationVM.Instance.GradationCalibrationVM.IsApplyEnabled
                || LEDDisplayManagement.MessageBox.LEDMessageBox.Show("Are you sure you want to cancel? If you do not click Apply, the adjusted values will not be applied.", LEDMessageBoxType.YesNo) == LEDMessageBoxResult.Yes)
            {
                if (ApplicationVM.Instance.GradationCalibrationVM.LastSelectedDeviceInfoCabinet != null)
                {
                    ApplicationVM.Instance.GradationCalibrationVM.LastSelectedDeviceInfoCabinet.IsSelectedForGradation = false;
                }

                ApplicationVM.Instance.GradationCalibrationVM = null;
                this.parentWindow.Opacity = 1;
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Handles the MouseUp event of the cp control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        private void cp_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                Point pt = e.GetPosition(this.cpCanvas);
                pt.X -= 4;
                pt.Y -= 4;

                var xmin = pt.X < 0 ? 0 : pt.X;
                var ymin = pt.Y < 0 ? 0 : pt.Y;
                var xmax = pt.X > 241 ? 241 : xmin;
                var ymax = pt.Y > 241 ? 241 : ymin;

                ApplicationVM.Instance.GradationCalibrationVM.PickerX = xmax;
                ApplicationVM.Instance.GradationCalibrationVM.PickerY = ymax;

                this.cpCanvas.Focus();
                Keyboard.Focus(this.cpCanvas);

                ApplicationVM.Instance.GradationCalibrationVM.GradationHelper.changeColorPicker(
                   Canvas.GetLeft(this.cpDot), Canvas.GetTop(this.cpDot));

                ApplicationVM.Instance.GradationCalibrationVM.BlockR = int.Parse(ApplicationVM.Instance.GradationCalibrationVM.GradationHelper.colorR);
                ApplicationVM.Instance.GradationCalibrationVM.BlockG = int.Parse(ApplicationVM.Instance.GradationCalibrationVM.GradationHelper.colorG);
                ApplicationVM.Instance.GradationCalibrationVM.BlockB = int.Parse(ApplicationVM.Instance.GradationCalibrationVM.GradationHelper.colorB);
                ApplicationVM.Instance.GradationCalibrationVM.ApplyData(false);
            }
        }

        /// <summary>
        /// Handles the PreviewKeyDown event of the cpBorder control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private void cpBorder_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            bool isValidKey = true;
            if (e.Key == Key.Left)
            {
                double curX = Canvas.GetLeft(this.cpDot);
                double newX = (curX - 1) < 0 ? 0 : (curX - 1);
                ApplicationVM.Instance.GradationCalibrationVM.PickerX = newX;
            }
            else if (e.Key == Key.Right)
            {
                double curX = Canvas.GetLeft(this.cpDot);
                double newX = (curX + 1) > 241 ? 241 : (curX + 1);
                ApplicationVM.Instance.GradationCalibrationVM.PickerX = newX;
            }
            else if (e.Key == Key.Up)
            {
                double curY = Canvas.GetTop(this.cpDot);
                double newY = (curY - 1) < 0 ? 0 : (curY - 1);
                ApplicationVM.Instance.GradationCalibrationVM.PickerY = newY;
            }
            else if (e.Key == Key.Down)
            {
                double curY = Canvas.GetTop(this.cpDot);
                double newY = (curY + 1) > 241 ? 241 : (curY + 1);
                ApplicationVM.Instance.GradationCalibrationVM.PickerY = newY;
            }
            else
            {
                isValidKey = false;
            }

            if (isValidKey)
            {
                ApplicationVM.Instance.GradationCalibrationVM.GradationHelper.changeColorPicker(
                   Canvas.GetLeft(this.cpDot), Canvas.GetTop(this.cpDot));

                ApplicationVM.Instance.GradationCalibrationVM.BlockR = int.Parse(ApplicationVM.Instance.GradationCalibrationVM.GradationHelper.colorR);
                ApplicationVM.Instance.GradationCalibrationVM.BlockG = int.Parse(ApplicationVM.Instance.GradationCalibrationVM.GradationHelper.colorG);
                ApplicationVM.Instance.GradationCalibrationVM.BlockB = int.Parse(ApplicationVM.Instance.GradationCalibrationVM.GradationHelper.colorB);
            }

            e.Handled = true;
        }

        /// <summary>
        /// Handles the KeyUp event of the cpBorder control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private void cpBorder_KeyUp(object sender, KeyEventArgs e)
        {
            ApplicationVM.Instance.GradationCalibrationVM.ApplyData(false);
        }

        /// <summary>
        /// Handles the OnValueChanged event of the slider_Luminance control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void slider_Luminance_OnValueChanged(object sender, EventArgs e)
        {
            ApplicationVM.Instance.GradationCalibrationVM.Luminance = this.sliderLuminance.ControlValue;

            ApplicationVM.Instance.GradationCalibrationVM.GradationHelper.changeLuminance(
                this.sliderLuminance.ControlValue.ToString(), true);

            ApplicationVM.Instance.GradationCalibrationVM.BlockR = int.Parse(ApplicationVM.Instance.GradationCalibrationVM.GradationHelper.colorR);
            ApplicationVM.Instance.GradationCalibrationVM.BlockG = int.Parse(ApplicationVM.Instance.GradationCalibrationVM.GradationHelper.colorG);
            ApplicationVM.Instance.GradationCalibrationVM.BlockB = int.Parse(ApplicationVM.Instance.GradationCalibrationVM.GradationHelper.colorB);

            ApplicationVM.Instance.GradationCalibrationVM.ApplyData(false);
        }

        /// <summary>
        /// Handles the Click event of the btn_CabinetCalibration control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void btn_CabinetCalibration_Click(object sender, RoutedEventArgs e)
        {
            this.Close();

            if (!this.IsVisible)
            {
                this.parentWindow.Opacity = 1;
            }
        }

        /// <summary>
        /// Handles the Click event of the btn_ResetCalibration control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void btn_ResetCalibration_Click(object sender, RoutedEventArgs e)
        {
            ApplicationVM.Instance.GradationCalibrationVM.ResetData();
            ApplicationVM.Instance.GradationCalibrationVM.LastSelectedDeviceInfoModule = ApplicationVM.Instance.GradationCalibrationVM.LastSelectedDeviceInfoModule;
            ApplicationVM.Instance.GradationCalibrationVM.Luminance = double.Parse(ApplicationVM.Instance.GradationCalibrationVM.GradationHelper.getLumiValue().ToString("F2"));
        }

        /// <summary>
        /// Handles the OnValueChanged event of the spinner control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void spinner_OnValueChanged(object sender, EventArgs e)
        {
            ApplicationVM.Instance.GradationCalibrationVM.GradationHelper.changeTextBox(
                ApplicationVM.Instance.GradationCalibrationVM.BlockR,
                ApplicationVM.Instance.GradationCalibrationVM.BlockG,
                ApplicationVM.Instance.GradationCalibrationVM.BlockB, true);

            ApplicationVM.Instance.GradationCalibrationVM.ApplyData(false);
        }

        /// <summary>
        /// Handles the KeyUp event of the spinner control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private void spinner_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Up
                && e.Key != Key.Down
                && e.Key != Key.Return)
            {
                Spinner spinner = sender as Spinner;
                if (spinner != null && !string.IsNullOrEmpty(spinner.spinnerText.Text))
                {
                    try
                    {
                        double spinner_value = Convert.ToDouble(spinner.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture);
                        double text_value = Convert.ToDouble(spinner.spinnerText.Text, System.Globalization.CultureInfo.InvariantCulture);

                        if (spinner_value != text_value && ApplicationVM.Instance.GradationCalibrationVM.LastSelectedBlockId > 0)
                        {
                            ApplicationVM.Instance.GradationCalibrationVM.IsApplyEnabled = true;
                        }
                    }
                    catch (Exception) { }
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the btn_Apply control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void btn_Apply_Click(object sender, RoutedEventArgs e)
        {
            ApplicationVM.Instance.GradationCalibrationVM.ApplyData(true);
        }

        /// <summary>
        /// Handles the Click event of the btn_DisplayTargetAreaON control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void btn_DisplayTargetAreaON_Click(object sender, RoutedEventArgs e)
        {
            ApplicationVM.Instance.GradationCalibrationVM.DisplayTargetArea = true;
            ApplicationVM.Instance.GradationCalibrationVM.ShowDisplayTargetArea();
        }

        /// <summary>
        /// Handles the MouseMove event of the cpBorder control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void cpBorder_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                Point pt = e.GetPosition(this.cpCanvas);
                pt.X -= 4;
                pt.Y -= 4;

                var xmin = pt.X < 0 ? 0 : pt.X;
                var ymin = pt.Y < 0 ? 0 : pt.Y;
                var xmax = pt.X > 241 ? 241 : xmin;
                var ymax = pt.Y > 241 ? 241 : ymin;

                ApplicationVM.Instance.GradationCalibrationVM.PickerX = xmax;
                ApplicationVM.Instance.GradationCalibrationVM.PickerY = ymax;
            }
        }

        /// <summary>
        /// Handles the Click event of the btnDTAOff control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void btnDTAOff_Click(object sender, RoutedEventArgs e)
        {
            ApplicationVM.Instance.GradationCalibrationVM.DisplayTargetArea = false;
        }
    }
}
