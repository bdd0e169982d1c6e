/*
 * Handles mouse work on a canvas that shows LED cabinets inside a viewport: dragging the viewport
 * across the canvas, dragging single cabinets within it, reordering cabinets by drag and drop, and
 * toggling cabinet selection. Mouse-down handlers record a start point and set flags such as
 * viewportMoved and deviceClicked. Move handlers turn the pointer delta into clamped integer
 * positions on the shared view model reached through ApplicationVM.Instance. Mouse-up handlers
 * clamp again and reset the flags. While a cabinet is dragged, ShowSmartGuide snaps it to edges or
 * centers of other cabinets within 20 units and draws dashed guides from a fixed set of Line
 * objects, which ClearSmartGuide removes before each redraw and on press and release.
 */
#region References
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;


#endregion

namespace LEDDisplayManagement.UserControls
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public partial class ViewportDeviceLayout
    {
        #region Member Variables
        /// <summary>
        /// Press position used as the origin for the drag-distance check in Cnv_MouseMove.
        /// Border_PreviewMouseLeftButtonDown sets it relative to the border.
        /// Cnv_PreviewMouseLeftButtonDown sets it relative to the window root, which is the origin
        /// Cnv_MouseMove measures against.
        /// </summary>
        Point startPoint;
        /// <summary>
        /// Cabinet captured by Device_PreviewMouseLeftButtonDown and moved by Device_MouseMove.
        /// Device_PreviewMouseLeftButtonUp sets it back to null, so it holds a value only between a
        /// press on a cabinet and the release that follows.
        /// </summary>
        DeviceInfo deviceInfoCabinet = null;
        /// <summary>
        /// Becomes true once a press on a cabinet has been followed by an in-bounds move. On
        /// release it decides between finishing a move and toggling selection.
        /// </summary>
        bool deviceMoved = false;
        /// <summary>
        /// True when the pressed item's tbLEDID text parses to a negative number; Cnv_MouseMove
        /// never starts a drag from such an item. It starts as true, so no drag can begin before a
        /// press has been recorded.
        /// </summary>
        bool isDummyDragged = true;

        /// <summary>
        /// deviceClicked marks a press that began on a cabinet, and it routes the release to the
        /// cabinet branch. viewportMoved marks a viewport drag in progress. deviceSelected keeps
        /// the cabinet's selection state from before the press, so a click without movement can
        /// invert it.
        /// </summary>
        public bool deviceClicked = false;
        public bool viewportMoved = false;
        public bool deviceSelected = false;

        /// <summary>
        /// After each applied cabinet move, startPointDevice is replaced by endPointDevice.
        /// startPointViewport is set only in Viewport_PreviewMouseLeftButtonDown. All four points
        /// are taken relative to the main window's viewport canvas.
        /// </summary>
        Point startPointDevice;
        Point endPointDevice;
        Point startPointViewport;
        Point endPointViewport;

        /// <summary>
        /// Reused guide lines, one per snap rule in ShowSmartGuide plus the red center warning.
        /// Each must be out of the canvas before it is added again, because a WPF element can have
        /// only one visual parent. ClearSmartGuide ensures this.
        /// </summary>
        readonly Line refLineLeft = new Line();
        readonly Line refLineTop = new Line();
        readonly Line refLineRight = new Line();
        readonly Line refLineBottom = new Line();
        readonly Line refLineCenterHorz = new Line();
        readonly Line refLineCenterVert = new Line();
        readonly Line refLineLeftRight = new Line();
        readonly Line refLineRightLeft = new Line();
        readonly Line refLineTopBottom = new Line();
        readonly Line refLineBottomTop = new Line();
        readonly Line refLineWarningCenter = new Line();
        /// <summary>
        /// Dash pattern shared by every guide line, filled in by the constructor.
        /// </summary>
        readonly DoubleCollection refLineDashes = new DoubleCollection();

        #endregion

        #region Constructors

        /// <summary>
        /// Styles the eleven guide lines once with a stroke of 3 and the shared dash pattern. The
        /// snap guides are steel blue and the center warning is red. The lines get no coordinates
        /// here; ShowSmartGuide sets them on each call.
        /// </summary>
        public ViewportDeviceLayout()
        {
            InitializeComponent();
            // Two equal entries give equal dash and gap. StrokeDashArray values are multiples of
            // StrokeThickness, so with a thickness of 3 each dash and each gap is 6 units long.
            refLineDashes.Add(2);
            refLineDashes.Add(2);

            refLineLeft.StrokeThickness = 3;
            refLineLeft.Stroke = Brushes.SteelBlue;
            refLineLeft.StrokeDashArray = refLineDashes;
            refLineTop.StrokeThickness = 3;
            refLineTop.Stroke = Brushes.SteelBlue;
            refLineTop.StrokeDashArray = refLineDashes;
            refLineRight.StrokeThickness = 3;
            refLineRight.Stroke = Brushes.SteelBlue;
            refLineRight.StrokeDashArray = refLineDashes;
            refLineBottom.StrokeThickness = 3;
            refLineBottom.Stroke = Brushes.SteelBlue;
            refLineBottom.StrokeDashArray = refLineDashes;
            refLineCenterHorz.StrokeThickness = 3;
            refLineCenterHorz.Stroke = Brushes.SteelBlue;
            refLineCenterHorz.StrokeDashArray = refLineDashes;
            refLineCenterVert.StrokeThickness = 3;
            refLineCenterVert.Stroke = Brushes.SteelBlue;
            refLineCenterVert.StrokeDashArray = refLineDashes;
            refLineLeftRight.StrokeThickness = 3;
            refLineLeftRight.Stroke = Brushes.SteelBlue;
            refLineLeftRight.StrokeDashArray = refLineDashes;
            refLineRightLeft.StrokeThickness = 3;
            refLineRightLeft.Stroke = Brushes.SteelBlue;
            refLineRightLeft.StrokeDashArray = refLineDashes;
            refLineTopBottom.StrokeThickness = 3;
            refLineTopBottom.Stroke = Brushes.SteelBlue;
            refLineTopBottom.StrokeDashArray = refLineDashes;
            refLineBottomTop.StrokeThickness = 3;
            refLineBottomTop.Stroke = Brushes.SteelBlue;
            refLineBottomTop.StrokeDashArray = refLineDashes;
            refLineWarningCenter.StrokeThickness = 3;
            refLineWarningCenter.Stroke = Brushes.Red;
            refLineWarningCenter.StrokeDashArray = refLineDashes;
        }

        #endregion

        #region Control Events

        /// <summary>
        /// Hides the template part named Corner, the filler rectangle where the horizontal and
        /// vertical scroll bars meet. FindName returns null when the template has no such part, and
        /// the step is then skipped.
        /// </summary>
        private void scrollViewer_Loaded(object sender, RoutedEventArgs e)
        {
            var rectangle = scrollViewer.Template.FindName("Corner", scrollViewer);

            if (rectangle != null)
            {
                var rect = rectangle as System.Windows.Shapes.Rectangle;
                rect.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        //((Border)sender) is the border of LED device for drag 
        private void Border_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Stores the press point relative to the pressed border in the same startPoint field
            // that Cnv_PreviewMouseLeftButtonDown writes with window-root coordinates.
            Border border = sender as Border;
            if (border != null)
            {
                startPoint = e.GetPosition(border);
            }
        }

        /// <summary>
        /// Swaps two cabinets in the current viewport's device list when one ViewportDevice is
        /// dropped on another. Each is identified by matching the trimmed text of its tbLEDID block
        /// against each device's SetId, formatted in the invariant culture. The scan stops as soon
        /// as both indexes are found. Example: SetIds [5, 7, 9] with 9 dropped on 5 give toIndex 0
        /// and fromIndex 2, and the list becomes [9, 7, 5].
        /// </summary>
        private void Items_Drop(object sender, DragEventArgs e)
        {
            ViewportDevice viewportDeviceDrop = sender as ViewportDevice;
            if (viewportDeviceDrop != null)
            {
                // Only data placed by Cnv_MouseMove under the "ViewportDevice" format is handled;
                // any other drop is ignored.
                if (e.Data.GetDataPresent("ViewportDevice"))
                {
                    ViewportDevice viewportDeviceDrag = e.Data.GetData("ViewportDevice") as ViewportDevice;
                    TextBlock dragTextBlock = FindVisualChildByName<TextBlock>((DependencyObject)viewportDeviceDrag, "tbLEDID");
                    TextBlock dropTextBlock = FindVisualChildByName<TextBlock>(viewportDeviceDrop, "tbLEDID");
                    int fromIndex = -1;
                    int toIndex = -1;
                    int count = 0;
                    List<DeviceInfo> list = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewPortDevices;
                    foreach (DeviceInfo device in list)
                    {
                        // Both tests run on every element. A cabinet dropped on itself therefore
                        // sets both indexes to the same position, and the swap leaves the list
                        // unchanged.
                        if (device.SetId.ToString(CultureInfo.InvariantCulture).Equals(dragTextBlock.Text.Trim()))
                        {
                            fromIndex = count;
                        }
                        if (device.SetId.ToString(CultureInfo.InvariantCulture).Equals(dropTextBlock.Text.Trim()))
                        {
                            toIndex = count;
                        }
                        if (toIndex >= 0 && fromIndex >= 0)
                        {
                            break;
                        }
                        count++;
                    }
                    DeviceInfo tempInfo = list[fromIndex];
                    list[fromIndex] = list[toIndex];
                    list[toIndex] = tempInfo;
                    //Update source of the list so that the datagrid is constructed again with correct rows
                    icLeds.ItemsSource = null;
                    // Setting ItemsSource to null first forces the ItemsControl to rebuild its
                    // items. Assigning the same list instance again would not count as a property
                    // change, and a plain List raises no change notifications of its own.
                    icLeds.ItemsSource = list;
                    // Assigning ItemsSource directly replaced its binding, so the binding is
                    // restored here against the DataContext. Later changes to
                    // CurrentViewPort.ViewPortDevices then reach icLeds again.
                    var binding = new Binding("CurrentViewPort.ViewPortDevices")
                    {
                        Source = DataContext
                    };
                    icLeds.SetBinding(ItemsControl.ItemsSourceProperty, binding);
                }
            }
        }

        /// <summary>
        /// Find a child element by Type and Name.
        /// </summary>
        private T FindVisualChildByName<T>(DependencyObject parent, string name) where T : FrameworkElement
        {
            T visualChild = null;
            // Depth-first search: each child is tested before its own subtree, and the first match
            // in child order is returned. Names are compared ignoring case under the current
            // culture. The result is null when no descendant matches or the parent has no
            // children.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); ++i)
            {
                // Get child
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);

                // Is the type and name we are looking for ?
                // If is the child we are looking for, return and stop iteration.
                visualChild = child as T;
                // A child of the right type with another name falls through to the recursive
                // search, so its descendants are still checked.
                if ((visualChild != null) && (visualChild.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase)))
                {
                    break;
                }

                // Look in child's children
                visualChild = FindVisualChildByName<T>(child, name);
                if (visualChild != null)
                {
                    break;
                }
            }
            return visualChild;
        }

        private void Cnv_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //set up the start point x and y, please the start and end point are raltive to same control
            startPoint = e.GetPosition(null);
            ViewportDevice viewportDevices = sender as ViewportDevice;
            // Items whose tbLEDID text is a negative number are flagged, so Cnv_MouseMove starts
            // no drag from them. Convert.ToInt32 throws a FormatException when the trimmed text is
            // not an integer.
            this.isDummyDragged = Convert.ToInt32(viewportDevices.tbLEDID.Text.Trim(), CultureInfo.InvariantCulture) < 0;
        }

        private void Cnv_MouseMove(object sender, MouseEventArgs e)
        {
            Point mousePos = e.GetPosition(null);
            // diff is the pointer offset since the press, in window-root coordinates.
            Vector diff = startPoint - mousePos;
            ViewportDevice viewportDevices = sender as ViewportDevice;
            if ((e.LeftButton == MouseButtonState.Pressed) && (viewportDevices != null) && !this.isDummyDragged)
            {
                // Check the distance is big enough to trigger drag.
                if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    // The payload is the ViewportDevice control itself under the "ViewportDevice"
                    // format. Items_Drop reads it back to find the dragged cabinet's tbLEDID.
                    DataObject dragData = new DataObject("ViewportDevice", viewportDevices);
                    // DoDragDrop runs a modal loop and returns only when the drop completes or is
                    // cancelled.
                    DragDrop.DoDragDrop(viewportDevices, dragData, DragDropEffects.Move);
                }
            }
        }
        ///<summary>
        /// Sets 'viewportMoved' to true if 'DragdropAllowed' is true.
        /// 'DragdropAllowed' True when "MapEditor" button is clicked.
        /// </summary> 
        private void Viewport_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Acts only while the view model allows editing. The start point is relative to the
            // main window's viewport canvas, the element Viewport_MouseMove measures against.
            if (ApplicationVM.Instance.ViewPortVM.DragdropAllowed)
            {
                var curViewPort = (Application.Current.MainWindow as MainWindow).deviceTab.ledGrid.viewportCanvas;
                startPointViewport = Mouse.GetPosition(curViewPort);
                viewportMoved = true;
            }
        }
        ///<summary>
        ///Assigns X, Y position for viewport.
        ///</summary> 
        public void Viewport_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves the viewport by the pointer delta since the press, truncated to whole units.
            // Each axis is clamped to the range from 0 to canvas size minus viewport size.
            // Example: CanvasWidth 3840, ViewportWidth 1920, X 1800 and a delta of +300 give 2100.
            // 2100 + 1920 exceeds 3840, so X is clamped to 1920.
            if (ApplicationVM.Instance.ViewPortVM.DragdropAllowed && viewportMoved)
            {
                var curViewPort = (Application.Current.MainWindow as MainWindow).deviceTab.ledGrid.viewportCanvas;
                endPointViewport = Mouse.GetPosition(curViewPort);
                int deltaOffsetX = (int)(endPointViewport.X - startPointViewport.X);
                int deltaOffsetY = (int)(endPointViewport.Y - startPointViewport.Y);
                if (deltaOffsetX != 0 || deltaOffsetY != 0)
                {
                    // The old position is kept so the shift actually applied after clamping, not
                    // the raw pointer delta, can be passed on to the cabinets.
                    int oldX = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportXPostion;
                    int oldY = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportYPostion;

                    int viewX = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportXPostion + deltaOffsetX;
                    int viewY = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportYPostion + deltaOffsetY;
                    if (viewX < 0)
                    {
                        ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportXPostion = 0;
                    }
                    else if (viewX + ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportWidth > ApplicationVM.Instance.ViewPortVM.CurrentViewPort.CanvasWidth)
                    {
                        ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportXPostion = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.CanvasWidth - ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportWidth;
                    }
                    else
                    {
                        ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportXPostion = viewX;
                    }

                    if (viewY < 0)
                    {
                        ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportYPostion = 0;
                    }
                    else if (viewY + ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportHeight > ApplicationVM.Instance.ViewPortVM.CurrentViewPort.CanvasHeight)
                    {
                        ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportYPostion = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.CanvasHeight - ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportHeight;
                    }
                    else
                    {
                        ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportYPostion = viewY;
                    }

                    // Cabinets whose IPAddress equals CurrentViewportIPAddress move by the applied
                    // shift, so they keep their offset inside the viewport. Example: X moving from
                    // 1800 to 1920 shifts each such cabinet right by 120, even when the pointer
                    // moved 300.
                    foreach (var device in ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewPortDevices)
                    {
                        if (device.IPAddress == ApplicationVM.Instance.ViewPortVM.CurrentViewportIPAddress)
                        {
                            device.XPosition += ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportXPostion - oldX;
                            device.YPosition += ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportYPostion - oldY;
                        }
                    }
                    // The viewport view model is refreshed first and the information view second,
                    // so both show the new positions.
                    ApplicationVM.Instance.ViewPortVM.RefreshCurrentViewport();
                    ApplicationVM.Instance.RefreshInformationView();
                }
            }
        }
        ///<summary>
        ///Resets 'viewportMoved' to false if 'DragdropAllowed' is true.
        ///</summary> 
        public void Viewport_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (ApplicationVM.Instance.ViewPortVM.DragdropAllowed && viewportMoved)
            {
                viewportMoved = false;
            }
        }
        ///<summary>
        ///Assigns value for variables and selects the clicked cabinet, in edit mode or not.
        ///</summary> 
        private void Device_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Removes guides left on the canvas from an earlier drag before the new press begins.
            ClearSmartGuide();

            var curViewPort = (Application.Current.MainWindow as MainWindow).deviceTab.ledGrid.viewportCanvas;
            startPointDevice = Mouse.GetPosition(curViewPort);
            // The pressed cabinet's DeviceInfo becomes the drag target. Its prior selection is
            // saved in deviceSelected before it is forced to selected, so a release without
            // movement can invert the saved state.
            deviceInfoCabinet = (sender as ViewportDevice).DataContext as DeviceInfo;
            deviceSelected = deviceInfoCabinet.IsSelectedInViewPort;
            deviceInfoCabinet.IsSelectedInViewPort = true;
            // Clearing viewportMoved keeps a press on a cabinet from also dragging the viewport.
            // deviceClicked routes the later release to the cabinet branch.
            viewportMoved = false;
            deviceClicked = true;
        }
        ///<summary>
        ///Calculates cabinet dimensions, from which it restricts cabinet X,Y Positions.
        ///</summary> 
        private void Device_MouseMove(object sender, MouseEventArgs e)
        {
            if (ApplicationVM.Instance.ViewPortVM.DragdropAllowed && deviceClicked)
            {
                // Only cabinets whose ConnectionStatus is true can be dragged; moves on other
                // cabinets are ignored.
                if (deviceInfoCabinet.ConnectionStatus)
                {
                    var viewportCanvas = (Application.Current.MainWindow as MainWindow).deviceTab.ledGrid.viewportCanvas;
                    endPointDevice = Mouse.GetPosition(viewportCanvas);
                    // The pointer must lie inside these limits before a move applies. By default
                    // they are the size of this control's canvas. For eCX4B the horizontal limits
                    // narrow to the zone returned by GetZoneDimensions.
                    double cabinetXPositionLowerlimit = 0;
                    double cabinetYPositionLowerlimit = 0;
                    double cabinetXPositionUpperlimit = this.viewportCanvas.ActualWidth;
                    double cabinetYPositionUpperlimit = this.viewportCanvas.ActualHeight;
                    int cabinetGroup, relativeX, relativeWidth;
                    cabinetGroup = relativeX = relativeWidth = 0;
                    if (DeviceInfoHelper.CurrentSBox.ModelNameSeries == ModelNameSeries.eCX4B)
                    {
                        // Reverse lookup of the PitchDictionary key whose value equals the
                        // cabinet's Pitch. FirstOrDefault gives the default key when no entry
                        // matches.
                        int pitchValue = UIHelpers.PitchDictionary.FirstOrDefault(x => x.Value == deviceInfoCabinet.Pitch).Key;
                        DeviceInfoHelper.GetZoneDimensions(DeviceInfoHelper.CurrentSBox, DeviceInfoHelper.CurrentCabinetGroup, pitchValue, deviceInfoCabinet.ZoneId, ref cabinetGroup, ref relativeX, ref relativeWidth);
                        // The zone X from GetZoneDimensions is shifted by the viewport X and then
                        // scaled into canvas units for the limits.
                        relativeX += ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportXPostion;
                        cabinetXPositionLowerlimit = relativeX * deviceInfoCabinet.DeviceViewport.XScalingFactor;
                        cabinetXPositionUpperlimit = (relativeX + relativeWidth) * deviceInfoCabinet.DeviceViewport.XScalingFactor;
                    }
                    // The pointer and the upper limits are shifted by the scaled viewport offset
                    // before the bounds test. Example: ViewportXPostion 100, XScalingFactor 0.5
                    // and pointer X 300 give 350.
                    endPointDevice.X += ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportXPostion * deviceInfoCabinet.DeviceViewport.XScalingFactor;
                    cabinetXPositionUpperlimit += ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportXPostion * deviceInfoCabinet.DeviceViewport.XScalingFactor;
                    endPointDevice.Y += ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportYPostion * deviceInfoCabinet.DeviceViewport.YScalingFactor;
                    cabinetYPositionUpperlimit += ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportYPostion * deviceInfoCabinet.DeviceViewport.YScalingFactor;

                    if (endPointDevice.X >= cabinetXPositionLowerlimit && endPointDevice.X <= cabinetXPositionUpperlimit && endPointDevice.Y >= cabinetYPositionLowerlimit && endPointDevice.Y <= cabinetYPositionUpperlimit)
                    {
                        // On the first move of a press the start point jumps to the current point,
                        // so the next test sees no difference and nothing moves until the
                        // following event. This step alone marks the press as a move, so a release
                        // after any in-bounds move keeps the cabinet selected instead of toggling
                        // it.
                        if (Mouse.LeftButton == MouseButtonState.Pressed && !deviceMoved)
                        {
                            startPointDevice = endPointDevice;
                            deviceMoved = true;
                        }

                        if (startPointDevice != endPointDevice)
                        {
                            deviceMoved = true;
                            startPointDevice = endPointDevice;

                            // The pointer is converted back to unscaled coordinates and offset by
                            // half the cabinet's resolution, so the cabinet centers on the
                            // pointer. Rounding to two decimals and then casting to int drops the
                            // fraction. Example: X 700.3 at scale 0.5 gives 1400, and half of 480
                            // brings it to 1160.
                            int x = (int)Math.Round(endPointDevice.X / deviceInfoCabinet.DeviceViewport.XScalingFactor, 2);//convert into the absolute co-ordinates
                            int y = (int)Math.Round(endPointDevice.Y / deviceInfoCabinet.DeviceViewport.YScalingFactor, 2);
                            x -= deviceInfoCabinet.HorizontalResolution / 2;
                            y -= deviceInfoCabinet.VerticalResolution / 2;

                            // For eCX4B, X is clamped to the zone from relativeX to relativeX +
                            // relativeWidth; for other models it is clamped to the viewport's
                            // horizontal span. Example: viewport X 0, width 1920 and a 480-wide
                            // cabinet at x 1600 overflow to 2080, so X becomes 1440.
                            if (DeviceInfoHelper.CurrentSBox.ModelNameSeries == ModelNameSeries.eCX4B)
                            {
                                if (x < relativeX)
                                {
                                    deviceInfoCabinet.XPosition = relativeX;
                                }
                                else if (x + deviceInfoCabinet.HorizontalResolution > relativeX + relativeWidth)
                                {
                                    deviceInfoCabinet.XPosition = relativeX + relativeWidth - deviceInfoCabinet.HorizontalResolution;
                                }
                                else
                                {
                                    deviceInfoCabinet.XPosition = x;
                                }
                            }
                            else
                            {
                                if (x < ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportXPostion)
                                {
                                    deviceInfoCabinet.XPosition = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportXPostion;
                                }
                                else if (x + deviceInfoCabinet.HorizontalResolution > ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportXPostion + ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportWidth)
                                {
                                    deviceInfoCabinet.XPosition = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportXPostion + ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportWidth - deviceInfoCabinet.HorizontalResolution;
                                }
                                else
                                {
                                    deviceInfoCabinet.XPosition = x;
                                }
                            }

                            // Y is clamped to the viewport's vertical span by the same rule for
                            // every model.
                            if (y < ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportYPostion)
                            {
                                deviceInfoCabinet.YPosition = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportYPostion;
                            }
                            else if (y + deviceInfoCabinet.VerticalResolution > ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportYPostion + ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportHeight)
                            {
                                deviceInfoCabinet.YPosition = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportYPostion + ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportHeight - deviceInfoCabinet.VerticalResolution;
                            }
                            else
                            {
                                deviceInfoCabinet.YPosition = y;
                            }
                            // The guides are drawn after clamping, and ShowSmartGuide may move the
                            // cabinet further by snapping. The information view is notified last,
                            // so it shows the snapped position.
                            ShowSmartGuide();
                            ApplicationVM.Instance.InformationVM.NotifyUI();
                        }
                    }
                }
            }
        }
        ///<summary>
        /// Resets 'deviceClicked' & 'deviceMoved'.
        /// Device position for LED cabinet (moved only while 'DragdropAllowed'), else toggles its selection.
        /// 'DragdropAllowed' True when "MapEditor" button is clicked.
        /// </summary> 
        private void Device_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Runs on every release, including releases that end a viewport drag.
            ClearSmartGuide();
            if (deviceClicked)
            {
                if (deviceMoved)
                {
                    deviceInfoCabinet.IsSelectedInViewPort = true;
                    deviceInfoCabinet.UpdateIsSelectedInViewPort = false;
                    // Final clamp of a moved cabinet into the viewport, since snapping in
                    // ShowSmartGuide can push it past the bounds applied during the move. Left and
                    // top are applied before right and bottom, so a cabinet larger than the
                    // viewport ends flush with the right or bottom edge.
                    if (deviceInfoCabinet.XPosition < ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportXPostion)
                    {
                        deviceInfoCabinet.XPosition = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportXPostion;
                    }
                    if (deviceInfoCabinet.YPosition < ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportYPostion)
                    {
                        deviceInfoCabinet.YPosition = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportYPostion;
                    }
                    if (deviceInfoCabinet.XPosition + deviceInfoCabinet.HorizontalResolution > ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportWidth + ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportXPostion)
                    {
                        deviceInfoCabinet.XPosition = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportWidth + ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportXPostion - deviceInfoCabinet.HorizontalResolution;
                    }
                    if (deviceInfoCabinet.YPosition + deviceInfoCabinet.VerticalResolution > ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportHeight + ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportYPostion)
                    {
                        deviceInfoCabinet.YPosition = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportHeight + ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportYPostion - deviceInfoCabinet.VerticalResolution;
                    }
                    // For cabinets other than eCabinetIWB on WithCabinetIP8K or
                    // WithCabinetIP4KPILLAR models, a cabinet that straddles Y 1080 is pushed off
                    // that line. Example, with viewport Y 0 and height 360: Y 800 with
                    // YPositionBottom 1160 has 280 above against 80 below, so Y becomes 720. Y
                    // 1000 with YPositionBottom 1360 goes to 1080.
                    if (deviceInfoCabinet.DeviceType != DeviceType.eCabinetIWB)
                    {
                        if (DeviceInfoHelper.CurrentSBox.ModelType == ModelType.WithCabinetIP8K || DeviceInfoHelper.CurrentSBox.ModelType == ModelType.WithCabinetIP4KPILLAR)
                        {
                            double viewportYCenter = 1080;
                            if (deviceInfoCabinet.YPosition < viewportYCenter && (deviceInfoCabinet.YPosition + deviceInfoCabinet.VerticalResolution > viewportYCenter))
                            {
                                // Placing the cabinet above also requires room between the
                                // viewport top and 1080 for its full height; otherwise its top is
                                // set to 1080.
                                if (viewportYCenter - deviceInfoCabinet.YPosition > (deviceInfoCabinet.YPositionBottom - viewportYCenter)
                                    && (int)viewportYCenter - ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportYPostion >= deviceInfoCabinet.VerticalResolution)
                                    deviceInfoCabinet.YPosition = (int)viewportYCenter - deviceInfoCabinet.VerticalResolution;
                                else
                                    deviceInfoCabinet.YPosition = (int)viewportYCenter;
                            }
                        }
                    }
                    // Only the move branch flags the viewport data as changed and refreshes the
                    // information view.
                    ApplicationVM.Instance.ViewPortVM.ViewportDataChanged = true;
                    ApplicationVM.Instance.RefreshInformationView();
                }
                else
                {
                    // A click without movement inverts the selection the cabinet had before the
                    // press, undoing the forced selection from mouse-down.
                    deviceInfoCabinet.IsSelectedInViewPort = !deviceSelected;
                    deviceInfoCabinet.UpdateIsSelectedInViewPort = false;
                }
                // Resets all per-press state so the next press starts clean; deviceInfoCabinet
                // goes back to null.
                deviceClicked = false;
                deviceMoved = false;
                deviceSelected = false;
                deviceInfoCabinet = null;
            }
            else
            {
                // A release that did not start on a cabinet is treated as the end of a viewport
                // drag.
                this.Viewport_PreviewMouseLeftButtonUp(sender, e);
            }
        }

        #endregion

        #region Private Methods
        ///<summary>
        ///Builds SmartGuide reference lines for the dragged cabinet and snaps it to nearby cabinets.
        ///</summary> 
        private void ShowSmartGuide()
        {
            // Removes the previous call's lines first, because a Line still in the canvas cannot
            // be added again. Each rule below uses List.Find, so only the first other cabinet in
            // list order within 20 units counts. The rules run in a fixed order, and each snap
            // changes deviceInfoCabinet before the next search, so a later rule can override an
            // earlier one.
            ClearSmartGuide();

            //Test vertexes left-left
            DeviceInfo cabinet = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewPortDevices.Find(x => (Math.Abs(x.XPosition - deviceInfoCabinet.XPosition) <= 20 && x != deviceInfoCabinet));
            if (cabinet != null)
            {
                if ((refLineLeft != null) && (refLineDashes != null))
                {
                    deviceInfoCabinet.XPosition = cabinet.XPosition;
                    if (cabinet.YPosition <= deviceInfoCabinet.YPosition)
                    {
                        refLineLeft.X1 = cabinet.XPositionScaled;
                        refLineLeft.Y1 = cabinet.YPositionScaled;
                        refLineLeft.X2 = deviceInfoCabinet.XPositionScaled;
                        refLineLeft.Y2 = deviceInfoCabinet.YPositionScaled + deviceInfoCabinet.DeviceHeight;
                    }
                    else
                    {
                        refLineLeft.X1 = cabinet.XPositionScaled;
                        refLineLeft.Y1 = cabinet.YPositionScaled + cabinet.DeviceHeight;
                        refLineLeft.X2 = deviceInfoCabinet.XPositionScaled;
                        refLineLeft.Y2 = deviceInfoCabinet.YPositionScaled;
                    }
                    viewportCanvas.Children.Add(refLineLeft);
                }
            }


            // Top edges within 20 units: Y takes the other cabinet's Y. The guide runs along the
            // shared top edge from the far left corner to the far right corner of the two
            // cabinets.
            cabinet = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewPortDevices.Find(x => (Math.Abs(x.YPosition - deviceInfoCabinet.YPosition) <= 20 && x != deviceInfoCabinet));
            if (cabinet != null)
            {
                if ((refLineTop != null) && (refLineDashes != null))
                {
                    deviceInfoCabinet.YPosition = cabinet.YPosition;
                    if (cabinet.XPosition <= deviceInfoCabinet.XPosition)
                    {
                        refLineTop.X1 = cabinet.XPositionScaled;
                        refLineTop.Y1 = cabinet.YPositionScaled;
                        refLineTop.X2 = deviceInfoCabinet.XPositionScaled + deviceInfoCabinet.DeviceWidth;
                        refLineTop.Y2 = deviceInfoCabinet.YPositionScaled;
                    }
                    else
                    {
                        refLineTop.X1 = cabinet.XPositionScaled + cabinet.DeviceWidth;
                        refLineTop.Y1 = cabinet.YPositionScaled;
                        refLineTop.X2 = deviceInfoCabinet.XPositionScaled;
                        refLineTop.Y2 = deviceInfoCabinet.YPositionScaled;
                    }
                    viewportCanvas.Children.Add(refLineTop);
                }
            }

            //Test vertexes right-right
            cabinet = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewPortDevices.Find(x => (Math.Abs((x.XPosition + x.HorizontalResolution) - (deviceInfoCabinet.XPosition + deviceInfoCabinet.HorizontalResolution)) <= 20 && x != deviceInfoCabinet));
            if (cabinet != null)
            {
                if ((refLineRight != null) && (refLineDashes != null))
                {
                    deviceInfoCabinet.XPosition = (cabinet.XPosition + cabinet.HorizontalResolution) - deviceInfoCabinet.HorizontalResolution;
                    if (cabinet.YPosition <= deviceInfoCabinet.YPosition)
                    {
                        refLineRight.X1 = cabinet.XPositionScaled + cabinet.DeviceWidth;
                        refLineRight.Y1 = cabinet.YPositionScaled;
                        refLineRight.X2 = deviceInfoCabinet.XPositionScaled + deviceInfoCabinet.DeviceWidth;
                        refLineRight.Y2 = deviceInfoCabinet.YPositionScaled + deviceInfoCabinet.DeviceHeight;
                    }
                    else
                    {
                        refLineRight.X1 = cabinet.XPositionScaled + cabinet.DeviceWidth;
                        refLineRight.Y1 = cabinet.YPositionScaled + cabinet.DeviceHeight;
                        refLineRight.X2 = deviceInfoCabinet.XPositionScaled + deviceInfoCabinet.DeviceWidth;
                        refLineRight.Y2 = deviceInfoCabinet.YPositionScaled;
                    }
                    viewportCanvas.Children.Add(refLineRight);
                }
            }

            // Bottom edges within 20 units: Y is set so both bottoms match. The guide runs along
            // the shared bottom edge across both cabinets.
            cabinet = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewPortDevices.Find(x => (Math.Abs((x.YPosition + x.VerticalResolution) - (deviceInfoCabinet.YPosition + deviceInfoCabinet.VerticalResolution)) <= 20 && x != deviceInfoCabinet));
            if (cabinet != null)
            {
                if ((refLineBottom != null) && (refLineDashes != null))
                {
                    deviceInfoCabinet.YPosition = (cabinet.YPosition + cabinet.VerticalResolution) - deviceInfoCabinet.VerticalResolution;
                    if (cabinet.XPosition <= deviceInfoCabinet.XPosition)
                    {
                        refLineBottom.X1 = cabinet.XPositionScaled;
                        refLineBottom.Y1 = cabinet.YPositionScaled + cabinet.DeviceHeight;
                        refLineBottom.X2 = deviceInfoCabinet.XPositionScaled + deviceInfoCabinet.DeviceWidth;
                        refLineBottom.Y2 = deviceInfoCabinet.YPositionScaled + deviceInfoCabinet.DeviceHeight;
                    }
                    else
                    {
                        refLineBottom.X1 = cabinet.XPositionScaled + cabinet.DeviceWidth;
                        refLineBottom.Y1 = cabinet.YPositionScaled + cabinet.DeviceHeight;
                        refLineBottom.X2 = deviceInfoCabinet.XPositionScaled;
                        refLineBottom.Y2 = deviceInfoCabinet.YPositionScaled + deviceInfoCabinet.DeviceHeight;
                    }
                    viewportCanvas.Children.Add(refLineBottom);
                }
            }

            //Test Centers horz center
            cabinet = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewPortDevices.Find(x => (Math.Abs((x.YPosition + (x.VerticalResolution / 2)) - (deviceInfoCabinet.YPosition + (deviceInfoCabinet.VerticalResolution / 2))) <= 20 && x != deviceInfoCabinet));
            if (cabinet != null)
            {
                if ((refLineCenterHorz != null) && (refLineDashes != null))
                {
                    deviceInfoCabinet.YPosition = (cabinet.YPosition + (cabinet.VerticalResolution / 2)) - (deviceInfoCabinet.VerticalResolution / 2);
                    if (cabinet.XPosition <= deviceInfoCabinet.XPosition)
                    {
                        refLineCenterHorz.X1 = cabinet.XPositionScaled;
                        refLineCenterHorz.Y1 = cabinet.YPositionScaled + (cabinet.DeviceHeight / 2);
                        refLineCenterHorz.X2 = deviceInfoCabinet.XPositionScaled + deviceInfoCabinet.DeviceWidth;
                        refLineCenterHorz.Y2 = deviceInfoCabinet.YPositionScaled + (deviceInfoCabinet.DeviceHeight / 2);
                    }
                    else
                    {
                        refLineCenterHorz.X1 = cabinet.XPositionScaled + cabinet.DeviceWidth;
                        refLineCenterHorz.Y1 = cabinet.YPositionScaled + (cabinet.DeviceHeight / 2);
                        refLineCenterHorz.X2 = deviceInfoCabinet.XPositionScaled;
                        refLineCenterHorz.Y2 = deviceInfoCabinet.YPositionScaled + (deviceInfoCabinet.DeviceHeight / 2);
                    }
                    viewportCanvas.Children.Add(refLineCenterHorz);
                }
            }

            //Test Centers vert center
            cabinet = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewPortDevices.Find(x => (Math.Abs((x.XPosition + (x.HorizontalResolution / 2)) - (deviceInfoCabinet.XPosition + (deviceInfoCabinet.HorizontalResolution / 2))) <= 20 && x != deviceInfoCabinet));
            if (cabinet != null)
            {
                if ((refLineCenterVert != null) && (refLineDashes != null))
                {
                    deviceInfoCabinet.XPosition = (cabinet.XPosition + (cabinet.HorizontalResolution / 2)) - (deviceInfoCabinet.HorizontalResolution / 2);
                    if (cabinet.YPosition <= deviceInfoCabinet.YPosition)
                    {
                        refLineCenterVert.X1 = cabinet.XPositionScaled + (cabinet.DeviceWidth / 2);
                        refLineCenterVert.Y1 = cabinet.YPositionScaled;
                        refLineCenterVert.X2 = deviceInfoCabinet.XPositionScaled + (deviceInfoCabinet.DeviceWidth / 2);
                        refLineCenterVert.Y2 = deviceInfoCabinet.YPositionScaled + deviceInfoCabinet.DeviceHeight;
                    }
                    else
                    {
                        refLineCenterVert.X1 = cabinet.XPositionScaled + (cabinet.DeviceWidth / 2);
                        refLineCenterVert.Y1 = cabinet.YPositionScaled + cabinet.DeviceHeight;
                        refLineCenterVert.X2 = deviceInfoCabinet.XPositionScaled + (deviceInfoCabinet.DeviceWidth / 2);
                        refLineCenterVert.Y2 = deviceInfoCabinet.YPositionScaled;
                    }
                    viewportCanvas.Children.Add(refLineCenterVert);
                }
            }

            //test Adjacenies for refLineLeftRight indicator (left-right)
            cabinet = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewPortDevices.Find(x => (Math.Abs((x.XPosition + x.HorizontalResolution) - deviceInfoCabinet.XPosition) <= 20 && x != deviceInfoCabinet));
            if (cabinet != null)
            {
                if ((refLineLeftRight != null) && (refLineDashes != null))
                {
                    deviceInfoCabinet.XPosition = cabinet.XPosition + cabinet.HorizontalResolution;
                    if (cabinet.YPosition <= deviceInfoCabinet.YPosition)
                    {
                        refLineLeftRight.X1 = cabinet.XPositionScaled + cabinet.DeviceWidth;
                        refLineLeftRight.Y1 = cabinet.YPositionScaled;
                        refLineLeftRight.X2 = deviceInfoCabinet.XPositionScaled;
                        refLineLeftRight.Y2 = deviceInfoCabinet.YPositionScaled + deviceInfoCabinet.DeviceHeight;
                    }
                    else
                    {
                        refLineLeftRight.X1 = cabinet.XPositionScaled + cabinet.DeviceWidth;
                        refLineLeftRight.Y1 = cabinet.YPositionScaled + cabinet.DeviceHeight;
                        refLineLeftRight.X2 = deviceInfoCabinet.XPositionScaled;
                        refLineLeftRight.Y2 = deviceInfoCabinet.YPositionScaled;
                    }
                    viewportCanvas.Children.Add(refLineLeftRight);
                }
            }

            //test Adjacenies for refLineLeftRight indicator (right-left)
            cabinet = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewPortDevices.Find(x => (Math.Abs(x.XPosition - (deviceInfoCabinet.XPosition + deviceInfoCabinet.HorizontalResolution)) <= 20 && x != deviceInfoCabinet));
            if (cabinet != null)
            {
                if ((refLineRightLeft != null) && (refLineDashes != null))
                {
                    deviceInfoCabinet.XPosition = cabinet.XPosition - deviceInfoCabinet.HorizontalResolution;
                    if (cabinet.YPosition <= deviceInfoCabinet.YPosition)
                    {
                        refLineRightLeft.X1 = cabinet.XPositionScaled;
                        refLineRightLeft.Y1 = cabinet.YPositionScaled;
                        refLineRightLeft.X2 = deviceInfoCabinet.XPositionScaled + deviceInfoCabinet.DeviceWidth;
                        refLineRightLeft.Y2 = deviceInfoCabinet.YPositionScaled + deviceInfoCabinet.DeviceHeight;
                    }
                    else
                    {
                        refLineRightLeft.X1 = cabinet.XPositionScaled;
                        refLineRightLeft.Y1 = cabinet.YPositionScaled + cabinet.DeviceHeight;
                        refLineRightLeft.X2 = deviceInfoCabinet.XPositionScaled + deviceInfoCabinet.DeviceWidth;
                        refLineRightLeft.Y2 = deviceInfoCabinet.YPositionScaled;
                    }
                    viewportCanvas.Children.Add(refLineRightLeft);
                }
            }

            //test Adjacenies for refLineTopBottom indicator (top - bottom)
            cabinet = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewPortDevices.Find(x => (Math.Abs((x.YPosition + x.VerticalResolution) - deviceInfoCabinet.YPosition) <= 20 && x != deviceInfoCabinet));
            if (cabinet != null)
            {
                if ((refLineTopBottom != null) && (refLineDashes != null))
                {
                    deviceInfoCabinet.YPosition = cabinet.YPosition + cabinet.VerticalResolution;
                    if (cabinet.XPosition <= deviceInfoCabinet.XPosition)
                    {
                        refLineTopBottom.X1 = cabinet.XPositionScaled;
                        refLineTopBottom.Y1 = cabinet.YPositionScaled + cabinet.DeviceHeight;
                        refLineTopBottom.X2 = deviceInfoCabinet.XPositionScaled + deviceInfoCabinet.DeviceWidth;
                        refLineTopBottom.Y2 = deviceInfoCabinet.YPositionScaled;
                    }
                    else
                    {
                        refLineTopBottom.X1 = cabinet.XPositionScaled + cabinet.DeviceWidth;
                        refLineTopBottom.Y1 = cabinet.YPositionScaled + cabinet.DeviceHeight;
                        refLineTopBottom.X2 = deviceInfoCabinet.XPositionScaled;
                        refLineTopBottom.Y2 = deviceInfoCabinet.YPositionScaled;
                    }
                    viewportCanvas.Children.Add(refLineTopBottom);
                }
            }

            //test Adjacenies for refLineTopBottom indicator (bottom - top)
            cabinet = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewPortDevices.Find(x => (Math.Abs(x.YPosition - (deviceInfoCabinet.YPosition + deviceInfoCabinet.VerticalResolution)) <= 20 && x != deviceInfoCabinet));
            if (cabinet != null)
            {
                if ((refLineBottomTop != null) && (refLineDashes != null))
                {
                    deviceInfoCabinet.YPosition = cabinet.YPosition - deviceInfoCabinet.VerticalResolution;
                    if (cabinet.XPosition <= deviceInfoCabinet.XPosition)
                    {
                        refLineBottomTop.X1 = cabinet.XPositionScaled;
                        refLineBottomTop.Y1 = cabinet.YPositionScaled;
                        refLineBottomTop.X2 = deviceInfoCabinet.XPositionScaled + deviceInfoCabinet.DeviceWidth;
                        refLineBottomTop.Y2 = deviceInfoCabinet.YPositionScaled + deviceInfoCabinet.DeviceHeight;
                    }
                    else
                    {
                        refLineBottomTop.X1 = cabinet.XPositionScaled + cabinet.DeviceWidth;
                        refLineBottomTop.Y1 = cabinet.YPositionScaled;
                        refLineBottomTop.X2 = deviceInfoCabinet.XPositionScaled;
                        refLineBottomTop.Y2 = deviceInfoCabinet.YPositionScaled + deviceInfoCabinet.DeviceHeight;
                    }
                    viewportCanvas.Children.Add(refLineBottomTop);
                }
            }

            //test for center of viewport for CX TopToBottom and Pillar magnet place
            if (deviceInfoCabinet.DeviceType != DeviceType.eCabinetIWB)
            {
                if (DeviceInfoHelper.CurrentSBox.ModelType == ModelType.WithCabinetIP8K || DeviceInfoHelper.CurrentSBox.ModelType == ModelType.WithCabinetIP4KPILLAR)
                {
                    if ((refLineWarningCenter != null) && (refLineDashes != null))
                    {
                        int viewportYcenter = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.CanvasHeight / 2;
                        if (deviceInfoCabinet.YPosition < viewportYcenter && (deviceInfoCabinet.YPosition + deviceInfoCabinet.VerticalResolution > viewportYcenter))
                        {
                            refLineWarningCenter.X1 = 0;
                            refLineWarningCenter.Y1 = (viewportYcenter - ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportYPostion) * ApplicationVM.Instance.ViewPortVM.CurrentViewPort.YScalingFactor;
                            refLineWarningCenter.X2 = (ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportWidth) * ApplicationVM.Instance.ViewPortVM.CurrentViewPort.XScalingFactor;
                            refLineWarningCenter.Y2 = (viewportYcenter - ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportYPostion) * ApplicationVM.Instance.ViewPortVM.CurrentViewPort.YScalingFactor;
                            viewportCanvas.Children.Add(refLineWarningCenter);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes all eleven guide lines. Removing a line the canvas does not contain does
        /// nothing, so this can run any number of times in a row.
        /// </summary>
        private void ClearSmartGuide()
        {
            if (viewportCanvas != null)
            {
                viewportCanvas.Children.Remove(refLineLeft);
                viewportCanvas.Children.Remove(refLineTop);
                viewportCanvas.Children.Remove(refLineRight);
                viewportCanvas.Children.Remove(refLineBottom);
                viewportCanvas.Children.Remove(refLineCenterHorz);
                viewportCanvas.Children.Remove(refLineCenterVert);
                viewportCanvas.Children.Remove(refLineLeftRight);
                viewportCanvas.Children.Remove(refLineRightLeft);
                viewportCanvas.Children.Remove(refLineTopBottom);
                viewportCanvas.Children.Remove(refLineBottomTop);
                viewportCanvas.Children.Remove(refLineWarningCenter);
            }
        }

        #endregion

        #region checkbox event handlers for cabinet selection/deselection
        /// <summary>
        /// sets the selection value of cabinet
        /// should call only from mapeditor
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
    private void cb_SelectAll_Checked(object sender, RoutedEventArgs e)
    {
      // Passes the select-all checkbox state to the current viewport; nothing happens when no
      // viewport is current.
      if (ApplicationVM.Instance.ViewPortVM.CurrentViewPort != null)
      {
          ApplicationVM.Instance.ViewPortVM.CurrentViewPort.SelectAllCheckedUnchecked = true;
      }
    }

        /// <summary>
        /// Clears the same flag when the checkbox is unchecked, with the same guard against a
        /// missing current viewport.
        /// </summary>
        private void cb_SelectAll_Unchecked(object sender, RoutedEventArgs e)
        {
            if (ApplicationVM.Instance.ViewPortVM.CurrentViewPort != null)
            {
                ApplicationVM.Instance.ViewPortVM.CurrentViewPort.SelectAllCheckedUnchecked = false;
            }
        }
        #endregion
    }
}
