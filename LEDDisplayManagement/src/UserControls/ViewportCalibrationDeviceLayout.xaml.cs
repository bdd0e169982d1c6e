/*
 * Lets the user drag a dashed reference line across a viewport canvas and toggles edge-selection
 * flags on the modules it crosses. The constructor places the viewport border by scaling the
 * current viewport's position, then styles one reusable Line. Pressing the button records the
 * start point and the orientation. Moving extends only one coordinate, so the line stays vertical
 * or horizontal. Releasing removes the line, tests each module of each device in the viewport
 * found by the current cabinet's IP address against the line's endpoints, then zeroes the line.
 */
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace LEDDisplayManagement.UserControls
{
    public partial class ViewportCalibrationDeviceLayout : UserControl
    {
        /// <summary>
        /// One Line instance serves every drag; it is removed and re-added rather than recreated.
        /// </summary>
        readonly Line refLine = new Line();
        /// <summary>
        /// Dash and gap lengths are multiples of the stroke thickness, so 2,2 with thickness 5
        /// gives 10-unit dashes and gaps.
        /// </summary>
        readonly DoubleCollection refLineDashes = new DoubleCollection();
        public bool ShowDeselectLineMessage = true;
        bool verticalLine;
        /// <summary>
        /// Marks an active drag; mouse moves are ignored while it is false.
        /// </summary>
        bool viewportClicked;
        public ViewportCalibrationDeviceLayout()
        {
            this.InitializeComponent();
            // Viewport coordinates are scaled to canvas units, e.g. X 100 with factor 0.5 puts the
            // border at left 50.
            Canvas.SetLeft(borderViewport1, ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportXPostion * ApplicationVM.Instance.ViewPortVM.CurrentViewPort.XScalingFactor);
            Canvas.SetTop(borderViewport1, ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportYPostion * ApplicationVM.Instance.ViewPortVM.CurrentViewPort.YScalingFactor);
            refLineDashes.Add(2);
            refLineDashes.Add(2);
            refLine.StrokeThickness = 5;
            refLine.Stroke = Brushes.SteelBlue;
            refLine.StrokeDashArray = refLineDashes;
        }

        /// <summary>
        /// The extra bool makes this signature unusable as a direct event handler, so it must be
        /// invoked from code. Both endpoints start at the click point, giving a zero-length line.
        /// </summary>
        public void viewportCanvas_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e, bool verticalLine)
        {
            viewportClicked = true;
            this.verticalLine = verticalLine;
            // Clears any line left on the canvas; Remove does nothing if it is absent.
            viewportCanvas.Children.Remove(refLine);
            refLine.X1 = e.GetPosition(viewportCanvas).X;
            refLine.Y1 = e.GetPosition(viewportCanvas).Y;
            refLine.X2 = e.GetPosition(viewportCanvas).X;
            refLine.Y2 = e.GetPosition(viewportCanvas).Y;
        }

        public void viewportCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (viewportClicked)
            {
                // Only Y2 changes here, so X1 equals X2 and the line stays vertical.
                if (verticalLine)
                {
                    refLine.Y2 = e.GetPosition(viewportCanvas).Y;
                }
                else
                {
                    refLine.X2 = e.GetPosition(viewportCanvas).X;
                }

                // The line first appears on the first move, so a click without movement never
                // shows it.
                if (!viewportCanvas.Children.Contains(refLine))
                {
                    viewportCanvas.Children.Add(refLine);
                }
            }
        }

        public void viewportCanvas_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            viewportClicked = false;

            viewportCanvas.Children.Remove(refLine);

            foreach (DeviceInfo device in ApplicationVM.Instance.ViewPortVM.GetViewport(DeviceInfoHelper.CurrentCabinet.IPAddress).ViewPortDevices)
            {
                // Left edges, downward drag: the left X is within 2 units of the line's X span,
                // the top is at or below Y1, and the vertical midpoint is at or above Y2. Example:
                // line X 50, Y 10 to 40; a module at X 49 spanning Y 20 to 60 has midpoint 40 and
                // matches.
                IEnumerable<DeviceInfo.ModuleInfo> modules = device.ModuleInfoCollection.ToList().Where(x => x.ModuleX >= refLine.X1 - 2 && x.ModuleY >= refLine.Y1 && x.ModuleX <= refLine.X2 + 2 && (x.ModuleY + x.ModuleYBottom) / 2 <= refLine.Y2);

                if (modules.Count() == 0)
                {
                    // Upward drag (Y2 below Y1): the module's bottom is at or above the start, and
                    // its midpoint is at or below the end.
                    modules = device.ModuleInfoCollection.ToList().Where(x => x.ModuleX >= refLine.X1 - 2 && x.ModuleYBottom <= refLine.Y1 && x.ModuleX <= refLine.X2 + 2 && (x.ModuleY + x.ModuleYBottom) / 2 >= refLine.Y2);
                }

                if (modules.Count() > 0)
                {
                    foreach (DeviceInfo.ModuleInfo module in modules)
                    {
                        // Toggling lets a second drag over the same edge deselect it.
                        if (module != null)
                            module.LeftEdgeSelected = !module.LeftEdgeSelected;
                    }
                }
                // The same two-pass test, applied to right edges through ModuleXRight.
                modules = device.ModuleInfoCollection.ToList().Where(x => x.ModuleXRight >= refLine.X1 - 2 && x.ModuleY >= refLine.Y1 && x.ModuleXRight <= refLine.X2 + 2 && (x.ModuleY + x.ModuleYBottom) / 2 <= refLine.Y2);

                if (modules.Count() == 0)
                {
                    modules = device.ModuleInfoCollection.ToList().Where(x => x.ModuleXRight >= refLine.X1 - 2 && x.ModuleYBottom <= refLine.Y1 && x.ModuleXRight <= refLine.X2 + 2 && (x.ModuleY + x.ModuleYBottom) / 2 >= refLine.Y2);
                }

                foreach (DeviceInfo.ModuleInfo module in modules)
                {
                    if (module != null)
                        module.RightEdgeSelected = !module.RightEdgeSelected;
                }
                // Top edges, rightward drag: the top is within 2 units of the line's Y span, the
                // left is at or past X1, and the horizontal midpoint is at or before X2.
                IEnumerable<DeviceInfo.ModuleInfo> modules2 = device.ModuleInfoCollection.ToList().Where(x => x.ModuleX >= refLine.X1 && x.ModuleY >= refLine.Y1 - 2 && (x.ModuleX + x.ModuleXRight) / 2 <= refLine.X2 && x.ModuleY <= refLine.Y2 + 2);

                if (modules2.Count() == 0)
                {
                    // Leftward drag: the right side is at or before X1, and the midpoint is at or
                    // past X2.
                    modules2 = device.ModuleInfoCollection.ToList().Where(x => x.ModuleXRight <= refLine.X1 && x.ModuleY >= refLine.Y1 - 2 && (x.ModuleX + x.ModuleXRight) / 2 >= refLine.X2 && x.ModuleY <= refLine.Y2 + 2);
                }

                if (modules2.Count() > 0)
                {
                    foreach (DeviceInfo.ModuleInfo module in modules2)
                    {
                        if (module != null)
                            module.TopEdgeSelected = !module.TopEdgeSelected;
                    }
                }
                // The same two-pass test, applied to bottom edges through ModuleYBottom.
                modules2 = device.ModuleInfoCollection.ToList().Where(x => x.ModuleX >= refLine.X1 && x.ModuleYBottom >= refLine.Y1 - 2 && (x.ModuleX + x.ModuleXRight) / 2 <= refLine.X2 && x.ModuleYBottom <= refLine.Y2 + 2);

                if (modules2.Count() == 0)
                {
                    modules2 = device.ModuleInfoCollection.ToList().Where(x => x.ModuleXRight <= refLine.X1 && x.ModuleYBottom >= refLine.Y1 - 2 && (x.ModuleX + x.ModuleXRight) / 2 >= refLine.X2 && x.ModuleYBottom <= refLine.Y2 + 2);
                }

                if (modules2.Count() > 0)
                {
                    foreach (DeviceInfo.ModuleInfo module in modules2)
                    {
                        if (module != null)
                            module.BottomEdgeSelected = !module.BottomEdgeSelected;
                    }
                }
            }

            // The endpoints are read by every test above, so they are cleared only after all
            // devices are processed.
            refLine.X1 = refLine.X2 = refLine.Y1 = refLine.Y2 = 0;
        }

        private void viewportCanvas_MouseEnter(object sender, MouseEventArgs e)
        {
            if (viewportClicked == true && e.LeftButton == MouseButtonState.Released)
            {
                // If the button was released outside the canvas, the pending drag is finished when
                // the pointer re-enters. The release handler uses neither argument, so nulls are
                // passed.
                viewportCanvas_PreviewMouseLeftButtonUp(null, null);
            }
        }
    }
}
