/*
 * Export and import of an S-Box's settings as an XML file, by setting group (the
 * ImportExportSettingsType values). Handled groups: Connection (the S-Box name), CabinetID (each
 * cabinet's zone, id and position), Basic (brightness, contrast, sharpness, colour, tint) and
 * Cabinet (each cabinet's backlight); other groups are not offered. The static methods open the
 * dialog in which the user picks the groups; its OK calls the instance methods. Import writes
 * each value to the device and, when accepted, to the S-Box and the database.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Xml.Linq;
    using LEDDisplayManagement.Dialogs;
    using LEDDisplayManagement.Helpers;
    using LEDDisplayManagement.MessageBox;

    public class ImportExportSBoxSettingVM : ViewModelBase
    {
        /// <summary>
        /// One slot per enum value from 0 up to the largest, so members 0, 5, 6 and 7 give 8 slots.
        /// Slots 1 to 4 have no member, so GroupName returns an empty string for them and LoadData
        /// never marks them available.
        /// </summary>
        private static readonly int SettingsCount = Enum.GetValues(typeof(ImportExportSettingsType)).Cast<int>().Max() + 1;

        /// <summary>The picture settings of the Basic group.</summary>
        private static readonly List<BasicSetting> BasicSettings = new List<BasicSetting>
        {
            new BasicSetting("Brightness", ManagedPictureSettingCommand.BRIGHTNESS, x => x.Brightness, (x, v) => { x.Brightness = v; Wrapper.UpdateSBoxBrightnessDB(x.IPAddress, v); }),
            new BasicSetting("Contrast", ManagedPictureSettingCommand.CONTRAST, x => x.Contrast, (x, v) => { x.Contrast = v; Wrapper.UpdateSBoxContrastDB(x.IPAddress, v); }),
            new BasicSetting("Sharpness", ManagedPictureSettingCommand.SHARPNESS, x => x.Sharpness, (x, v) => { x.Sharpness = v; Wrapper.UpdateSBoxSharpnessDB(x.IPAddress, v); }),
            new BasicSetting("Color", ManagedPictureSettingCommand.COLOR, x => x.Color, (x, v) => { x.Color = v; Wrapper.UpdateSBoxColorDB(x.IPAddress, v); }),
            new BasicSetting("Tint", ManagedPictureSettingCommand.TINT, x => x.Tint, (x, v) => { x.Tint = v; Wrapper.UpdateSBoxTintDB(x.IPAddress, v); }),
        };

        /// <summary>
        /// Indexed by the ImportExportSettingsType value. LoadData fills it, and both Save and
        /// ImportSettingsData skip any slot that is false here, whatever the user ticked.
        /// </summary>
        public bool[] AvailableSettings { get; } = new bool[SettingsCount];

        /// <summary>
        /// The user's ticks, indexed like AvailableSettings. A group is exported or imported only
        /// when its slot is true in both arrays.
        /// </summary>
        public bool[] SelectedSettings { get; } = new bool[SettingsCount];

        /// <summary>
        /// Must be set before ExportSettingsData or ImportSettingsData, because both dereference
        /// it. Cabinets() alone treats null as "no cabinets".
        /// </summary>
        public DeviceInfo CurrentSBox { get; set; }

        /// <summary>
        /// Read twice: LoadData loads it to find the groups the file holds, and ImportSettingsData
        /// loads it again to apply them.
        /// </summary>
        public string ImportFilePath { get; set; }

        /// <summary>
        /// Fetches the wrapper singleton on every access rather than caching it.
        /// </summary>
        private static LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper Wrapper
        {
            get { return LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance(); }
        }

        /// <summary>
        /// A null S-Box opens nothing. The dialog is built without a file path and shown modally
        /// over the main window.
        /// </summary>
        public static void ExportSettingsData(DeviceInfo deviceInfoSBox)
        {
            if (deviceInfoSBox != null)
            {
                new ImportExportSBoxSetting(deviceInfoSBox) { Owner = Application.Current.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner }.ShowDialog();
            }
        }

        /// <summary>
        /// The S-Box is checked before the file dialog opens, so a null S-Box shows no picker.
        /// Cancelling the picker opens nothing either.
        /// </summary>
        public static void ImportSettingsData(DeviceInfo deviceInfoSBox)
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog { Filter = "XML File (*.xml)|*.xml" };
            if (deviceInfoSBox != null && dialog.ShowDialog() == true)
            {
                new ImportExportSBoxSetting(deviceInfoSBox, dialog.FileName) { Owner = Application.Current.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner }.ShowDialog();
            }
        }

        /// <summary>
        /// Offers the groups the S-Box has (export) or the file holds (import), all ticked.
        /// </summary>
        public void LoadData(bool export)
        {
            XElement file = null;
            if (!export)
            {
                try
                {
                    // A file that fails to load leaves file null. Every group then becomes
                    // unavailable on import, after the message has been shown.
                    file = XElement.Load(this.ImportFilePath);
                }
                catch (Exception ex)
                {
                    Logger.Log(ex);
                    LEDMessageBox.Show("The selected file is not valid.");
                }
            }

            for (int index = 0; index < SettingsCount; index++)
            {
                string group = GroupName(index);
                // Connection and Basic are always handled. The two cabinet groups are handled only
                // when the S-Box has at least one cabinet, and unnamed slots 1 to 4 never match.
                bool handled = group == "Connection" || group == "Basic" || ((group == "CabinetID" || group == "Cabinet") && this.Cabinets().Count > 0);
                // On export, being handled is enough. On import, the file must also hold a Setting
                // element whose Type equals the group name; for example, a file with only a
                // Type="Basic" setting offers Basic alone.
                this.AvailableSettings[index] = handled && (export || (file != null && file.Elements("Setting").Any(x => (string)x.Attribute("Type") == group)));
                // Every offered group starts ticked.
                this.SelectedSettings[index] = this.AvailableSettings[index];
            }

            // The arrays are changed in place, so the view learns of it only through this explicit
            // notification.
            this.NotifyUI();
        }

        public void NotifyUI()
        {
            this.NotifyPropertyChanged(nameof(this.AvailableSettings));
            this.NotifyPropertyChanged(nameof(this.SelectedSettings));
        }

        public void ExportSettingsData()
        {
            // The suggested name comes from FileName, so each export carries a fresh timestamp.
            Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog { Filter = "XML File (*.xml)|*.xml", FileName = FileName(this.CurrentSBox) };
            if (dialog.ShowDialog() == true)
            {
                LEDMessageBox.Show(this.Save(this.CurrentSBox, dialog.FileName, this.SelectedSettings) ? "Settings exported successfully." : "Failed to export settings.");
            }
        }

        /// <summary>
        /// Writes every group the S-Box has to a file in the folder, for the report export.
        /// </summary>
        public bool ExportSettingsDataSync(DeviceInfo deviceInfoSBox, string folderPath)
        {
            // Set before LoadData, because Cabinets() reads CurrentSBox to decide whether the
            // cabinet groups are available.
            this.CurrentSBox = deviceInfoSBox;
            this.LoadData(true);
            // Passing AvailableSettings as the selection writes every available group. No dialog
            // or message is shown here; the caller gets Save's result.
            return this.Save(deviceInfoSBox, folderPath + "\\" + FileName(deviceInfoSBox), this.AvailableSettings);
        }

        public void ImportSettingsData()
        {
            try
            {
                // Any exception in this block lands in the one catch below, including a bad file,
                // a missing attribute or a wrapper failure. Groups applied before the failure stay
                // applied, and the end log entry is not written.
                XElement file = XElement.Load(this.ImportFilePath);
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, this.CurrentSBox.IPAddress, "Import settings start.", true);
                for (int index = 0; index < SettingsCount; index++)
                {
                    // Only the first Setting of each Type counts; later duplicates are ignored.
                    XElement setting = file.Elements("Setting").FirstOrDefault(x => (string)x.Attribute("Type") == GroupName(index));
                    if (this.SelectedSettings[index] && this.AvailableSettings[index] && setting != null)
                    {
                        this.Apply(GroupName(index), setting);
                    }
                }

                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, this.CurrentSBox.IPAddress, "Import settings end.", true);
                // The information view is refreshed once, after all selected groups.
                ApplicationVM.Instance.RefreshInformationView();
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                LEDMessageBox.Show("Failed to import settings.");
            }
        }

        private static string GroupName(int index)
        {
            // The member names double as the XML Type values and as the literal strings compared
            // in LoadData, Save and Apply. Renaming a member therefore changes the file format and
            // breaks those comparisons.
            return Enum.IsDefined(typeof(ImportExportSettingsType), index) ? ((ImportExportSettingsType)index).ToString() : string.Empty;
        }

        private static string FileName(DeviceInfo deviceInfoSBox)
        {
            // The name is prefix, S-Box name, IP address and timestamp joined by underscores.
            // Every colon in that part becomes a space before the extension is appended.
            return (FileConst.FILE_SETTINGS_NAME_PREFIX + deviceInfoSBox.Name + "_" + deviceInfoSBox.IPAddress + "_" + DateTime.Now.ToString(FileConst.FILE_DATETIMESTAMP_FORMAT, CultureInfo.InvariantCulture)).Replace(":", " ") + FileConst.FILE_EXTENSION_XML;
        }

        private List<DeviceInfo> Cabinets()
        {
            if (this.CurrentSBox == null)
            {
                return new List<DeviceInfo>();
            }

            // A Tizen S-Box holds its cabinets two levels down, under its sub-devices; any other
            // S-Box holds them directly. A new list is built on every call.
            return this.CurrentSBox.IsTizenSBox ? this.CurrentSBox.SubDevices.SelectMany(x => x.SubDevices).ToList() : this.CurrentSBox.SubDevices.ToList();
        }

        private bool Save(DeviceInfo deviceInfoSBox, string filePath, bool[] groups)
        {
            try
            {
                XElement root = new XElement("SBoxSettings", new XAttribute("Name", deviceInfoSBox.Name ?? string.Empty), new XAttribute("IPAddress", deviceInfoSBox.IPAddress));
                for (int index = 0; index < SettingsCount; index++)
                {
                    // Both the requested flags and AvailableSettings must allow a group.
                    if (!groups[index] || !this.AvailableSettings[index])
                    {
                        continue;
                    }

                    string group = GroupName(index);
                    XElement setting = new XElement("Setting", new XAttribute("Type", group));
                    if (group == "Connection")
                    {
                        // Connection holds a single Item named Name.
                        setting.Add(Item("Name", deviceInfoSBox.Name));
                    }
                    else if (group == "Basic")
                    {
                        // Written in the invariant culture, matching the invariant parse in Apply.
                        BasicSettings.ForEach(x => setting.Add(Item(x.Name, x.Read(deviceInfoSBox).ToString(CultureInfo.InvariantCulture))));
                    }
                    else
                    {
                        // Only CabinetID and Cabinet reach this branch, since no other group can
                        // be available.
                        foreach (DeviceInfo cabinet in this.Cabinets())
                        {
                            // PortIndex, ZoneId and SetId form the key that Apply uses to find the
                            // cabinet again.
                            XElement element = new XElement("Cabinet", new XAttribute("PortIndex", cabinet.PortIndex), new XAttribute("ZoneId", cabinet.ZoneId), new XAttribute("SetId", cabinet.SetId));
                            if (group == "CabinetID")
                            {
                                element.Add(new XAttribute("X", cabinet.XPosition), new XAttribute("Y", cabinet.YPosition));
                            }
                            else
                            {
                                element.Add(new XAttribute("Backlight", cabinet.Backlight));
                            }

                            setting.Add(element);
                        }
                    }

                    root.Add(setting);
                }

                // Any exception while building or saving is logged and reported as false.
                root.Save(filePath);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// The group name picks one of three branches; anything that is not Connection or Basic is
        /// treated as a cabinet group.
        /// </summary>
        private void Apply(string group, XElement setting)
        {
            DeviceInfo sbox = this.CurrentSBox;
            if (group == "Connection")
            {
                // The value of the first Item named Name. A missing or blank name leaves the S-Box
                // unchanged.
                string name = setting.Elements("Item").Where(x => (string)x.Attribute("Name") == "Name").Select(x => (string)x.Attribute("Value")).FirstOrDefault();
                if (!string.IsNullOrWhiteSpace(name))
                {
                    sbox.Name = name;
                    // Only the in-memory name and the database are updated here; no picture or
                    // cabinet command is sent.
                    Wrapper.UpdateSBoxNameDB(sbox.IPAddress, name);
                }
            }
            else if (group == "Basic")
            {
                foreach (BasicSetting basic in BasicSettings)
                {
                    int value;
                    string text = setting.Elements("Item").Where(x => (string)x.Attribute("Name") == basic.Name).Select(x => (string)x.Attribute("Value")).FirstOrDefault();
                    // A missing or non-integer value skips just that setting, and the others are
                    // still applied.
                    if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                    {
                        // The value is sent to the device first. Store updates the S-Box and the
                        // database only when the device accepts it.
                        if (Wrapper.SetPictureSetting(basic.Command, sbox.IPAddress, false, new[] { value }))
                        {
                            basic.Store(sbox, value);
                        }
                        else
                        {
                            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, sbox.IPAddress, "Failed to import " + basic.Name + ".", true, true);
                        }
                    }
                }
            }
            else
            {
                foreach (XElement element in setting.Elements("Cabinet"))
                {
                    // The three key attributes are cast to int, which throws when one is missing.
                    // ImportSettingsData catches that exception, and the cabinets applied earlier
                    // keep their values.
                    DeviceInfo cabinet = this.Cabinets().FirstOrDefault(x => x.PortIndex == (int)element.Attribute("PortIndex") && x.ZoneId == (int)element.Attribute("ZoneId") && x.SetId == (int)element.Attribute("SetId"));
                    // Cabinets that are absent from this S-Box or disconnected are skipped
                    // silently.
                    if (cabinet == null || !cabinet.ConnectionStatus)
                    {
                        continue;
                    }

                    if (group == "CabinetID")
                    {
                        // Positions change only in memory here. The viewport is updated once,
                        // after the loop.
                        cabinet.XPosition = (int)element.Attribute("X");
                        cabinet.YPosition = (int)element.Attribute("Y");
                    }
                    else if (Wrapper.SetCabinetSetting(ManagedCabinetSettingCommand.eSET_PREVIOUS_BACKLIGHT, sbox.IPAddress, cabinet.IPAddress, cabinet.ZoneId, cabinet.SetId, new[] { (int)element.Attribute("Backlight") }))
                    {
                        // The backlight is stored, in memory and in the database, only after the
                        // device accepted it.
                        cabinet.Backlight = (int)element.Attribute("Backlight");
                        Wrapper.UpdateCabinetBacklightDB(cabinet.SetId, cabinet.ZoneId, cabinet.IPAddress, cabinet.Backlight);
                    }
                }

                if (group == "CabinetID")
                {
                    // On a Tizen S-Box each sub-device, the level that holds the cabinets, is a
                    // viewport node; otherwise the S-Box itself is the node.
                    foreach (DeviceInfo viewportNode in sbox.IsTizenSBox ? sbox.SubDevices : new List<DeviceInfo> { sbox })
                    {
                        ApplicationVM.Instance.ViewPortVM.UpdateCabinetXYPosition(sbox.IPAddress, viewportNode.IPAddress);
                    }
                }
            }
        }

        /// <summary>
        /// One Basic picture setting: its Item name in the file, the device command, a reader and a
        /// store.
        /// </summary>
        private class BasicSetting
        {
            public BasicSetting(string name, ManagedPictureSettingCommand command, Func<DeviceInfo, int> read, Action<DeviceInfo, int> store)
            {
                this.Name = name;
                this.Command = command;
                this.Read = read;
                this.Store = store;
            }

            public string Name { get; }

            public ManagedPictureSettingCommand Command { get; }

            public Func<DeviceInfo, int> Read { get; }

            /// <summary>Keeps an accepted value on the S-Box and in the database.</summary>
            public Action<DeviceInfo, int> Store { get; }
        }

        private static XElement Item(string name, string value)
        {
            // A null value is written as an empty string, so the Value attribute is always
            // present.
            return new XElement("Item", new XAttribute("Name", name), new XAttribute("Value", value ?? string.Empty));
        }
    }
}
