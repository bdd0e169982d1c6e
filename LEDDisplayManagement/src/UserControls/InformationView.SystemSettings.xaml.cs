using LEDDisplayManagement.Controls;
using LEDDisplayManagement.Dialogs;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;
using LEDWorkflowCLIWrapper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace LEDDisplayManagement.UserControls
{
    /// <summary>
    /// Interaction logic for InformationView.xaml
    /// </summary>
    public partial class InformationView : UserControl
    {
        #region Image Settings

        #region Frame Rate Multiplication

        /// <summary>
        /// Event handler for FrameRateMultiplication selection change
        /// </summary>
        private void combo_FrameRateMultiplicationSBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.controlValueChangedByUser)
            {
                if (InformationVM.ExecuteCommand && this.progressBar == null)
                {
                    controlValueChangedByUser = false;
                    progressBarCount = 0;
                    #region Progress Bar for Frame Rate Multiplication Change
                    this.progressBar = new LEDDisplayManagement.Dialogs.ProgressBar(LanguageHelper.GetString("msgBeingUpdated"), false, null, true);

                    if (this.progressBar != null)
                    {
                        // Cycle through device list and update frame rate multiplication                    
                        List<DeviceInfo> deviceList = TreeViewVM.GetSelectedDeviceList(false);
                        foreach (DeviceInfo deviceInfo in deviceList)
                        {
                            // Update the frame rate multiplication of the display
                            BackgroundWorker bgworkerFrameRateMultiplicationSBox = new BackgroundWorker();
                            bgworkerFrameRateMultiplicationSBox.DoWork += bgworker_FrameRateMultiplicationSBox_DoWork;
                            bgworkerFrameRateMultiplicationSBox.RunWorkerCompleted += bgworker_GroupCommands_WorkCompleted;
                            List<object> argumentList = new List<object>() { this.comboFrameRateMultiplicationSBox.SelectedItem, deviceInfo };
                            bgworkerFrameRateMultiplicationSBox.RunWorkerAsync(argumentList);
                            this.progressBarCount++;
                        }
                        // Show the progress bar content
                        if(this.progressBarCount>0)
                        { 
                        this.progressBar.ShowProgress();
                        }
                    }
                    #endregion
                }
            }
        }

        /// <summary>
        /// Background worker to update the frame rate multiplication of the display
        /// </summary>
        private void bgworker_FrameRateMultiplicationSBox_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> argumentList = e.Argument as List<object>; // argumentList[0] = value <String>, [1] = target device <DeviceInfo>      
            DeviceInfo deviceInfo = argumentList[1] as DeviceInfo;

            // Save the current value
            string currentValue = deviceInfo.FrameRateMultiplication;
            deviceInfo.FrameRateMultiplication = argumentList[0] as String;
            int[] data = new int[1] { UIHelpers.FrameRateMultiplicationDictionary[deviceInfo.FrameRateMultiplication] };

            // Make call to network utility
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            if (ledWorkflowCLIWrapper.SetPictureSetting(ManagedPictureSettingCommand.CONTROL_PICTURE_CONTROL_SBOX_FRAMERATE_MULTIPLICATION, deviceInfo.IPAddress, false, data))
            {
                // Update device database
                ledWorkflowCLIWrapper.UpdateSBoxFrameRateMultiplicationDB(deviceInfo.IPAddress, data[0]);
            }
            else
            {
                // Revert the displayed control value back to its original value.
                deviceInfo.FrameRateMultiplication = currentValue;

                // Report error
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress, "Failed to change LED Frame Rate Multiplier.", true, true);
            }
        }

        #endregion

        #region Color Space

        /// <summary>
        /// Color Space button clicked, display Color Space dialog
        /// </summary>
        private void button_ColorSpace_Click(object sender, RoutedEventArgs e)
        {
            Dialogs.ColorSpace colorSpace = new Dialogs.ColorSpace();
            colorSpace.Owner = Application.Current.MainWindow;
            colorSpace.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            colorSpace.ShowDialog();
        }

        #endregion

        #region HDMI_UHD Color

        /// <summary>
        ///HDMI_UHD Color button clicked, display HDMI_UHD Color dialog
        /// </summary>
        private void button_HDMIUHDColor_Click(object sender, RoutedEventArgs e)
        {
            Dialogs.HdmiUHDColor hdmiUHDColor = new Dialogs.HdmiUHDColor();
            hdmiUHDColor.Owner =Application.Current.MainWindow;
            hdmiUHDColor.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            hdmiUHDColor.ShowDialog();
        }

        private void button_ConnectToServer_Click(object sender, RoutedEventArgs e)
        {
            Dialogs.ConnectToServer connectToServer = new Dialogs.ConnectToServer();
            connectToServer.Owner = Application.Current.MainWindow;
            connectToServer.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            connectToServer.ShowDialog();
        }

        #endregion

        #endregion

        #region System Settings

        #region AC Power On
        /// <summary>
        /// Event handler for AutoPowerOn selection change
        /// </summary>
        private void combo_AutoPowerOn_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.controlValueChangedByUser)
            {
                if (InformationVM.ExecuteCommand)
                {
                    controlValueChangedByUser = false;

                    #region cool - cursors
                    CommonHelper.SetWaitCursor();
                    #endregion

                    // Cycle through device list and update auto power on
                    List<DeviceInfo> deviceList = TreeViewVM.GetSelectedDeviceList(false);
                    foreach (DeviceInfo deviceInfo in deviceList)
                    {
                        // Update the auto power on of the display
                        BackgroundWorker bgworkerAutoPowerOn = new BackgroundWorker();
                        bgworkerAutoPowerOn.DoWork += bgworker_AutoPowerOn_DoWork;
                        bgworkerAutoPowerOn.RunWorkerCompleted += bgworker_CursorOnly_WorkCompleted;
                        List<object> argumentList = new List<object>() { this.comboAutoPowerOn.SelectedItem.ToString(), deviceInfo };
                        bgworkerAutoPowerOn.RunWorkerAsync(argumentList);
                    }
                }
            }
        }

        /// <summary>
        /// Background worker to update the auto power on of the display
        /// </summary>
        private void bgworker_AutoPowerOn_DoWork(object sender, DoWorkEventArgs e)
        {
            // Background worker      
            List<object> argumentList = e.Argument as List<object>; // argumentList[0] = value <String>, [1] = target device <DeviceInfo>      
            DeviceInfo deviceInfo = argumentList[1] as DeviceInfo;

            // Save the current value
            string currentValue = deviceInfo.AutoPowerOn;
            deviceInfo.AutoPowerOn = argumentList[0] as String; // Set the new control value            
            
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            byte[] data = new byte[1] { (byte)UIHelpers.AutoPowerOnDictionary[deviceInfo.AutoPowerOn] };
            
            // Update monitor device
            if (ledWorkflowCLIWrapper.SetSystemSetting(ManagedSystemSettingCommand.CONTROL_SYSTEM_CONTROL_SBOX_AUTO_POWER_ON, deviceInfo.IPAddress, false, data))
            {
                ledWorkflowCLIWrapper.UpdateSBoxAutoPowerOnDB(deviceInfo.IPAddress, Convert.ToBoolean(data[0]));
            }
            else
            {
                // Revert the displayed control value back to its original value.
                deviceInfo.AutoPowerOn = currentValue;

                // Report error
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress, "Failed to change Auto Power On.", true, true);
            }
        }
        #endregion

        #region Auto Power Off

        /// <summary>
        /// Event handler for AutoPowerOff selection change
        /// </summary>
        private void combo_AutoPowerOff_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.controlValueChangedByUser)
            {
                if (InformationVM.ExecuteCommand)
                {
                    controlValueChangedByUser = false;

                    #region cool - cursors
                    CommonHelper.SetWaitCursor();
                    #endregion

                    // Cycle through device list and update auto power off
                    List<DeviceInfo> deviceList = TreeViewVM.GetSelectedDeviceList(false);
                    foreach (DeviceInfo deviceInfo in deviceList)
                    {
                        // Update the auto power off of the display
                        BackgroundWorker bgworkerAutoPowerOff = new BackgroundWorker();
                        bgworkerAutoPowerOff.DoWork += bgworker_AutoPowerOff_DoWork;
                        bgworkerAutoPowerOff.RunWorkerCompleted += bgworker_CursorOnly_WorkCompleted;
                        List<object> argumentList = new List<object>() { this.comboAutoPowerOff.SelectedItem.ToString(), deviceInfo };
                        bgworkerAutoPowerOff.RunWorkerAsync(argumentList);
                    }
                }
            }
        }

        /// <summary>
        /// Background worker to update the auto power off of the display
        /// </summary>
        private void bgworker_AutoPowerOff_DoWork(object sender, DoWorkEventArgs e)
        {
            // Background worker      
            List<object> argumentList = e.Argument as List<object>; // argumentList[0] = value <String>, [1] = target device <DeviceInfo>      
            DeviceInfo deviceInfo = argumentList[1] as DeviceInfo;

            // Save the current value
            string currentValue = deviceInfo.AutoPowerOff;
            deviceInfo.AutoPowerOff = argumentList[0] as String; // Set the new control value            

            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            byte[] data = new byte[1] { (byte)UIHelpers.AutoPowerOffCombinedDictionary[deviceInfo.AutoPowerOff] };
            // Make call to network utility to set the auto power off
            if (ledWorkflowCLIWrapper.SetSystemSetting(ManagedSystemSettingCommand.CONTROL_SYSTEM_CONTROL_SBOX_AUTO_POWER_OFF, deviceInfo.IPAddress, false, data))
            {
                // Update device database
                ledWorkflowCLIWrapper.UpdateSBoxAutoPowerOffDB(deviceInfo.IPAddress, (int)data[0]);
            }
            else
            {
                // Revert the displayed control value back to its original value.
                deviceInfo.AutoPowerOff = currentValue;

                // Report error
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress, "Failed to change Auto Power Off.", true, true);
            }
        }
        #endregion

        #region Standby Control

        /// <summary>
        /// Event handler for StandbyControl selection change
        /// </summary>
        private void combo_StandbyControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.controlValueChangedByUser)
            {
                if (InformationVM.ExecuteCommand)
                {
                    controlValueChangedByUser = false;

                    #region cool - cursors
                    CommonHelper.SetWaitCursor();
                    #endregion

                    // Cycle through device list and update standby control
                    List<DeviceInfo> deviceList = TreeViewVM.GetSelectedDeviceList(false);
                    foreach (DeviceInfo deviceInfo in deviceList)
                    {
                        // Update the standby control of the display
                        BackgroundWorker bgworkerStandbyControl = new BackgroundWorker();
                        bgworkerStandbyControl.DoWork += bgworker_StandbyControl_DoWork;
                        bgworkerStandbyControl.RunWorkerCompleted += bgworker_CursorOnly_WorkCompleted;
                        List<object> argumentList = new List<object>() { this.comboStandbyControl.SelectedItem.ToString(), deviceInfo };
                        bgworkerStandbyControl.RunWorkerAsync(argumentList);
                    }
                }
            }
        }

        /// <summary>
        /// Background worker to update the standby control of the display
        /// </summary>
        private void bgworker_StandbyControl_DoWork(object sender, DoWorkEventArgs e)
        {
            // Background worker      
            List<object> argumentList = e.Argument as List<object>; // argumentList[0] = value <String>, [1] = target device <DeviceInfo>      
            DeviceInfo deviceInfo = argumentList[1] as DeviceInfo;

            // Save the current value
            string currentValue = deviceInfo.StandbyControl;
            deviceInfo.StandbyControl = argumentList[0] as String; // Set the new control value            

            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            byte[] data = new byte[1] { (byte)UIHelpers.StandbyControlDictionary[deviceInfo.StandbyControl] };

            // Make call to network utility to set the standby control
            if (ledWorkflowCLIWrapper.SetSystemSetting(ManagedSystemSettingCommand.CONTROL_SYSTEM_CONTROL_SBOX_STANDBY_CONTROL, deviceInfo.IPAddress, false, data))
            {
                // Update device database
                ledWorkflowCLIWrapper.UpdateSBoxStandbyControlDB(deviceInfo.IPAddress, (int)data[0]);
            }
            else
            {
                // Revert the displayed control value back to its original value.
                deviceInfo.StandbyControl = currentValue;

                // Report error
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress, "Failed to change Standby Control.", true, true);
            }
        }
        #endregion

        #region Network Standby

        /// <summary>
        /// Event handler for NetworkStandby selection change
        /// </summary>
        private void combo_NetworkStandby_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.controlValueChangedByUser)
            {
                if (InformationVM.ExecuteCommand)
                {
                    controlValueChangedByUser = false;

                    #region cool - cursors
                    CommonHelper.SetWaitCursor();
                    #endregion

                    // Cycle through device list and update network standby
                    List<DeviceInfo> deviceList = TreeViewVM.GetSelectedDeviceList(false);
                    foreach (DeviceInfo deviceInfo in deviceList)
                    {
                        // Update the network standby of the display
                        BackgroundWorker bgworkerNetworkStandby = new BackgroundWorker();
                        bgworkerNetworkStandby.DoWork += bgworker_NetworkStandby_DoWork;
                        bgworkerNetworkStandby.RunWorkerCompleted += bgworker_CursorOnly_WorkCompleted;
                        List<object> argumentList = new List<object>() { this.comboNetworkStandby.SelectedItem.ToString(), deviceInfo };
                        bgworkerNetworkStandby.RunWorkerAsync(argumentList);
                    }
                }
            }
        }

        /// <summary>
        /// Background worker to update the network standby of the display
        /// </summary>
        private void bgworker_NetworkStandby_DoWork(object sender, DoWorkEventArgs e)
        {
            // Background worker      
            List<object> argumentList = e.Argument as List<object>; // argumentList[0] = value <String>, [1] = target device <DeviceInfo>      
            DeviceInfo deviceInfo = argumentList[1] as DeviceInfo;

            // Save the current value
            string currentValue = deviceInfo.NetworkStandby;
            deviceInfo.NetworkStandby = argumentList[0] as String; // Set the new control value
            
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            byte[] data = new byte[1] { (byte)UIHelpers.NetworkStandbyDictionary[deviceInfo.NetworkStandby] };

            // Update monitor device
            if (ledWorkflowCLIWrapper.SetSystemSetting(ManagedSystemSettingCommand.CONTROL_SYSTEM_CONTROL_SBOX_NETWORK_STANDBY, deviceInfo.IPAddress, false, data))
            {
                ledWorkflowCLIWrapper.UpdateSBoxNetworkStandByControlDB(deviceInfo.IPAddress, Convert.ToBoolean(data[0]));
            }
            else
            {
                // Revert the displayed control value back to its original value.
                deviceInfo.NetworkStandby = currentValue;

                // Report error
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress, "Failed to change Network Standby.", true, true);
            }
        }
        #endregion

        #region Eco Sensor
        /// <summary>
        /// Event handler for EcoSensor on click
        /// </summary>
        private void tgbtn_EcoSensor_Click(object sender, RoutedEventArgs e)
        {
            #region cool - cursors
            CommonHelper.SetWaitCursor();           
            #endregion


            // Cycle through device list and update EcoSensor status
            List<DeviceInfo> deviceList = TreeViewVM.GetSelectedDeviceList(false);
            foreach (DeviceInfo deviceInfo in deviceList)
            {
                // Update the EcoSensor status of the display
                if (this.tgbtnEcoSensor.IsChecked == true)
                {
                    BackgroundWorker bgworkerEcoSensorOnOff = new BackgroundWorker();
                    bgworkerEcoSensorOnOff.DoWork += bgworker_EcoSensorOnOff_DoWork;
                    bgworkerEcoSensorOnOff.RunWorkerCompleted += bgworker_CursorOnly_WorkCompleted;
                    List<object> argumentList = new List<object>() { (byte)1, deviceInfo };
                    bgworkerEcoSensorOnOff.RunWorkerAsync(argumentList);
                }
                else
                {
                    BackgroundWorker bgworkerEcoSensorOnOff = new BackgroundWorker();
                    bgworkerEcoSensorOnOff.DoWork += bgworker_EcoSensorOnOff_DoWork;
                    bgworkerEcoSensorOnOff.RunWorkerCompleted += bgworker_CursorOnly_WorkCompleted;
                    List<object> argumentList = new List<object>() { (byte)0, deviceInfo };
                    bgworkerEcoSensorOnOff.RunWorkerAsync(argumentList);
                }
            }
        }
        /// <summary>
        /// Background worker to update the EcoSensor status of the display
        /// </summary>
        private void bgworker_EcoSensorOnOff_DoWork(object sender, DoWorkEventArgs e)
        {
            // Background worker      
            List<object> argumentList = e.Argument as List<object>; // argumentList[0] = value <byte>, [1] = target device <DeviceInfo>      
            byte isOn = (byte)argumentList[0];
            DeviceInfo deviceInfo = argumentList[1] as DeviceInfo;
            byte[] data = new byte[1] { isOn };
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            // Save the current value
            bool currentValue = deviceInfo.EcoSensor;
            deviceInfo.EcoSensor = Convert.ToBoolean(isOn); // Set the new control value

            // Update monitor device
            if (ledWorkflowCLIWrapper.SetSystemSetting(ManagedSystemSettingCommand.SET_ECO_SENSOR, deviceInfo.IPAddress, false, data))
            {
                // Get the EcoSensor dependent values from the sbox data
                ManagedSBoxData managedData = ledWorkflowCLIWrapper.GetSBoxData(deviceInfo.IPAddress);

                deviceInfo.MinimumBrightness = managedData.MinimumBrightness;

                // Process succeeded
                ledWorkflowCLIWrapper.UpdateSBoxEcoSensorDB(deviceInfo.IPAddress, Convert.ToBoolean(data[0]));
                ledWorkflowCLIWrapper.UpdateSBoxMinimumBrightnessDB(deviceInfo.IPAddress, deviceInfo.MinimumBrightness);

                deviceInfo.EcoSensorReponseCommand = true;
            }
            else
            {
                // The process failed
                // Revert the displayed control value back to its original value.
                deviceInfo.EcoSensor = currentValue;

                deviceInfo.EcoSensorReponseCommand = false;

                // Report error
                if (isOn == 1)
                {
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress, "Failed to set EcoSensor On.", true, true);
                }
                else
                {
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress, "Failed to set EcoSensor Off.", true, true);
                }
            }
        }
        #endregion


        /// <summary>
        /// Event handler for Minmum Brightness change
        /// </summary>
        private void spinner_MinBrightness_OnValueChanged(object sender, EventArgs e)
        {
            // Signaling Spinner Events
            if (InformationVM.ExecuteCommand)
            {
                #region cool - cursors
                CommonHelper.SetWaitCursor();
                #endregion

                // Cycle through device list and update minimum brightness
                List<DeviceInfo> deviceList = TreeViewVM.GetSelectedDeviceList(false);
                foreach (DeviceInfo deviceInfo in deviceList)
                {
                    if (deviceInfo.IsTizenSBox == true)
                    {
                        BackgroundWorker bgworkerMinBrightnessChange = new BackgroundWorker();
                        bgworkerMinBrightnessChange.DoWork += bgworker_MinBrightness_DoWork;
                        bgworkerMinBrightnessChange.RunWorkerCompleted += bgworker_CursorOnly_WorkCompleted;
                        List<object> argumentList2 = new List<object>() { int.Parse(this.spinnerMinimumBrightness.SpinnerValue, CultureInfo.InvariantCulture), deviceInfo };
                        bgworkerMinBrightnessChange.RunWorkerAsync(argumentList2);
                    }
                }
            }
        }
        /// <summary>
        /// Background worker to update the Minmum Brightness
        /// </summary>
        private void bgworker_MinBrightness_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> argumentList = e.Argument as List<object>; // argumentList[0] = value <int>, [1] = target device <DeviceInfo>      
            DeviceInfo deviceInfo = argumentList[1] as DeviceInfo;

            // Save the current value
            int currentValue = deviceInfo.MinimumBrightness;
            deviceInfo.MinimumBrightness = (int)argumentList[0]; // Set the new control value
            byte[] data = new byte[1] { (byte)deviceInfo.MinimumBrightness };

            // Make call to network utility to update brightness
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            if (ledWorkflowCLIWrapper.SetSystemSetting(ManagedSystemSettingCommand.SET_MINIMUM_BRIGHTNESS_ONOFF, deviceInfo.IPAddress, false, data))
            {
                ledWorkflowCLIWrapper.UpdateSBoxMinimumBrightnessDB(deviceInfo.IPAddress, (int)data[0]);
            }
            else
            {
                // Revert the displayed control value back to its original value.
                deviceInfo.MinimumBrightness = currentValue;

                // Report error
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress, "Failed to change MinimumBrightness.", true, true);
            }
        }


        #region DirectorMode

        /// <summary>
        /// Event handler for DICOM Simulation Mode on click
        /// </summary>
        private void tgbtn_DICOMSimulationMode_Click(object sender, RoutedEventArgs e)
        {
            if (this.progressBar == null)
            {
                this.progressBarCount = 0;
                this.progressBar = new LEDDisplayManagement.Dialogs.ProgressBar(LanguageHelper.GetString("msgRequestingPresentationMode"), false, null, true);
                foreach (DeviceInfo deviceInfo in TreeViewVM.GetSelectedDeviceList(false))
                {
                    BackgroundWorker bgworkerDICOMSimulationModeOnOff = new BackgroundWorker();
                    bgworkerDICOMSimulationModeOnOff.DoWork += bgworker_DICOMSimulationModeOnOff_DoWork;
                    bgworkerDICOMSimulationModeOnOff.RunWorkerCompleted += bgworker_GroupCommands_WorkCompleted;
                    bgworkerDICOMSimulationModeOnOff.RunWorkerAsync(new List<object>() { this.tgbtnDICOMSimulationMode.IsChecked == true ? 1 : 0, deviceInfo });
                    this.progressBarCount++;
                }

                if (this.progressBarCount > 0)
                {
                    this.progressBar.ShowProgress();
                }
                else
                {
                    progressBar = null;
                }
            }
        }

        /// <summary>
        /// Background worker to update the DICOM Simulation Mode status of the display
        /// </summary>
        private void bgworker_DICOMSimulationModeOnOff_DoWork(object sender, DoWorkEventArgs e)
        {
            // Background worker      
            List<object> argumentList = e.Argument as List<object>; // argumentList[0] = value <int>, [1] = target device <DeviceInfo>      
            int isOn = (int)argumentList[0];
            DeviceInfo deviceInfo = argumentList[1] as DeviceInfo;
            byte[] data = new byte[1] { (byte)isOn };

            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress, string.Format(CultureInfo.InvariantCulture, "Set DICOM Simulation Mode start."), true, false);

            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            // Save the current value
            bool currentValue = deviceInfo.DICOMSimulationMode;
            deviceInfo.DICOMSimulationMode = Convert.ToBoolean(isOn); // Set the new control value

            // Update monitor device
            if (ledWorkflowCLIWrapper.SetSystemSetting(ManagedSystemSettingCommand.Controll_SYSTEM_CONTROL_SBOX_DICOM_SIMULATION_MODE, deviceInfo.IPAddress, false, data))
            {
                // The process succeeded
                ledWorkflowCLIWrapper.UpdateSBoxDICOMSimulationModeDB(deviceInfo.IPAddress, Convert.ToBoolean(data[0]));

                // Update display data
                ApplicationVM.Instance.RefreshConnectionData(deviceInfo.IPAddress, false, false);

                // Notify change in DM
                deviceInfo.NotifyPictureMode();               
            }
            else
            {
                // The process failed
                // Revert the displayed control value back to its original value.
                deviceInfo.DICOMSimulationMode = currentValue;

                // Report error
                if (isOn == 1)
                {
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress, "Failed to set DICOM Simulation Mode On.", true, true);
                }
                else
                {
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress, "Failed to set DICOM Simulation Mode Off.", true, true);
                }
            }

            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress, string.Format(CultureInfo.InvariantCulture, "Set DICOM Simulation Mode end."), true, false);
        }

        /// <summary>
        /// Event handler for DirectorMode on click
        /// </summary>
        private void tgbtn_DirectorMode_Click(object sender, RoutedEventArgs e)
        {
            if (this.progressBar == null)
            {
                this.progressBarCount = 0;

                #region progressbar
                this.progressBar = new LEDDisplayManagement.Dialogs.ProgressBar(LanguageHelper.GetString("msgRequestingPresentationMode"), false, null, true);

                if (this.progressBar != null)
                {
                    // Cycle through device list and update director mode
                    List<DeviceInfo> deviceList = TreeViewVM.GetSelectedDeviceList(false);

                    foreach (DeviceInfo deviceInfo in deviceList)
                    {
                        // Update the director mode of the display
                        if (this.tgbtnDirectorMode.IsChecked == true)
                        {
                            BackgroundWorker bgworkerDirectorModeOnOff = new BackgroundWorker();
                            bgworkerDirectorModeOnOff.DoWork += bgworker_DirectorModeOnOff_DoWork;
                            bgworkerDirectorModeOnOff.RunWorkerCompleted += bgworker_GroupCommands_WorkCompleted;
                            List<object> argumentList = new List<object>() { 1, deviceInfo };
                            bgworkerDirectorModeOnOff.RunWorkerAsync(argumentList);

                            this.progressBarCount++;

                        }
                        else
                        {
                            BackgroundWorker bgworkerDirectorModeOnOff = new BackgroundWorker();
                            bgworkerDirectorModeOnOff.DoWork += bgworker_DirectorModeOnOff_DoWork;
                            bgworkerDirectorModeOnOff.RunWorkerCompleted += bgworker_GroupCommands_WorkCompleted;
                            List<object> argumentList = new List<object>() { 0, deviceInfo };
                            bgworkerDirectorModeOnOff.RunWorkerAsync(argumentList);

                            progressBarCount++;
                        }
                    }

                    // Show the progress bar content
                    if (this.progressBarCount > 0)
                    {
                        this.progressBar.ShowProgress();
                    }
                    else
                    {
                        progressBar = null;
                    }

                }
                #endregion
            }

        }

        /// <summary>
        /// Background worker to update the DirectorMode status of the display
        /// </summary>
        private void bgworker_DirectorModeOnOff_DoWork(object sender, DoWorkEventArgs e)
        {
            // Background worker      
            List<object> argumentList = e.Argument as List<object>; // argumentList[0] = value <int>, [1] = target device <DeviceInfo>      
            int isOn = (int)argumentList[0];
            DeviceInfo deviceInfo = argumentList[1] as DeviceInfo;
            byte[] data = new byte[1] { (byte)isOn };

            LEDDisplayManagement.ViewModel.ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress, string.Format(CultureInfo.InvariantCulture, "Set Director Mode start."), true, false);

            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            // Save the current value
            bool currentValue = deviceInfo.DirectorMode;
            deviceInfo.DirectorMode = Convert.ToBoolean(isOn); // Set the new control value

            // Update monitor device
            if (ledWorkflowCLIWrapper.SetSystemSetting(ManagedSystemSettingCommand.Controll_SYSTEM_CONTROL_SBOX_DIRECTOR_MODE, deviceInfo.IPAddress, false, data))
            {
                // The process succeeded
                ledWorkflowCLIWrapper.UpdateSBoxDirectorModeDB(deviceInfo.IPAddress, Convert.ToBoolean(data[0]));

                // Update display data
                LEDDisplayManagement.ViewModel.ApplicationVM.Instance.RefreshConnectionData(deviceInfo.IPAddress, false, false);

                // Notify change in DM
                deviceInfo.NotifyPictureMode();
            }
            else
            {
                // The process failed
                // Revert the displayed control value back to its original value.
                deviceInfo.DirectorMode = currentValue;

                // Report error
                if (isOn == 1)
                {
                    LEDDisplayManagement.ViewModel.ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress, "Failed to set Director Mode On.", true, true);
                }
                else
                {
                    LEDDisplayManagement.ViewModel.ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress, "Failed to set Director Mode Off.", true, true);
                }
            }

            LEDDisplayManagement.ViewModel.ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress, string.Format(CultureInfo.InvariantCulture, "Set Director Mode end."), true, false);
        }

        #endregion

        #region AdaptivePictureMode

        /// <summary>
        /// Event handler for AdaptivePictureMode on click
        /// </summary>
        private void tgbtn_AdaptivePictureMode_Click(object sender, RoutedEventArgs e)
        {
            if (this.progressBar == null)
            {
                this.progressBarCount = 0;

                #region progressbar
                this.progressBar = new LEDDisplayManagement.Dialogs.ProgressBar(LanguageHelper.GetString("msgRequestingPresentationMode"), false, null, true);

                if (this.progressBar != null)
                {
                    // Cycle through device list and update adaptive picture mode
                    List<DeviceInfo> deviceList = TreeViewVM.GetSelectedDeviceList(false);
                    foreach (DeviceInfo deviceInfo in deviceList)
                    {
                        // Update the adaptive picture mode of the display
                        if (this.tgbtnAdaptivePicture.IsChecked == true)
                        {
                            BackgroundWorker bgworkerAdaptivePictureModeOnOff = new BackgroundWorker();
                            bgworkerAdaptivePictureModeOnOff.DoWork += bgworker_AdaptivePictureModeOnOff_DoWork;
                            bgworkerAdaptivePictureModeOnOff.RunWorkerCompleted += bgworker_GroupCommands_WorkCompleted;
                            List<object> argumentList = new List<object>() { 1, deviceInfo };
                            bgworkerAdaptivePictureModeOnOff.RunWorkerAsync(argumentList);

                            progressBarCount++;
                        }
                        else
                        {
                            BackgroundWorker bgworkerAdaptivePictureModeOnOff = new BackgroundWorker();
                            bgworkerAdaptivePictureModeOnOff.DoWork += bgworker_AdaptivePictureModeOnOff_DoWork;
                            bgworkerAdaptivePictureModeOnOff.RunWorkerCompleted += bgworker_GroupCommands_WorkCompleted;
                            List<object> argumentList = new List<object>() { 0, deviceInfo };
                            bgworkerAdaptivePictureModeOnOff.RunWorkerAsync(argumentList);

                            progressBarCount++;
                        }
                    }

                    // Show the progress bar content
                    if (this.progressBarCount > 0)
                    {
                        this.progressBar.ShowProgress();
                    }
                    else
                    {
                        progressBar = null;
                    }

                }
                #endregion
            }

        }

        /// <summary>
        /// Background worker to update the AdaptivePictureMode status of the display
        /// </summary>
        private void bgworker_AdaptivePictureModeOnOff_DoWork(object sender, DoWorkEventArgs e)
        {
            // Background worker      
            List<object> argumentList = e.Argument as List<object>; // argumentList[0] = value <int>, [1] = target device <DeviceInfo>      
            int isOn = (int)argumentList[0];
            DeviceInfo deviceInfo = argumentList[1] as DeviceInfo;
            byte[] data = new byte[1] { (byte)isOn };

            LEDDisplayManagement.ViewModel.ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress, string.Format(CultureInfo.InvariantCulture, "Set Adaptive Picture Mode start."), true, false);

            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            // Save the current value
            bool currentValue = deviceInfo.AdaptivePictureMode;
            deviceInfo.AdaptivePictureMode = Convert.ToBoolean(isOn); // Set the new control value

            // Update monitor device
            if (ledWorkflowCLIWrapper.SetSystemSetting(ManagedSystemSettingCommand.Controll_SYSTEM_CONTROL_SBOX_ADAPTIVE_PICTURE_MODE, deviceInfo.IPAddress, false, data))
            {
                // The process succeeded
                ledWorkflowCLIWrapper.UpdateSBoxAdaptivePictureModeDB(deviceInfo.IPAddress, Convert.ToBoolean(data[0]));

                // Update display data
                LEDDisplayManagement.ViewModel.ApplicationVM.Instance.RefreshConnectionData(deviceInfo.IPAddress, false, false);

                // Notify change in DM
                deviceInfo.NotifyPictureMode();
            }
            else
            {
                // The process failed
                // Revert the displayed control value back to its original value.
                deviceInfo.AdaptivePictureMode = currentValue;

                // Report error
                if (isOn == 1)
                {
                    LEDDisplayManagement.ViewModel.ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress, "Failed to set Adaptive Picture Mode On.", true, true);
                }
                else
                {
                    LEDDisplayManagement.ViewModel.ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress, "Failed to set Adaptive Picture Mode Off.", true, true);
                }
            }

            LEDDisplayManagement.ViewModel.ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress, string.Format(CultureInfo.InvariantCulture, "Set Adaptive Picture Mode end."), true, false);
        }
        #endregion

        #endregion
    }
}
