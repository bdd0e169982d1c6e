/*
 * Handles the advanced cabinet settings of the information view. Most setting handlers follow one
 * pattern: on a user change, and while no progress bar is open, they create a ProgressBar, start
 * one BackgroundWorker per selected device and count the workers in progressBarCount. Each worker
 * sends the value through the LEDWorkflowCLIWrapper singleton, copies it onto the group's
 * SubDevices in memory and writes it to the database. The shared fields progressBar,
 * progressBarCount and controlValueChangedByUser tie a batch together, so a second batch cannot
 * start while one is still open. The remaining handlers open modal dialogs owned by the main
 * window.
 */
using LEDDisplayManagement.Controls;
using LEDDisplayManagement.Dialogs;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;
using LEDWorkflowCLIWrapper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ProgressBar = LEDDisplayManagement.Dialogs.ProgressBar;

namespace LEDDisplayManagement.UserControls
{
	public partial class InformationView : UserControl
	{
		#region FRAMERATE MULTIPLICATION

		/// <summary>
		/// Expects args[0] to be the new offset as a boxed int and args[1] the group's DeviceInfo;
		/// the int is unboxed directly.
		/// </summary>
		private void bgworker_VideoPhaseOffset_DoWork(object sender, DoWorkEventArgs e)
		{
			List<object> args = e.Argument as List<object>;
			int newValue = (int)args[0];
			DeviceInfo deviceInfo = args[1] as DeviceInfo;

			int[] param = new int[2];
			param[0] = newValue;
			// The second entry is fixed at 1 here, as in the frame rate multiplication worker;
			// power mode and temperature weight send 0.
			param[1] = 1;
			LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper workFlowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

			// A Tizen cabinet group is addressed through its parent's address; any other device
			// uses its own.
			string ipAddress = (deviceInfo.IsTizenCabinetGroup) ? deviceInfo.IPAddressParent : deviceInfo.IPAddress;

			// The command is sent once, through the first connected cabinet, with the group
			// address. With no connected cabinet, nothing is sent and nothing is updated.
			DeviceInfo subDevice = deviceInfo.SubDevices.FirstOrDefault(x => x.ConnectionStatus == true);

			if (subDevice != null)
			{
				workFlowCLIWrapper.SetCabinetSetting(ManagedCabinetSettingCommand.VIDEO_PHASEOFFSET, ipAddress, subDevice.IPAddress, subDevice.ZoneId, subDevice.SetId, param);

				// Every sub-device takes the new value in memory, disconnected ones included. The
				// result of SetCabinetSetting is not checked first.
				deviceInfo.SubDevices.ForEach(x => x.VideoPhaseOffset = newValue);

				// The database row is selected by the group address, with -1 for set and zone.
				workFlowCLIWrapper.UpdateCabinetVideoPhaseOffsetDB(-1, -1, ipAddress, param[0]);
			}
		}

		private void combo_FrameRateMultiplication_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			#region USER INPUT

			// Acts only on changes made by the user while commands are enabled and no batch is
			// running. An open progress bar blocks a second batch.
			if (controlValueChangedByUser && InformationVM.ExecuteCommand && progressBar == null)
			{
				// Cleared at once, so later selection changes made by code do not send commands
				// again.
				controlValueChangedByUser = false;
				progressBarCount = 0;

				// CREATE PROGRESS BAR
				progressBar = new ProgressBar(LanguageHelper.GetString(1615), false, null, true);

                if (progressBar != null)
                {
                    List<DeviceInfo> devices = TreeViewVM.GetSelectedDeviceList(true);

                    foreach (var device in devices)
                    {
                        // Only connected devices get a worker, and progressBarCount counts exactly
                        // the workers started.
                        if (device.ConnectionStatus)
                        {
                            using (BackgroundWorker worker = new BackgroundWorker())
                            {
                                worker.DoWork += bgworker_FrameRateMultiplication_DoWork;
                                worker.RunWorkerCompleted += bgworker_GroupCommands_WorkCompleted;

                                // Passes the combo's display text; the worker turns it into a
                                // number through the cabinet dictionary.
                                List<object> args = new List<object> { comboFrameRateMultiplication.SelectedItem as string, device };

                                worker.RunWorkerAsync(args);
                                progressBarCount += 1;
                            }
                        }
                    }

                    // Progressbar
                    if (progressBarCount > 0)
                    {
                        // The progress bar is shown only after all workers have been started.
                        progressBar.ShowProgress();
                    }
                    else
                    {
                        // With no connected device, no worker runs; clearing the bar lets the next
                        // change through the guard.
                        progressBar = null;
                    }
                }
			}

