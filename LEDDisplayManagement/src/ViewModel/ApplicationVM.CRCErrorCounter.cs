/*
 * Runs the CRC error counter pillar operations (reset, check and restart) for cabinet groups of
 * the WithCabinetIP4KOutdoor and WithCabinetIP4KOutdoorFascia models, and writes an SBox tree into
 * the device database. Each public CRC entry point runs only while no progress bar is open. It
 * starts one BackgroundWorker for the current cabinet group, after a Yes/No prompt for reset and
 * restart, or, for an SBox on the HYBRID path, one worker per cabinet group selected in the tree,
 * and counts the workers in progressBarCount. Workers send pillar commands through the
 * LEDWorkflowCLIWrapper singleton, log to the monitor window and sleep a fixed time.
 * bgworker_WorkCompleted closes the progress bar when the last worker ends, and copyLODData
 * carries error pixel counts over to offline cabinets.
 */
using LEDDisplayManagement.Dialogs;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.MessageBox;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using LEDWorkflowCLIWrapper;

namespace LEDDisplayManagement.ViewModel
{
    internal partial class ApplicationVM : INotifyPropertyChanged
    {
        /// <summary>
        /// Writes the SBox and everything under it to the database. A Tizen SBox holds cabinet
        /// groups, and each group is written as ZCard/IGCard data under the SBox IP, with its
        /// cabinets written beneath it. Any other SBox holds its cabinets directly, and each one is
        /// written under the SBox IP.
        /// </summary>
        public void RefreshDeviceInfoDB(DeviceInfo deviceInfoSBox)
        {
            AddSboxDataDB(deviceInfoSBox);
            if (deviceInfoSBox.IsTizenSBox)
            {
                foreach (DeviceInfo deviceInfoCabinetGroup in deviceInfoSBox.SubDevices)
                {
                    AddZCardIGCardDataDB(deviceInfoSBox.IPAddress, deviceInfoCabinetGroup);
                    // Only cabinets that share the group's IP belong to this group.
                    foreach (DeviceInfo deviceInfoCabinet in deviceInfoCabinetGroup.SubDevices.Where(c => c.IPAddress == deviceInfoCabinetGroup.IPAddress))
                    {
                        // Each cabinet takes the group's PIN before it is written, so the stored
                        // cabinet record carries the group's PIN.
                        deviceInfoCabinet.PINHelper.PIN = deviceInfoCabinetGroup.PINHelper.PIN;
                        // Cabinets are keyed by the group's parent IP, which is the SBox, not by
                        // the group's own IP.
                        AddCabinetDataDB(deviceInfoCabinetGroup.IPAddressParent, deviceInfoCabinet);
                    }
                }
            }
            else
            {
                // Without a cabinet group level, the SubDevices of the SBox are themselves
                // cabinets.
                foreach (DeviceInfo deviceInfoCabinetGroup in deviceInfoSBox.SubDevices)
                {
                    AddCabinetDataDB(deviceInfoSBox.IPAddress, deviceInfoCabinetGroup);
                }
            }
        }


        /// <summary>
        /// True when every CRC pillar is selected in the viewport. The workers then send a single
        /// command with parameters[1] set to 1 to one cabinet, instead of one command per selected
        /// pillar.
        /// </summary>
        public bool CRCErrorCounterCheck_Broadcast()
        {
            return Instance.ViewPortVM.AllCRCPillarsSelected;
        }

