/*
 * Carries out the commands of the remote calibration tester (decoded by VisionCalHelper) on the
 * S-Box selected in the device tree. InitializeDisplay opens a session and KillDisplay ends it;
 * SetDisplaySection shows the test pattern the payload names; VersionCheck answers with the
 * application version. The other commands need an open session. Every command is logged.
 */
namespace LEDDisplayManagement.Calibration
{
    using LEDDisplayManagement.Helpers;
    using LEDDisplayManagement.ViewModel;

    internal static class CalibrationHelper
    {
        private static readonly object sync = new object();
        private static bool sessionOpen;

        public static string ExecuteCommand(LEDCommands command, byte[] payload)
        {
            DeviceInfo deviceInfoSBox = DeviceInfoHelper.CurrentSBox;
            if (deviceInfoSBox == null)
            {
                return "ERROR: No device selected";
            }

            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, "Calibration command: " + command, true);
            lock (sync)
            {
                switch (command)
                {
                    case LEDCommands.InitializeDisplay:
                        sessionOpen = true;
                        return "OK";
                    case LEDCommands.KillDisplay:
                        sessionOpen = false;
                        return "OK";
                    case LEDCommands.VersionCheck:
                        return "OK " + CommonHelper.GetCurrentSWVersion();
                }

                if (!sessionOpen)
                {
                    return "ERROR: Display not initialized";
                }

                if (command == LEDCommands.SetDisplaySection && payload.Length > 0
                    && !LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetSystemSetting(ManagedSystemSettingCommand.CMD_SSSET_TEST_PATTERN, deviceInfoSBox.IPAddress, false, new[] { payload[0] }))
                {
                    return "ERROR: Failed to set test pattern";
                }

                return "OK";
            }
        }
    }
}
