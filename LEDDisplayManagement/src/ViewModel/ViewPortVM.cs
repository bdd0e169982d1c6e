/*
 * Arranges a viewport's devices into rows, starting from one corner, either across the whole
 * viewport or inside a vertical strip that holds one zone. Each method first marks connected
 * devices as unplaced by setting X and Y to -1. It then walks the device list in order and places
 * each device at the current slot when the Viewport fit checks accept it; otherwise it starts a
 * new row. Devices still marked -1 at the end are parked in the region's top-left corner, and the
 * views are refreshed. The methods ending in Z work on CurrentViewPort and reverse direction on
 * each row. The ZigZag methods look up a viewport by IP address, run every row in one direction,
 * and the top-left ones then re-sort the list by position.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using LEDDisplayManagement.Model;
using MACProtocolCLIWrapper;
using SWUpdaterUtilityCLIWrapper;

namespace LEDDisplayManagement.ViewModel
{
    internal partial class ViewPortVM : INotifyPropertyChanged
    {
        /// <summary>
        /// Viewport that the three methods ending in Z read and rearrange; when it is null or has
        /// no devices, those methods return without changing anything.
        /// </summary>
        public Viewport CurrentViewPort { get; set; }

        /// <summary>
        /// Fills rows from the top-right corner and reverses direction on each new row: the first
        /// row runs right to left, the next left to right, and so on. When zoneId is above zero,
        /// only alive devices of that zone are placed, inside a strip that starts hOffset to the
        /// right of the viewport's left edge and is hWidth wide. The strip always uses the full
        /// viewport height.
        /// </summary>
        public void AutoAlignTopRightZ(int zoneId = 0, int hOffset = 0, int hWidth = 0)
        {
            if (CurrentViewPort != null && CurrentViewPort.ViewPortDevices.Count > 0)
            {
                List<DeviceInfo> viewPortDevices = CurrentViewPort.ViewPortDevices;
                int viewportXPosition = CurrentViewPort.ViewportXPostion;
                int viewportWidth = CurrentViewPort.ViewportWidth;
                if (zoneId > 0)
                {
                    // The zone filter builds a new list, so placement order is the viewport's
                    // device order restricted to this zone; devices of other zones keep their
                    // positions.
                    viewPortDevices = CurrentViewPort.ViewPortDevices.Where(x => x.ZoneId == zoneId && x.AliveStatus).ToList();
                    viewportXPosition = hOffset + CurrentViewPort.ViewportXPostion;
                    viewportWidth = hWidth;
                }
                // A zone with no alive devices returns here, before any position is reset or any
                // view is refreshed.
                if (viewPortDevices.Count < 1)
                    return;
                int index = 0;
                int count = viewPortDevices.Count;
                // The first slot sits flush with the right edge for the first device's width; for
                // example, region X 0, width 1000 and a device 400 wide give xPosition 600.
                int xPosition = viewportXPosition + viewportWidth - viewPortDevices[index].HorizontalResolution;
                int yPosition = CurrentViewPort.ViewportYPostion;
                // Connected devices get -1 in both coordinates as an unplaced mark, while
                // disconnected devices keep their old positions and are skipped by the loop. The
                // overlap query below keeps only devices at or right of the region's left edge,
                // which leaves marked devices out whenever that edge is at zero or more.
                viewPortDevices.Where(x => x.ConnectionStatus).ToList<DeviceInfo>().ForEach((Action<DeviceInfo>)(x => x.XPosition = -1));
                viewPortDevices.Where(x => x.ConnectionStatus).ToList<DeviceInfo>().ForEach((Action<DeviceInfo>)(x => x.YPosition = -1));
                // toggleDirection true means the current row runs right to left; rowWrapped turns
                // on at the first row break and from then on switches y to stacking under earlier
                // rows.
                bool toggleDirection = true;
                bool rowWrapped = false;
                // step counts attempts, not devices. A placement or a skipped disconnected device
                // uses one step, while a row break gives its step back when there is still room
                // below, so the same device is retried on the new row.
                for (int step = 0; step < count; ++step)
                {
                    DeviceInfo deviceInfoCabinet = viewPortDevices[index];
                    if (deviceInfoCabinet != null && deviceInfoCabinet.ConnectionStatus)
                    {
                        // After the first break, the row's top becomes the lowest bottom edge
                        // (YPosition + VerticalResolution) among placed devices whose span
                        // overlaps the slot from xPosition to xPosition plus this device's width.
                        // Cabinets of different heights therefore stack directly under whatever
                        // sits above the slot.
                        if (rowWrapped && xPosition >= viewportXPosition && xPosition < viewportXPosition + viewportWidth)
                            yPosition = viewPortDevices.Where<DeviceInfo>((Func<DeviceInfo, bool>)(x => x.XPosition >= viewportXPosition && x.XPositionRight > xPosition && x.XPosition < xPosition + deviceInfoCabinet.HorizontalResolution)).Max<DeviceInfo>((Func<DeviceInfo, int>)(x => x.YPosition + x.VerticalResolution));
                        // The plain check tests the slot as it is against the region. If that
                        // fails, the ref overload is tried; being ref, it can move xPosition and
                        // yPosition before they are stored. Here it receives the negation of
                        // toggleDirection.
                        if (CurrentViewPort.IsDeviceFitInViewport(xPosition, yPosition, deviceInfoCabinet.HorizontalResolution, deviceInfoCabinet.VerticalResolution, viewportXPosition, CurrentViewPort.ViewportYPostion, viewportWidth, CurrentViewPort.ViewportHeight) || CurrentViewPort.IsDeviceFitInViewport(ref xPosition, ref yPosition, deviceInfoCabinet.HorizontalResolution, deviceInfoCabinet.VerticalResolution, !toggleDirection, true, viewportXPosition, CurrentViewPort.ViewportYPostion, viewportWidth, CurrentViewPort.ViewportHeight))
                        {
                            deviceInfoCabinet.XPosition = xPosition;
                            deviceInfoCabinet.YPosition = yPosition;
                            // Once index reaches count, every device has been walked and the loop
                            // ends early through the break, even if steps remain.
                            ++index;
                            if (index < count)
                            {
                                // Moving right, the next slot starts at the placed device's right
                                // side; moving left, it starts the next device's width further
                                // left. For example, placed at 600 with a next device 400 wide,
                                // moving left gives 200, then -200, which fails the fit and forces
                                // a row break.
                                if (!toggleDirection)
                                    xPosition += deviceInfoCabinet.HorizontalResolution;
                                else
                                    xPosition -= viewPortDevices[index].HorizontalResolution;
                            }
                            else
                                break;
                        }
                        else
                        {
                            // Row break: the direction flips, and x restarts at the edge the new
                            // row begins from.
                            rowWrapped = true;
                            toggleDirection = !toggleDirection;
                            // When IsViewPortYDownFull reports no room below, the step stays
                            // spent; index does not move, so the same device keeps being tried
                            // until the steps run out.
                            if (!CurrentViewPort.IsViewPortYDownFull(yPosition, deviceInfoCabinet.VerticalResolution))
                                --step;
                            if (index < count)
                            {
                                // Left-to-right rows start at the region's left edge;
                                // right-to-left rows start where the next device's right side
                                // meets the region's right edge.
                                if (!toggleDirection)
                                    xPosition = viewportXPosition;
                                else
                                    xPosition = viewportXPosition + viewportWidth - viewPortDevices[index].HorizontalResolution;
                            }
                        }
                    }
                    else
                        ++index;
                }
                // Devices still at -1 after the steps ran out are parked at the region's left edge
                // and the viewport's top, so no coordinate keeps the mark. X and Y are checked
                // separately.
                viewPortDevices.Where(x => x.XPosition == -1).ToList<DeviceInfo>().ForEach((Action<DeviceInfo>)(x => x.XPosition = viewportXPosition));
                viewPortDevices.Where(x => x.YPosition == -1).ToList<DeviceInfo>().ForEach((Action<DeviceInfo>)(x => x.YPosition = CurrentViewPort.ViewportYPostion));
                // Both views refresh only after every position is final.
                RefreshCurrentViewport();
                ApplicationVM.Instance.RefreshInformationView();
            }
        }

        /// <summary>
        /// Fills rows from the bottom-left corner and reverses direction on each row, stacking each
        /// new row above the previous one. Zone handling and the unplaced mark work as in the
        /// top-right method.
        /// </summary>
        public void AutoAlignBottomLeftZ(int zoneId = 0, int hOffset = 0, int hWidth = 0)
        {
            if (CurrentViewPort != null && CurrentViewPort.ViewPortDevices.Count > 0)
            {
                List<DeviceInfo> viewPortDevices = CurrentViewPort.ViewPortDevices;
                int viewportXPosition = CurrentViewPort.ViewportXPostion;
                int viewportWidth = CurrentViewPort.ViewportWidth;
                if (zoneId > 0)
                {
                    viewPortDevices = CurrentViewPort.ViewPortDevices.Where(x => x.ZoneId == zoneId && x.AliveStatus).ToList();
                    viewportXPosition = hOffset + CurrentViewPort.ViewportXPostion;
                    viewportWidth = hWidth;
                }
                if (viewPortDevices.Count < 1)
                    return;
                int index = 0;
                int count = viewPortDevices.Count;
                int xPosition = viewportXPosition;
                // The first slot is bottom-aligned for the first device; for example, viewport Y
                // 0, height 1080 and a device 360 high give yPosition 720.
                int yPosition = CurrentViewPort.ViewportYPostion + CurrentViewPort.ViewportHeight - viewPortDevices[index].VerticalResolution;
                viewPortDevices.Where(x => x.ConnectionStatus).ToList<DeviceInfo>().ForEach((Action<DeviceInfo>)(x => x.XPosition = -1));
                viewPortDevices.Where(x => x.ConnectionStatus).ToList<DeviceInfo>().ForEach((Action<DeviceInfo>)(x => x.YPosition = -1));
                bool toggleDirection = true;
                bool rowWrapped = false;
                // yOffset is the viewport's bottom edge, used to bottom-align each device of the
                // first row separately.
                int yOffset = CurrentViewPort.ViewportYPostion + CurrentViewPort.ViewportHeight;
                for (int step = 0; step < count; ++step)
                {
                    DeviceInfo deviceInfoCabinet = viewPortDevices[index];
                    if (deviceInfoCabinet != null && deviceInfoCabinet.ConnectionStatus)
                    {
                        // Rows after the first are stacked upward: y is the smallest top edge
                        // among placed devices overlapping the slot, minus this device's height,
                        // so the device sits directly on top of them.
                        if (rowWrapped && xPosition >= viewportXPosition && xPosition < viewportXPosition + viewportWidth)
                            yPosition = viewPortDevices.Where<DeviceInfo>((Func<DeviceInfo, bool>)(x => x.XPosition >= viewportXPosition && x.XPositionRight > xPosition && x.XPosition < xPosition + deviceInfoCabinet.HorizontalResolution)).Min<DeviceInfo>((Func<DeviceInfo, int>)(x => x.YPosition)) - deviceInfoCabinet.VerticalResolution;
                        // Unlike the top-corner methods, toggleDirection is passed unchanged and
                        // the second flag is false.
                        if (CurrentViewPort.IsDeviceFitInViewport(xPosition, yPosition, deviceInfoCabinet.HorizontalResolution, deviceInfoCabinet.VerticalResolution, viewportXPosition, CurrentViewPort.ViewportYPostion, viewportWidth, CurrentViewPort.ViewportHeight) || CurrentViewPort.IsDeviceFitInViewport(ref xPosition, ref yPosition, deviceInfoCabinet.HorizontalResolution, deviceInfoCabinet.VerticalResolution, toggleDirection, false, viewportXPosition, CurrentViewPort.ViewportYPostion, viewportWidth, CurrentViewPort.ViewportHeight))
                        {
                            deviceInfoCabinet.XPosition = xPosition;
                            deviceInfoCabinet.YPosition = yPosition;
                            ++index;
                            if (index < count)
                            {
                                // Here toggleDirection true means moving right.
                                if (toggleDirection)
                                    xPosition += deviceInfoCabinet.HorizontalResolution;
                                else
                                    xPosition -= viewPortDevices[index].HorizontalResolution;
                                // Until the first break, each next device is aligned to the bottom
                                // edge on its own. With yOffset 1080, a device 360 high goes to
                                // 720 and one 270 high goes to 810.
                                if (!rowWrapped)
                                    yPosition = yOffset - viewPortDevices[index].VerticalResolution;
                            }
                            else
                                break;
                        }
                        else
                        {
                            rowWrapped = true;
                            toggleDirection = !toggleDirection;
                            // IsViewPortYUpFull belongs to this class, not to Viewport; while it
                            // reports room above, the step is given back and the device is retried
                            // on the new row.
                            if (!IsViewPortYUpFull(yPosition, deviceInfoCabinet.VerticalResolution))
                                --step;
                            if (index < count)
                            {
                                // After the flip, false means a right-to-left row, which starts
                                // where the next device's right side meets the region's right
                                // edge.
                                if (!toggleDirection)
                                    xPosition = viewportXPosition + viewportWidth - viewPortDevices[index].HorizontalResolution;
                                else
                                    xPosition = viewportXPosition;
                            }
                        }
                    }
                    else
                        ++index;
                }
                // Unplaced devices are parked at the region's left edge and the viewport's top,
                // the same corner as in the top methods, even though this walk starts at the
                // bottom.
                viewPortDevices.Where(x => x.XPosition == -1).ToList<DeviceInfo>().ForEach((Action<DeviceInfo>)(x => x.XPosition = viewportXPosition));
                viewPortDevices.Where(x => x.YPosition == -1).ToList<DeviceInfo>().ForEach((Action<DeviceInfo>)(x => x.YPosition = CurrentViewPort.ViewportYPostion));
                RefreshCurrentViewport();
                ApplicationVM.Instance.RefreshInformationView();
            }
        }

        /// <summary>
        /// Fills rows from the bottom-right corner: the first row runs right to left, each later
        /// row reverses, and rows stack upward as in the bottom-left method.
        /// </summary>
        public void AutoAlignBottomRightZ(int zoneId = 0, int hOffset = 0, int hWidth = 0)
        {
            if (CurrentViewPort != null && CurrentViewPort.ViewPortDevices.Count > 0)
            {
                List<DeviceInfo> viewPortDevices = CurrentViewPort.ViewPortDevices;
                int viewportXPosition = CurrentViewPort.ViewportXPostion;
                int viewportWidth = CurrentViewPort.ViewportWidth;
                if (zoneId > 0)
                {
                    viewPortDevices = CurrentViewPort.ViewPortDevices.Where(x => x.ZoneId == zoneId && x.AliveStatus).ToList();
                    viewportXPosition = hOffset + CurrentViewPort.ViewportXPostion;
                    viewportWidth = hWidth;
                }
                if (viewPortDevices.Count < 1)
                    return;
                int index = 0;
                int count = viewPortDevices.Count;
                // For example, region X 0, width 1000, viewport height 1080 and a first device 400
                // by 360 give a first slot at (600, 720).
                int xPosition = viewportXPosition + viewportWidth - viewPortDevices[index].HorizontalResolution;
                int yPosition = CurrentViewPort.ViewportYPostion + CurrentViewPort.ViewportHeight - viewPortDevices[index].VerticalResolution;
                viewPortDevices.Where(x => x.ConnectionStatus).ToList<DeviceInfo>().ForEach((Action<DeviceInfo>)(x => x.XPosition = -1));
                viewPortDevices.Where(x => x.ConnectionStatus).ToList<DeviceInfo>().ForEach((Action<DeviceInfo>)(x => x.YPosition = -1));
                bool toggleDirection = true;
                bool rowWrapped = false;
                int yOffset = CurrentViewPort.ViewportYPostion + CurrentViewPort.ViewportHeight;
                for (int step = 0; step < count; ++step)
                {
                    DeviceInfo deviceInfoCabinet = viewPortDevices[index];
                    if (deviceInfoCabinet != null && deviceInfoCabinet.ConnectionStatus)
                    {
                        if (rowWrapped && xPosition >= viewportXPosition && xPosition < viewportXPosition + viewportWidth)
                            yPosition = viewPortDevices.Where<DeviceInfo>((Func<DeviceInfo, bool>)(x => x.XPosition >= viewportXPosition && x.XPositionRight > xPosition && x.XPosition < xPosition + deviceInfoCabinet.HorizontalResolution)).Min<DeviceInfo>((Func<DeviceInfo, int>)(x => x.YPosition)) - deviceInfoCabinet.VerticalResolution;
                        // Like the top-right method, the ref overload receives the negated
                        // direction, but its second flag is false.
                        if (CurrentViewPort.IsDeviceFitInViewport(xPosition, yPosition, deviceInfoCabinet.HorizontalResolution, deviceInfoCabinet.VerticalResolution, viewportXPosition, CurrentViewPort.ViewportYPostion, viewportWidth, CurrentViewPort.ViewportHeight) || CurrentViewPort.IsDeviceFitInViewport(ref xPosition, ref yPosition, deviceInfoCabinet.HorizontalResolution, deviceInfoCabinet.VerticalResolution, !toggleDirection, false, viewportXPosition, CurrentViewPort.ViewportYPostion, viewportWidth, CurrentViewPort.ViewportHeight))
                        {
                            deviceInfoCabinet.XPosition = xPosition;
                            deviceInfoCabinet.YPosition = yPosition;
                            ++index;
                            if (index < count)
                            {
                                // toggleDirection true means moving left, so the next slot starts
                                // the next device's width to the left.
                                if (!toggleDirection)
                                    xPosition += deviceInfoCabinet.HorizontalResolution;
                                else
                                    xPosition -= viewPortDevices[index].HorizontalResolution;
                                if (!rowWrapped)
                                    yPosition = yOffset - viewPortDevices[index].VerticalResolution;
                            }
                            else
                                break;
                        }
                        else
                        {
                            rowWrapped = true;
                            toggleDirection = !toggleDirection;
                            if (!IsViewPortYUpFull(yPosition, deviceInfoCabinet.VerticalResolution))
                                --step;
                            if (index < count)
                            {
                                // After the flip, true means a right-to-left row starting at the
                                // right edge; false restarts at the region's left edge.
                                if (toggleDirection)
                                    xPosition = viewportXPosition + viewportWidth - viewPortDevices[index].HorizontalResolution;
                                else
                                    xPosition = viewportXPosition;
                            }
                        }
                    }
                    else
                        ++index;
                }
                viewPortDevices.Where(x => x.XPosition == -1).ToList<DeviceInfo>().ForEach((Action<DeviceInfo>)(x => x.XPosition = viewportXPosition));
                viewPortDevices.Where(x => x.YPosition == -1).ToList<DeviceInfo>().ForEach((Action<DeviceInfo>)(x => x.YPosition = CurrentViewPort.ViewportYPostion));
                RefreshCurrentViewport();
                ApplicationVM.Instance.RefreshInformationView();
            }
        }

        /// <summary>
        /// Places the devices of the viewport found by IP address, rather than CurrentViewPort,
        /// over the whole viewport. Every row runs left to right, and the fit checks use the
        /// overloads without region arguments.
        /// </summary>
        public void AutoAlignTopLeftZigZag(string ipAddress)
        {
            Viewport viewPort = GetViewport(ipAddress);
            if (viewPort != null && viewPort.ViewPortDevices.Count > 0)
            {
                int index = 0;
                int count = viewPort.ViewPortDevices.Count;
                int xPosition = viewPort.ViewportXPostion;
                int yPosition = viewPort.ViewportYPostion;
                viewPort.ViewPortDevices.Where(x => x.ConnectionStatus).ToList<DeviceInfo>().ForEach((Action<DeviceInfo>)(x => x.XPosition = -1));
                viewPort.ViewPortDevices.Where(x => x.ConnectionStatus).ToList<DeviceInfo>().ForEach((Action<DeviceInfo>)(x => x.YPosition = -1));
                bool rowWrapped = false;
                for (int step = 0; step < count; ++step)
                {
                    DeviceInfo deviceInfoCabinet = viewPort.ViewPortDevices[index];
                    if (deviceInfoCabinet != null && deviceInfoCabinet.ConnectionStatus)
                    {
                        // After a break, y becomes the largest YPosition, a top edge rather than a
                        // bottom, of placed devices overlapping the slot; the ref overload called
                        // with (true, true) may then move it.
                        if (rowWrapped && xPosition >= viewPort.ViewportXPostion && xPosition < viewPort.ViewportXPostion + viewPort.ViewportWidth)
                            yPosition = viewPort.ViewPortDevices.Where<DeviceInfo>((Func<DeviceInfo, bool>)(x => x.XPosition >= viewPort.ViewportXPostion && x.XPositionRight > xPosition && x.XPosition < xPosition + deviceInfoCabinet.HorizontalResolution)).Max<DeviceInfo>((Func<DeviceInfo, int>)(x => x.YPosition));
                        if (viewPort.IsDeviceFitInViewport(xPosition, yPosition, deviceInfoCabinet.HorizontalResolution, deviceInfoCabinet.VerticalResolution) || viewPort.IsDeviceFitInViewport(ref xPosition, ref yPosition, deviceInfoCabinet.HorizontalResolution, deviceInfoCabinet.VerticalResolution, true, true))
                        {
                            deviceInfoCabinet.XPosition = xPosition;
                            deviceInfoCabinet.YPosition = yPosition;
                            ++index;
                            // x advances by the placed width with no bound check; the next fit
                            // check decides when the row ends.
                            xPosition += deviceInfoCabinet.HorizontalResolution;
                        }
                        else
                        {
                            // On a break the step is given back unless IsViewPortYDownFull reports
                            // no room, and the next row starts again at the viewport's left edge.
                            rowWrapped = true;
                            if (!viewPort.IsViewPortYDownFull(yPosition, deviceInfoCabinet.VerticalResolution))
                                --step;
                            xPosition = viewPort.ViewportXPostion;
                        }
                    }
                    else
                        ++index;
                }
                // Devices still marked -1 are parked at the viewport's top-left corner.
                viewPort.ViewPortDevices.Where(x => x.XPosition == -1).ToList<DeviceInfo>().ForEach((Action<DeviceInfo>)(x => x.XPosition = viewPort.ViewportXPostion));
                viewPort.ViewPortDevices.Where(x => x.YPosition == -1).ToList<DeviceInfo>().ForEach((Action<DeviceInfo>)(x => x.YPosition = viewPort.ViewportYPostion));
                // The viewport's list is replaced by one sorted by Y, then X, so the list order
                // follows the layout: rows top to bottom and left to right within a row.
                // Dispatcher.Invoke runs the assignment synchronously on the WPF UI thread. This
                // method does not call RefreshCurrentViewport.
                Application.Current.Dispatcher.Invoke((Action)(() => viewPort.ViewPortDevices = viewPort.ViewPortDevices.OrderBy<DeviceInfo, int>((Func<DeviceInfo, int>)(x => x.YPosition)).ThenBy<DeviceInfo, int>((Func<DeviceInfo, int>)(x => x.XPosition)).ToList<DeviceInfo>()));
                ApplicationVM.Instance.RefreshInformationView();
            }
        }

        /// <summary>
        /// Does the same left-to-right row fill as the method above, but only for devices of one
        /// zone, inside a strip that starts hOffset to the right of the viewport's left edge and is
        /// zoneWidth wide.
        /// </summary>
        public void AutoAlignTopLeftZigZagZonewise(string ipAddress, int zoneId, int hOffset, int zoneWidth)
        {
            Viewport viewPort = GetViewport(ipAddress);
            if (viewPort != null && viewPort.ViewPortDevices.Count > 0)
            {
                // Filters on zoneId only and, unlike the methods ending in Z, does not check
                // AliveStatus.
                List<DeviceInfo> list = viewPort.ViewPortDevices.Where<DeviceInfo>(x => x.ZoneId == zoneId).ToList<DeviceInfo>();
                // Absolute left edge of the zone; for example, viewport X 100 and hOffset 500 give
                // 600, so the strip runs from 600 to 600 + zoneWidth.
                int viewportXposition = hOffset + viewPort.ViewportXPostion;
                int viewportWidth = zoneWidth;
                int index = 0;
                // An empty zone gives count 0, so the loop never runs and only the re-sort below
                // happens.
                int count = list.Count;
                int xPosition = viewportXposition;
                int yPosition = viewPort.ViewportYPostion;
                list.Where<DeviceInfo>(x => x.ConnectionStatus).ToList<DeviceInfo>().ForEach((Action<DeviceInfo>)(x => x.XPosition = -1));
                list.Where<DeviceInfo>(x => x.ConnectionStatus).ToList<DeviceInfo>().ForEach((Action<DeviceInfo>)(x => x.YPosition = -1));
                bool rowWrapped = false;
                for (int step = 0; step < count; ++step)
                {
                    DeviceInfo deviceInfoCabinet = list[index];
                    if (deviceInfoCabinet != null && deviceInfoCabinet.ConnectionStatus)
                    {
                        // The overlap query reads only this zone's list, so rows stack on this
                        // zone's devices alone.
                        if (rowWrapped && xPosition >= viewportXposition && xPosition < viewportXposition + viewportWidth)
                            yPosition = list.Where<DeviceInfo>(x => x.XPosition >= viewportXposition && x.XPositionRight > xPosition && x.XPosition < xPosition + deviceInfoCabinet.HorizontalResolution).Max<DeviceInfo>(x => x.YPosition);
                        // The zone fit checks receive the raw hOffset and zoneWidth, not the
                        // absolute viewportXposition that the slot coordinates use.
                        if (viewPort.IsDeviceFitInZoneViewport(xPosition, yPosition, deviceInfoCabinet.HorizontalResolution, deviceInfoCabinet.VerticalResolution, hOffset, zoneWidth) || viewPort.IsDeviceFitInZoneViewport(ref xPosition, ref yPosition, deviceInfoCabinet.HorizontalResolution, deviceInfoCabinet.VerticalResolution, true, true, hOffset, zoneWidth))
                        {
                            deviceInfoCabinet.XPosition = xPosition;
                            deviceInfoCabinet.YPosition = yPosition;
                            ++index;
                            xPosition += deviceInfoCabinet.HorizontalResolution;
                        }
                        else
                        {
                            rowWrapped = true;
                            if (!viewPort.IsViewPortYDownFull(yPosition, deviceInfoCabinet.VerticalResolution))
                                --step;
                            // A new row restarts at the zone's left edge, not the viewport's.
                            xPosition = viewportXposition;
                        }
                    }
                    else
                        ++index;
                }
                // Unplaced zone devices are parked at the zone's left edge and the viewport's top.
                list.Where<DeviceInfo>(x => x.XPosition == -1).ToList<DeviceInfo>().ForEach(x => x.XPosition = viewportXposition);
                list.Where<DeviceInfo>(x => x.YPosition == -1).ToList<DeviceInfo>().ForEach(x => x.YPosition = viewPort.ViewportYPostion);
                // The whole viewport list is re-sorted, not just this zone, so devices of all
                // zones are reordered by Y, then X.
                Application.Current.Dispatcher.Invoke((Action)(() => viewPort.ViewPortDevices = viewPort.ViewPortDevices.OrderBy<DeviceInfo, int>((Func<DeviceInfo, int>)(x => x.YPosition)).ThenBy<DeviceInfo, int>((Func<DeviceInfo, int>)(x => x.XPosition)).ToList<DeviceInfo>()));
                ApplicationVM.Instance.RefreshInformationView();
            }
        }

        /// <summary>
        /// Places the devices of the viewport found by IP address, filling every row right to left
        /// and starting each new row at the right edge. Unlike the other ZigZag methods, it
        /// refreshes through RefreshCurrentViewport and does not re-sort the list.
        /// </summary>
        public void AutoAlignTopRightZigZag(string ipAddress)
        {
            Viewport viewport = GetViewport(ipAddress);
            if (viewport != null && viewport.ViewPortDevices.Count > 0)
            {
                int index = 0;
                int count = viewport.ViewPortDevices.Count;
                // For example, viewport X 0, width 1920 and a first device 480 wide give a first
                // slot at 1440.
                int xPosition = viewport.ViewportXPostion + viewport.ViewportWidth - viewport.ViewPortDevices[index].HorizontalResolution;
                int yPosition = viewport.ViewportYPostion;
                viewport.ViewPortDevices.Where(x => x.ConnectionStatus).ToList<DeviceInfo>().ForEach((Action<DeviceInfo>)(x => x.XPosition = -1));
                viewport.ViewPortDevices.Where(x => x.ConnectionStatus).ToList<DeviceInfo>().ForEach((Action<DeviceInfo>)(x => x.YPosition = -1));
                bool rowWrapped = false;
                for (int step = 0; step < count; ++step)
                {
                    DeviceInfo deviceInfoCabinet = viewport.ViewPortDevices[index];
                    if (deviceInfoCabinet != null && deviceInfoCabinet.ConnectionStatus)
                    {
                        if (rowWrapped && xPosition >= viewport.ViewportXPostion && xPosition < viewport.ViewportXPostion + viewport.ViewportWidth)
                            yPosition = viewport.ViewPortDevices.Where<DeviceInfo>((Func<DeviceInfo, bool>)(x => x.XPosition >= viewport.ViewportXPostion && x.XPositionRight > xPosition && x.XPosition < xPosition + deviceInfoCabinet.HorizontalResolution)).Max<DeviceInfo>((Func<DeviceInfo, int>)(x => x.YPosition));
                        // The ref overload is called with false as the direction and true as the
                        // second flag.
                        if (viewport.IsDeviceFitInViewport(xPosition, yPosition, deviceInfoCabinet.HorizontalResolution, deviceInfoCabinet.VerticalResolution) || viewport.IsDeviceFitInViewport(ref xPosition, ref yPosition, deviceInfoCabinet.HorizontalResolution, deviceInfoCabinet.VerticalResolution, false, true))
                        {
                            deviceInfoCabinet.XPosition = xPosition;
                            deviceInfoCabinet.YPosition = yPosition;
                            ++index;
                            // The next slot lies the next device's width to the left; continue
                            // skips the row-break code below, and break ends the walk once every
                            // device has been handled.
                            if (index < count)
                            {
                                xPosition -= viewport.ViewPortDevices[index].HorizontalResolution;
                                continue;
                            }
                            break;
                        }
                        // Reached only when both fit checks fail: the row breaks, and the step is
                        // given back unless IsViewPortYDownFull reports no room below.
                        rowWrapped = true;
                        if (!viewport.IsViewPortYDownFull(yPosition, deviceInfoCabinet.VerticalResolution))
                            --step;
                        // Each new row starts where the next device's right side meets the
                        // viewport's right edge.
                        if (index < count)
                            xPosition = viewport.ViewportXPostion + viewport.ViewportWidth - viewport.ViewPortDevices[index].HorizontalResolution;
                    }
                    else
                        ++index;
                }
                // Devices still marked -1 are parked at the viewport's top-left corner.
                viewport.ViewPortDevices.Where(x => x.XPosition == -1).ToList<DeviceInfo>().ForEach((Action<DeviceInfo>)(x => x.XPosition = viewport.ViewportXPostion));
                viewport.ViewPortDevices.Where(x => x.YPosition == -1).ToList<DeviceInfo>().ForEach((Action<DeviceInfo>)(x => x.YPosition = viewport.ViewportYPostion));
                RefreshCurrentViewport();
                ApplicationVM.Instance.RefreshInformationView();
            }
        }
    }
}
