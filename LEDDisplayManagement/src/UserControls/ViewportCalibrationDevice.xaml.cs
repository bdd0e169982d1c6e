using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.MessageBox;
using LEDDisplayManagement.ViewModel;
using static LEDDisplayManagement.ViewModel.DeviceInfo;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LEDDisplayManagement.UserControls
{
    public partial class ViewportCalibrationDevice : UserControl
    {
        static YesNoMessageBox messageBox;

        /// <summary>
        /// Default constructor
        /// </summary>
        public ViewportCalibrationDevice()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A  border was left clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void borderLeft_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Border border = sender as Border;
            ModuleInfo deviceInfoModule = border.DataContext as ModuleInfo;
            ViewportCalibrationDeviceLayout viewportCalDeviceLayout = CommonHelper.FindAncestor<ViewportCalibrationDeviceLayout>(border);

            // Line is already selected on the left edge, is going to be deselected
            if (deviceInfoModule.LeftEdgeSelected == true)
            {
                if (viewportCalDeviceLayout.ShowDeselectLineMessage == true)
                {
                    LEDMessageBoxResult result = LEDMessageBoxResult.Cancel;
                    messageBox = new YesNoMessageBox("Do you really want to deselect this line? The adjusted values will not be applied to the deselected line when you click Apply.", LanguageHelper.GetString("MSGBOX_CAPTION"), (sender1, b) => { result = b; });
                    messageBox.SetDoNotShowAgain();
                    messageBox.ShowDialog();
                    viewportCalDeviceLayout.ShowDeselectLineMessage = messageBox.GetDoNotShowAgain();
                    messageBox = null;

                    // Is not deselected
                    if (result == LEDMessageBoxResult.No || result == LEDMessageBoxResult.Cancel)
                        return;
                }
            }

            // Change selected state
            deviceInfoModule.LeftEdgeSelected = !deviceInfoModule.LeftEdgeSelected;

            // Select or deselect on another cabinet / module
            DeviceInfo deviceInfoCabinet = deviceInfoModule.DeviceInfoParent;
            ModuleInfo deviceInfoModuleRight = deviceInfoCabinet.ModuleInfoCollection.FirstOrDefault(x => x.ModuleXRight >= (deviceInfoModule.ModuleX - 0.1) && x.ModuleXRight <= (deviceInfoModule.ModuleX + 0.1) && x.ModuleY == deviceInfoModule.ModuleY);

            // We found a module in the same cabinet
            if (deviceInfoModuleRight != null)
            {
                // Set the selected state the same
                deviceInfoModuleRight.RightEdgeSelected = deviceInfoModule.LeftEdgeSelected;
            }
            // We didn't found a module in the same cabinet
            else
            {
                // Iterate all cabinets on the same x position as the cabinet which changed
                foreach (DeviceInfo deviceInfo in ApplicationVM.Instance.ViewPortVM.GetViewport(deviceInfoCabinet.IPAddress).ViewPortDevices.FindAll(x => x.XPositionRight == deviceInfoCabinet.XPosition))
                {
                    // Search for the module on the same position as the module which changed
                    ModuleInfo deviceModuleInfoRight = deviceInfo.ModuleInfoCollection.FirstOrDefault(x => x.ModuleXRight >= (deviceInfoModule.ModuleX - 0.1) && x.ModuleXRight <= (deviceInfoModule.ModuleX + 0.1)
                                                                                                              && x.ModuleY >= (deviceInfoModule.ModuleY - 0.1) && x.ModuleY <= (deviceInfoModule.ModuleY + 0.1));
                    if (deviceModuleInfoRight != null)
                    {
                        // Set the selected state the same
                        deviceModuleInfoRight.RightEdgeSelected = deviceInfoModule.LeftEdgeSelected;
                    }
                }
            }

            // Update the status in viewport canvas
            viewportCalDeviceLayout.viewportCanvas_PreviewMouseLeftButtonDown(sender, e, true);

            // Update deselect button
            UpdateDeselectButton(deviceInfoModule.LeftEdgeSelected || IsAnyEdgeSelected(deviceInfoCabinet));
        }

        /// <summary>
        /// A border was top clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void borderTop_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Border border = sender as Border;
            ModuleInfo deviceInfoModule = border.DataContext as ModuleInfo;
            ViewportCalibrationDeviceLayout viewportCalDeviceLayout = CommonHelper.FindAncestor<ViewportCalibrationDeviceLayout>(border);

            // Line is already selected on the top edge, is going to be deselected
            if (deviceInfoModule.TopEdgeSelected == true)
            {
                if (viewportCalDeviceLayout.ShowDeselectLineMessage == true)
                {
                    LEDMessageBoxResult result = LEDMessageBoxResult.Cancel;
                    messageBox = new YesNoMessageBox("Do you really want to deselect this line? The adjusted values will not be applied to the deselected line when you click Apply.", LanguageHelper.GetString("MSGBOX_CAPTION"), (sender1, b) => { result = b; });
                    messageBox.SetDoNotShowAgain();
                    messageBox.ShowDialog();
                    viewportCalDeviceLayout.ShowDeselectLineMessage = messageBox.GetDoNotShowAgain();
                    messageBox = null;

                    // Is not deselected
                    if (result == LEDMessageBoxResult.No || result == LEDMessageBoxResult.Cancel)
                        return;
                }
            }

            // Change selected state
            deviceInfoModule.TopEdgeSelected = !deviceInfoModule.TopEdgeSelected;

            // Select or deselect on another cabinet / module
            DeviceInfo deviceInfoCabinet = deviceInfoModule.DeviceInfoParent;
            ModuleInfo deviceInfoModuleBottom = deviceInfoCabinet.ModuleInfoCollection.FirstOrDefault(x => x.ModuleYBottom >= (deviceInfoModule.ModuleY - 0.1) && x.ModuleYBottom <= (deviceInfoModule.ModuleY + 0.1) && x.ModuleX == deviceInfoModule.ModuleX);

            // We found a module in the same cabinet
            if (deviceInfoModuleBottom != null)
            {
                // Set selected state the same
                deviceInfoModuleBottom.BottomEdgeSelected = deviceInfoModule.TopEdgeSelected;
            }
            // We didn't found a module in the same cabinet
            else
            {
                // Iterate all cabinets on the same y position as the cabinet which changed
                foreach (DeviceInfo deviceInfo in ApplicationVM.Instance.ViewPortVM.GetViewport(deviceInfoCabinet.IPAddress).ViewPortDevices.FindAll(x => x.YPositionBottom == deviceInfoCabinet.YPosition))
                {
                    // Search for the module on the same position as the module which changed
                    ModuleInfo deviceModuleInfoBottom = deviceInfo.ModuleInfoCollection.FirstOrDefault(x => x.ModuleYBottom >= (deviceInfoModule.ModuleY - 0.1) && x.ModuleYBottom <= (deviceInfoModule.ModuleY + 0.1)
                                                                                                                && x.ModuleX >= (deviceInfoModule.ModuleX - 0.1) && x.ModuleX <= (deviceInfoModule.ModuleX + 0.1));
                    if (deviceModuleInfoBottom != null)
                    {
                        // Set selected state the same
                        deviceModuleInfoBottom.BottomEdgeSelected = deviceInfoModule.TopEdgeSelected;
                    }
                }
            }

            // Update the status in viewport canvas
            viewportCalDeviceLayout.viewportCanvas_PreviewMouseLeftButtonDown(sender, e, false);

            // Update deselect button
            UpdateDeselectButton(deviceInfoModule.TopEdgeSelected || IsAnyEdgeSelected(deviceInfoCabinet));
        }

        /// <summary>
        /// A border was right clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void borderRight_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Border border = sender as Border;
            ModuleInfo deviceInfoModule = border.DataContext as ModuleInfo;
            ViewportCalibrationDeviceLayout viewportCalDeviceLayout = CommonHelper.FindAncestor<ViewportCalibrationDeviceLayout>(border);

            // Line is already selected on the right edge, is going to be deselected
            if (deviceInfoModule.RightEdgeSelected == true)
            {
                if (viewportCalDeviceLayout.ShowDeselectLineMessage == true)
                {
                    LEDMessageBoxResult result = LEDMessageBoxResult.Cancel;
                    messageBox = new YesNoMessageBox("Do you really want to deselect this line? The adjusted values will not be applied to the deselected line when you click Apply.", LanguageHelper.GetString("MSGBOX_CAPTION"), (sender1, b) => { result = b; });
                    messageBox.SetDoNotShowAgain();
                    messageBox.ShowDialog();
                    viewportCalDeviceLayout.ShowDeselectLineMessage = messageBox.GetDoNotShowAgain();
                    messageBox = null;

                    // Is not deselected
                    if (result == LEDMessageBoxResult.No || result == LEDMessageBoxResult.Cancel)
                        return;
                }
            }

            // Change selected state
            deviceInfoModule.RightEdgeSelected = !deviceInfoModule.RightEdgeSelected;

            // Select or deselect on another cabinet / module
            DeviceInfo deviceInfoCabinet = deviceInfoModule.DeviceInfoParent;
            ModuleInfo deviceInfoModuleLeft = deviceInfoCabinet.ModuleInfoCollection.FirstOrDefault(x => x.ModuleX >= (deviceInfoModule.ModuleXRight - 0.1) && x.ModuleX <= (deviceInfoModule.ModuleXRight + 0.1) && x.ModuleY == deviceInfoModule.ModuleY);

            // We found a module in the same cabinet
            if (deviceInfoModuleLeft != null)
            {
                // Set the selected state the same
                deviceInfoModuleLeft.LeftEdgeSelected = deviceInfoModule.RightEdgeSelected;
            }
            // We didn't found a module in the same cabinet
            else
            {
                // Iterate all cabinets on the same x position as the cabinet which changed
                foreach (DeviceInfo deviceInfo in ApplicationVM.Instance.ViewPortVM.GetViewport(deviceInfoCabinet.IPAddress).ViewPortDevices.FindAll(x => x.XPosition == deviceInfoCabinet.XPositionRight))
                {
                    // Search for the module on the same position as the module which changed
                    ModuleInfo deviceModuleInfoLeft = deviceInfo.ModuleInfoCollection.FirstOrDefault(x => x.ModuleX >= (deviceInfoModule.ModuleXRight - 0.1) && x.ModuleX <= (deviceInfoModule.ModuleXRight + 0.1)
                                                                                                              && x.ModuleY >= (deviceInfoModule.ModuleY - 0.1) && x.ModuleY <= (deviceInfoModule.ModuleY + 0.1));
                    if (deviceModuleInfoLeft != null)
                    {
                        // Set the selected state the same
                        deviceModuleInfoLeft.LeftEdgeSelected = deviceInfoModule.RightEdgeSelected;
                    }
                }
            }

            // Update the status in viewport canvas
            viewportCalDeviceLayout.viewportCanvas_PreviewMouseLeftButtonDown(sender, e, true);

            // Update deselect button
            UpdateDeselectButton(deviceInfoModule.RightEdgeSelected || IsAnyEdgeSelected(deviceInfoCabinet));
        }

        /// <summary>
        /// A border was bottom clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void borderBottom_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Border border = sender as Border;
            ModuleInfo deviceInfoModule = border.DataContext as ModuleInfo;
            ViewportCalibrationDeviceLayout viewportCalDeviceLayout = CommonHelper.FindAncestor<ViewportCalibrationDeviceLayout>(border);

            // Line is already selected on the bottom edge, is going to be deselected
            if (deviceInfoModule.BottomEdgeSelected == true)
            {
                if (viewportCalDeviceLayout.ShowDeselectLineMessage == true)
                {
                    LEDMessageBoxResult result = LEDMessageBoxResult.Cancel;
                    messageBox = new YesNoMessageBox("Do you really want to deselect this line? The adjusted values will not be applied to the deselected line when you click Apply.", LanguageHelper.GetString("MSGBOX_CAPTION"), (sender1, b) => { result = b; });
                    messageBox.SetDoNotShowAgain();
                    messageBox.ShowDialog();
                    viewportCalDeviceLayout.ShowDeselectLineMessage = messageBox.GetDoNotShowAgain();
                    messageBox = null;

                    // Is not deselected
                    if (result == LEDMessageBoxResult.No || result == LEDMessageBoxResult.Cancel)
                        return;
                }
            }

            // Change selected state
            deviceInfoModule.BottomEdgeSelected = !deviceInfoModule.BottomEdgeSelected;

            // Select or deselect on another cabinet / module
            DeviceInfo deviceInfoCabinet = deviceInfoModule.DeviceInfoParent;
            ModuleInfo deviceInfoModuleTop = deviceInfoCabinet.ModuleInfoCollection.FirstOrDefault(x => x.ModuleY >= (deviceInfoModule.ModuleYBottom - 0.1) && x.ModuleY <= (deviceInfoModule.ModuleYBottom + 0.1) && x.ModuleX == deviceInfoModule.ModuleX);

            // We found a module in the same cabinet
            if (deviceInfoModuleTop != null)
            {
                // Set the selected state the same
                deviceInfoModuleTop.TopEdgeSelected = deviceInfoModule.BottomEdgeSelected;
            }
            // We didn't found a module in the same cabinet
            else
            {
                // Iterate all cabinets on the same y position as the cabinet whichc changed
                foreach (DeviceInfo deviceInfo in ApplicationVM.Instance.ViewPortVM.GetViewport(deviceInfoCabinet.IPAddress).ViewPortDevices.FindAll(x => x.YPosition == deviceInfoCabinet.YPositionBottom))
                {
                    // Search for the module on the same position as the module which changed
                    ModuleInfo deviceModuleInfoTop = deviceInfo.ModuleInfoCollection.FirstOrDefault(x => x.ModuleY >= (deviceInfoModule.ModuleYBottom - 0.1) && x.ModuleY <= (deviceInfoModule.ModuleYBottom + 0.1)
                                                                                                            && x.ModuleX >= (deviceInfoModule.ModuleX - 0.1) && x.ModuleX <= (deviceInfoModule.ModuleX + 0.1));
                    if (deviceModuleInfoTop != null)
                    {
                        // Set the selected state the same
                        deviceModuleInfoTop.TopEdgeSelected = deviceInfoModule.BottomEdgeSelected;
                    }
                }
            }

            // Update the status in viewport canvas
            viewportCalDeviceLayout.viewportCanvas_PreviewMouseLeftButtonDown(sender, e, false);

            // Update deselect button
            UpdateDeselectButton(deviceInfoModule.BottomEdgeSelected || IsAnyEdgeSelected(deviceInfoCabinet));
        }

        /// <summary>
        /// Update the deselect button state
        /// </summary>
        /// <param name="edgeSelected">One of the edges selected</param>
        private void UpdateDeselectButton(bool edgeSelected)
        {
            // Line is going to be selected
            if (edgeSelected == true)
            {
                ApplicationVM.Instance.InformationVM.IsMinimumOneEdgeSelected = true;
            }

            // Line is going to be deselected
            if (edgeSelected == false)
            {
                ApplicationVM.Instance.InformationVM.IsMinimumOneEdgeSelected = false;
            }
        }

        /// <summary>
        /// Check whether any edge in the viewport of the cabinet is selected
        /// </summary>
        /// <param name="deviceInfoCabinet">Cabinet in the viewport</param>
        private static bool IsAnyEdgeSelected(DeviceInfo deviceInfoCabinet)
        {
            return ApplicationVM.Instance.ViewPortVM.GetViewport(deviceInfoCabinet.IPAddress).ViewPortDevices.Any(d => d.ModuleInfoCollection.Any(m => m.LeftEdgeSelected || m.TopEdgeSelected || m.RightEdgeSelected || m.BottomEdgeSelected));
        }
    }
}