        public void CRCErrorCounterReset(DeviceInfo deviceInfoSBox)
        {
            // A non-null progressBar means a CRC operation is still running. A second call is
            // ignored until bgworker_WorkCompleted clears the bar.
            if (progressBar == null)
            {
                progressBar = new ProgressBar(LanguageHelper.GetString(1980));
                progressBarCount = 0;

                if (progressBar != null)
                {
                    var deviceInfoCabinetGroupCurrent = DeviceInfoHelper.CurrentCabinetGroup;
                    // The selected list is used only on the HYBRID branch below.
                    var deviceInfoCabinetGroupList = TreeViewVM.GetSelectedDeviceList(true);

                    // Only these two model types get the operation. For any other model no worker
                    // starts, and the bar is dropped further down.
                    if (deviceInfoCabinetGroupCurrent.ModelType == ModelType.WithCabinetIP4KOutdoor || deviceInfoCabinetGroupCurrent.ModelType == ModelType.WithCabinetIP4KOutdoorFascia)
                    {
                        string message = "Progressing. This may take some time.";

                        // Outside the HYBRID path, one worker runs for the current cabinet group,
                        // and only after the user confirms. On the HYBRID path, every selected
                        // cabinet group gets its own worker, without a prompt.
                        if (DeviceInfoHelper.CurrentSBox.PathType != PathTypeConst.HYBRID)
                        {
                            if (LEDMessageBox.Show(message, LEDMessageBoxType.YesNo) == LEDMessageBoxResult.Yes)
                            {
                                using (var bgworker = new BackgroundWorker())
                                {
                                    bgworker.DoWork += new DoWorkEventHandler(bgworker_CRCErrorCounterReset_DoWork);
                                    bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_WorkCompleted);
                                    bgworker.RunWorkerAsync(deviceInfoCabinetGroupCurrent);

                                    // When this is called on the UI thread, RunWorkerCompleted is
                                    // posted back to that thread. bgworker_WorkCompleted therefore
                                    // cannot decrement the count before this method has finished
                                    // counting the workers it started.
                                    progressBarCount++;
                                }
                            }
                        }
                        else
                        {
                            foreach (var deviceInfoCabinetGroup in deviceInfoCabinetGroupList)
                            {
                                using (var bgworker = new BackgroundWorker())
                                {
                                    bgworker.DoWork += new DoWorkEventHandler(bgworker_CRCErrorCounterReset_DoWork);
                                    bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_WorkCompleted);
                                    bgworker.RunWorkerAsync(deviceInfoCabinetGroup);

                                    progressBarCount++;
                                }
                            }
                        }
                    }

                    // With zero workers (the user chose No, the model did not match, or the
                    // selection was empty), nothing would ever close the bar. It is discarded
                    // instead of shown, which also lets the next call start.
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
        /// Resets the pillars of one cabinet group on a worker thread. It sends the Pillar cabinet
        /// setting with 18 in parameters[0], then again with 17, and sleeps before logging the end.
        /// </summary>
        private void bgworker_CRCErrorCounterReset_DoWork(object sender, DoWorkEventArgs e)
        {

            var parameters = new int[2];
            parameters[0] = 18;
            parameters[1] = 0;

            DeviceInfo deviceInfoCabinetGroup = e.Argument as DeviceInfo;
            // A Tizen cabinet group is addressed through its parent SBox's IP. Otherwise the
            // group's own IP is passed as the SBox address.
            string sboxIpAddress = deviceInfoCabinetGroup.IsTizenCabinetGroup ? deviceInfoCabinetGroup.IPAddressParent : deviceInfoCabinetGroup.IPAddress;

            try
            {
                // The first connected cabinet of the group is the broadcast target. Without one,
                // no command is sent, though the start and end lines are still logged.
                DeviceInfo deviceInfo = deviceInfoCabinetGroup.SubDevicesOwn
                    .FirstOrDefault(x => x.ConnectionStatus);

                Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoCabinetGroup.IPAddress, "Reset pillars start.", true, false);

                if (deviceInfo != null)
                {
                    var lEDWorkflowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
                        // Broadcast mode sends one command per code to that cabinet, and only if
                        // it shares the group's IP.
                        if (CRCErrorCounterCheck_Broadcast())
                        {
                            parameters[1] = 1;

                            if (deviceInfo != null && deviceInfo.IPAddress == deviceInfoCabinetGroup.IPAddress)
                            {
                                lEDWorkflowCLIWrapper.SetCabinetSetting(ManagedCabinetSettingCommand.ManagedCabinetSettingCommand_Pillar, sboxIpAddress, deviceInfo.IPAddress, deviceInfo.ZoneId, deviceInfo.SetId, parameters);
                            }

                            // parameters is reused, so the second send differs from the first only
                            // in parameters[0]. On the broadcast path parameters[1] stays 1.
                            parameters[0] = 17;
                            if (deviceInfo != null && deviceInfo.IPAddress == deviceInfoCabinetGroup.IPAddress)
                            {
                                lEDWorkflowCLIWrapper.SetCabinetSetting(ManagedCabinetSettingCommand.ManagedCabinetSettingCommand_Pillar, sboxIpAddress, deviceInfo.IPAddress, deviceInfo.ZoneId, deviceInfo.SetId, parameters);
                            }
                            Thread.Sleep(500);
                        }
                        else
                        {
                            // On the per-pillar path, the n-th cabinet with SetId 2 on the group's
                            // IP is matched to PillarSelection[n-1]. Example: with three such
                            // cabinets and a selection of [selected, not selected], only the first
                            // cabinet gets a command, and the third is skipped because the
                            // selection has no third entry.
                            int countPillar = 0;
                            foreach (DeviceInfo deviceInfoSub in deviceInfoCabinetGroup.SubDevices)
                            {
                                if (deviceInfoSub.SetId == 2 && deviceInfoSub.IPAddress == deviceInfoCabinetGroup.IPAddress)
                                {
                                    countPillar++;

                                    if (Instance.ViewPortVM.CurrentViewPort.PillarSelection.Count >= countPillar && Instance.ViewPortVM.CurrentViewPort.PillarSelection.ElementAt(countPillar - 1).IsSelectPillar)
                                    {
                                        lEDWorkflowCLIWrapper.SetCabinetSetting(ManagedCabinetSettingCommand.ManagedCabinetSettingCommand_Pillar, sboxIpAddress, deviceInfoSub.IPAddress, deviceInfoSub.ZoneId, deviceInfoSub.SetId, parameters);
                                    }
                                }
                            }

                            // All code-18 commands are sent before any code-17 command. The
                            // counter restarts so that the same pillars are matched again in the
                            // second pass.
                            parameters[0] = 17;
                            countPillar = 0;
                            foreach (DeviceInfo deviceInfoSub in deviceInfoCabinetGroup.SubDevices)
                            {
                                if (deviceInfoSub.SetId == 2 && deviceInfoSub.IPAddress == deviceInfoCabinetGroup.IPAddress)
                                {
                                    countPillar++;

                                    if (Instance.ViewPortVM.CurrentViewPort.PillarSelection.Count >= countPillar && Instance.ViewPortVM.CurrentViewPort.PillarSelection.ElementAt(countPillar - 1).IsSelectPillar)
                                    {
                                        lEDWorkflowCLIWrapper.SetCabinetSetting(ManagedCabinetSettingCommand.ManagedCabinetSettingCommand_Pillar, sboxIpAddress, deviceInfoSub.IPAddress, deviceInfoSub.ZoneId, deviceInfoSub.SetId, parameters);
                                    }
                                }
                            }
                            Thread.Sleep(1000);
                        }
                }

                Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoCabinetGroup.IPAddress, "Set reset pillars end.", true, false);
            }
            catch (Exception ex)
            {
                // The exception is logged on the UI thread through the dispatcher. The worker then
                // ends normally, so bgworker_WorkCompleted still runs and the worker count is
                // still decremented.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    Logger.Log(ex);
                });
            }
        }

        /// <summary>
        /// Starts the pillar check with the same busy guard, model filter and HYBRID split as the
        /// reset. On the non-HYBRID path the worker starts without a prompt.
        /// </summary>
        public void CRCErrorCounterCheck(DeviceInfo deviceInfoSBox)
        {
            if (progressBar == null)
            {
                progressBar = new ProgressBar(LanguageHelper.GetString(1981));
                progressBarCount = 0;
                if (progressBar != null)
                {
                    var deviceInfoCabinetGroupCurrent = DeviceInfoHelper.CurrentCabinetGroup;
                    var deviceInfoCabinetGroupList = TreeViewVM.GetSelectedDeviceList(true);

                    if (deviceInfoCabinetGroupCurrent.ModelType == ModelType.WithCabinetIP4KOutdoor || deviceInfoCabinetGroupCurrent.ModelType == ModelType.WithCabinetIP4KOutdoorFascia)
                    {
                        if (DeviceInfoHelper.CurrentSBox.PathType != PathTypeConst.HYBRID)
                        {
                            using (var bgworker = new BackgroundWorker())
                            {
                                bgworker.DoWork += new DoWorkEventHandler(bgworker_CRCErrorCounterCheck_DoWork);
                                bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_WorkCompleted);
                                bgworker.RunWorkerAsync(deviceInfoCabinetGroupCurrent);

                                progressBarCount++;
                            }
                        }
                        else
                        {
                            foreach (var deviceInfoCabinetGroup in deviceInfoCabinetGroupList)
                            {
                                using (var bgworker = new BackgroundWorker())
                                {
                                    bgworker.DoWork += new DoWorkEventHandler(bgworker_CRCErrorCounterCheck_DoWork);
                                    bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_WorkCompleted);
                                    bgworker.RunWorkerAsync(deviceInfoCabinetGroup);

                                    progressBarCount++;
                                }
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
        /// Reads the CRC error counters of one cabinet group and writes them to the monitor log. It
        /// logs the zone card's counters per pillar first, then each alive cabinet's counter, zone
        /// by zone.
        /// </summary>
        private void bgworker_CRCErrorCounterCheck_DoWork(object sender, DoWorkEventArgs e)
        {

            var parameters = new int[2];
            // These values go unchanged to the zone card check setting.
            parameters[0] = 1;
            parameters[1] = 0;

            DeviceInfo deviceInfoCabinetGroup = e.Argument as DeviceInfo;
            string sboxIpAddress = deviceInfoCabinetGroup.IsTizenCabinetGroup ? deviceInfoCabinetGroup.IPAddressParent : deviceInfoCabinetGroup.IPAddress;
            try
            {

                // If no cabinet is both alive and connected, the worker returns at once and writes
                // no log lines; the completion handler still runs.
                if (!deviceInfoCabinetGroup.SubDevicesOwn.Any(c => c.AliveStatus == true && c.ConnectionStatus == true)) return;
                DeviceInfo deviceInfo = deviceInfoCabinetGroup.SubDevicesOwn
                    .FirstOrDefault(x => x.ConnectionStatus);

                var lEDWorkflowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

                var resultZoneCard = new System.Collections.Generic.List<int>();

                int procCount = 0;

                Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoCabinetGroup.IPAddress, "Check pillars start.", true, false);

                if (deviceInfo != null)
                {
                    foreach (DeviceInfo deviceInfoSub in deviceInfoCabinetGroup.SubDevices)
                    {
                        // procCount limits the zone card query to the first alive cabinet with
                        // SetId 2 on the group's IP, and later matches are skipped. The check
                        // setting is sent before the counters are read back.
                        if (deviceInfoSub.IPAddress == deviceInfoCabinetGroup.IPAddress && deviceInfoSub.AliveStatus == true && deviceInfoSub.SetId == 2 && procCount == 0)
                        {
                            lEDWorkflowCLIWrapper.SetZoneCardSetting(ManagedCabinetSettingCommand.ManagedCabinetSettingCommand_PillarCheck, sboxIpAddress, deviceInfoSub.IPAddress, parameters);
                            resultZoneCard = lEDWorkflowCLIWrapper.GetCRCErrorCounterCheckZoneCard(sboxIpAddress, deviceInfoSub.IPAddress, deviceInfoSub.ZoneId, deviceInfoSub.SetId);
                            procCount++;
                        }
                    }

                    if (resultZoneCard.Count > 0)
                    {
                        for (int i = 0; i < resultZoneCard.Count; i++)
                        {
                            string strLog = "CRC Error Counter check - ZoneCard, Pillar ";
                            string strStatus = "";
                            string status = "";
                            int result = resultZoneCard.ElementAt(i);
                            strStatus = result.ToString();
                            // Pillars are numbered from 1, and a negative value is logged as
                            // Error. Example: the result [5, -1] gives "Pillar 1 : 5" and "Pillar
                            // 2 : Error".
                            int nVal = i + 1;
                            if (result >= 0)
                            { 
                                status = strLog + nVal.ToString() + " : " + strStatus;
                            } else
                            {
                                status = strLog + nVal.ToString() + " : Error";
                            }
                            Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoCabinetGroup.IPAddress, status, true, false);
                        }
                    }


                    // Cabinets are queried zone by zone, with one call carrying all SetIds of that
                    // zone. SubDevicesAlive is used here, so the IP and alive checks below do the
                    // filtering.
                    foreach (var deviceInfoCabinetGroupZoneID in deviceInfoCabinetGroup.SubDevicesAlive.GroupBy(c => c.ZoneId))
                    {
                        var result = lEDWorkflowCLIWrapper.GetCRCErrorCounterCheckCabinetGroup(sboxIpAddress, deviceInfoCabinetGroup.IPAddress, deviceInfoCabinetGroupZoneID.Select(c => c.SetId).ToList(), deviceInfoCabinetGroupZoneID.Key);

                        foreach (var deviceInfoSub in deviceInfoCabinetGroupZoneID)
                        {
                            if (result.Count > 0)
                            {
                                if (deviceInfoSub.IPAddress == deviceInfoCabinetGroup.IPAddress && deviceInfoSub.AliveStatus == true)
                                {
                                    // The result is indexed by SetId - 2, so it needs one entry
                                    // per SetId from 2 upward: SetId 2 reads result[0] and SetId 5
                                    // reads result[3]. An index outside the list throws. The catch
                                    // then ends the worker, and the remaining lines, including the
                                    // end line, are not logged.
                                    int nVal = result[deviceInfoSub.SetId - 2];
                                    string status = string.Format("CRC Error Counter check - Pillar {0}, CabinetID {1} : {2}", deviceInfoSub.ZoneId, deviceInfoSub.SetId, nVal >= 0 ? string.Format("{0}", nVal) : "Error");
                                    Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoCabinetGroup.IPAddress, status, true, false);
                                }
                            }
                        }
                    }
                }

                Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoCabinetGroup.IPAddress, "Set check pillars end.", true, false);
            }
            catch (Exception ex)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    Logger.Log(ex);
                });
            }
        }

        /// <summary>
        /// Starts the pillar restart. As with the reset, the non-HYBRID path asks for confirmation
        /// before its single worker starts.
        /// </summary>
        public void CRCErrorCounterRestart(DeviceInfo deviceInfoSBox)
        {
            if (progressBar == null)
            {
                progressBar = new ProgressBar(LanguageHelper.GetString(1982));
                progressBarCount = 0;
                if (progressBar != null)
                {
                    var deviceInfoCabinetGroupCurrent = DeviceInfoHelper.CurrentCabinetGroup;
                    var deviceInfoCabinetGroupList = TreeViewVM.GetSelectedDeviceList(true);

                    if (deviceInfoCabinetGroupCurrent.ModelType == ModelType.WithCabinetIP4KOutdoor || deviceInfoCabinetGroupCurrent.ModelType == ModelType.WithCabinetIP4KOutdoorFascia)
                    {
                        string message = "Progressing. This may take some time.";

                        if (DeviceInfoHelper.CurrentSBox.PathType != PathTypeConst.HYBRID)
                        {
                            if (LEDMessageBox.Show(message, LEDMessageBoxType.YesNo) == LEDMessageBoxResult.Yes)
                            {
                                using (var bgworker = new BackgroundWorker())
                                {
                                    bgworker.DoWork += new DoWorkEventHandler(bgworker_CRCErrorCounterRestart_DoWork);
                                    bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_WorkCompleted);
                                    bgworker.RunWorkerAsync(deviceInfoCabinetGroupCurrent);

                                    progressBarCount++;
                                }
                            }
                        }
                        else
                        {
                            foreach (var deviceInfoCabinetGroup in deviceInfoCabinetGroupList)
                            {
                                using (var bgworker = new BackgroundWorker())
                                {
                                    bgworker.DoWork += new DoWorkEventHandler(bgworker_CRCErrorCounterRestart_DoWork);
                                    bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_WorkCompleted);
                                    bgworker.RunWorkerAsync(deviceInfoCabinetGroup);

                                    progressBarCount++;
                                }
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
        /// Restarts the pillars of one cabinet group using the PillarRestart setting with 131 in
        /// parameters[0]. It makes the same broadcast or per-pillar choice as the reset, then waits
        /// more than ten seconds before logging the end.
        /// </summary>
        private void bgworker_CRCErrorCounterRestart_DoWork(object sender, DoWorkEventArgs e)
        {

            var parameters = new int[2];
            parameters[0] = 131;
            parameters[1] = 0;

            DeviceInfo deviceInfoCabinetGroup = e.Argument as DeviceInfo;
            string sboxIpAddress = deviceInfoCabinetGroup.IsTizenCabinetGroup ? deviceInfoCabinetGroup.IPAddressParent : deviceInfoCabinetGroup.IPAddress;
            try
            {
                DeviceInfo deviceInfo = deviceInfoCabinetGroup.SubDevicesOwn
                    .FirstOrDefault(x => x.ConnectionStatus);

                Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoCabinetGroup.IPAddress, "Restart pillars start.", true, false);

                if (deviceInfo != null)
                {
                    var lEDWorkflowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
                        // Broadcast mode sends a single command to the first connected cabinet if
                        // it shares the group's IP, then waits 10.5 seconds.
                        if (CRCErrorCounterCheck_Broadcast())
                        {
                            parameters[1] = 1;

                            if (deviceInfo != null && deviceInfo.IPAddress == deviceInfoCabinetGroup.IPAddress)
                            {
                                lEDWorkflowCLIWrapper.SetCabinetSetting(ManagedCabinetSettingCommand.ManagedCabinetSettingCommand_PillarRestart, sboxIpAddress, deviceInfo.IPAddress, deviceInfo.ZoneId, deviceInfo.SetId, parameters);
                            }

                            Thread.Sleep(10500);
                        }
                        else
                        {
                            // Matching works as in the reset: the n-th cabinet with SetId 2 on the
                            // group's IP is restarted only if PillarSelection[n-1] exists and is
                            // selected. The wait that follows is 11 seconds.
                            int countPillar = 0;
                            int countPillarSelect = 0;
                            foreach (DeviceInfo deviceInfoSub in deviceInfoCabinetGroup.SubDevices)
                            {
                                if (deviceInfoSub.SetId == 2 && deviceInfoSub.IPAddress == deviceInfoCabinetGroup.IPAddress)
                                {
                                    countPillar++;

                                    if (Instance.ViewPortVM.CurrentViewPort.PillarSelection.Count >= countPillar && Instance.ViewPortVM.CurrentViewPort.PillarSelection.ElementAt(countPillar - 1).IsSelectPillar)
                                    {
                                        countPillarSelect++;
                                        lEDWorkflowCLIWrapper.SetCabinetSetting(ManagedCabinetSettingCommand.ManagedCabinetSettingCommand_PillarRestart, sboxIpAddress, deviceInfoSub.IPAddress, deviceInfoSub.ZoneId, deviceInfoSub.SetId, parameters);
                                    }
                                }
                            }

                            Thread.Sleep(11000);
                    }
                    }

                Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoCabinetGroup.IPAddress, "Set restart pillars end.", true, false);
            }
            catch (Exception ex)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    Logger.Log(ex);
                });
            }
        }
        /// <summary>
        /// Runs once for each finished worker, whichever CRC operation started it.
        /// </summary>
        private void bgworker_WorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            progressBarCount--;

            // When the count reaches zero, the cursor is reset and the bar is closed and cleared,
            // which lets the next CRC operation pass the null check.
            if (progressBarCount <= 0)
            {
                CommonHelper.SetDefaultCursor();

                if (progressBar != null)
                {
                    progressBar.CloseProgress();
                    progressBar = null;
                }
            }
        }

        /// <summary>
        /// Copy LOD data from other device.
        /// </summary>
        private void copyLODData(DeviceInfo deviceInfoCabinetGroupTo, DeviceInfo deviceInfoCabinetGroupFrom)
        {
            // Only offline cabinets (AliveStatus false) of the target group are filled. Each takes
            // the twelve module error pixel counts of the source cabinet with the same ZoneId and
            // SetId. Alive cabinets, and offline ones with no match in the source group, keep
            // their own values.
            foreach (var deviceInfoCabinet in deviceInfoCabinetGroupTo.SubDevicesOwn)
            {
                if (deviceInfoCabinet.AliveStatus == false)
                {
                    var deviceInfoCabinetPrev = deviceInfoCabinetGroupFrom.SubDevicesOwn
                        .FirstOrDefault(x => x.ZoneId == deviceInfoCabinet.ZoneId && x.SetId == deviceInfoCabinet.SetId);
                    if (deviceInfoCabinetPrev != null)
                    {
                        deviceInfoCabinet.ErrorPixelsModule1 = deviceInfoCabinetPrev.ErrorPixelsModule1;
                        deviceInfoCabinet.ErrorPixelsModule2 = deviceInfoCabinetPrev.ErrorPixelsModule2;
                        deviceInfoCabinet.ErrorPixelsModule3 = deviceInfoCabinetPrev.ErrorPixelsModule3;
                        deviceInfoCabinet.ErrorPixelsModule4 = deviceInfoCabinetPrev.ErrorPixelsModule4;
                        deviceInfoCabinet.ErrorPixelsModule5 = deviceInfoCabinetPrev.ErrorPixelsModule5;
                        deviceInfoCabinet.ErrorPixelsModule6 = deviceInfoCabinetPrev.ErrorPixelsModule6;
                        deviceInfoCabinet.ErrorPixelsModule7 = deviceInfoCabinetPrev.ErrorPixelsModule7;
                        deviceInfoCabinet.ErrorPixelsModule8 = deviceInfoCabinetPrev.ErrorPixelsModule8;
                        deviceInfoCabinet.ErrorPixelsModule9 = deviceInfoCabinetPrev.ErrorPixelsModule9;
                        deviceInfoCabinet.ErrorPixelsModule10 = deviceInfoCabinetPrev.ErrorPixelsModule10;
                        deviceInfoCabinet.ErrorPixelsModule11 = deviceInfoCabinetPrev.ErrorPixelsModule11;
                        deviceInfoCabinet.ErrorPixelsModule12 = deviceInfoCabinetPrev.ErrorPixelsModule12;
                    }
                }
            }
        }

        private static string lsmStartDateTime = string.Empty;
    }
}
