/*
 * Lets the user resize and move a viewport over an output canvas of LED devices, push edited
 * cabinet positions, switch device ID display on or off, and drag-scroll the panel. Width and
 * height can be edited in pixels through text boxes or as whole device counts through spinners.
 * Each editor clamps its value to the canvas and to the extent of the devices, then writes back
 * through the bindings and sets the shared ApplicationVM.Instance.ViewPortVM.ViewportDataChanged
 * flag. Moving the viewport also shifts every device by the same amount and repositions its
 * on-screen border. ID display commands run on a BackgroundWorker so the UI thread does not block.
 */
using LEDDisplayManagement.Controls;
using LEDDisplayManagement.ViewModel;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace LEDDisplayManagement.UserControls
{
    /// <summary>
    /// Interaction logic for InformationLayoutView.xaml
    /// </summary>
    public partial class InformationLayoutView : UserControl
    {
        public InformationLayoutView()
        {
            this.InitializeComponent();
        }
		
		/// <summary>
		/// True only between a left-button press and its release, or until the mouse leaves the
		/// scroll viewer; the drag-scroll handlers read it.
		/// </summary>
		private Boolean mouseLeftButtonDown;
        /// <summary>
        /// The press position relative to scrollViewer; each move measures its vertical drag
        /// distance from this point.
        /// </summary>
        private Point mouseLeftButtonDownPoint;
        /// <summary>
        /// The vertical offset at the moment of the press. The mouse-down handler overwrites it
        /// before the move handler can read it.
        /// </summary>
        private double vOffset = 1;

        /// <summary>
        /// Enter commits the width at once by running the same logic as losing focus. Marking the
        /// key as handled stops it from reaching other handlers.
        /// </summary>
        private void tbViewportWidth_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Enter)
            {
                e.Handled = true;
                this.tbViewportWidth_LostFocus(sender, e);
            }
        }

        /// <summary>
        /// Clamps the typed width so the viewport stays inside the canvas and still covers every
        /// device, then pushes it to the view model and derives the column spinner from it.
        /// </summary>
        private void tbViewportWidth_LostFocus(object sender, RoutedEventArgs e)
        {
            int deviation = 0;
            int newWidth = 0;

            // Input that is not an integer is discarded: UpdateTarget reloads the text box from
            // the bound source, and nothing else changes.
            if (!int.TryParse(this.tbViewportWidth.Text, out newWidth))
            {
                this.tbViewportWidth.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
                return;
            }

            // The canvas limit is checked first and wins. If the width is too large, the
            // minimum-width check below is skipped. Example: canvas 1920, viewport X 100, input
            // 2000 gives 1820.
            if (newWidth > ApplicationVM.Instance.ViewPortVM.CurrentViewPort.CanvasWidth - ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportXPostion)
            {
                newWidth = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.CanvasWidth - ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportXPostion;
                this.tbViewportWidth.Text = newWidth.ToString(CultureInfo.InvariantCulture);
                deviation = newWidth - ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportWidth;
            }
            else
            {
                int maxWidth = 0;
                // Device positions are absolute canvas coordinates. Enumerable.Max throws on an
                // empty sequence, so this path needs at least one device.
                int xMax = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewPortDevices.Max(x => x.XPosition);

                // Consider the resolution of the device in the right-most position
                xMax = xMax + ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewPortDevices.First(x => x.XPosition == xMax).HorizontalResolution;
                // Makes the right edge of the right-most device relative to the viewport. Example:
                // device at X 900 with resolution 480 and viewport X 100 gives a minimum width of
                // 1280.
                xMax -= ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportXPostion;
                // Takes the larger of the computed extent and zero, so a negative extent never
                // becomes the minimum.
                int minWidth = Math.Max(maxWidth, xMax);

                if (newWidth < minWidth)
                {
                    newWidth = minWidth;
                    this.tbViewportWidth.Text = newWidth.ToString(CultureInfo.InvariantCulture);
                    deviation = newWidth - ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportWidth;
                }
                else
                {
                    deviation = newWidth - ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportWidth;
                }
            }

            // An unchanged width skips the write-back, so focusing in and out of the box does not
            // mark the data as changed.
            if (deviation != 0)
            {
                this.tbViewportWidth.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                // Column count is the width divided by the first device's horizontal resolution,
                // using integer division. Example: 1300 / 480 gives 2.
                this.spVWColumn.SpinnerValue = (int.Parse(this.tbViewportWidth.Text, CultureInfo.InvariantCulture) / ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewPortDevices[0].HorizontalResolution).ToString(CultureInfo.InvariantCulture);
                this.spVWColumn.GetBindingExpression(Spinner.SpinnerValueProperty).UpdateSource();
                ApplicationVM.Instance.ViewPortVM.ViewportDataChanged = true;
            }
        }
        /// <summary>
        /// Enter commits the height through the same path as losing focus.
        /// </summary>
        private void tbViewportHeight_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Enter)
            {
                e.Handled = true;
                this.tbViewportHeight_LostFocus(sender, e);
            }
        }


        /// <summary>
        /// The vertical counterpart of the width handler. It clamps to the canvas height minus the
        /// viewport Y first, and only then to the bottom edge of the lowest device.
        /// </summary>
        private void tbViewportHeight_LostFocus(object sender, RoutedEventArgs e)
        {
            int deviation = 0;
            int newHeight = 0;

            if (!int.TryParse(this.tbViewportHeight.Text, out newHeight))
            {
                this.tbViewportHeight.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
                return;
            }

            if (newHeight > ApplicationVM.Instance.ViewPortVM.CurrentViewPort.CanvasHeight - ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportYPostion)
            {
                newHeight = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.CanvasHeight - ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportYPostion;
                this.tbViewportHeight.Text = newHeight.ToString(CultureInfo.InvariantCulture);
                deviation = newHeight - ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportHeight;
            }
            else
            {
                int maxHeight = 0;
                // Needs a non-empty device list. If several devices share the largest Y, the first
                // one supplies the vertical resolution.
                int yMax = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewPortDevices.Max(x => x.YPosition);

                // Consider the resolution of the device in the bottom-most position
                yMax = yMax + ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewPortDevices.First(x => x.YPosition == yMax).VerticalResolution;
                yMax -= ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportYPostion;
                int minHeight = Math.Max(maxHeight, yMax);

                // Example: lowest device at Y 600 with resolution 270 and viewport Y 50 gives a
                // minimum height of 820, so an input of 700 becomes 820.
                if (newHeight < minHeight)
                {
                    newHeight = minHeight;
                    this.tbViewportHeight.Text = newHeight.ToString(CultureInfo.InvariantCulture);
                    deviation = newHeight - ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportHeight;
                }
                else
                {
                    deviation = newHeight - ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportHeight;
                }
            }

            if (deviation != 0)
            {
                this.tbViewportHeight.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                // Row count is the height divided by the first device's vertical resolution,
                // truncated.
                this.spVWRow.SpinnerValue = (int.Parse(this.tbViewportHeight.Text, CultureInfo.InvariantCulture) / ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewPortDevices[0].VerticalResolution).ToString(CultureInfo.InvariantCulture);
                this.spVWRow.GetBindingExpression(Spinner.SpinnerValueProperty).UpdateSource();
                ApplicationVM.Instance.ViewPortVM.ViewportDataChanged = true;
            }
        }

        /// <summary>
        /// Turns the column spinner's count into a pixel width, measured in multiples of the first
        /// device's horizontal resolution, and keeps the spinner and the width box consistent. The
        /// spinner text must parse as an integer.
        /// </summary>
        private void spVWColumn_ValueChanged(object sender, EventArgs e)
        {
            int outputCanvasWidth = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.CanvasWidth;
            int deviceWidth = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewPortDevices[0].HorizontalResolution;
            int newWidth = deviceWidth * int.Parse(this.spVWColumn.SpinnerValue, CultureInfo.InvariantCulture);

            // Finds the minimum width the same way as the width box: right-most device X plus its
            // resolution, minus the viewport X.
            int xMax = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewPortDevices.Max(x => x.XPosition);

            // Consider the resolution of the device in the right-most position
            xMax = xMax + ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewPortDevices.First(x => x.XPosition == xMax).HorizontalResolution;
            xMax -= ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportXPostion;
            int minWidth = xMax;

            // Example: canvas 1920, viewport X 100, device width 480, spinner 4 gives 1920 > 1820,
            // so the spinner is set back to 1820 / 480 = 3.
            if (newWidth > outputCanvasWidth - ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportXPostion)
            {
                this.spVWColumn.SpinnerValue = ((outputCanvasWidth - ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportXPostion) / deviceWidth).ToString(CultureInfo.InvariantCulture);
                this.spVWColumn.GetBindingExpression(Spinner.SpinnerValueProperty).UpdateSource();
            }
            else if (newWidth >= minWidth)
            {
                // The width is in range, so the box gets count × device width and both bindings
                // push their values to the source.
                this.tbViewportWidth.Text = (int.Parse(this.spVWColumn.SpinnerValue, CultureInfo.InvariantCulture) * deviceWidth).ToString(CultureInfo.InvariantCulture);
                this.tbViewportWidth.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                this.spVWColumn.GetBindingExpression(Spinner.SpinnerValueProperty).UpdateSource();
            }
            else
            {
                // The requested width is below the device extent. The viewport width shrinks to
                // that extent only when it is currently larger; otherwise it is left as it is.
                if (minWidth < ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportWidth)
                {
                    ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportWidth = minWidth;
                    this.tbViewportWidth.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
                }
                // The spinner is reset from the stored viewport width by integer division.
                // Example: 1280 / 480 gives 2.
                this.spVWColumn.SpinnerValue = (ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportWidth / deviceWidth).ToString(CultureInfo.InvariantCulture);
                this.spVWColumn.GetBindingExpression(Spinner.SpinnerValueProperty).UpdateSource();
            }
            // Runs on every branch, so any spinner change marks the viewport data as changed even
            // when it was clamped.
            ApplicationVM.Instance.ViewPortVM.ViewportDataChanged = true;
        }

        /// <summary>
        /// The row version of the column spinner handler, using the first device's vertical
        /// resolution and the canvas height minus the viewport Y.
        /// </summary>
        private void spVWRow_ValueChanged(object sender, EventArgs e)
        {
            int outputCanvasHeight = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.CanvasHeight;
            int deviceHeight = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewPortDevices[0].VerticalResolution;
            int newHeight = deviceHeight * int.Parse(this.spVWRow.SpinnerValue, CultureInfo.InvariantCulture);

            int yMax = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewPortDevices.Max(x => x.YPosition);

            // Consider the resolution of the device in the bottom-most position
            yMax = yMax + ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewPortDevices.First(x => x.YPosition == yMax).VerticalResolution;
            yMax -= ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportYPostion;
            int minHeight = yMax;

            // Example: canvas 1080, viewport Y 0, device height 270, spinner 5 gives 1350 > 1080,
            // so the spinner becomes 4.
            if (newHeight > outputCanvasHeight - ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportYPostion)
            {
                this.spVWRow.SpinnerValue = ((outputCanvasHeight - ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportYPostion) / deviceHeight).ToString(CultureInfo.InvariantCulture);
                this.spVWRow.GetBindingExpression(Spinner.SpinnerValueProperty).UpdateSource();
            }
            else if (newHeight >= minHeight)
            {
                this.tbViewportHeight.Text = (int.Parse(this.spVWRow.SpinnerValue, CultureInfo.InvariantCulture) * deviceHeight).ToString(CultureInfo.InvariantCulture);
                this.tbViewportHeight.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                this.spVWRow.GetBindingExpression(Spinner.SpinnerValueProperty).UpdateSource();
            }
            else
            {
                // Shrinks the stored height to the device extent only if it is currently taller,
                // then reloads the height box from the source.
                if (minHeight < ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportHeight)
                {
                    ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportHeight = minHeight;
                    this.tbViewportHeight.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
                }
                this.spVWRow.SpinnerValue = (ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportHeight / deviceHeight).ToString(CultureInfo.InvariantCulture);
                this.spVWRow.GetBindingExpression(Spinner.SpinnerValueProperty).UpdateSource();
            }
            ApplicationVM.Instance.ViewPortVM.ViewportDataChanged = true;
        }


        /// <summary>
        /// Enter commits the X position through the same path as losing focus.
        /// </summary>
        private void tbViewportXPos_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Enter)
            {
                e.Handled = true;
                this.tbViewportXPos_LostFocus(sender, e);
            }
        }


        /// <summary>
        /// Moves the viewport horizontally within the canvas and carries every device along with
        /// it.
        /// </summary>
        private void tbViewportXPos_LostFocus(object sender, RoutedEventArgs e)
        {
            int deviation = 0;
            int newXPos = 0;

            if (!int.TryParse(this.tbViewportXPos.Text, out newXPos))
            {
                this.tbViewportXPos.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty).UpdateTarget();
                return;
            }

            // The right edge the viewport would have at the new X, with its current width
            // unchanged.
            int transferredXPos = newXPos + ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportWidth;
            // Negative X is clamped to 0 before the right-edge check.
            if (newXPos < 0)
            {
                newXPos = 0;
                this.tbViewportXPos.Text = newXPos.ToString(CultureInfo.InvariantCulture);
                deviation = newXPos - ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportXPostion;
            }
            else if (transferredXPos > ApplicationVM.Instance.ViewPortVM.CurrentViewPort.CanvasWidth)
            {
                // Places the viewport flush with the canvas's right side. Example: canvas 1920,
                // width 1440, input 600 gives a right edge of 2040, so X becomes 480.
                newXPos = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.CanvasWidth - ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportWidth;
                this.tbViewportXPos.Text = newXPos.ToString(CultureInfo.InvariantCulture);
                deviation = newXPos - ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportXPostion;
            }
            else
            {
                deviation = newXPos - ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportXPostion;
            }

            if (deviation != 0)
            {
                // The new X is pushed to the view model before the devices move, so the stored
                // viewport position and the device offsets change together.
                this.tbViewportXPos.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty).UpdateSource();
                MainWindow window = (MainWindow)System.Windows.Application.Current.MainWindow;
                // The canvas border is positioned in screen units, so the pixel X is multiplied by
                // the viewport's horizontal scaling factor.
                Canvas.SetLeft(window.deviceTab.ledGrid.borderViewport1, newXPos * ApplicationVM.Instance.ViewPortVM.CurrentViewPort.XScalingFactor);

                foreach (DeviceInfo info in ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewPortDevices)
                {
                    // Each device moves by the same signed delta, so it keeps its position
                    // relative to the viewport. Example: X from 100 to 160 adds 60 to every device
                    // X.
                    info.XPosition += deviation;
                }
                ApplicationVM.Instance.ViewPortVM.ViewportDataChanged = true;
                // Refreshes the information view after the devices have moved, so it shows their
                // shifted coordinates.
                ApplicationVM.Instance.RefreshInformationView();
            }
        }

        /// <summary>
        /// Enter commits the Y position through the same path as losing focus.
        /// </summary>
        private void tbViewportYPos_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Enter)
            {
                e.Handled = true;
                this.tbViewportYPos_LostFocus(sender, e);
            }
        }


        /// <summary>
        /// The vertical move handler. It clamps Y to at least 0 and to at most the canvas height
        /// minus the viewport height, then shifts all devices by the change.
        /// </summary>
        private void tbViewportYPos_LostFocus(object sender, RoutedEventArgs e)
        {
            int deviation = 0;
            int newYPos = 0;

            if (!int.TryParse(this.tbViewportYPos.Text, out newYPos))
            {
                this.tbViewportYPos.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty).UpdateTarget();
                return;
            }

            // Bottom edge after the move, using the current viewport height.
            int transferredYPos = newYPos + ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportHeight;
            if (newYPos < 0)
            {
                newYPos = 0;
                this.tbViewportYPos.Text = newYPos.ToString(CultureInfo.InvariantCulture);
                deviation = newYPos - ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportYPostion;
            }
            else if (transferredYPos > ApplicationVM.Instance.ViewPortVM.CurrentViewPort.CanvasHeight)
            {
                newYPos = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.CanvasHeight - ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportHeight;
                this.tbViewportYPos.Text = newYPos.ToString(CultureInfo.InvariantCulture);
                deviation = newYPos - ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportYPostion;
            }
            else
            {
                deviation = newYPos - ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportYPostion;
            }

            if (deviation != 0)
            {
                this.tbViewportYPos.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty).UpdateSource();
                MainWindow window = (MainWindow)System.Windows.Application.Current.MainWindow;
                // The border top is the pixel Y multiplied by the vertical scaling factor.
                Canvas.SetTop(window.deviceTab.ledGrid.borderViewport1, newYPos * ApplicationVM.Instance.ViewPortVM.CurrentViewPort.YScalingFactor);

                // Adds the Y delta to every device so the layout moves with the viewport.
                foreach (DeviceInfo info in ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewPortDevices)
                {
                    info.YPosition += deviation;
                }
                ApplicationVM.Instance.ViewPortVM.ViewportDataChanged = true;
                ApplicationVM.Instance.RefreshInformationView();
            }
        }

        /// <summary>
        /// Only Enter pushes the cabinet X text to its bound source; the value is not checked here,
        /// and the data is marked as changed.
        /// </summary>
        private void tbCabinetXPos_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Enter)
            {
                e.Handled = true;
                this.tbCabinetXPos.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty).UpdateSource();
                ApplicationVM.Instance.ViewPortVM.ViewportDataChanged = true;
            }
        }

        /// <summary>
        /// The Y counterpart of the cabinet X handler: Enter writes the bound text and sets the
        /// changed flag.
        /// </summary>
        private void tbCabinetYPos_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Enter)
            {
                e.Handled = true;
                this.tbCabinetYPos.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty).UpdateSource();
                ApplicationVM.Instance.ViewPortVM.ViewportDataChanged = true;
            }
        }

        /// <summary>
        /// Sends the command that shows IDs, but only when a current SBox is set; otherwise the
        /// click does nothing.
        /// </summary>
        private void button_ShowIDOn_Click(object sender, RoutedEventArgs e)
        {
            if (Helpers.DeviceInfoHelper.CurrentSBox != null)
            {
                using (System.ComponentModel.BackgroundWorker bgworker = new System.ComponentModel.BackgroundWorker())
                {
                    bgworker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgworker_ShowID_DoWork);
                    bgworker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgworker_ShowID_RunWorkerCompleted);

                    // The boolean argument reaches the DoWork handler as e.Argument; true means
                    // show.
                    bgworker.RunWorkerAsync(true);
                }
            }
        }


        /// <summary>
        /// The same flow as the show button, with false to hide IDs.
        /// </summary>
        private void button_ShowIDOff_Click(object sender, RoutedEventArgs e)
        {
            if (Helpers.DeviceInfoHelper.CurrentSBox != null)
            {
                using (System.ComponentModel.BackgroundWorker bgworker = new System.ComponentModel.BackgroundWorker())
                {
                    bgworker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgworker_ShowID_DoWork);
                    bgworker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgworker_ShowID_RunWorkerCompleted);

                    bgworker.RunWorkerAsync(false);
                }
            }
        }


        /// <summary>
        /// An exception thrown in DoWork is captured by the BackgroundWorker and reported here in
        /// e.Error; only its message is shown.
        /// </summary>
        private void bgworker_ShowID_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageBox.LEDMessageBox.Show(e.Error.Message);
            }
        }

        /// <summary>
        /// Runs on a background thread and picks the address pair for ShowID from the type of the
        /// current node.
        /// </summary>
        private void bgworker_ShowID_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            bool showID = (bool)e.Argument;

            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper connection = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            DeviceInfo target = Helpers.DeviceInfoHelper.CurrentNode;

            // For a Tizen SBox, one command is sent per sub-device, with the SBox address first
            // and the sub-device address second.
            if (target.IsTizenSBox)
            {
                foreach (DeviceInfo subTarget in target.SubDevices)
                {
                    connection.ShowID(target.IPAddress, subTarget.IPAddress, showID);
                }
            }
            else if (target.IsTizenCabinetGroup)
            {
                // For a cabinet group, the current SBox address is paired with the group's own
                // address.
                connection.ShowID(Helpers.DeviceInfoHelper.CurrentSBox.IPAddress, target.IPAddress, showID);
            }
            else
            {
                // For any other device, its own address is passed in both positions.
                connection.ShowID(target.IPAddress, target.IPAddress, showID);
            }
        }

        /// <summary>
        /// Records where the drag started and the scroll offset at that moment, so later moves can
        /// scroll relative to this start.
        /// </summary>
        private void scrollViewer_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mouseLeftButtonDownPoint = e.GetPosition(scrollViewer);
            vOffset = scrollViewer.VerticalOffset;
            mouseLeftButtonDown = true;
        }

        /// <summary>
        /// Scrolls by the vertical distance from the press point while the button is held. Moves
        /// that start on a scrollbar Thumb are ignored so they do not scroll twice.
        /// </summary>
        private void scrollViewer_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (mouseLeftButtonDown && !(e.OriginalSource is Thumb))
            {
                // Moving the mouse up gives a positive delta. Example: pressed at Y 300 and now at
                // Y 250, the offset becomes the starting offset plus 50.
                double deltaV = mouseLeftButtonDownPoint.Y - e.GetPosition(scrollViewer).Y;
                if (deltaV != 0)
                {
                    scrollViewer.ScrollToVerticalOffset(vOffset + deltaV);
                }
            }
        }

        /// <summary>
        /// Releasing the button ends the drag.
        /// </summary>
        private void scrollViewer_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            mouseLeftButtonDown = false;
        }

        /// <summary>
        /// Leaving the viewer also ends the drag, so a release outside the control cannot leave
        /// drag scrolling switched on.
        /// </summary>
        private void scrollViewer_MouseLeave(object sender, MouseEventArgs e)
        {
            mouseLeftButtonDown = false;
        }
    }
}
