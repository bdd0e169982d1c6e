/*
 * Handles the device tab's UI events by passing them to the shared ApplicationVM view models, to
 * DeviceInfoHelper's current selection and to the singleton LEDWorkflowCLIWrapper. Zoom buttons
 * step a stored zoom factor in whole percent. Layout buttons save viewport geometry, copy it to a
 * sibling viewport, or revert it. Align buttons either split the eCX4B model into five zones or
 * call the view model's plain align method. Video path commands run on BackgroundWorker threads,
 * with the progressBar and progressBarCount fields shared between the click handlers that start
 * workers and bgworker_WorkCompleted, which closes the dialog once the count drops to zero.
 * Integer ViewPortViewMode values written onto device objects pick what the viewport shows: 0 from
 * the layout and hide paths, 1 after showing the video path, and 2 to 5 from the diagnostics radio
 * buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using LEDDisplayManagement.Helpers;
using LEDWorkflowCLIWrapper;
using LEDDisplayManagement.ViewModel;
using LEDDisplayManagement.Dialogs;
using System.Windows.Controls.Primitives;
using System.Threading;
using System.Windows.Input;
using ProgressBar = LEDDisplayManagement.Dialogs.ProgressBar;

namespace LEDDisplayManagement.UserControls
{
    /// <summary>
    /// Logic for the DeviceTab UserControl.xaml
    /// </summary>
    public partial class DeviceTab : UserControl
    {
        /// <summary>
        /// Vertical offset of the visible scroll viewer, captured when the left button goes down.
        /// The drag-scroll in scrollViewer_PreviewMouseMove adds the mouse's vertical travel to
        /// this value, so it must be refreshed on each press.
        /// </summary>
        double vOffset = 1;
        /// <summary>
        /// Press position relative to whichever scroll viewer was visible at the time. Each mouse
        /// move is measured against this fixed point, not against the previous move.
        /// </summary>
        Point mouseLeftButtonDownPoint;
        /// <summary>
        /// True from a left-button press until release or mouse leave. While it is false, mouse
        /// moves do not scroll.
        /// </summary>
        bool mouseLeftButtonDown;
        /// <summary>
        /// Progress dialog shared by the video path commands. While it is non-null, every
        /// video-path click handler returns without starting anything. bgworker_WorkCompleted sets
        /// it back to null when the last worker finishes.
        /// </summary>
        ProgressBar progressBar;
        /// <summary>
        /// Number of video-path workers started and not yet completed. The click handlers increment
        /// it once per RunWorkerAsync, and bgworker_WorkCompleted decrements it once per
        /// completion. The show command never increments it, so its single completion takes the
        /// count from 0 to -1.
        /// </summary>
        int progressBarCount;

        /// <summary>
        /// The visibility handler is attached here so the shared DeviceTabVisible flag follows the
        /// control from the first time it is shown or hidden.
        /// </summary>
        public DeviceTab()
        {
            InitializeComponent();
            IsVisibleChanged += deviceTab_IsVisibleChanged;
        }

        /// <summary>
        /// e.NewValue for IsVisibleChanged is a boxed bool, so the cast cannot fail. The flag is
        /// written first, and then every viewport is asked to refresh. This happens on both show
        /// and hide.
        /// </summary>
        private void deviceTab_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ApplicationVM.Instance.DeviceTabVisible = (bool)e.NewValue;
            ApplicationVM.Instance.ViewPortVM.RefreshAllViewports();
        }

        /// <summary>
        /// Opens the connection editor for the current SBox as a modal window, owned by and centred
        /// on the main window. ShowDialog blocks this handler until the window closes.
        /// </summary>
        private void button_EditConnection_Click(object sender, RoutedEventArgs e)
        {
            EditConnection editConnection = new EditConnection(DeviceInfoHelper.CurrentSBox);
            editConnection.Owner = Application.Current.MainWindow;
            editConnection.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            editConnection.ShowDialog();
        }

        /// <summary>
        /// Passes true and an empty name, whereas button_EditGroup_Click passes false together with
        /// the current group's name.
        /// </summary>
        private void button_AddGroup_Click(object sender, RoutedEventArgs e)
        {
            DeviceGrouping deviceGrouping = new DeviceGrouping(true, "");
            deviceGrouping.Owner = Application.Current.MainWindow;
            deviceGrouping.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            deviceGrouping.ShowDialog();
        }

        private void button_EditGroup_Click(object sender, RoutedEventArgs e)
        {
            GroupInfo group = ApplicationVM.Instance.GroupLayoutVM.CurrentGroup; // null when the current S-Box is in no group
            // If the current SBox has no group, the click does nothing and no dialog opens.
            if (group != null)
            {
                DeviceGrouping deviceGrouping = new DeviceGrouping(false, group.Name);
                deviceGrouping.Owner = Application.Current.MainWindow;
                deviceGrouping.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                deviceGrouping.ShowDialog();
            }
        }

        /// <summary>
        /// Opens the test pattern window modally over the main window, in the same way as the other
        /// dialog buttons.
        /// </summary>
        private void button_TestPattern_Click(object sender, RoutedEventArgs e)
        {
            TestPattern testPattern = new TestPattern();
            testPattern.Owner = Application.Current.MainWindow;
            testPattern.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            testPattern.ShowDialog();
        }

        /// <summary>
        /// Each size change of the monitor info border asks the monitor window view model to scroll
        /// to its end.
        /// </summary>
        private void borderMonitorInfo_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ApplicationVM.Instance.MonitorWindowVM.ScrollToBottom();
        }

        /// <summary>
        /// The offsets are computed on each open so they follow the button's current size. Example:
        /// an 80×30 button gives VerticalOffset 30 and HorizontalOffset -80, so the popup is moved
        /// down by the button's height and left by its width.
        /// </summary>
        private void AlignContentPopUp_Opened(object sender, EventArgs e)
        {
            AlignContentPopUp.VerticalOffset = AlignButton.ActualHeight;
            AlignContentPopUp.HorizontalOffset = -AlignButton.ActualWidth;
        }

        /// <summary>
        /// Positions the auto-align popup the same way as the align popup, using AutoAlignButton's
        /// current height and width.
        /// </summary>
        private void AutoAlignContentPopUp_Opened(object sender, EventArgs e)
        {
            AutoAlignContentPopUp.VerticalOffset = AutoAlignButton.ActualHeight;
            AutoAlignContentPopUp.HorizontalOffset = -AutoAlignButton.ActualWidth;
        }

        /// <summary>
        /// GetSelectedDeviceList(false) may return null or an empty list, and in either case no
        /// refresh is requested. Only a non-empty selection is passed to RefreshConnection.
        /// </summary>
        private void button_Refresh_Click(object sender, RoutedEventArgs e)
        {
            List<DeviceInfo> listDevices = TreeViewVM.GetSelectedDeviceList(false);
            if (listDevices != null && listDevices.Count > 0)
            {
                ApplicationVM.Instance.SupportVM.RefreshConnection(false, listDevices);
            }
        }

        /// <summary>
        /// Zoom factors are handled as whole percent. Multiplying by 100 and rounding before the
        /// int cast avoids truncating a value such as 139.99 down to 139. Example: ZoomFactorVP 1.5
        /// becomes 150, then 140, and is stored as 1.4.
        /// </summary>
        private void btn_ZoomMinusCG_Click(object sender, RoutedEventArgs e)
        {
            int zoomFactor = (int)Math.Round(DeviceInfoHelper.CurrentCabinetGroup.ZoomFactorVP * 100);

            // Only values above 100 are lowered, so at 1.0 the factor stays at 1.0. Example: 110
            // becomes 100, and then 100 stays 100 on the next click.
            if (zoomFactor > 100) 
            {
                zoomFactor -= 10;
            }

            // Division by 100.0 keeps the result fractional; integer division would turn 140 into
            // 1. The viewport view model is then told to apply the new factor.
            DeviceInfoHelper.CurrentCabinetGroup.ZoomFactorVP = zoomFactor / 100.0;
            ApplicationVM.Instance.ViewPortVM.UpdateZoomFactor();
        }

        /// <summary>
        /// Mirrors btn_ZoomMinusCG_Click but raises the factor. The ceiling is 400: 390 becomes
        /// 400, and 400 stays 400.
        /// </summary>
        private void btn_ZoomPlusCG_Click(object sender, RoutedEventArgs e)
        {
            int zoomFactor = (int)Math.Round(DeviceInfoHelper.CurrentCabinetGroup.ZoomFactorVP * 100);

            // When zooming in from exactly 100%, the scroll viewer inside ledGrid is first
            // returned to its home position. FindVisualChild can yield null, which the
            // null-conditional call tolerates.
            if(zoomFactor == 100)
            {
                ScrollViewer sw = CommonHelper.FindVisualChild<ScrollViewer>(ledGrid, "scrollViewer");
                sw?.ScrollToHome();
            }

            if(zoomFactor < 400)
            {
                zoomFactor += 10;
            }
            DeviceInfoHelper.CurrentCabinetGroup.ZoomFactorVP = zoomFactor / 100.0;
            ApplicationVM.Instance.ViewPortVM.UpdateZoomFactor();
        }

        /// <summary>
        /// Same stepping as btn_ZoomMinusCG_Click, but on the current SBox's factor and applied
        /// through GroupLayoutVM instead of ViewPortVM.
        /// </summary>
        private void btn_ZoomMinusSBox_Click(object sender, RoutedEventArgs e)
        {
            int zoomFactor = (int)Math.Round(DeviceInfoHelper.CurrentSBox.ZoomFactorVP * 100);

            if (zoomFactor > 100)
            {
                zoomFactor -= 10;
            }

            DeviceInfoHelper.CurrentSBox.ZoomFactorVP = zoomFactor / 100.0;
            ApplicationVM.Instance.GroupLayoutVM.UpdateZoomFactor();
        }

        /// <summary>
        /// Same stepping as btn_ZoomPlusCG_Click for the SBox. It resets ledGroupGrid's scroll
        /// viewer at 100% and caps the factor at 400.
        /// </summary>
        private void btn_ZoomPlusSBox_Click(object sender, RoutedEventArgs e)
        {
            int zoomFactor = (int)Math.Round(DeviceInfoHelper.CurrentSBox.ZoomFactorVP * 100);

            if (zoomFactor == 100)
            {
                ScrollViewer sw = CommonHelper.FindVisualChild<ScrollViewer>(ledGroupGrid, "scrollViewer");
                sw?.ScrollToHome();
            }

            if (zoomFactor < 400)
            {
                zoomFactor += 10;
            }
            DeviceInfoHelper.CurrentSBox.ZoomFactorVP = zoomFactor / 100.0;
            ApplicationVM.Instance.GroupLayoutVM.UpdateZoomFactor();
        }

        /// <summary>
        /// Pending edits are applied before edit mode is closed, so closing cannot leave unsaved
        /// viewport changes. If nothing changed, only the close steps run.
        /// </summary>
        private void ButtonSaveLayout_Click(object sender, RoutedEventArgs e)
        {
            if (ApplicationVM.Instance.ViewPortVM.ViewportDataChanged)
            {
                // Calls the apply handler directly with the same arguments. This runs the database
                // write, the position push and the sibling copy exactly as the Apply button would.
                ButtonApplyLayout_Click(sender, e);
            }

            // The parent tab is set before CloseEditLayoutMode is called, as in
            // ButtonCancelLayout_Click.
            ApplicationVM.Instance.ViewPortVM.EditLayoutParentTab = MainWindowTabs.DeviceTab;
            ApplicationVM.Instance.ViewPortVM.CloseEditLayoutMode();
        }

        /// <summary>
        /// Saves the current viewport, pushes cabinet positions to the current SBox, repeats both
        /// for a sibling viewport if there is one, then clears the changed flag and takes a fresh
        /// layout backup.
        /// </summary>
        private void ButtonApplyLayout_Click(object sender, RoutedEventArgs e)
        {
            // GetInstance returns the shared wrapper. The first database write is keyed by the
            // current viewport's IP address. The position update sends that same viewport IP
            // together with the current SBox's IP address.
            var cliWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            //Save to the database
            cliWrapper.AddViewportDataDB(ApplicationVM.Instance.ViewPortVM.CurrentViewportIPAddress,
                ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportXPostion, 
                ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportYPostion,
                ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportWidth,
                ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportHeight,
                ApplicationVM.Instance.ViewPortVM.CurrentViewPort.RowCount,
                ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ColumnCount);

            //Send to all CG inside the SBox
            ApplicationVM.Instance.ViewPortVM.UpdateCabinetXYPositionAsync((DeviceInfoHelper.CurrentSBox.IPAddress),
                ApplicationVM.Instance.ViewPortVM.CurrentViewportIPAddress);

            //Also update the sibling viewport parameters for the Pillar Layout
            DeviceInfo diSibbling = DeviceInfoHelper.GetDeviceInfo(ApplicationVM.Instance.ViewPortVM.CurrentViewportIPAddress)?.DeviceInfoSibling;
            // The lookup result may be null, which the ?. operator turns into no sibling. Without
            // a sibling, only the current viewport is saved.
            if (diSibbling != null)
            {
                // The sibling's viewport is looked up in ViewportDictionary by the sibling
                // device's IP address.
                var viewPort = ApplicationVM.Instance.ViewPortVM.ViewportDictionary[diSibbling.IPAddress];
                // The sibling's old origin is kept before being overwritten, because the device
                // shift below needs the difference between the old and new origins.
                int xOffset = viewPort.ViewportXPostion;
                int yOffset = viewPort.ViewportYPostion;

                // The sibling receives the current viewport's position, size, row count and column
                // count, so both viewports of the pair end up with the same geometry.
                viewPort.ViewportXPostion = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportXPostion;
                viewPort.ViewportYPostion = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportYPostion;
                viewPort.ViewportWidth = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportWidth;
                viewPort.ViewportHeight = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ViewportHeight;
                viewPort.RowCount = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.RowCount;
                viewPort.ColumnCount = ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ColumnCount;
                //Save to the database
                cliWrapper.AddViewportDataDB(diSibbling.IPAddress,
                    viewPort.ViewportXPostion,
                    viewPort.ViewportYPostion,
                    viewPort.ViewportWidth,
                    viewPort.ViewportHeight,
                    viewPort.RowCount,
                    viewPort.ColumnCount);

                //Update cabinets X, Y positions, and send to all CG inside the SBox (DiSibling)
                foreach (var device in viewPort.ViewPortDevices)
                {
                    // Each device moves by the change of origin, which keeps its place inside the
                    // viewport. Example: old X 100 and new X 250 add 150 to every device's
                    // XPosition; Y is handled the same way.
                    device.XPosition += viewPort.ViewportXPostion - xOffset;
                    device.YPosition += viewPort.ViewportYPostion - yOffset;
                }

                // Positions are pushed under the sibling's own parent IP address, which need not
                // be the current SBox used in the first push.
                ApplicationVM.Instance.ViewPortVM.UpdateCabinetXYPositionAsync(diSibbling.IPAddressParent, diSibbling.IPAddress);
            }


            // Cleared after both saves, so a following Save click does not apply the same data
            // again.
            ApplicationVM.Instance.ViewPortVM.ViewportDataChanged = false;

            // Runs last, after the writes and after the flag reset.
            ApplicationVM.Instance.ViewPortVM.BackUpLayoutData();
        }

        /// <summary>
        /// Reverts the layout data first and then leaves edit mode, with the same parent-tab
        /// setting as the Save path.
        /// </summary>
        private void ButtonCancelLayout_Click(object sender, RoutedEventArgs e)
        {
            ApplicationVM.Instance.ViewPortVM.RevertLayoutData();

            ApplicationVM.Instance.ViewPortVM.EditLayoutParentTab = MainWindowTabs.DeviceTab;
            ApplicationVM.Instance.ViewPortVM.CloseEditLayoutMode();
        }

        /// <summary>
        /// The popup is closed before the work starts. For eCX4B SBoxes the current cabinet group
        /// needs at least one connected sub-device; otherwise the handler returns without aligning.
        /// Other models use the view model's parameterless AlignLeft.
        /// </summary>
        private void AlignLeft_Click(object sender, RoutedEventArgs e)
        {
            AlignContentPopUp.IsOpen = false;

            if (DeviceInfoHelper.CurrentSBox.ModelNameSeries == ModelNameSeries.eCX4B)
            {
                int hStart = 0;
                int vStart = 0;
                int groupDimension = 0;
                if (!DeviceInfoHelper.CurrentCabinetGroup.SubDevices.Any(x => x.ConnectionStatus))
                {
                    return;
                }
                // The pitch is taken from the first connected cabinet. The Any check above
                // guarantees that FirstOrDefault finds one here.
                string pitch = DeviceInfoHelper.CurrentCabinetGroup.SubDevices.FirstOrDefault(x => x.ConnectionStatus).Pitch;
                // Reverse lookup: finds the dictionary key whose value equals the pitch string. If
                // no entry matches, FirstOrDefault yields the default pair, whose key is 0.
                int cb = UIHelpers.PitchDictionary.FirstOrDefault(x => x.Value == pitch).Key;

                // GetZoneDimensions fills hStart, vStart and groupDimension through ref. Only
                // hStart and groupDimension feed the loop below.
                DeviceInfoHelper.GetZoneDimensions(DeviceInfoHelper.CurrentSBox, DeviceInfoHelper.CurrentCabinetGroup, cb, 0, ref hStart, ref vStart, ref groupDimension);
                // Five zones, numbered 1 to 5, each starting one groupDimension after the previous
                // one. Example: hStart 0 and groupDimension 200 give zone starts 0, 200, 400, 600
                // and 800.
                for (int i = 0; i < 5; i++)
                {
                    ApplicationVM.Instance.ViewPortVM.AlignLeft(i + 1, hStart, groupDimension);
                    hStart += groupDimension;
                }
            }
            else
            {
                ApplicationVM.Instance.ViewPortVM.AlignLeft();
            }
        }

        /// <summary>
        /// Same eCX4B five-zone path as AlignLeft_Click, passing each zone number, start and width
        /// to AlignCenter. Other models call it without arguments.
        /// </summary>
        private void AlignCenter_Click(object sender, RoutedEventArgs e)
        {
            AlignContentPopUp.IsOpen = false;

            if (DeviceInfoHelper.CurrentSBox.ModelNameSeries == ModelNameSeries.eCX4B)
            {
                int hStart = 0;
                int vStart = 0;
                int groupDimension = 0;
                if (!DeviceInfoHelper.CurrentCabinetGroup.SubDevices.Any(x => x.ConnectionStatus))
                {
                    return;
                }
                string pitch = DeviceInfoHelper.CurrentCabinetGroup.SubDevices.FirstOrDefault(x => x.ConnectionStatus).Pitch;
                int cb = UIHelpers.PitchDictionary.FirstOrDefault(x => x.Value == pitch).Key;

                DeviceInfoHelper.GetZoneDimensions(DeviceInfoHelper.CurrentSBox, DeviceInfoHelper.CurrentCabinetGroup, cb, 0, ref hStart, ref vStart, ref groupDimension);
                for (int i = 0; i < 5; i++)
                {
                    ApplicationVM.Instance.ViewPortVM.AlignCenter(i + 1, hStart, groupDimension);
                    hStart += groupDimension;
                }
            }
            else
            {
                ApplicationVM.Instance.ViewPortVM.AlignCenter();
            }
        }

        /// <summary>
        /// Same five-zone split as AlignLeft_Click. Each zone is right-aligned with its own start,
        /// then hStart advances by one zone width.
        /// </summary>
        private void AlignRight_Click(object sender, RoutedEventArgs e)
        {
            AlignContentPopUp.IsOpen = false;

            if (DeviceInfoHelper.CurrentSBox.ModelNameSeries == ModelNameSeries.eCX4B)
            {
                int hStart = 0;
                int vStart = 0;
                int groupDimension = 0;
                if (!DeviceInfoHelper.CurrentCabinetGroup.SubDevices.Any(x => x.ConnectionStatus))
                {
                    return;
                }
                string pitch = DeviceInfoHelper.CurrentCabinetGroup.SubDevices.FirstOrDefault(x => x.ConnectionStatus).Pitch;
                int cb = UIHelpers.PitchDictionary.FirstOrDefault(x => x.Value == pitch).Key;

                DeviceInfoHelper.GetZoneDimensions(DeviceInfoHelper.CurrentSBox, DeviceInfoHelper.CurrentCabinetGroup, cb, 0, ref hStart, ref vStart, ref groupDimension);
                for (int i = 0; i < 5; i++)
                {
                    ApplicationVM.Instance.ViewPortVM.AlignRight(i + 1, hStart, groupDimension);
                    hStart += groupDimension;
                }
            }
            else
            {
                ApplicationVM.Instance.ViewPortVM.AlignRight();
            }
        }

        /// <summary>
        /// Same pitch lookup and zone loop. Horizontal zone starts are passed to AlignTop as well,
        /// exactly as in the other align handlers.
        /// </summary>
        private void AlignTop_Click(object sender, RoutedEventArgs e)
        {
            AlignContentPopUp.IsOpen = false;

            if (DeviceInfoHelper.CurrentSBox.ModelNameSeries == ModelNameSeries.eCX4B)
            {
                int hStart = 0;
                int vStart = 0;
                int groupDimension = 0;
                if (!DeviceInfoHelper.CurrentCabinetGroup.SubDevices.Any(x => x.ConnectionStatus))
                {
                    return;
                }
                string pitch = DeviceInfoHelper.CurrentCabinetGroup.SubDevices.FirstOrDefault(x => x.ConnectionStatus).Pitch;
                int cb = UIHelpers.PitchDictionary.FirstOrDefault(x => x.Value == pitch).Key;

                DeviceInfoHelper.GetZoneDimensions(DeviceInfoHelper.CurrentSBox, DeviceInfoHelper.CurrentCabinetGroup, cb, 0, ref hStart, ref vStart, ref groupDimension);
                for (int i = 0; i < 5; i++)
                {
                    ApplicationVM.Instance.ViewPortVM.AlignTop(i + 1, hStart, groupDimension);
                    hStart += groupDimension;
                }
            }
            else
            {
                ApplicationVM.Instance.ViewPortVM.AlignTop();
            }
        }

        /// <summary>
        /// Same eCX4B guard and five-zone loop as AlignLeft_Click, calling AlignMiddle per zone.
        /// The fallback calls the parameterless AlignMiddle.
        /// </summary>
        private void AlignMiddle_Click(object sender, RoutedEventArgs e)
        {
            AlignContentPopUp.IsOpen = false;

            if (DeviceInfoHelper.CurrentSBox.ModelNameSeries == ModelNameSeries.eCX4B)
            {
                int hStart = 0;
                int vStart = 0;
                int groupDimension = 0;
                if (!DeviceInfoHelper.CurrentCabinetGroup.SubDevices.Any(x => x.ConnectionStatus))
                {
                    return;
                }
                string pitch = DeviceInfoHelper.CurrentCabinetGroup.SubDevices.FirstOrDefault(x => x.ConnectionStatus).Pitch;
                int cb = UIHelpers.PitchDictionary.FirstOrDefault(x => x.Value == pitch).Key;

                DeviceInfoHelper.GetZoneDimensions(DeviceInfoHelper.CurrentSBox, DeviceInfoHelper.CurrentCabinetGroup, cb, 0, ref hStart, ref vStart, ref groupDimension);
                for (int i = 0; i < 5; i++)
                {
                    ApplicationVM.Instance.ViewPortVM.AlignMiddle(i + 1, hStart, groupDimension);
                    hStart += groupDimension;
                }
            }
            else
            {
                ApplicationVM.Instance.ViewPortVM.AlignMiddle();

            }
        }

        /// <summary>
        /// Same zone split as the other align handlers, calling AlignBottom per zone. It returns
        /// early when no cabinet in the group is connected.
        /// </summary>
        private void AlignBottom_Click(object sender, RoutedEventArgs e)
        {
            AlignContentPopUp.IsOpen = false;

            if (DeviceInfoHelper.CurrentSBox.ModelNameSeries == ModelNameSeries.eCX4B)
            {
                int hStart = 0;
                int vStart = 0;
                int groupDimension = 0;
                if (!DeviceInfoHelper.CurrentCabinetGroup.SubDevices.Any(x => x.ConnectionStatus))
                {
                    return;
                }
                string pitch = DeviceInfoHelper.CurrentCabinetGroup.SubDevices.FirstOrDefault(x => x.ConnectionStatus).Pitch;
                int cb = UIHelpers.PitchDictionary.FirstOrDefault(x => x.Value == pitch).Key;

                DeviceInfoHelper.GetZoneDimensions(DeviceInfoHelper.CurrentSBox, DeviceInfoHelper.CurrentCabinetGroup, cb, 0, ref hStart, ref vStart, ref groupDimension);
                for (int i = 0; i < 5; i++)
                {
                    ApplicationVM.Instance.ViewPortVM.AlignBottom(i + 1, hStart, groupDimension);
                    hStart += groupDimension;
                }
            }
            else
            {
                ApplicationVM.Instance.ViewPortVM.AlignBottom();
            }
        }

        /// <summary>
        /// Same zone split, calling AlignHorizontal per zone. Other models call it once for the
        /// whole viewport.
        /// </summary>
        private void AlignHorizontal_Click(object sender, RoutedEventArgs e)
        {
            AlignContentPopUp.IsOpen = false;

            if (DeviceInfoHelper.CurrentSBox.ModelNameSeries == ModelNameSeries.eCX4B)
            {
                int hStart = 0;
                int vStart = 0;
                int groupDimension = 0;
                if (!DeviceInfoHelper.CurrentCabinetGroup.SubDevices.Any(x => x.ConnectionStatus))
                {
                    return;
                }
                string pitch = DeviceInfoHelper.CurrentCabinetGroup.SubDevices.FirstOrDefault(x => x.ConnectionStatus).Pitch;
                int cb = UIHelpers.PitchDictionary.FirstOrDefault(x => x.Value == pitch).Key;

                DeviceInfoHelper.GetZoneDimensions(DeviceInfoHelper.CurrentSBox, DeviceInfoHelper.CurrentCabinetGroup, cb, 0, ref hStart, ref vStart, ref groupDimension);
                for (int i = 0; i < 5; i++)
                {
                    ApplicationVM.Instance.ViewPortVM.AlignHorizontal(i + 1, hStart, groupDimension);
                    hStart += groupDimension;
                }
            }
            else
            {
                ApplicationVM.Instance.ViewPortVM.AlignHorizontal();
            }
        }

        /// <summary>
        /// Same zone split, calling AlignVertical per zone.
        /// </summary>
        private void AlignVertical_Click(object sender, RoutedEventArgs e)
        {
            AlignContentPopUp.IsOpen = false;

            if (DeviceInfoHelper.CurrentSBox.ModelNameSeries == ModelNameSeries.eCX4B)
            {
                int hStart = 0;
                int vStart = 0;
                int groupDimension = 0;
                if (!DeviceInfoHelper.CurrentCabinetGroup.SubDevices.Any(x => x.ConnectionStatus))
                {
                    return;
                }
                string pitch = DeviceInfoHelper.CurrentCabinetGroup.SubDevices.FirstOrDefault(x => x.ConnectionStatus).Pitch;
                int cb = UIHelpers.PitchDictionary.FirstOrDefault(x => x.Value == pitch).Key;

                DeviceInfoHelper.GetZoneDimensions(DeviceInfoHelper.CurrentSBox, DeviceInfoHelper.CurrentCabinetGroup, cb, 0, ref hStart, ref vStart, ref groupDimension);
                for (int i = 0; i < 5; i++)
                {
                    ApplicationVM.Instance.ViewPortVM.AlignVertical(i + 1, hStart, groupDimension);
                    hStart += groupDimension;
                }
            }
            else
            {
                ApplicationVM.Instance.ViewPortVM.AlignVertical();

            }
        }

        /// <summary>
        /// Closes the auto-align popup, not the align popup. It then uses the same eCX4B pitch
        /// lookup and five-zone loop to call AutoAlignTopLeftZ per zone.
        /// </summary>
        private void TopLeftZ_Click(object sender, RoutedEventArgs e)
        {
            AutoAlignContentPopUp.IsOpen = false;

            if (DeviceInfoHelper.CurrentSBox.ModelNameSeries == ModelNameSeries.eCX4B)
            {
                int hStart = 0;
                int vStart = 0;
                int groupDimension = 0;
                if (!DeviceInfoHelper.CurrentCabinetGroup.SubDevices.Any(x => x.ConnectionStatus))
                {
                    return;
                }
                string pitch = DeviceInfoHelper.CurrentCabinetGroup.SubDevices.FirstOrDefault(x => x.ConnectionStatus).Pitch;
                int cb = UIHelpers.PitchDictionary.FirstOrDefault(x => x.Value == pitch).Key;

                DeviceInfoHelper.GetZoneDimensions(DeviceInfoHelper.CurrentSBox, DeviceInfoHelper.CurrentCabinetGroup, cb, 0, ref hStart, ref vStart, ref groupDimension);
                for (int i = 0; i < 5; i++)
                {
                    ApplicationVM.Instance.ViewPortVM.AutoAlignTopLeftZ(i + 1, hStart, groupDimension);
                    hStart += groupDimension;
                }
            }
            else
            {
                ApplicationVM.Instance.ViewPortVM.AutoAlignTopLeftZ();
            }
        }

        /// <summary>
        /// Same auto-align zone loop as TopLeftZ_Click, calling AutoAlignTopRightZ with zone
        /// numbers 1 to 5.
        /// </summary>
        private void TopRightZ_Click(object sender, RoutedEventArgs e)
        {
            AutoAlignContentPopUp.IsOpen = false;

            if (DeviceInfoHelper.CurrentSBox.ModelNameSeries == ModelNameSeries.eCX4B)
            {
                int hStart = 0;
                int vStart = 0;
                int groupDimension = 0;
                if (!DeviceInfoHelper.CurrentCabinetGroup.SubDevices.Any(x => x.ConnectionStatus))
                {
                    return;
                }
                string pitch = DeviceInfoHelper.CurrentCabinetGroup.SubDevices.FirstOrDefault(x => x.ConnectionStatus).Pitch;
                int cb = UIHelpers.PitchDictionary.FirstOrDefault(x => x.Value == pitch).Key;

                DeviceInfoHelper.GetZoneDimensions(DeviceInfoHelper.CurrentSBox, DeviceInfoHelper.CurrentCabinetGroup, cb, 0, ref hStart, ref vStart, ref groupDimension);
                for (int i = 0; i < 5; i++)
                {
                    ApplicationVM.Instance.ViewPortVM.AutoAlignTopRightZ(i + 1, hStart, groupDimension);
                    hStart += groupDimension;
                }
            }
            else
            {
                ApplicationVM.Instance.ViewPortVM.AutoAlignTopRightZ();
            }

        }

        /// <summary>
        /// Same zone loop, calling AutoAlignBottomLeftZ.
        /// </summary>
        private void BottomLeftZ_Click(object sender, RoutedEventArgs e)
        {
            AutoAlignContentPopUp.IsOpen = false;

            if (DeviceInfoHelper.CurrentSBox.ModelNameSeries == ModelNameSeries.eCX4B)
            {
                int hStart = 0;
                int vStart = 0;
                int groupDimension = 0;
                if (!DeviceInfoHelper.CurrentCabinetGroup.SubDevices.Any(x => x.ConnectionStatus))
                {
                    return;
                }
                string pitch = DeviceInfoHelper.CurrentCabinetGroup.SubDevices.FirstOrDefault(x => x.ConnectionStatus).Pitch;
                int cb = UIHelpers.PitchDictionary.FirstOrDefault(x => x.Value == pitch).Key;

                DeviceInfoHelper.GetZoneDimensions(DeviceInfoHelper.CurrentSBox, DeviceInfoHelper.CurrentCabinetGroup, cb, 0, ref hStart, ref vStart, ref groupDimension);
                for (int i = 0; i < 5; i++)
                {
                    ApplicationVM.Instance.ViewPortVM.AutoAlignBottomLeftZ(i + 1, hStart, groupDimension);
                    hStart += groupDimension;
                }
            }
            else
            {
                ApplicationVM.Instance.ViewPortVM.AutoAlignBottomLeftZ();
            }
        }

        /// <summary>
        /// Same zone loop, calling AutoAlignBottomRightZ. Other models use the parameterless call.
        /// </summary>
        private void BottomRightZ_Click(object sender, RoutedEventArgs e)
        {
            AutoAlignContentPopUp.IsOpen = false;

            if (DeviceInfoHelper.CurrentSBox.ModelNameSeries == ModelNameSeries.eCX4B)
            {
                int hStart = 0;
                int vStart = 0;
                int groupDimension = 0;
                if (!DeviceInfoHelper.CurrentCabinetGroup.SubDevices.Any(x => x.ConnectionStatus))
                {
                    return;
                }
                string pitch = DeviceInfoHelper.CurrentCabinetGroup.SubDevices.FirstOrDefault(x => x.ConnectionStatus).Pitch;
                int cb = UIHelpers.PitchDictionary.FirstOrDefault(x => x.Value == pitch).Key;

                DeviceInfoHelper.GetZoneDimensions(DeviceInfoHelper.CurrentSBox, DeviceInfoHelper.CurrentCabinetGroup, cb, 0, ref hStart, ref vStart, ref groupDimension);
                for (int i = 0; i < 5; i++)
                {
                    ApplicationVM.Instance.ViewPortVM.AutoAlignBottomRightZ(i + 1, hStart, groupDimension);
                    hStart += groupDimension;
                }
            }
            else
            {
                ApplicationVM.Instance.ViewPortVM.AutoAlignBottomRightZ();
            }
        }

        /// <summary>
        /// Unlike the Z patterns, the zigzag patterns have no eCX4B zone split. The top zigzags
        /// pass the current viewport IP address.
        /// </summary>
        private void TopLeftZigZag_Click(object sender, RoutedEventArgs e)
        {
            AutoAlignContentPopUp.IsOpen = false;
            ApplicationVM.Instance.ViewPortVM.AutoAlignTopLeftZigZag(ApplicationVM.Instance.ViewPortVM.CurrentViewportIPAddress);
        }

        private void TopRightZigZag_Click(object sender, RoutedEventArgs e)
        {
            AutoAlignContentPopUp.IsOpen = false;
            ApplicationVM.Instance.ViewPortVM.AutoAlignTopRightZigZag(ApplicationVM.Instance.ViewPortVM.CurrentViewportIPAddress);
        }

        /// <summary>
        /// The bottom zigzag calls take no IP address, unlike the top ones.
        /// </summary>
        private void BottomLeftZigZag_Click(object sender, RoutedEventArgs e)
        {
            AutoAlignContentPopUp.IsOpen = false;
            ApplicationVM.Instance.ViewPortVM.AutoAlignBottomLeftZigZag();
        }

        private void BottomRightZigZag_Click(object sender, RoutedEventArgs e)
        {
            AutoAlignContentPopUp.IsOpen = false;
            ApplicationVM.Instance.ViewPortVM.AutoAlignBottomRightZigZag();
        }

        /// <summary>
        /// Pattern-style auto-align, with no model check and no arguments, for each of the four
        /// corners.
        /// </summary>
        private void BottomLeftPatern_Click(object sender, RoutedEventArgs e)
        {
            AutoAlignContentPopUp.IsOpen = false;
            ApplicationVM.Instance.ViewPortVM.AutoAlignBottomLeftPatern();
        }

        private void BottomRightPatern_Click(object sender, RoutedEventArgs e)
        {
            AutoAlignContentPopUp.IsOpen = false;
            ApplicationVM.Instance.ViewPortVM.AutoAlignBottomRightPatern();
        }

        private void TopLeftPatern_Click(object sender, RoutedEventArgs e)
        {
            AutoAlignContentPopUp.IsOpen = false;
            ApplicationVM.Instance.ViewPortVM.AutoAlignTopLeftPatern();
        }

        private void TopRightPatern_Click(object sender, RoutedEventArgs e)
        {
            AutoAlignContentPopUp.IsOpen = false;
            ApplicationVM.Instance.ViewPortVM.AutoAlignTopRightPatern();
        }

        /// <summary>
        /// These four zigzag variants all pass the current viewport's IP address to the view model.
        /// </summary>
        private void LeftBottom_LeftRight_ZigZag_LeftToRight_Click(object sender, RoutedEventArgs e)
        {
            AutoAlignContentPopUp.IsOpen = false;
            ApplicationVM.Instance.ViewPortVM.AutoAlign_LeftBottom_LeftRight_ZigZag_LeftToRight(ApplicationVM.Instance.ViewPortVM.CurrentViewportIPAddress);
        }

        private void RightBottom_LeftRight_ZigZag_RightToLeft_Click(object sender, RoutedEventArgs e)
        {
            AutoAlignContentPopUp.IsOpen = false;
            ApplicationVM.Instance.ViewPortVM.AutoAlign_RightBottom_LeftRight_ZigZag_RightToLeft(ApplicationVM.Instance.ViewPortVM.CurrentViewportIPAddress);
        }

        private void LeftBottom_RightLeft_ZigZag_LeftToRight_Click(object sender, RoutedEventArgs e)
        {
            AutoAlignContentPopUp.IsOpen = false;
            ApplicationVM.Instance.ViewPortVM.AutoAlign_LeftBottom_RightLeft_ZigZag_LeftToRight(ApplicationVM.Instance.ViewPortVM.CurrentViewportIPAddress);
        }

        private void RightBottom_RightLeft_ZigZag_RightToLeft_Click(object sender, RoutedEventArgs e)
        {
            AutoAlignContentPopUp.IsOpen = false;
            ApplicationVM.Instance.ViewPortVM.AutoAlign_RightBottom_RightLeft_ZigZag_RightToLeft(ApplicationVM.Instance.ViewPortVM.CurrentViewportIPAddress);
        }

        /// <summary>
        /// Vertical Z patterns, with no model check and no arguments.
        /// </summary>
        private void BottomLeftZVertical_Click(object sender, RoutedEventArgs e)
        {
            AutoAlignContentPopUp.IsOpen = false;
            ApplicationVM.Instance.ViewPortVM.AutoAlignBottomLeftZVertical();
        }

        private void BottomRightZVertical_Click(object sender, RoutedEventArgs e)
        {
            AutoAlignContentPopUp.IsOpen = false;
            ApplicationVM.Instance.ViewPortVM.AutoAlignBottomRightZVertical();
        }

        private void TopRightZVertical_Click(object sender, RoutedEventArgs e)
        {
            AutoAlignContentPopUp.IsOpen = false;
            ApplicationVM.Instance.ViewPortVM.AutoAlignTopRightZVertical();
        }

        private void TopLeftZVertical_Click(object sender, RoutedEventArgs e)
        {
            AutoAlignContentPopUp.IsOpen = false;
            ApplicationVM.Instance.ViewPortVM.AutoAlignTopLeftZVertical();
        }

        /// <summary>
        /// Pillar ordering calls, with no arguments and no model check.
        /// </summary>
        private void TopRightToBottomPillars_Click(object sender, RoutedEventArgs e)
        {
            AutoAlignContentPopUp.IsOpen = false;
            ApplicationVM.Instance.ViewPortVM.TopRightToBottomPillars();
        }

        private void BottomLeftToTopPillars_Click(object sender, RoutedEventArgs e)
        {
            AutoAlignContentPopUp.IsOpen = false;
            ApplicationVM.Instance.ViewPortVM.BottomLeftToTopPillars();
        }

        /// <summary>
        /// Start of drag-to-scroll. scrollViewer2 is used whenever scrollViewer1 is not visible.
        /// The press point and current offset are stored as the base for the move handler.
        /// </summary>
        private void scrollViewer_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var scrollViewer = scrollViewer1.IsVisible ? scrollViewer1 : scrollViewer2;
            mouseLeftButtonDownPoint = e.GetPosition(scrollViewer);
            vOffset = scrollViewer.VerticalOffset;
            mouseLeftButtonDown = true;
        }

        // Move the mouse
        private void scrollViewer_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // The visible scroll viewer is chosen again on each move, using the same rule as on
            // press.
            var scrollViewer = scrollViewer1.IsVisible ? scrollViewer1 : scrollViewer2;
            // Make sure the mouse was pressed on the scroll viewer and this is not a scroll bar thumb
            if (scrollViewer != null && mouseLeftButtonDown == true && !(e.OriginalSource is Thumb))
            {
                 // No scrolling while ledGrid reports that a device was clicked or the viewport
                 // was moved, so those drags do not also scroll the view. Presses on a scroll bar
                 // Thumb are excluded by the condition above.
                 if (ledGrid.deviceClicked == false && ledGrid.viewportMoved == false)
                { 
                    // Check if the mouse moved
                    if (mouseLeftButtonDownPoint.Y - e.GetPosition(scrollViewer).Y != 0)
                    {
                        // New offset = saved offset + (press Y − current Y). Example: press at Y
                        // 300 with offset 50, pointer now at Y 260, gives 50 + 40 = 90, so
                        // dragging up scrolls the content down.
                        scrollViewer.ScrollToVerticalOffset(vOffset + (mouseLeftButtonDownPoint.Y - e.GetPosition(scrollViewer).Y));
                    }
                }
            }
        }

        // Release the mouse
        private void scrollViewer_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Ends the drag, so later moves without a pressed button do not scroll.
            mouseLeftButtonDown = false;
        }

        private void scrollViewer_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the control also ends the drag, so a button released outside cannot leave
            // scrolling armed when the pointer comes back.
            mouseLeftButtonDown = false;
        }

        /// <summary>
        /// A new ImportExportLayoutDataVM is created on each click, so no state carries over
        /// between imports.
        /// </summary>
        private void button_Import_Click(object sender, RoutedEventArgs e)
        {
            ImportExportLayoutDataVM viewModel = new ImportExportLayoutDataVM();
            viewModel.ImportLayoutData();
        }

        private void button_Export_Click(object sender, RoutedEventArgs e)
        {
            ImportExportLayoutDataVM viewModel = new ImportExportLayoutDataVM();
            viewModel.ExportLayoutData();
        }
        /// <summary>
        /// Runs only when an SBox is current. The worker receives true, which
        /// bgworker_ShowID_DoWork passes to ShowID. Errors are reported by
        /// bgworker_ShowID_RunWorkerCompleted.
        /// </summary>
        private void button_ShowCabinetIDOn_Click(object sender, RoutedEventArgs e)
        {
            if (DeviceInfoHelper.CurrentSBox != null)
            {
                using (BackgroundWorker bgworker = new BackgroundWorker())
                {
                    bgworker.DoWork += bgworker_ShowID_DoWork;
                    bgworker.RunWorkerCompleted += bgworker_ShowID_RunWorkerCompleted;
                    bgworker.RunWorkerAsync(true);
                }
            }
        }

        /// <summary>
        /// Same as the On button, but passes false. Neither button touches the progressBar fields.
        /// </summary>
        private void button_ShowCabinetIDOff_Click(object sender, RoutedEventArgs e)
        {

            if (DeviceInfoHelper.CurrentSBox != null)
            {
                using (BackgroundWorker bgworker = new BackgroundWorker())
                {
                    bgworker.DoWork += bgworker_ShowID_DoWork;
                    bgworker.RunWorkerCompleted += bgworker_ShowID_RunWorkerCompleted;
                    bgworker.RunWorkerAsync(false);
                }
            }
        }

        /// <summary>
        /// Raised on the UI thread. An exception thrown in DoWork arrives here as e.Error and is
        /// shown in a message box.
        /// </summary>
        private void bgworker_ShowID_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageBox.LEDMessageBox.Show(e.Error.Message);
            }
        }

        /// <summary>
        /// Reads CurrentNode when the worker runs, not when the button was clicked. A Tizen SBox
        /// sends one ShowID per sub-device, with the SBox IP first. A Tizen cabinet group uses its
        /// parent IP and its own IP. Any other node passes its own IP twice.
        /// </summary>
        private void bgworker_ShowID_DoWork(object sender, DoWorkEventArgs e)
        {
            bool id = (bool)e.Argument;
            var cliWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            DeviceInfo node = DeviceInfoHelper.CurrentNode;

            if (node.IsTizenSBox)
            {
                foreach (DeviceInfo deviceInfoCabinetGroup in node.SubDevices)
                {
                    cliWrapper.ShowID(node.IPAddress, deviceInfoCabinetGroup.IPAddress, id);
                }
            }
            else if (node.IsTizenCabinetGroup)
            {
                cliWrapper.ShowID(node.IPAddressParent, node.IPAddress, id);
            }
            else
            {
                cliWrapper.ShowID(node.IPAddress, node.IPAddress, id);
            }
        }

        /// <summary>
        /// The sender is cast directly to ToggleButton. GetValueOrDefault treats an indeterminate
        /// (null) state as unchecked when choosing between showing and hiding the outline. The
        /// checked state is then stored on the current viewport.
        /// </summary>
        private void button_ShowPillarOutline_Click(object sender, RoutedEventArgs e)
        {
            var tgbtn = (ToggleButton)sender;

            if (tgbtn != null)
            {
                if (tgbtn.IsChecked.GetValueOrDefault())
                {
                    ApplicationVM.Instance.ViewPortVM.ShowPillarOutlineOn();
                }
                else
                {
                    ApplicationVM.Instance.ViewPortVM.ShowPillarOutlineOff();
                }

                ApplicationVM.Instance.ViewPortVM.CurrentViewPort.IsPillarOutlineBtnChecked = tgbtn.IsChecked.Value;
            }
        }

        /// <summary>
        /// Ignored while another video path operation is running. Starts one worker per device
        /// returned by GetSelectedDeviceList(true), passing {0, device}; the 0 becomes the first
        /// element of ctrlSet. RunWorkerCompleted is raised through the UI thread's synchronization
        /// context, so no completion can decrement the count while this loop runs.
        /// </summary>
        private void button_VideoPathNormal_Click(object sender, RoutedEventArgs e)
        {
            if (progressBar == null)
            {
                progressBar = new ProgressBar(LanguageHelper.GetString("LID_SaveVideoPathNormal"));
                progressBarCount = 0;

                if (progressBar != null)
                {
                    foreach (DeviceInfo deviceInfoCabinetGroup in TreeViewVM.GetSelectedDeviceList(true))
                    {
                        using (BackgroundWorker bgworker = new BackgroundWorker())
                        {
                            bgworker.DoWork += bgworker_VideoPath_DoWork;
                            bgworker.RunWorkerCompleted += bgworker_WorkCompleted;
                            List<object> argument = new List<object>() { 0, deviceInfoCabinetGroup };
                            bgworker.RunWorkerAsync(argument);
                            progressBarCount++;
                        }
                    }

                    // With no selected devices, no worker started. Clearing progressBar here lets
                    // the next click start a new operation.
                    if (progressBarCount > 0)
                    {
                        progressBar.ShowProgress();
                    }
                    else
                    {
                        progressBar = null;
                    }
                }
            }
        }

        /// <summary>
        /// Forward uses the value 1. For the two WithCabinetIP4KOutdoor model types, a
        /// PillarSelection dialog collects pillars, and its ApplyToPillars event starts the pillar
        /// worker. Other models start one worker per selected device, as
        /// button_VideoPathNormal_Click does.
        /// </summary>
        private void button_VideoPathForward_Click(object sender, RoutedEventArgs e)
        {
            if (progressBar == null)
            {
                progressBar = new ProgressBar(LanguageHelper.GetString("LID_SaveVideoPathNormal"));
                progressBarCount = 0;

                if (progressBar != null)
                {
                    DeviceInfo deviceInfoCabinetGroup = DeviceInfoHelper.CurrentCabinetGroup;

                    if (deviceInfoCabinetGroup.ModelType == ModelType.WithCabinetIP4KOutdoor || deviceInfoCabinetGroup.ModelType == ModelType.WithCabinetIP4KOutdoorFascia)
                    {
                        PillarSelection pillarSelection = new PillarSelection();
                        pillarSelection.Owner = Application.Current.MainWindow;
                        pillarSelection.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        pillarSelection.Title = "Video Path (Forward)";
                        pillarSelection.tbMsg.Text = "Select the Pillar(s) for setting the Forward video path";
                        pillarSelection.btnExecute.Content = "Apply";

                        pillarSelection.ApplyToPillars += (s, args) =>
                        {
                            // The worker targets whichever group of the pair has PathType FORWARD:
                            // the current group itself, or its sibling when the current one is
                            // REVERSE. If there is no sibling in the REVERSE case, or the path
                            // type is neither value, nothing starts.
                            if (deviceInfoCabinetGroup.PathType == PathTypeConst.FORWARD)
                            {
                                using (BackgroundWorker bgworker = new BackgroundWorker())
                                {
                                    bgworker.DoWork += bgworker_VideoPath_Pillar_DoWork;
                                    bgworker.RunWorkerCompleted += bgworker_WorkCompleted;
                                    List<object> argument = new List<object>() { 1, deviceInfoCabinetGroup };
                                    bgworker.RunWorkerAsync(argument);
                                    progressBarCount++;
                                }
                            }
                            else if (deviceInfoCabinetGroup.PathType == PathTypeConst.REVERSE)
                            {
                                DeviceInfo deviceInfoCabinetGroupSibling = deviceInfoCabinetGroup.DeviceInfoSibling;

                                if (deviceInfoCabinetGroupSibling != null)
                                {
                                    using (BackgroundWorker bgworker = new BackgroundWorker())
                                    {
                                        bgworker.DoWork += bgworker_VideoPath_Pillar_DoWork;
                                        bgworker.RunWorkerCompleted += bgworker_WorkCompleted;
                                        List<object> argument = new List<object>() { 1, deviceInfoCabinetGroupSibling };
                                        bgworker.RunWorkerAsync(argument);
                                        progressBarCount++;
                                    }
                                }
                            }
                        };

                        // ShowDialog blocks until the pillar dialog closes. Workers started
                        // through ApplyToPillars are therefore already counted when
                        // progressBarCount is checked below.
                        pillarSelection.ShowDialog();
                    }
                    else
                    {
                        foreach (DeviceInfo deviceInfoSelectedGroup in TreeViewVM.GetSelectedDeviceList(true))
                        {
                            using (BackgroundWorker bgworker = new BackgroundWorker())
                            {
                                bgworker.DoWork += bgworker_VideoPath_DoWork;
                                bgworker.RunWorkerCompleted += bgworker_WorkCompleted;
                                List<object> argument = new List<object>() { 1, deviceInfoSelectedGroup };
                                bgworker.RunWorkerAsync(argument);
                                progressBarCount++;
                            }
                        }
                    }
                    // Zero means no worker started, for example when the pillar dialog closed
                    // without ApplyToPillars firing. In that case progressBar is cleared so later
                    // clicks are accepted.
                    if (progressBarCount > 0)
                    {
                        progressBar.ShowProgress();
                    }
                    else
                    {
                        progressBar = null;
                    }
                }
            }
        }

        /// <summary>
        /// Reverse counterpart of button_VideoPathForward_Click, using the value 2. The pillar
        /// event targets the group whose PathType is REVERSE: the current group, or its sibling
        /// when the current group is FORWARD.
        /// </summary>
        private void button_VideoPathBackward_Click(object sender, RoutedEventArgs e)
        {
            if (progressBar == null)
            {
                progressBar = new ProgressBar(LanguageHelper.GetString("LID_SaveVideoPathNormal"));
                progressBarCount = 0;

                if (progressBar != null)
                {
                    DeviceInfo deviceInfoCabinetGroup = DeviceInfoHelper.CurrentCabinetGroup;

                    if (deviceInfoCabinetGroup.ModelType == ModelType.WithCabinetIP4KOutdoor || deviceInfoCabinetGroup.ModelType == ModelType.WithCabinetIP4KOutdoorFascia)
                    {
                        PillarSelection pillarSelection = new PillarSelection();
                        pillarSelection.Owner = Application.Current.MainWindow;
                        pillarSelection.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        pillarSelection.Title = "Video Path (Reverse)";
                        pillarSelection.tbMsg.Text = "Select the Pillar(s) for setting the Reverse video path";
                        pillarSelection.btnExecute.Content = "Apply";

                        pillarSelection.ApplyToPillars += (s, args) =>
                        {

                            if (deviceInfoCabinetGroup.PathType == PathTypeConst.REVERSE)
                            {
                                using (BackgroundWorker bgworker = new BackgroundWorker())
                                {
                                    bgworker.DoWork += bgworker_VideoPath_Pillar_DoWork;
                                    bgworker.RunWorkerCompleted += bgworker_WorkCompleted;
                                    List<object> argument = new List<object>() { 2, deviceInfoCabinetGroup };
                                    bgworker.RunWorkerAsync(argument);
                                    progressBarCount++;
                                }
                            }
                            else if (deviceInfoCabinetGroup.PathType == PathTypeConst.FORWARD)
                            {
                                DeviceInfo deviceInfoCabinetGroupSibling = deviceInfoCabinetGroup.DeviceInfoSibling;

                                if (deviceInfoCabinetGroupSibling != null)
                                {
                                    using (BackgroundWorker bgworker = new BackgroundWorker())
                                    {
                                        bgworker.DoWork += bgworker_VideoPath_Pillar_DoWork;
                                        bgworker.RunWorkerCompleted += bgworker_WorkCompleted;
                                        List<object> argument = new List<object>() { 2, deviceInfoCabinetGroupSibling };
                                        bgworker.RunWorkerAsync(argument);
                                        progressBarCount++;
                                    }
                                }
                            }

                        };

                        pillarSelection.ShowDialog();
                    }
                    else
                    {
                        foreach (DeviceInfo deviceInfoSelectedGroup in TreeViewVM.GetSelectedDeviceList(true))
                        {
                            using (BackgroundWorker bgworker = new BackgroundWorker())
                            {
                                bgworker.DoWork += bgworker_VideoPath_DoWork;
                                bgworker.RunWorkerCompleted += bgworker_WorkCompleted;
                                List<object> argument = new List<object>() { 2, deviceInfoSelectedGroup };
                                bgworker.RunWorkerAsync(argument);
                                progressBarCount++;
                            }
                        }
                    }

                    if (progressBarCount > 0)
                    {
                        progressBar.ShowProgress();
                    }
                    else
                    {
                        progressBar = null;
                    }
                }
            }
        }

        /// <summary>
        /// Starts a single worker with no argument and shows progress right away. The count stays
        /// 0, so the one completion takes it to -1, which still satisfies the &lt;= 0 close test in
        /// bgworker_WorkCompleted.
        /// </summary>
        private void button_VideoPathShow_Click(object sender, RoutedEventArgs e)
        {
            if (progressBar == null)
            {
                progressBarCount = 0;
                progressBar = new ProgressBar(LanguageHelper.GetString("LID_GetVideoPath"));

                if (progressBar != null)
                {
                    using (BackgroundWorker bgworker = new BackgroundWorker())
                    {
                        bgworker.DoWork += bgworker_VideoPathShow_DoWork;
                        bgworker.RunWorkerCompleted += bgworker_WorkCompleted;
                        bgworker.RunWorkerAsync();
                        progressBar.ShowProgress();
                    }
                }
            }
        }

        /// <summary>
        /// Runs synchronously on the UI thread. It resets ViewPortViewMode to 0 on the current
        /// group, its sub-devices, the sibling and the sibling's sub-devices, then sets VideoPath
        /// to NOVIDEO on the current group's sub-devices. Start and end are logged against the
        /// group's IP address.
        /// </summary>
        private void button_VideoPathHide_Click(object sender, RoutedEventArgs e)
        {
            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, DeviceInfoHelper.CurrentCabinetGroup.IPAddress, "Hide Video Path start.", true, false);
            DeviceInfoHelper.CurrentCabinetGroup.ViewPortViewMode = 0;
            DeviceInfoHelper.CurrentCabinetGroup.SubDevices.ForEach(x => x.ViewPortViewMode = 0);
            if (DeviceInfoHelper.CurrentCabinetGroup.DeviceInfoSibling != null)
            {
                DeviceInfoHelper.CurrentCabinetGroup.DeviceInfoSibling.ViewPortViewMode = 0;
                DeviceInfoHelper.CurrentCabinetGroup.DeviceInfoSibling.SubDevices.ForEach(x => x.ViewPortViewMode = 0);
            }
            DeviceInfoHelper.CurrentCabinetGroup.SubDevices.ForEach(x => x.VideoPath = VideoPathConst.NOVIDEO);
            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, DeviceInfoHelper.CurrentCabinetGroup.IPAddress, "Hide Video Path end.", true, false);
        }

        /// <summary>
        /// Worker for the non-pillar video path commands. The argument list holds {path value,
        /// cabinet group}, and ctrlSet starts as {path, 0}. The parent SBox of the group, and of
        /// its sibling if there is one, is flagged as connecting for the duration of the command.
        /// </summary>
        private void bgworker_VideoPath_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> argument = e.Argument as List<object>;
            int videoPath = (int)argument[0];
            DeviceInfo deviceInfoCabinetGroup = argument[1] as DeviceInfo;
            int[] ctrlSet = new int[2] { videoPath, 0 };

            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoCabinetGroup.IPAddress, "Set Video Path start.", true, false);
            DeviceInfo deviceInfoSBox = null;
            if (deviceInfoCabinetGroup != null)
            {
                deviceInfoSBox = DeviceInfoHelper.GetDeviceInfo(deviceInfoCabinetGroup.IPAddressParent);
                deviceInfoSBox.IsConnecting = true;
            }

            DeviceInfo deviceInfoSBoxSibling = null;
            DeviceInfo deviceInfoCabinetGroupSibling = deviceInfoCabinetGroup.DeviceInfoSibling;

            if (deviceInfoCabinetGroupSibling != null)
            {
                deviceInfoSBoxSibling = DeviceInfoHelper.GetDeviceInfo(deviceInfoCabinetGroupSibling.IPAddressParent);
                deviceInfoSBoxSibling.IsConnecting = true;
            }

            var cliWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            // Takes the whole-group path when the current node is a Tizen SBox, or when all of its
            // sub-devices are selected in the viewport. All() returns true for an empty list, so a
            // node with no sub-devices also takes this path.
            if (DeviceInfoHelper.CurrentNode.IsTizenSBox || DeviceInfoHelper.CurrentNode.SubDevices.All(x => x.IsSelectedInViewPort))
            {
                // Marks the command as group-wide. Example: Forward on a whole group sends {1, 1},
                // once, through the first connected cabinet. If no cabinet is connected, nothing
                // is sent.
                ctrlSet[1] = 1;
                DeviceInfo deviceInfoCabinet = deviceInfoCabinetGroup.SubDevices.FirstOrDefault(x => x.ConnectionStatus);

                if (deviceInfoCabinet != null)
                {
                    cliWrapper.SetCabinetSetting(ManagedCabinetSettingCommand.CTRL_CONFIG, deviceInfoSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId, ctrlSet);
                }
            }
            else
            {
                // Partial selection: each selected cabinet receives its own command with
                // ctrlSet[1] still 0, for example {2, 0} for Reverse. A false return from
                // SetCabinetSetting is logged against that cabinet's zone and set ids.
                foreach (DeviceInfo deviceInfoCabinet in deviceInfoCabinetGroup.SubDevices)
                {
                    if (deviceInfoCabinet.IsSelectedInViewPort)
                    {
                        if (!cliWrapper.SetCabinetSetting(ManagedCabinetSettingCommand.CTRL_CONFIG, deviceInfoSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId, ctrlSet))
                        {
                            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId, "Failed to set Video Path.", true, true);
                        }
                    }
                }
            }

            // The connecting flags are cleared only after all commands have been sent.
            deviceInfoSBox.IsConnecting = false;

            if (deviceInfoSBoxSibling != null)
            {
                deviceInfoSBoxSibling.IsConnecting = false;
            }

            // Sub-devices take the group's current view mode, so cabinets render in the same mode
            // as their group.
            deviceInfoCabinetGroup.SubDevices.ForEach(x => x.ViewPortViewMode = deviceInfoCabinetGroup.ViewPortViewMode);



            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoCabinetGroup.IPAddress, "Set Video Path end.", true, false);
        }

        /// <summary>
        /// Worker for pillar-based video path changes. The argument layout and connecting flags are
        /// the same as in bgworker_VideoPath_DoWork. The sending, waiting and refreshing happen
        /// only when CurrentNode is one of the two WithCabinetIP4KOutdoor types. For any other type
        /// the method only toggles the flags, copies view modes and logs.
        /// </summary>
        private void bgworker_VideoPath_Pillar_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> argument = e.Argument as List<object>;
            int videoPath = (int)argument[0];
            DeviceInfo deviceInfoCabinetGroup = argument[1] as DeviceInfo;
            int[] ctrlSet = new int[2] { videoPath, 0 };

            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoCabinetGroup.IPAddress, "Set Video Path start.", true, false);
            DeviceInfo deviceInfoSBox = null;
            if (deviceInfoCabinetGroup != null)
            {
                deviceInfoSBox = DeviceInfoHelper.GetDeviceInfo(deviceInfoCabinetGroup.IPAddressParent);
                deviceInfoSBox.IsConnecting = true;
            }

            DeviceInfo deviceInfoSBoxSibling = null;
            DeviceInfo deviceInfoCabinetGroupSibling = deviceInfoCabinetGroup.DeviceInfoSibling;

            if (deviceInfoCabinetGroupSibling != null)
            {
                deviceInfoSBoxSibling = DeviceInfoHelper.GetDeviceInfo(deviceInfoCabinetGroupSibling.IPAddressParent);
                deviceInfoSBoxSibling.IsConnecting = true;
            }

            var cliWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            if (DeviceInfoHelper.CurrentNode.ModelType == ModelType.WithCabinetIP4KOutdoor || DeviceInfoHelper.CurrentNode.ModelType == ModelType.WithCabinetIP4KOutdoorFascia)
            {
                // When all pillars in PillarSelectionVM are selected, a single zone-card command
                // is sent with ctrlSet {path, 1}. Otherwise each selected pillar gets
                // SetCabinetsVideoPath with its PillarId, and a failure is logged with that pillar
                // id.
                if (ApplicationVM.Instance.PillarSelectionVM.Pillars.All(p => p.IsPillarSelected))
                {
                    ctrlSet[1] = 1;
                    cliWrapper.SetZoneCardSetting(ManagedCabinetSettingCommand.CTRL_CONFIG, deviceInfoSBox.IPAddress, deviceInfoCabinetGroup.IPAddress, ctrlSet);
                }
                else
                {
                    var selectedPillars = ApplicationVM.Instance.PillarSelectionVM.Pillars.Where(p => p.IsPillarSelected);

                    foreach (var pillar in selectedPillars)
                    {
                        if (!cliWrapper.SetCabinetsVideoPath(deviceInfoSBox.IPAddress, deviceInfoCabinetGroup.IPAddress, pillar.PillarId, videoPath))
                        {
                            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoCabinetGroup.IPAddress, pillar.PillarId, 2, "Failed to set Video Path.", true, true);
                        }
                    }
                }

                // Blocks this worker thread for 30 seconds (30000 ms) before alive status is read
                // again. The UI thread keeps running because this is inside DoWork.
                Thread.Sleep(30000);

                // The refresh order follows the path direction: for FORWARD the current group is
                // refreshed before the sibling, and for REVERSE the sibling goes first.
                if(deviceInfoCabinetGroup.PathType == PathTypeConst.FORWARD)
                {
                    SupportVM.RefreshAliveStatus(deviceInfoSBox, deviceInfoCabinetGroup, false);

                    if (deviceInfoCabinetGroupSibling != null)
                    {
                        SupportVM.RefreshAliveStatus(deviceInfoSBoxSibling, deviceInfoCabinetGroupSibling, false);
                    }
                }
                else if(deviceInfoCabinetGroup.PathType == PathTypeConst.REVERSE)
                {
                    if (deviceInfoCabinetGroupSibling != null)
                    {
                        SupportVM.RefreshAliveStatus(deviceInfoSBoxSibling, deviceInfoCabinetGroupSibling, false);
                    }
                    SupportVM.RefreshAliveStatus(deviceInfoSBox, deviceInfoCabinetGroup, false); 
                }

                // Before the dead-cabinet pass, error-pixel data is copied into this group's
                // offline cabinets from the sibling's cabinets with the same zone and set ids.
                if (deviceInfoCabinetGroup != null)
                {
                    if (deviceInfoCabinetGroupSibling != null)
                    {
                        copyLODData(deviceInfoCabinetGroup, deviceInfoCabinetGroupSibling);
                    }
                    // Only cabinets with AliveStatus false are handled. If the cabinet's zone and
                    // set ids also appear in SubDevicesAlive, its connection status is refreshed
                    // from the wrapper; otherwise SetAliveFalse is sent for it.
                    if (deviceInfoCabinetGroup.SubDevicesOwn.Count(x => x.AliveStatus == false) > 0)
                    {
                        foreach (DeviceInfo deviceInfoCabinet in deviceInfoCabinetGroup.SubDevicesOwn)
                        {
                            if (deviceInfoCabinet.AliveStatus == false)
                            {
                                if (deviceInfoCabinetGroup.SubDevicesAlive.FirstOrDefault(x => x.ZoneId == deviceInfoCabinet.ZoneId && x.SetId == deviceInfoCabinet.SetId) != null)
                                {
                                    deviceInfoCabinet.ConnectionStatus = cliWrapper.RefreshConnectionStatus(deviceInfoSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId);
                                }
                                else
                                {
                                    cliWrapper.SetAliveFalse(deviceInfoSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId);
                                }
                            }
                        }
                    }
                }

                // The same copy and dead-cabinet pass for the sibling group, sent through the
                // sibling's own SBox address. This runs after the first copy, so data just copied
                // into the group can flow back into the sibling's matching offline cabinets.
                if (deviceInfoCabinetGroupSibling != null)
                {
                    if (deviceInfoCabinetGroup != null)
                    {
                        copyLODData(deviceInfoCabinetGroupSibling, deviceInfoCabinetGroup);
                    }
                    if (deviceInfoCabinetGroupSibling.SubDevicesOwn.Count(x => x.AliveStatus == false) > 0)
                    {
                        foreach (DeviceInfo deviceInfoCabinet in deviceInfoCabinetGroupSibling.SubDevicesOwn)
                        {
                            if (deviceInfoCabinet.AliveStatus == false)
                            {
                                if(deviceInfoCabinetGroupSibling.SubDevicesAlive.FirstOrDefault(x => x.ZoneId == deviceInfoCabinet.ZoneId && x.SetId == deviceInfoCabinet.SetId) != null)
                                {
                                    deviceInfoCabinet.ConnectionStatus = cliWrapper.RefreshConnectionStatus(deviceInfoSBoxSibling.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId);
                                }
                                else
                                {
                                    cliWrapper.SetAliveFalse(deviceInfoSBoxSibling.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId);
                                }
                            }
                        }
                    }
                }

                // Both ranges are read after the alive refresh above and before
                // RefreshConnectionData below. They are later passed to LogZoneCardAliveDataUpdate
                // together with each group.
                string aliveIDRange = deviceInfoCabinetGroup?.AliveIDRange ?? "";
                string aliveIDRangeSibling = deviceInfoCabinetGroupSibling?.AliveIDRange ?? "";

                // Cabinet data from the sibling's SBox is matched to sibling sub-devices by zone
                // id, set id and IP address. Without a sibling group, the match is null for every
                // record, so nothing is updated.
                foreach (ManagedCabinetData cabinetDataSibling in cliWrapper.GetCabinetDataCollection(deviceInfoSBoxSibling?.IPAddress ?? ""))
                {
                    DeviceInfo deviceInfoCabinetSibling = deviceInfoCabinetGroupSibling?.SubDevices.FirstOrDefault(c => (c.ZoneId == cabinetDataSibling.ZoneId) && (c.SetId == cabinetDataSibling.SetId) && (c.IPAddress == cabinetDataSibling.IPAddress));
                    deviceInfoCabinetSibling?.SetVideoPathData(cabinetDataSibling);
                }

                // Same matching for the current SBox. Records with no matching sub-device are
                // skipped through the null-conditional call.
                foreach (ManagedCabinetData cabinetData in cliWrapper.GetCabinetDataCollection(deviceInfoSBox.IPAddress))
                {
                    DeviceInfo deviceInfoCabinet = deviceInfoCabinetGroup?.SubDevices.FirstOrDefault(c => (c.ZoneId == cabinetData.ZoneId) && (c.SetId == cabinetData.SetId) && (c.IPAddress == cabinetData.IPAddress));
                    deviceInfoCabinet?.SetVideoPathData(cabinetData);
                }

                // Connection data is refreshed per SBox, and alive changes are logged with the
                // range captured above.
                if (deviceInfoSBox != null && deviceInfoCabinetGroup != null)
                {
                    ApplicationVM.Instance.RefreshConnectionData(deviceInfoSBox.IPAddress, false, true);
                    ApplicationVM.Instance.LogZoneCardAliveDataUpdate(deviceInfoCabinetGroup, aliveIDRange, deviceInfoSBox);
                }

                if (deviceInfoSBoxSibling != null && deviceInfoCabinetGroupSibling != null)
                {
                    ApplicationVM.Instance.RefreshConnectionData(deviceInfoSBoxSibling.IPAddress, false, true);
                    ApplicationVM.Instance.LogZoneCardAliveDataUpdate(deviceInfoCabinetGroupSibling, aliveIDRangeSibling, deviceInfoSBoxSibling);
                }

                // Both groups raise their video-path and general notifications before the current
                // viewport is redrawn.
                deviceInfoCabinetGroup?.NotifyUIVideoPath();
                deviceInfoCabinetGroupSibling?.NotifyUIVideoPath();
                deviceInfoCabinetGroup?.NotifyUI();
                deviceInfoCabinetGroupSibling?.NotifyUI();
                ApplicationVM.Instance.ViewPortVM.RefreshCurrentViewport();

                // If the current node has alive sub-devices, the first one is marked as selected
                // in the viewport.
                if (DeviceInfoHelper.CurrentNode.SubDevicesAlive.Count > 0)
                {
                    DeviceInfoHelper.CurrentNode.SubDevicesAlive[0].IsSelectedInViewPort = true;
                }
            }

            // Cleanup for both model branches: the connecting flags are cleared, and each group's
            // view mode is copied to its sub-devices. The sibling's mode is copied only when both
            // the sibling SBox and the sibling group exist.
            deviceInfoSBox.IsConnecting = false;
            deviceInfoCabinetGroup.SubDevices.ForEach(x => x.ViewPortViewMode = deviceInfoCabinetGroup.ViewPortViewMode);

            if (deviceInfoSBoxSibling != null)
            {
                deviceInfoSBoxSibling.IsConnecting = false;

                if (deviceInfoCabinetGroupSibling != null)
                {
                    deviceInfoCabinetGroupSibling.SubDevices.ForEach(x => x.ViewPortViewMode = deviceInfoCabinetGroupSibling.ViewPortViewMode);
                }
            }


            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoCabinetGroup.IPAddress, "Set Video Path end.", true, false);
        }

        /// <summary>
        /// Worker for Show Video Path. It reads CurrentCabinetGroup at run time and sets the same
        /// connecting flags as the set workers. The outdoor pillar models refresh alive status and
        /// cabinet data for both groups of the pair. Other models query each cabinet's control
        /// setting and read its video path.
        /// </summary>
        private void bgworker_VideoPathShow_DoWork(object sender, DoWorkEventArgs e)
        {
            DeviceInfo deviceInfoCabinetGroup = DeviceInfoHelper.CurrentCabinetGroup;

            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoCabinetGroup.IPAddress, "Show Video Path start.", true, false);
            DeviceInfo deviceInfoSBox = null;
            if (deviceInfoCabinetGroup != null)
            {
                deviceInfoSBox = DeviceInfoHelper.GetDeviceInfo(deviceInfoCabinetGroup.IPAddressParent);
                deviceInfoSBox.IsConnecting = true;
            }

            DeviceInfo deviceInfoSBoxSibling = null;
            DeviceInfo deviceInfoCabinetGroupSibling = deviceInfoCabinetGroup.DeviceInfoSibling;

            if (deviceInfoCabinetGroupSibling != null)
            {
                deviceInfoSBoxSibling = DeviceInfoHelper.GetDeviceInfo(deviceInfoCabinetGroupSibling.IPAddressParent);
                deviceInfoSBoxSibling.IsConnecting = true;
            }

            var cliWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            if (deviceInfoCabinetGroup.ModelType == ModelType.WithCabinetIP4KOutdoor || deviceInfoCabinetGroup.ModelType == ModelType.WithCabinetIP4KOutdoorFascia)
            {
                // Passes true, whereas the pillar set worker passes false. There is no wait here
                // before the refresh.
                SupportVM.RefreshAliveStatus(deviceInfoSBox, deviceInfoCabinetGroup, true);

                if (deviceInfoCabinetGroupSibling != null)
                {
                    SupportVM.RefreshAliveStatus(deviceInfoSBoxSibling, deviceInfoCabinetGroupSibling, true);
                }

                if (deviceInfoCabinetGroup != null)
                {
                    // Dead cabinets have their connection status refreshed either way. Cabinets
                    // missing from SubDevicesAlive are refreshed with an extra argument of 2.
                    if (deviceInfoCabinetGroup.SubDevicesOwn.Count(x => x.AliveStatus == false) > 0)
                    {
                        foreach (DeviceInfo deviceInfoCabinet in deviceInfoCabinetGroup.SubDevicesOwn)
                        {
                            if (deviceInfoCabinet.AliveStatus == false)
                            {
                                if(deviceInfoCabinetGroup.SubDevicesAlive.FirstOrDefault(x => x.ZoneId == deviceInfoCabinet.ZoneId && x.SetId == deviceInfoCabinet.SetId) != null)
                                {
                                    deviceInfoCabinet.ConnectionStatus = cliWrapper.RefreshConnectionStatus(deviceInfoSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId);
                                }
                                else
                                {
                                    deviceInfoCabinet.ConnectionStatus = cliWrapper.RefreshConnectionStatus(deviceInfoSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId, 2);
                                }
                            }
                        }
                    }
                }

                if (deviceInfoCabinetGroupSibling != null)
                {
                    if (deviceInfoCabinetGroupSibling.SubDevicesOwn.Count(x => x.AliveStatus == false) > 0)
                    {
                        foreach (DeviceInfo deviceInfoCabinet in deviceInfoCabinetGroupSibling.SubDevicesOwn)
                        {
                            if (deviceInfoCabinet.AliveStatus == false)
                            {
                                if(deviceInfoCabinetGroupSibling.SubDevicesAlive.FirstOrDefault(x => x.ZoneId == deviceInfoCabinet.ZoneId && x.SetId == deviceInfoCabinet.SetId) != null)
                                {
                                    deviceInfoCabinet.ConnectionStatus = cliWrapper.RefreshConnectionStatus(deviceInfoSBoxSibling.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId);
                                }
                                else
                                {
                                    deviceInfoCabinet.ConnectionStatus = cliWrapper.RefreshConnectionStatus(deviceInfoSBoxSibling.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId, 2);
                                }
                            }
                        }
                    }
                }

                // Copies video path data from both SBoxes into matching sub-devices, using the
                // same zone, set and IP matching as the pillar set worker.
                foreach (ManagedCabinetData cabinetDataSibling in cliWrapper.GetCabinetDataCollection(deviceInfoSBoxSibling?.IPAddress ?? ""))
                {
                    DeviceInfo deviceInfoCabinetSibling = deviceInfoCabinetGroupSibling?.SubDevices.FirstOrDefault(c => (c.ZoneId == cabinetDataSibling.ZoneId) && (c.SetId == cabinetDataSibling.SetId) && (c.IPAddress == cabinetDataSibling.IPAddress));

                    deviceInfoCabinetSibling?.SetVideoPathData(cabinetDataSibling);
                }

                foreach (ManagedCabinetData cabinetData in cliWrapper.GetCabinetDataCollection(deviceInfoSBox.IPAddress))
                {
                    DeviceInfo deviceInfoCabinet = deviceInfoCabinetGroup?.SubDevices.FirstOrDefault(c => (c.ZoneId == cabinetData.ZoneId) && (c.SetId == cabinetData.SetId) && (c.IPAddress == cabinetData.IPAddress));

                    deviceInfoCabinet?.SetVideoPathData(cabinetData);
                }

                // Each group is notified right after its SBox's connection data is refreshed. The
                // video-path notifications and the viewport refresh come after both groups are
                // done.
                if (deviceInfoSBox != null && deviceInfoCabinetGroup != null)
                {
                    ApplicationVM.Instance.RefreshConnectionData(deviceInfoSBox.IPAddress, false, true);
                    deviceInfoCabinetGroup.NotifyUI();
                }

                if (deviceInfoSBoxSibling != null && deviceInfoCabinetGroupSibling != null)
                {
                    ApplicationVM.Instance.RefreshConnectionData(deviceInfoSBoxSibling.IPAddress, false, true);
                    deviceInfoCabinetGroupSibling.NotifyUI();
                }

                deviceInfoCabinetGroup?.NotifyUIVideoPath();
                deviceInfoCabinetGroupSibling?.NotifyUIVideoPath();
                ApplicationVM.Instance.ViewPortVM.RefreshCurrentViewport();
            }
            else
            {
                // Non-pillar models: the CTRL_CONFIG query runs for every cabinet first, with
                // failures logged per cabinet, before any cabinet data is read in the next loop.
                foreach (DeviceInfo deviceInfoCabinet in deviceInfoCabinetGroup.SubDevices)
                {
                    if (!cliWrapper.GetCabinetSetting(ManagedCabinetSettingCommand.CTRL_CONFIG, deviceInfoSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId))
                    {
                        ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId, "Failed to get Video Path.", true, true);
                    }
                }

                foreach (DeviceInfo deviceInfoCabinet in deviceInfoCabinetGroup.SubDevices)
                {
                    // VideoPath is copied only when GetCabinetData returns a record; otherwise the
                    // cabinet keeps its previous value.
                    ManagedCabinetData cabinetData = cliWrapper.GetCabinetData(deviceInfoSBox.IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId);
                    if (cabinetData != null)
                    {
                        deviceInfoCabinet.VideoPath = cabinetData.VideoPath;
                    }
                }
            }

            // View mode 1 is set on the group and its sub-devices, and on the sibling's when a
            // sibling SBox was found. button_VideoPathHide_Click later sets these back to 0.
            deviceInfoSBox.IsConnecting = false;
            deviceInfoCabinetGroup.ViewPortViewMode = 1;
            deviceInfoCabinetGroup.SubDevices.ForEach(x => x.ViewPortViewMode = 1);

            if (deviceInfoSBoxSibling != null)
            {
                deviceInfoSBoxSibling.IsConnecting = false;
                deviceInfoCabinetGroupSibling.ViewPortViewMode = 1;
                deviceInfoCabinetGroupSibling.SubDevices.ForEach(x => x.ViewPortViewMode = 1);
            }

            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoCabinetGroup.IPAddress, "Show Video Path end.", true, false);
        }

        /// <summary>
        /// Completion handler shared by all video-path workers; it runs on the UI thread. A worker
        /// exception is logged against the current group's IP, or an empty string when there is no
        /// current group. Example: three Normal workers count 3, 2, 1, 0, and only the third
        /// completion closes the dialog.
        /// </summary>
        private void bgworker_WorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, DeviceInfoHelper.CurrentCabinetGroup?.IPAddress ?? string.Empty, e.Error.Message, true, true);
            }
            progressBarCount--;
            if (progressBarCount <= 0)
            {
                // Once the last worker is done, the cursor is reset and the dialog is closed and
                // cleared. This lets the video-path buttons start a new operation.
                CommonHelper.SetDefaultCursor();

                if (progressBar != null)
                {
                    progressBar.CloseProgress();
                    progressBar = null;
                }
            }
        }

        /// <summary>
        /// Copies the twelve ErrorPixelsModule values into each offline own cabinet of the target
        /// group from the source cabinet with the same ZoneId and SetId. Alive target cabinets, and
        /// targets with no matching source, are left unchanged. The parameters are ordered target
        /// first, then source.
        /// </summary>
        void copyLODData(DeviceInfo deviceInfoCabinetGroupTo, DeviceInfo deviceInfoCabinetGroupFrom)
        {
            foreach (DeviceInfo deviceInfoCabinetTo in deviceInfoCabinetGroupTo.SubDevicesOwn)
            {
                if (deviceInfoCabinetTo.AliveStatus == false)
                {
                    DeviceInfo deviceInfoCabinetFrom = deviceInfoCabinetGroupFrom.SubDevicesOwn.FirstOrDefault(x => x.ZoneId == deviceInfoCabinetTo.ZoneId && x.SetId == deviceInfoCabinetTo.SetId);

                    if (deviceInfoCabinetFrom != null)
                    {
                        deviceInfoCabinetTo.ErrorPixelsModule1 = deviceInfoCabinetFrom.ErrorPixelsModule1;
                        deviceInfoCabinetTo.ErrorPixelsModule2 = deviceInfoCabinetFrom.ErrorPixelsModule2;
                        deviceInfoCabinetTo.ErrorPixelsModule3 = deviceInfoCabinetFrom.ErrorPixelsModule3;
                        deviceInfoCabinetTo.ErrorPixelsModule4 = deviceInfoCabinetFrom.ErrorPixelsModule4;
                        deviceInfoCabinetTo.ErrorPixelsModule5 = deviceInfoCabinetFrom.ErrorPixelsModule5;
                        deviceInfoCabinetTo.ErrorPixelsModule6 = deviceInfoCabinetFrom.ErrorPixelsModule6;
                        deviceInfoCabinetTo.ErrorPixelsModule7 = deviceInfoCabinetFrom.ErrorPixelsModule7;
                        deviceInfoCabinetTo.ErrorPixelsModule8 = deviceInfoCabinetFrom.ErrorPixelsModule8;
                        deviceInfoCabinetTo.ErrorPixelsModule9 = deviceInfoCabinetFrom.ErrorPixelsModule9;
                        deviceInfoCabinetTo.ErrorPixelsModule10 = deviceInfoCabinetFrom.ErrorPixelsModule10;
                        deviceInfoCabinetTo.ErrorPixelsModule11 = deviceInfoCabinetFrom.ErrorPixelsModule11;
                        deviceInfoCabinetTo.ErrorPixelsModule12 = deviceInfoCabinetFrom.ErrorPixelsModule12;
                    }
                }
            }
        }

        /// <summary>
        /// Moves the diagnostics view to the previous SBox; btn_Next_Click moves to the next one.
        /// Both are handled entirely by DiagnosticsInfoVM.
        /// </summary>
        private void btn_Prev_Click(object sender, RoutedEventArgs e)
        {
            ApplicationVM.Instance.DiagnosticsInfoVM.SetPrevSBox();
        }

        private void btn_Next_Click(object sender, RoutedEventArgs e)
        {
            ApplicationVM.Instance.DiagnosticsInfoVM.SetNextSBox();
        }

        /// <summary>
        /// Index 0 selects the screen layout view. Its sub-device view modes are reset to 0 only
        /// when both a current SBox and a current cabinet group exist, but the viewport is notified
        /// in either case. Any other index refreshes diagnostics and enters TCon mode.
        /// </summary>
        private void comboBox_ViewMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cmb = sender as ComboBox;

            if (cmb != null)
            {
                ApplicationVM.Instance.ViewPortVM.ViewPortViewModeScreenLayout = cmb.SelectedIndex == 0;
                if (cmb.SelectedIndex == 0)
                {
                    if (DeviceInfoHelper.CurrentSBox != null && DeviceInfoHelper.CurrentCabinetGroup != null)
                    {
                        DeviceInfoHelper.CurrentSBox.SubDevices.ForEach(x => x.ViewPortViewMode = 0);
                        DeviceInfoHelper.CurrentCabinetGroup.SubDevices.ForEach(x => x.ViewPortViewMode = 0);
                    }
                    ApplicationVM.Instance.ViewPortVM.NotifyViewportViewModeChanged();
                }
                else
                {
                    ApplicationVM.Instance.DiagnosticsInfoVM.NotifyUI();
                    // Called directly with null arguments, which the handler does not read.
                    // Switching to diagnostics therefore starts in mode 2.
                    radioButto_TCon_Checked(null, null);
                }
            }
        }

        /// <summary>
        /// Sets view mode 2 on the current cabinet group and its sub-devices, then notifies
        /// diagnostics and the viewport. Nothing happens without a current group.
        /// </summary>
        private void radioButto_TCon_Checked(object sender, RoutedEventArgs e)
        {
            if (DeviceInfoHelper.CurrentCabinetGroup != null)
            {
                DeviceInfoHelper.CurrentCabinetGroup.ViewPortViewMode = 2;
                DeviceInfoHelper.CurrentCabinetGroup.SubDevices.ForEach(x => x.ViewPortViewMode = 2);
                ApplicationVM.Instance.DiagnosticsInfoVM.NotifyUICG();
                ApplicationVM.Instance.ViewPortVM.NotifyViewportViewModeChanged();
            }
        }

        /// <summary>
        /// Same as the TCon handler, with view mode 3.
        /// </summary>
        private void radioButto_SMPS_Checked(object sender, RoutedEventArgs e)
        {
            if (DeviceInfoHelper.CurrentCabinetGroup != null)
            {
                DeviceInfoHelper.CurrentCabinetGroup.ViewPortViewMode = 3;
                DeviceInfoHelper.CurrentCabinetGroup.SubDevices.ForEach(x => x.ViewPortViewMode = 3);
                ApplicationVM.Instance.DiagnosticsInfoVM.NotifyUICG();
                ApplicationVM.Instance.ViewPortVM.NotifyViewportViewModeChanged();
            }

        }

        /// <summary>
        /// Same as the TCon handler, with view mode 4.
        /// </summary>
        private void radioButto_Module_Checked(object sender, RoutedEventArgs e)
        {
            if (DeviceInfoHelper.CurrentCabinetGroup != null)
            {
                DeviceInfoHelper.CurrentCabinetGroup.ViewPortViewMode = 4;
                DeviceInfoHelper.CurrentCabinetGroup.SubDevices.ForEach(x => x.ViewPortViewMode = 4);
                ApplicationVM.Instance.DiagnosticsInfoVM.NotifyUICG();
                ApplicationVM.Instance.ViewPortVM.NotifyViewportViewModeChanged();
            }

        }

        /// <summary>
        /// Same as the TCon handler, with view mode 5.
        /// </summary>
        private void radioButto_Temperature_Checked(object sender, RoutedEventArgs e)
        {
            if (DeviceInfoHelper.CurrentCabinetGroup != null)
            {
                DeviceInfoHelper.CurrentCabinetGroup.ViewPortViewMode = 5;
                DeviceInfoHelper.CurrentCabinetGroup.SubDevices.ForEach(x => x.ViewPortViewMode = 5);
                ApplicationVM.Instance.DiagnosticsInfoVM.NotifyUICG();
                ApplicationVM.Instance.ViewPortVM.NotifyViewportViewModeChanged();
            }
        }
    }
}