			#endregion
		}

		private void bgworker_FrameRateMultiplication_DoWork(object sender, DoWorkEventArgs e)
		{
			List<object> args = e.Argument as List<object>;
			string newValue = args[0] as string;
			DeviceInfo deviceInfoSBoxOrCabinetGroup = args[1] as DeviceInfo;

			int[] param = new int[2];
			// The display text is mapped to the numeric value sent to the device and stored in the
			// database.
			param[0] = UIHelpers.FrameRateMultiplicationDictionaryCabinet[newValue];
			param[1] = 1;
			LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper workFlowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
			
			string ipAddress = (deviceInfoSBoxOrCabinetGroup.IsTizenCabinetGroup) ? deviceInfoSBoxOrCabinetGroup.IPAddressParent : deviceInfoSBoxOrCabinetGroup.IPAddress;

			DeviceInfo deviceInfoCabinet = deviceInfoSBoxOrCabinetGroup.SubDevices.FirstOrDefault(x => x.ConnectionStatus == true);

			if(deviceInfoCabinet != null)
			{
				workFlowCLIWrapper.SetCabinetSetting(ManagedCabinetSettingCommand.FRAME_RATE_MULTIPLICATION, ipAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId, param);

				deviceInfoSBoxOrCabinetGroup.SubDevices.ForEach(x => x.FrameRateMultiplication = newValue);

				workFlowCLIWrapper.UpdateCabinetFrameRateMultiplicationDB(-1, -1, ipAddress, param[0]);
			}

			// Everything below reads back through this cabinet, so the worker ends when no cabinet
			// is connected.
			if (deviceInfoCabinet == null)
			{
				return;
			}

			// Work-around for fw issue that resets the Frame Rate Multiplication value to the default value after being set.
			workFlowCLIWrapper.GetCabinetSetting(ManagedCabinetSettingCommand.FRAME_RATE_MULTIPLICATION, ipAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId);

			// A get request goes out first, then the cabinet's data is read and its
			// FrameRateMultiplication is compared with the value just sent.
			var cabinetData = workFlowCLIWrapper.GetCabinetData(ipAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId);

			if (cabinetData != null && param[0] != cabinetData.FrameRateMultiplication)
			{
				// Reverse lookup from the value the device reports to its display text. With no
				// match, the default pair's null Key leads to DefaultFrameRateMultiplication
				// below.
				var strFrameRateMultiplication = UIHelpers.FrameRateMultiplicationDictionaryCabinet.FirstOrDefault(x => x.Value == cabinetData.FrameRateMultiplication).Key;

				deviceInfoSBoxOrCabinetGroup.SubDevices.ForEach(x => x.FrameRateMultiplication = (strFrameRateMultiplication != null) ? strFrameRateMultiplication : UIHelpers.DefaultFrameRateMultiplication);

                // The log and imgFRM belong to the UI thread. Invoke marshals the work there and
                // blocks this worker until it has run.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    string strMessage = "This setting is automaticaly changed to an optimized value.";

                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications,
                                                           deviceInfoCabinet.IPAddress,
                                                           deviceInfoCabinet.ZoneId,
                                                           2,
                                                           strMessage,
                                                           true, true);

                    // Shows the notice icon; it is hidden again when its tooltip closes.
                    imgFRM.Visibility = Visibility.Visible; 
                });
			}
		}

		private void image_FrameRateMultiplication_ToolTipClosing(object sender, ToolTipEventArgs e)
		{
			imgFRM.Visibility = Visibility.Hidden;
		}

		#endregion

		#region SCANORDER

		private void combo_FPGAScanOrder_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			#region USER INPUT

			// Same guard and batch pattern as frame rate multiplication, with one worker per
			// connected selected device.
			if (controlValueChangedByUser && InformationVM.ExecuteCommand && progressBar == null)
			{
				controlValueChangedByUser = false;
				progressBarCount = 0;

				// CREATE PROGRESS BAR
				progressBar = new ProgressBar(LanguageHelper.GetString(1615), false, null, true);

                if (progressBar != null)
                {
					List<DeviceInfo> devices = TreeViewVM.GetSelectedDeviceList(true);

					foreach (var device in devices)
					{
						if (device.ConnectionStatus)
						{
							using (BackgroundWorker worker = new BackgroundWorker())
							{
								worker.DoWork += bgworker_FPGAScanOrder_DoWork;
								worker.RunWorkerCompleted += bgworker_GroupCommands_WorkCompleted;

								List<object> args = new List<object> { comboFPGAScanOrder.SelectedItem as string, device };

								worker.RunWorkerAsync(args);
								progressBarCount += 1;
							}
						}
					}

					// Progressbar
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

			#endregion
		}

		private void bgworker_FPGAScanOrder_DoWork(object sender, DoWorkEventArgs e)
		{
			List<object> args = e.Argument as List<object>;
			string newValue = args[0] as string;
			DeviceInfo deviceInfoSBoxOrCabinetGroup = args[1] as DeviceInfo;

			int[] param = new int[2];
			// The second entry starts at 0 and is raised to 1 only on the group-wide path below.
			param[0] = UIHelpers.FPGAScanOrderDictionary[newValue];
			param[1] = 0;
			LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper workFlowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

			string ipAddress = (deviceInfoSBoxOrCabinetGroup.IsTizenCabinetGroup) ? deviceInfoSBoxOrCabinetGroup.IPAddressParent : deviceInfoSBoxOrCabinetGroup.IPAddress;

			// The test uses the currently selected tree node, not the worker's device. A Tizen
			// S-Box, or a node whose sub-devices are all selected in the viewport, gets one
			// group-wide command; All is also true for an empty list.
			if (DeviceInfoHelper.CurrentNode.IsTizenSBox || DeviceInfoHelper.CurrentNode.SubDevices.All(x => x.IsSelectedInViewPort))
			{
				param[1] = 1;

				// Group-wide path: the command goes through the first connected cabinet only. With
				// none connected, nothing is sent or stored.
				DeviceInfo subDevice = deviceInfoSBoxOrCabinetGroup.SubDevices.FirstOrDefault(x => x.ConnectionStatus == true);

				if (subDevice != null)
				{
					workFlowCLIWrapper.SetCabinetSetting(ManagedCabinetSettingCommand.FPGA_SCAN_ORDER, ipAddress, subDevice.IPAddress, subDevice.ZoneId, subDevice.SetId, param);

					deviceInfoSBoxOrCabinetGroup.SubDevices.ForEach(x => x.FPGAScanOrder = newValue);

					workFlowCLIWrapper.UpdateCabinetFPGAScanOrderDB(-1, -1, ipAddress, param[0]);
				}
			}
			else
			{
				// Per-module path: only modules selected in the viewport are sent their own
				// command, each addressed by its own IP, zone and set.
				foreach (var module in deviceInfoSBoxOrCabinetGroup.SubDevices)
				{
					if (module.IsSelectedInViewPort)
					{
						string oldValue = module.FPGAScanOrder;
						// The value is set in memory before sending and put back to oldValue if
						// SetCabinetSetting reports failure, so the view matches the device.
						module.FPGAScanOrder = newValue;
						if (!workFlowCLIWrapper.SetCabinetSetting(ManagedCabinetSettingCommand.FPGA_SCAN_ORDER, ipAddress, module.IPAddress, module.ZoneId, module.SetId, param))
						{
							module.FPGAScanOrder = oldValue;
							ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications,
																	module.IPAddress,
																	module.ZoneId,
																	module.SetId,
																	"Failed to set Scan Order.",
																	true, true);
						}
						else
						{
							// On success the database row of that one module is updated, selected
							// by its own set, zone and address.
							workFlowCLIWrapper.UpdateCabinetFPGAScanOrderDB(module.SetId, module.ZoneId, module.IPAddress, param[0]);
						}
					}
				}
			}
		}

		#endregion

		#region POWER MODE

		private void tgbtn_PowerMode_Click(object sender, RoutedEventArgs e)
		{
			
			// Unlike the combo handlers, this runs without the user-change and ExecuteCommand
			// checks. It needs a current S-Box and no open progress bar.
			if(DeviceInfoHelper.CurrentSBox != null)
            {
                if (progressBar == null)
                {
                    progressBarCount = 0;

					// CREATE PROGRESS BAR
					progressBar = new ProgressBar(LanguageHelper.GetString(1695), false, null, true);

                    if (progressBar != null)
                    {
                        List<DeviceInfo> devices = TreeViewVM.GetSelectedDeviceList(true);
                        foreach (var device in devices)
                        {
                            // A null or unchecked toggle sends 0 and a checked one sends 1. Every
                            // selected device gets a worker whatever its connection state.
                            if (tgbtnPowerMode.IsChecked != null && (bool)tgbtnPowerMode.IsChecked)
                            {
                                using (BackgroundWorker worker = new BackgroundWorker())
                                {
                                    worker.DoWork += bgworker_PowerModeOnOff_DoWork;
                                    worker.RunWorkerCompleted += bgworker_GroupCommands_WorkCompleted;

                                    // args[0] is the IG check box's IsChecked, unboxed as a bool
                                    // by the worker; args[1] is the 0 or 1 power value.
                                    List<object> args = new List<object> { cbPowerModeIG.IsChecked, 1, device };

                                    worker.RunWorkerAsync(args);
                                    progressBarCount += 1;
                                }
                            }
                            else
                            {
                                using (BackgroundWorker worker = new BackgroundWorker())
                                {
                                    worker.DoWork += bgworker_PowerModeOnOff_DoWork;
                                    worker.RunWorkerCompleted += bgworker_GroupCommands_WorkCompleted;

                                    List<object> args = new List<object> { cbPowerModeIG.IsChecked, 0, device };

                                    worker.RunWorkerAsync(args);
                                    progressBarCount += 1;
                                }
                            }
                        }

                        // Progressbar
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

		}

		private void bgworker_PowerModeOnOff_DoWork(object sender, DoWorkEventArgs e)
		{
			List<object> args = e.Argument as List<object>;
			bool isGroup = (bool)args[0];
			int newValue = (int)args[1];
			DeviceInfo deviceInfoSBoxOrCabinetGroup = args[2] as DeviceInfo;

			int[] param = new int[2];
			param[0] = newValue;
			param[1] = 0;
			LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper workFlowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

			string ipAddress = (deviceInfoSBoxOrCabinetGroup.IsTizenCabinetGroup) ? deviceInfoSBoxOrCabinetGroup.IPAddressParent : deviceInfoSBoxOrCabinetGroup.IPAddress;

			// IG path: finds the S-Box by address and the IG entry in SubDevicesIG whose PortIndex
			// matches the device's. If either is missing, nothing happens.
			if (isGroup == true)
			{
				// Naming controlling input/output cabinet set as IG and Zone's selected set as ZG 
				DeviceInfo sBox = DeviceInfoHelper.GetDeviceInfo(ipAddress);
				if(sBox != null)
				{
					DeviceInfo currentIG = sBox.SubDevicesIG.FirstOrDefault(x => x.PortIndex == deviceInfoSBoxOrCabinetGroup.PortIndex);
					if(currentIG != null)
					{
						// Convert.ToBoolean maps 0 to false and any other value to true.
						currentIG.PowerMode = Convert.ToBoolean(newValue);
						// IG first
						workFlowCLIWrapper.SetZoneCardSetting(ManagedCabinetSettingCommand.POWER_MODE, ipAddress, currentIG.IPAddress, param);
						// The IG card's row is written first, then a row for each cabinet under
						// that IG, whatever the result of SetZoneCardSetting.
						workFlowCLIWrapper.UpdateIGCardPowerModeDB(currentIG.IPAddress, Convert.ToBoolean(param[0]));
						foreach(var subDevice in currentIG.SubDevices)
						{
							if(subDevice != null)
							{
								workFlowCLIWrapper.UpdateCabinetPowerModeDB(subDevice.SetId, subDevice.ZoneId, subDevice.IPAddress, Convert.ToBoolean(param[0]));
							}
						}
					}
				}

				
			}
			else
			{
				// On this path every sub-device takes the new mode in memory before the command is
				// sent, even when no cabinet is connected.
				deviceInfoSBoxOrCabinetGroup.SubDevices.ForEach(x => x.PowerMode = Convert.ToBoolean(newValue));

				DeviceInfo deviceInfoCabinet = deviceInfoSBoxOrCabinetGroup.SubDevices.FirstOrDefault(x => x.ConnectionStatus == true);

				if (deviceInfoCabinet != null)
				{
					// Sent once through the first connected cabinet; the database rows of all
					// sub-devices are written only when such a cabinet exists.
					workFlowCLIWrapper.SetCabinetSetting(ManagedCabinetSettingCommand.POWER_MODE, ipAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId, param);
					foreach(var subDevice in deviceInfoSBoxOrCabinetGroup.SubDevices)
					{
						if(subDevice != null)
						{
							workFlowCLIWrapper.UpdateCabinetPowerModeDB(subDevice.SetId, subDevice.ZoneId, subDevice.IPAddress, Convert.ToBoolean(param[0]));
						}
					}
				}
			}
		}
		#endregion

		#region DITHER PATTERN

		/// <summary>
		/// This is the handler for DitherPattern Combobox. When the selection is changed, we will send the corresponding command to the selected devices
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void combo_DitherPattern_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			#region USER INPUT

			if (controlValueChangedByUser && InformationVM.ExecuteCommand && progressBar == null)
			{
				controlValueChangedByUser = false;
				progressBarCount = 0;

				// CREATE PROGRESS BAR
				progressBar = new ProgressBar(LanguageHelper.GetString(1615), false, null, true);

                if (progressBar != null)
                {

                    List<DeviceInfo> devices = TreeViewVM.GetSelectedDeviceList(true);

                    // This handler does not filter on ConnectionStatus; the worker skips a group
                    // with no connected cabinet.
                    foreach (var device in devices)
                    {
                        using (BackgroundWorker worker = new BackgroundWorker())
                        {
                            worker.DoWork += bgworker_DitherPattern_DoWork;
                            worker.RunWorkerCompleted += bgworker_GroupCommands_WorkCompleted;

                            List<object> args = new List<object> { comboDitherPattern.SelectedItem as string, device };

                            worker.RunWorkerAsync(args);
                            progressBarCount += 1;
                        }
                    }

                    // Progressbar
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

			#endregion
		}

		/// <summary>
		/// When selection is changed for DitherPattern combobox, the set command will be executed in the background. We get the id  coresponding to this selected dither pattern,
		/// passed into this backgroundworker through parameter, and pass it directly to the DLL through API.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e">This is the event arguements, which contains all the parameters we passed into the background worker. In this code, it is the ditherpattern and the device we passed into the worker.
		/// </param>
		private void bgworker_DitherPattern_DoWork(object sender, DoWorkEventArgs e)
		{
			List<object> args = e.Argument as List<object>;
			string newValue = args[0] as string;
			DeviceInfo deviceInfoSBoxOrCabinetGroup = args[1] as DeviceInfo;

			int[] param = new int[1];
			// One-entry parameter: the numeric id of the chosen pattern from
			// DitherPatternDictionary.
			param[0] = UIHelpers.DitherPatternDictionary[newValue];
			DeviceInfo deviceInfoCabinet = deviceInfoSBoxOrCabinetGroup.SubDevices.FirstOrDefault(x => x.ConnectionStatus == true);

			if (deviceInfoCabinet != null)
			{
				string ipAddress = (deviceInfoSBoxOrCabinetGroup.IsTizenCabinetGroup) ? deviceInfoSBoxOrCabinetGroup.IPAddressParent : deviceInfoSBoxOrCabinetGroup.IPAddress;

				LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper workFlowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
				workFlowCLIWrapper.SetCabinetSetting(ManagedCabinetSettingCommand.DITHER_PATTERN, ipAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId, param);

				deviceInfoSBoxOrCabinetGroup.SubDevices.ForEach(x => x.DitherPattern = newValue);

				// The database call takes a bool, so the id goes through Convert.ToBoolean: 0
				// gives false, any other id true.
				workFlowCLIWrapper.UpdateCabinetDitherPatternDB(-1, -1, ipAddress, Convert.ToBoolean(param[0]));
			}
		}

		#endregion
		#region TemperatureCompensationWeight

		private void spinner_TemperatureCompensationWeight_ValueChanged(object sender, EventArgs e)
		{

			// No progress bar here: the wait cursor is set and each worker ends through
			// bgworker_CursorOnly_WorkCompleted.
			if (InformationVM.ExecuteCommand)
			{
				CommonHelper.SetWaitCursor();

				List<DeviceInfo> devices = TreeViewVM.GetSelectedDeviceList(false);

				foreach (var device in devices)
				{
					using (BackgroundWorker worker = new BackgroundWorker())
					{
						worker.DoWork += bgworker_TemperatureCompensationWeight_DoWork;
						worker.RunWorkerCompleted += bgworker_CursorOnly_WorkCompleted;

						// The value is parsed on the UI thread, inside the loop, from
						// spinnerVerticalStripeOffset's text with the invariant culture, and the
						// same number goes to every device.
						int TZ_PowerLevel = Int32.Parse(spinnerVerticalStripeOffset.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture);

						List<object> args = new List<object> { TZ_PowerLevel, device };

						worker.RunWorkerAsync(args);
					}
				}
			}
		}

		private void bgworker_TemperatureCompensationWeight_DoWork(object sender, DoWorkEventArgs e)
		{
			List<object> args = e.Argument as List<object>;
			int newValue = (int)args[0];
			DeviceInfo deviceInfoSBoxOrCabinetGroup = args[1] as DeviceInfo;

			int[] param = new int[2];
			param[0] = newValue;
			param[1] = 0;
			LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper workFlowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

			string ipAddress = (deviceInfoSBoxOrCabinetGroup.IsTizenCabinetGroup) ? deviceInfoSBoxOrCabinetGroup.IPAddressParent : deviceInfoSBoxOrCabinetGroup.IPAddress;

			// Set to all modules
			DeviceInfo device = DeviceInfoHelper.GetDeviceInfo(ipAddress);
			// Only an S-Box of series eCX4B is sent this setting; for any other model the worker
			// does nothing.
			if (device.ModelNameSeries == ModelNameSeries.eCX4B)
			{
				foreach (var module in device.SubDevices)
				{
					// Each module is sent its own zone-card command. On failure the error is
					// logged and its in-memory value and database row stay unchanged.
					if (workFlowCLIWrapper.SetZoneCardSetting(ManagedCabinetSettingCommand.TEMPERATURE_COMPENSATION_WEIGHT, ipAddress, module.IPAddress, param) == false)
					{
						ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications,
							module.IPAddress, module.ZoneId, module.SetId, "Failed to set Vertical Stripe Offset.", true, true);
					}
					else
					{
						// Memory and the database are updated only after the device accepted the
						// value.
						module.TemperatureCompensationWeight = newValue;

						workFlowCLIWrapper.UpdateZCardTemperatureCompensationWeightDB(module.IPAddress, param[0]);
					}
				}
			}
		}
		#endregion
		#region GAMMA AND INTEGER SCALING

		/// <summary>
		/// Opens FPGA Settings Dialog
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void button_FPGASettings_Click(object sender, RoutedEventArgs e)
		{

			// Modal dialog centred on the main window; ShowDialog blocks until it closes.
			FPGASettings fpgaSettings = new FPGASettings();
			fpgaSettings.Owner = Application.Current.MainWindow;
			fpgaSettings.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
			fpgaSettings.ShowDialog();

		}

		#endregion

		/// <summary>
		/// Opens LSC Firmware Update Dialog to update updatable LSC chips
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void button_LSCSoftwareUpdate_Click(object sender, RoutedEventArgs e)
		{

			LSCFirmwareUpdate LSCFirmwareUpdate = new LSCFirmwareUpdate();
			LSCFirmwareUpdate.Owner = Application.Current.MainWindow;
			LSCFirmwareUpdate.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
			LSCFirmwareUpdate.ShowDialog();

		}

		/// <summary>
		/// Opens LSB Firmware Update Dialog to update the S-Boxes' LSB firmware
		/// </summary>
		private void button_LSBFirmwareUpdate_Click(object sender, RoutedEventArgs e)
		{
			LSBFirmwareUpdate LSBFirmwareUpdate = new LSBFirmwareUpdate();
			LSBFirmwareUpdate.Owner = Application.Current.MainWindow;
			LSBFirmwareUpdate.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
			LSBFirmwareUpdate.ShowDialog();
		}

		/// <summary>
		/// Opens Reset Cabinet Dialog to perform Reset to Factory action
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void button_ResetCabinet_Click(object sender, RoutedEventArgs e)
		{
			ResetCabinet ResetCabinet = new ResetCabinet();
			ResetCabinet.Owner = Application.Current.MainWindow;
			ResetCabinet.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
			ResetCabinet.ShowDialog();
		}

		private void button_ModuleInformationClick(object sender, RoutedEventArgs e)
		{
			ModuleInformation dialog = new ModuleInformation();
			dialog.Owner = Application.Current.MainWindow;
			dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
			// ShowDialog returns only when the dialog closes, so the refresh picks up anything
			// changed inside it.
			dialog.ShowDialog();

			// Refresh InformationView to make possible new information is shown.
			ApplicationVM.Instance.RefreshInformationView();
		}

		#region DEVICE GAMMA COPY
		private void button_DeviceGammaCopy_Click(object sender, RoutedEventArgs e)
		{

			CommonHelper.SetWaitCursor();

			using (BackgroundWorker worker = new BackgroundWorker())
			{
				worker.DoWork += bgworker_DeviceGammaCopy_DoWork;
				worker.RunWorkerCompleted += bgworker_CursorOnly_WorkCompleted;

				// The spinner text is parsed on the UI thread before the worker starts, because
				// the worker cannot read controls; text that is not an integer throws here.
				worker.RunWorkerAsync(Int32.Parse(spDeviceGamma.spinnerText.Text, System.Globalization.CultureInfo.InvariantCulture));
			}



		}

		private void bgworker_DeviceGammaCopy_DoWork(object sender, DoWorkEventArgs e)
		{
			int newValue = (int)e.Argument;

			LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper workFlowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

			int[] param = new int[1];
			param[0] = newValue;

			// Uses the current S-Box and cabinet addresses and zone, with the literal 2 in the set
			// slot. A false return is logged against that cabinet.
			if (workFlowCLIWrapper.SetCabinetSetting(ManagedCabinetSettingCommand.DEVICE_GAMMA_COPY,
				DeviceInfoHelper.CurrentSBox.IPAddress,
				DeviceInfoHelper.CurrentCabinet.IPAddress,
				DeviceInfoHelper.CurrentCabinet.ZoneId,
				2,
				param) == false)
			{
				ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications,
													DeviceInfoHelper.CurrentCabinet.IPAddress,
													DeviceInfoHelper.CurrentCabinet.ZoneId,
													2,
													"Failed to set Device Gamma Copy.",
													true, true);
			}
		}

		#endregion

		#region GET LOG

		private void button_GetCabinetLog_Click(object sender, RoutedEventArgs e)
		{
			// Only one log download can run, and only while no other batch holds the progress bar.
			if(progressBar == null)
            {
				System.Windows.Forms.FolderBrowserDialog saveFileDialog = new System.Windows.Forms.FolderBrowserDialog();

				saveFileDialog.RootFolder = Environment.SpecialFolder.Desktop;

				// true if the user clicked OK in the dialog
				if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					string folder = saveFileDialog.SelectedPath.Trim();

					// A selection that is empty or only whitespace after trimming is ignored
					// without starting anything.
					if (!string.IsNullOrWhiteSpace(folder))
					{
                        // CREATE PROGRESS BAR
                        progressBar = new ProgressBar(LanguageHelper.GetString(LangConst.CABINETLOG_PROG), false, null, true);

                        if (progressBar != null)
                        {
							using (BackgroundWorker worker = new BackgroundWorker())
							{
								worker.DoWork += bgworker_GetCabinetLog_DoWork;
								worker.RunWorkerCompleted += bgworker_GetCabinetLog_WorkCompleted;

								// Passes the IG check box state, the count parsed from the log
								// spinner with the invariant culture, and the chosen folder path.
								List<object> args = new List<object> { IGLogCheckBox.IsChecked, Int32.Parse(spLog.spinnerText.Text, System.Globalization.CultureInfo.InvariantCulture), saveFileDialog.SelectedPath };

								worker.RunWorkerAsync(args);
								// A single worker runs the download and
								// bgworker_GetCabinetLog_WorkCompleted handles its end.
								progressBar.ShowProgress();
							}
						}

					}
				}
			}

		}

		#endregion
	}
}
