/*
 * Stands in for LEDWorkflowCLIWrapper, the managed wrapper class of the native LED workflow
 * library, which talks to the controllers (send boxes, cabinet groups, cabinets) on the network
 * and keeps the application's database. Neither the library nor the controllers are available, so
 * this class keeps everything per controller IP address: what an Add/Set/Update call stores, the
 * matching Get call returns. It keeps the send boxes with their cabinet groups, cards, holidays,
 * clock offset and screen-off times, the cabinets, the calibration data, the setting blocks, the
 * stored connections (with their groups and locations), the app settings (login, version, options,
 * support, fault alert), the auto-brightness levels and the log, all in one JSON file: the
 * DatabaseFile named by LEDWorkflowSettings.xml beside the program (relative to the program
 * folder). The file is read when the stand-in is created and written shortly after each change
 * (and at exit). Records go in and out as copies, as the library marshals its own objects.
 * A controller reports every feature as supported, and a model name, serial number and firmware
 * version derived from its model type and address, the first picture mode of its type's list, and a
 * name of its own when it is connected with none; a connection that asks for as many cabinets as the
 * controller has gets ControllerCabinetCount of the same settings file. Every cabinet is of the
 * CabinetModel of that file: it reports its module layout, module resolution, pitch, physical size
 * and aspect ratio as codes, a pixel width and height of its module columns and rows, the name of
 * the connection it belongs to (its send box or cabinet group), and one record per module (a
 * project number and production date from its serial number and the module id). An edit of a connection leaves its stored records as edited: the controller's
 * name and cabinet count, and a record per cabinet group with its address, name and count; an IG card
 * given with no address is kept as stored, the zero address removes it. Commands that ask a
 * controller to act complete at once and report success; a log or HSM export writes the held
 * record and the log entries of that address to the path given. Readings only hardware makes
 * (temperatures, fault flags, sensor values, counters) keep the defaults of a new record. Calls
 * come from background workers and parallel loops, so every member locks the store.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace LEDWorkflowCLIWrapper
{
    public partial class LEDWorkflowCLIWrapper
    {
        // Everything kept for one send box.
        private class SBox
        {
            public ManagedSBoxData Data = new ManagedSBoxData();
            public List<ManagedCGConnectionData> Groups = new List<ManagedCGConnectionData>();        // cabinet groups as last connected,
            public List<ManagedCGConnectionDataEx> GroupsEx = new List<ManagedCGConnectionDataEx>();  // indoor or outdoor
            public List<ManagedZoneCardData> ZoneCards = new List<ManagedZoneCardData>();
            public List<ManagedIGCardData> IGCards = new List<ManagedIGCardData>();
            public Collection<ManagedHolidayData> Holidays = new Collection<ManagedHolidayData>();
            public int[] ColorSpaceCustom = new int[4];     // colour, red, green, blue delta
            public bool ScreenOffScheduling;
            public int[] ScreenOffTime = new int[4];        // start hour, start minute, end hour, end minute
            public TimeSpan ClockOffset;                    // the controller's clock minus the current time
            public bool ClockAMPM;

            [JsonIgnore]
            public IEnumerable<object> CabinetGroups
            {
                get { return Groups.Cast<object>().Concat(GroupsEx); }
            }
        }

        // A cabinet of a send box; Tizen cabinets share their cabinet group's IP and differ by zone and set id.
        private class Cabinet
        {
            public string SBoxIp;
            public ManagedCabinetData Data;
        }

        // What the database file holds.
        private class Database
        {
            public Dictionary<string, SBox> SBoxes;
            public Dictionary<string, Cabinet> Cabinets;
            public List<ManagedConnectionDataDB> Connections;
            public HashSet<string> Dehumidifying;
            public Dictionary<string, string> AppSettings;
            public Dictionary<string, string> Settings;
            public List<string[]> Log;
            public ManagedAutoBrightnessData AutoBrightness;
            public Dictionary<string, Calibration> Calibrations;
        }

        private const string SettingsFileName = "LEDWorkflowSettings.xml";
        private const int SaveDelay = 200;   // ms: one write for a burst of changes
        private static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true };

        private readonly object sync = new object();
        private readonly string databaseFile;
        private readonly int controllerCabinetCount;
        private readonly Dictionary<string, int> cabinetModel;
        private bool savePending;
        private Dictionary<string, SBox> sboxes = new Dictionary<string, SBox>();
        private Dictionary<string, Cabinet> cabinets = new Dictionary<string, Cabinet>();
        private List<ManagedConnectionDataDB> connectionsDB = new List<ManagedConnectionDataDB>();
        private HashSet<string> dehumidifying = new HashSet<string>();
        private readonly Dictionary<string, string> appSettings = new Dictionary<string, string>();

        // Columns of each app-settings section, with the value of a new database.
        private static readonly Dictionary<string, string[]> appSettingSections = new Dictionary<string, string[]>
        {
            { "Version", new[] { "AutoUpdate=True" } },
            { "Faultalert", new[] { "SMTPPort=", "Recipients1=", "Recipients2=", "Recipients3=", "SenderID=", "SMTPServer=", "UseSSL=False", "SenderPwd=" } },
            { "Support", new[] { "ExpFilePath=", "ExpStartDate=", "ExpEndDate=", "ExpMDCCommands=False", "ExpCommunications=False", "FaultAlertInterval=0", "FaultAlert=False", "LogBackup=False", "LogBackupDays=0" } },
            { "Options", new[] { "TempAlert=False", "TempAlertValue=0", "TempAlertCG=False", "TempAlertCGValue=0", "TempAlertSBox=False", "TempAlertSBoxValue=0", "ClockSyncValue=0", "AutoBrightness=0", "AutoRefreshOn=False", "AutoRefreshInterval=0", "RetryCount=0", "AppWidth=0", "AppHeight=0", "AppLeft=0", "AppTop=0" } },
            { "Login", new[] { "UsePassword=True", "Password=" } },
        };

        private static readonly object instanceSync = new object();
        private static LEDWorkflowCLIWrapper instance;

        // databaseFile: where the store is kept between runs; null keeps it in memory only.
        private LEDWorkflowCLIWrapper(string databaseFile)
        {
            foreach (string column in appSettingSections.Values.SelectMany(x => x))
            {
                int split = column.IndexOf('=');
                appSettings[column.Substring(0, split)] = column.Substring(split + 1);
            }
            int.TryParse((string)Setting("ControllerCabinetCount"), NumberStyles.Integer, CultureInfo.InvariantCulture, out controllerCabinetCount);
            cabinetModel = Setting("CabinetModel")?.Attributes().ToDictionary(x => x.Name.LocalName, x => (int)x) ?? new Dictionary<string, int>();
            this.databaseFile = databaseFile;
            if (databaseFile != null && File.Exists(databaseFile))
            {
                Database db = JsonSerializer.Deserialize<Database>(File.ReadAllText(databaseFile), Json);
                sboxes = db.SBoxes;
                cabinets = db.Cabinets;
                connectionsDB = db.Connections;
                dehumidifying = db.Dehumidifying;
                settings = db.Settings;
                autoBrightnessDB = db.AutoBrightness;
                calibrations = db.Calibrations;
                db.Log.ForEach(x => logTable.Rows.Add(x));
                foreach (KeyValuePair<string, string> setting in db.AppSettings)
                {
                    appSettings[setting.Key] = setting.Value;
                }
            }
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => Flush();
        }

        public static LEDWorkflowCLIWrapper GetInstance()
        {
            lock (instanceSync)
            {
                if (instance == null)
                {
                    string file = (string)Setting("DatabaseFile");
                    instance = new LEDWorkflowCLIWrapper(string.IsNullOrWhiteSpace(file) ? null : Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, file.Trim())));
                }
                return instance;
            }
        }

        // A new start of the program over the given database file: the running stand-in writes what it
        // holds, and the next GetInstance returns a new one that has read the file.
        internal static void Restart(string databaseFile)
        {
            lock (instanceSync)
            {
                if (instance != null)
                {
                    instance.Flush();
                }
                instance = new LEDWorkflowCLIWrapper(databaseFile);
            }
        }

        // A setting of the settings file beside the program; null when the file or the setting is missing.
        private static XElement Setting(string name)
        {
            string file = Path.Combine(AppContext.BaseDirectory, SettingsFileName);
            return File.Exists(file) ? XDocument.Load(file).Root.Element(name) : null;
        }

        // A value of the cabinet model; 0 when the settings file lacks it.
        private int CabinetModel(string name)
        {
            int value;
            return cabinetModel.TryGetValue(name, out value) ? value : 0;
        }

        // Called by every change, under the lock: the file is written SaveDelay later, once for all changes meanwhile.
        private void Save()
        {
            if (databaseFile != null && !savePending)
            {
                savePending = true;
                Task.Delay(SaveDelay).ContinueWith(x => Flush());
            }
        }

        private void Flush()
        {
            lock (sync)
            {
                if (savePending)
                {
                    savePending = false;
                    Database db = new Database
                    {
                        SBoxes = sboxes, Cabinets = cabinets, Connections = connectionsDB, Dehumidifying = dehumidifying, AppSettings = appSettings,
                        Settings = settings, AutoBrightness = autoBrightnessDB, Calibrations = calibrations,
                        Log = logTable.Rows.Cast<DataRow>().Select(x => x.ItemArray.Select(y => y.ToString()).ToArray()).ToList()
                    };
                    File.WriteAllText(databaseFile, JsonSerializer.Serialize(db, Json));
                }
            }
        }

        // A copy, as the native library takes in and hands out its own objects: a caller's object never
        // becomes a stored record, and a record read changes only through a Set or Update call.
        private static T Copy<T>(T value)
        {
            return JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(value, Json), Json);
        }

        private static string Key(string ipAddress, int zoneId, int setId)
        {
            return ipAddress + "/" + zoneId.ToString(CultureInfo.InvariantCulture) + "/" + setId.ToString(CultureInfo.InvariantCulture);
        }

        private static bool IsValidIP(string ipAddress)
        {
            return !string.IsNullOrEmpty(ipAddress) && ipAddress != "0.0.0.0";
        }

        // Get-or-create; the caller holds the lock.
        private SBox Box(string ipAddress)
        {
            SBox sbox;
            if (!sboxes.TryGetValue(ipAddress, out sbox))
            {
                sbox = new SBox();
                sbox.Data.IPAddress = ipAddress;
                sbox.Data.PictureMode = 32;   // the first mode of its type's list: with no model code reported, each list starts with it
                sboxes[ipAddress] = sbox;
            }
            return sbox;
        }

        private ManagedCabinetData FindCabinet(string ipAddress, int zoneId, int setId)
        {
            Cabinet cabinet;
            return cabinets.TryGetValue(Key(ipAddress, zoneId, setId), out cabinet) ? cabinet.Data : null;
        }

        private IEnumerable<ManagedCabinetData> CabinetsOf(string sboxIp)
        {
            return cabinets.Values.Where(x => x.SBoxIp == sboxIp).Select(x => x.Data);
        }

        private void RemoveCabinets(Func<Cabinet, bool> which)
        {
            foreach (string key in cabinets.Where(x => which(x.Value)).Select(x => x.Key).ToList())
            {
                cabinets.Remove(key);
            }
        }

        // A count beyond one byte asks the controller for all its cabinets (All-in-One): it has ControllerCabinetCount.
        private int CabinetCount(int count)
        {
            return count > byte.MaxValue ? controllerCabinetCount : count;
        }

        // What a controller reports about itself, derived from how it was connected: a model name from its kind
        // (LSB send box, LSC cabinet, LZC zone card, LIG IG card) and model type, a serial number from its address,
        // and a firmware version "<model>A-<number>", the form the firmware version check compares.
        private static string ModelName(string kind, int modelType)
        {
            return kind + "-" + modelType.ToString("D2", CultureInfo.InvariantCulture);
        }

        private static string FirmwareVersion(string kind, int modelType)
        {
            return ModelName(kind, modelType) + "A-1000.0";
        }

        private static string SerialNumber(string ipAddress)
        {
            return "SN" + string.Concat(ipAddress.Split('.', ':').Select(x => x.PadLeft(3, '0')));
        }

        // A controller reports every feature as supported (IGIPSupported is the connection's "use IG IP" choice).
        private static void SupportAll(object record)
        {
            foreach (FieldInfo field in record.GetType().GetFields().Where(x => x.FieldType == typeof(bool) && x.Name.EndsWith("Supported", StringComparison.Ordinal) && x.Name != "IGIPSupported"))
            {
                field.SetValue(record, true);
            }
        }

        // The cabinets (set ids 2 on) the controller reports for a node and zone, exactly count of them: each kept if
        // known, else created as connected.
        private void AddCabinets(string sboxIp, string ipAddress, int zoneId, int count, string name, int portIndex)
        {
            ManagedSBoxData sbox = Box(sboxIp).Data;
            count = CabinetCount(count);
            RemoveCabinets(x => x.Data.IPAddress == ipAddress && x.Data.ZoneId == zoneId && x.Data.SetId >= count + 2);
            for (int setId = 2; setId < count + 2; setId++)
            {
                string key = Key(ipAddress, zoneId, setId);
                if (!cabinets.ContainsKey(key))
                {
                    ManagedCabinetData data = new ManagedCabinetData
                    {
                        IPAddress = ipAddress, ZoneId = zoneId, SetId = setId, Name = name, PortIndex = portIndex, PIN = sbox.PIN,
                        ModelType = sbox.ModelType, PathType = sbox.PathType, ConnectionStatus = true, AliveStatus = true,
                        Modules = CabinetModel("Modules"), Resolution = CabinetModel("Resolution"), Pitch = CabinetModel("Pitch"),
                        PhySize = CabinetModel("PhySize"), AspectRatio = CabinetModel("AspectRatio"),
                        Width = CabinetModel("Columns") * CabinetModel("ModuleWidth"), Height = CabinetModel("Rows") * CabinetModel("ModuleHeight"),
                        ModelName = ModelName("LSC", sbox.ModelType), FirmwareVersion = FirmwareVersion("LSC", sbox.ModelType),
                        SerialNumber = SerialNumber(ipAddress) + "-" + Math.Max(zoneId, 0).ToString(CultureInfo.InvariantCulture) + "-" + setId.ToString(CultureInfo.InvariantCulture)
                    };
                    SupportAll(data);
                    cabinets[key] = new Cabinet { SBoxIp = sboxIp, Data = data };
                }
            }
        }

        private static string GroupIP(object group)
        {
            ManagedCGConnectionData cg = group as ManagedCGConnectionData;
            return cg != null ? cg.IPAddress : ((ManagedCGConnectionDataEx)group).IPAddress;
        }

        // What every connect and edit call sets on a send box; the MAC address only when changeMac.
        private ManagedSBoxData EditSBox(string ipAddress, string name, string pin, bool changeMac, string macAddress)
        {
            ManagedSBoxData data = Box(ipAddress).Data;
            data.Name = name;
            data.PIN = pin;
            if (changeMac)
            {
                data.MACAddress = macAddress;
            }
            return data;
        }

        private void ConnectSBox(string ipAddress, string name, int modelType, string pin, string macAddress)
        {
            ManagedSBoxData data = EditSBox(ipAddress, string.IsNullOrEmpty(name) ? ModelName("LSB", modelType) + " " + ipAddress : name, pin, true, macAddress);
            data.ModelType = modelType;
            data.ConnectionStatus = true;
            data.IsPowerOn = true;
            data.ModelName = ModelName("LSB", modelType);
            data.SerialNumber = SerialNumber(ipAddress);
            data.FirmwareVersion = FirmwareVersion("LSB", modelType);
            SupportAll(data);
        }

        // Zone (cabinet group) cards, IG cards and cabinets follow the cabinet groups given to a connect or edit call.
        private void SetCabinetGroups(SBox sbox, IEnumerable<object> groups)
        {
            sbox.Groups = groups.OfType<ManagedCGConnectionData>().Select(x => Copy(x)).ToList();
            sbox.GroupsEx = groups.OfType<ManagedCGConnectionDataEx>().Select(x => Copy(x)).ToList();
            List<string> zoneIps = new List<string>();
            List<string> igIps = new List<string>();
            foreach (object group in sbox.CabinetGroups)
            {
                ManagedCGConnectionData cg = group as ManagedCGConnectionData;
                ManagedCGConnectionDataEx cgEx = group as ManagedCGConnectionDataEx;
                string ipAddress = GroupIP(group);
                if (IsValidIP(ipAddress))
                {
                    zoneIps.Add(ipAddress);
                    ManagedZoneCardData card = sbox.ZoneCards.FirstOrDefault(x => x.IPAddress == ipAddress);
                    if (card == null)
                    {
                        card = new ManagedZoneCardData { IPAddress = ipAddress, ConnectionStatus = true };
                        card.fwVersionData.FirmwareVersionMain = FirmwareVersion("LZC", sbox.Data.ModelType);
                        sbox.ZoneCards.Add(card);
                    }
                    card.Name = cg != null ? cg.Name : cgEx.Name;
                    card.PortIndex = cg != null ? cg.PortIndex : cgEx.PortIndex;
                    card.PIN = cg != null ? sbox.Data.PIN : cgEx.PIN;
                    card.ModelType = sbox.Data.ModelType;
                    card.CabinetCount = cg != null ? CabinetCount(cg.CabinetCount) : cgEx.CabinetCounts.Sum();
                    if (cgEx != null)
                    {
                        card.PathType = cgEx.PathType;
                        card.RedunPortIndex = cgEx.RedunPortIndex;
                    }
                }
                if (cg != null && string.IsNullOrEmpty(cg.IGIPAddress))
                {
                    igIps.AddRange(sbox.IGCards.Where(x => x.PortIndex == cg.PortIndex).Select(x => x.IPAddress));
                }
                if (cg != null && IsValidIP(cg.IGIPAddress))
                {
                    igIps.Add(cg.IGIPAddress);
                    ManagedIGCardData card = sbox.IGCards.FirstOrDefault(x => x.IPAddress == cg.IGIPAddress);
                    if (card == null)
                    {
                        card = new ManagedIGCardData { IPAddress = cg.IGIPAddress, ConnectionStatus = true };
                        card.fwVersionData.FirmwareVersionMain = FirmwareVersion("LIG", sbox.Data.ModelType);
                        sbox.IGCards.Add(card);
                    }
                    card.Name = cg.Name;
                    card.PortIndex = cg.PortIndex;
                    card.PIN = sbox.Data.PIN;
                }
            }
            sbox.ZoneCards.RemoveAll(x => !zoneIps.Contains(x.IPAddress));
            sbox.IGCards.RemoveAll(x => !igIps.Contains(x.IPAddress));
            RemoveCabinets(x => x.SBoxIp == sbox.Data.IPAddress && !zoneIps.Contains(x.Data.IPAddress));
        }

        // An edit of a stored connection leaves its records as edited: the controller's name and cabinet count, and a
        // record per cabinet group that has an address (a new address gets a new record; the application deletes the old).
        private void EditConnectionRecords(ManagedSBoxData sbox, IEnumerable<object> groups)
        {
            ManagedConnectionDataDB record = connectionsDB.FirstOrDefault(x => x.IPAddress == sbox.IPAddress && string.IsNullOrEmpty(x.IPAddressParent));
            if (record == null)
            {
                return;
            }
            record.ConnectionName = sbox.Name;
            record.CabinetCount = sbox.CabinetCount;
            foreach (object group in groups)
            {
                ManagedCGConnectionData cg = group as ManagedCGConnectionData;
                ManagedCGConnectionDataEx cgEx = group as ManagedCGConnectionDataEx;
                string ipAddress = GroupIP(group);
                if (IsValidIP(ipAddress))
                {
                    ManagedConnectionDataDB groupRecord = connectionsDB.FirstOrDefault(x => x.IPAddress == ipAddress);
                    if (groupRecord == null)
                    {
                        groupRecord = new ManagedConnectionDataDB { IPAddress = ipAddress, ModelType = record.ModelType, MACId = string.Empty, GroupName = string.Empty, Location = string.Empty };
                        connectionsDB.Add(groupRecord);
                    }
                    groupRecord.IPAddressParent = sbox.IPAddress;
                    groupRecord.ConnectionName = cg != null ? cg.Name : cgEx.Name;
                    groupRecord.CabinetCount = cg != null ? cg.CabinetCount : cgEx.CabinetCounts.Sum();
                    groupRecord.PortIndex = cg != null ? cg.PortIndex : cgEx.PortIndex;
                    groupRecord.PIN = sbox.PIN;
                }
            }
        }

        #region Instance and app settings

        public bool CheckUpdateDatabase()
        {
            // The stand-in's database file has no older schema to migrate from.
            return false;
        }

        public bool OpenHelpFile(string path)
        {
            if (!File.Exists(path))
            {
                return false;
            }
            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
            return true;
        }

        // Cancel, advanced-settings and retry flags steer the library's device conversations; here every
        // command completes at once, so there is nothing to cancel, read ahead or retry.
        public void SetCancelTask(bool cancel)
        {
        }

        public void SetLoadAdvancedSettings(bool load)
        {
        }

        public void SetRetryCount(short count)
        {
        }

        public DataTable GetAppSettingData(string section)
        {
            string[] columns;
            appSettingSections.TryGetValue(section, out columns);
            DataTable table = new DataTable(section);
            DataRow row = table.NewRow();
            lock (sync)
            {
                foreach (string column in columns ?? new string[0])
                {
                    string name = column.Substring(0, column.IndexOf('='));
                    table.Columns.Add(name, typeof(string));
                    row[name] = appSettings[name];
                }
            }
            table.Rows.Add(row);
            return table;
        }

        public DataTable GetLoginData()
        {
            return GetAppSettingData("Login");
        }

        public void UpdateAppSettingData(string column, string value)
        {
            lock (sync)
            {
                appSettings[column] = value;
                Save();
            }
        }

        public bool VerifyPassword(string password)
        {
            lock (sync)
            {
                return appSettings["Password"] == password;
            }
        }

        #endregion

        #region Connections

        public bool AddConnection(string name, string ipAddress, int cabinetCount, bool automatic, bool existing, string macAddress, string pin, bool isGetNewData)
        {
            lock (sync)
            {
                ConnectSBox(ipAddress, name, Box(ipAddress).Data.ModelType, pin, macAddress);
                ManagedSBoxData data = Box(ipAddress).Data;
                data.CabinetCount = cabinetCount;
                data.PerformAutoSetId = automatic;
                AddCabinets(ipAddress, ipAddress, -1, cabinetCount, name, 0);
                Save();
                return true;
            }
        }

        public void AddConnectionDummy(string name, string ipAddress, int modelType, string macAddress, string pin)
        {
            lock (sync)
            {
                ManagedSBoxData data = EditSBox(ipAddress, name, pin, true, macAddress);
                data.ModelType = modelType;
                data.ConnectionStatus = false;
                Save();
            }
        }

        public bool AddConnectionTizen(string name, string ipAddress, int modelType, int igOrder, bool useIGIP, int igResolution, string pin, string macAddress, bool existing, Collection<ManagedCGConnectionData> cabinetGroups, bool isGetNewData)
        {
            lock (sync)
            {
                ConnectSBox(ipAddress, name, modelType, pin, macAddress);
                ManagedSBoxData data = Box(ipAddress).Data;
                data.IGOrder = igOrder == 1;
                data.IGIPSupported = useIGIP;
                data.IGResolution = igResolution;
                SetCabinetGroups(Box(ipAddress), cabinetGroups);
                Save();
                return true;
            }
        }

        public bool AddConnectionTizenOutDoor(string name, string ipAddress, int modelType, int pathType, string pin, string macAddress, bool existing, Collection<ManagedCGConnectionDataEx> cabinetGroups, bool isGetNewData)
        {
            lock (sync)
            {
                ConnectSBox(ipAddress, name, modelType, pin, macAddress);
                Box(ipAddress).Data.PathType = pathType;
                SetCabinetGroups(Box(ipAddress), cabinetGroups);
                Save();
                return true;
            }
        }

        // Creates the cabinets of one cabinet group: zone -1 for an indoor group, zones 1 to 5 (pillars) for an outdoor one.
        public void AddConnectionTizenCabinetGroups(string sboxIp, string cabinetGroupIp, bool isGetNewData, bool existing, List<bool> automatics)
        {
            lock (sync)
            {
                foreach (object group in Box(sboxIp).CabinetGroups)
                {
                    ManagedCGConnectionData cg = group as ManagedCGConnectionData;
                    ManagedCGConnectionDataEx cgEx = group as ManagedCGConnectionDataEx;
                    if (cg != null && cg.IPAddress == cabinetGroupIp)
                    {
                        AddCabinets(sboxIp, cabinetGroupIp, -1, cg.CabinetCount, cg.Name, cg.PortIndex);
                    }
                    else if (cgEx != null && cgEx.IPAddress == cabinetGroupIp)
                    {
                        for (int zone = 1; zone <= cgEx.CabinetCounts.Count; zone++)
                        {
                            AddCabinets(sboxIp, cabinetGroupIp, zone, cgEx.CabinetCounts[zone - 1], cgEx.Name, cgEx.PortIndex);
                        }
                    }
                }
                Save();
            }
        }

        public void EditConnection(string ipAddress, string name, int cabinetCount, bool isAutoSetId, bool changeMac, string macAddress, string pin, bool isGetNewData)
        {
            lock (sync)
            {
                ManagedSBoxData data = EditSBox(ipAddress, name, pin, changeMac, macAddress);
                data.CabinetCount = cabinetCount;
                data.PerformAutoSetId = isAutoSetId;
                AddCabinets(ipAddress, ipAddress, -1, cabinetCount, name, 0);
                EditConnectionRecords(data, new object[0]);
                Save();
            }
        }

        public bool EditConnectionTizen(string ipAddress, string name, int modelType, int igOrder, bool useIGIP, int igResolution, string pin, string macAddress, bool changeMac, Collection<ManagedCGConnectionData> cabinetGroups, bool apply, bool isGetNewData)
        {
            lock (sync)
            {
                ManagedSBoxData data = EditSBox(ipAddress, name, pin, changeMac, macAddress);
                data.ModelType = modelType;
                if (igOrder != -1)
                {
                    data.IGOrder = igOrder == 1;
                }
                data.IGIPSupported = useIGIP;
                data.IGResolution = igResolution;
                SetCabinetGroups(Box(ipAddress), cabinetGroups);
                EditConnectionRecords(data, cabinetGroups);
                Save();
                return true;
            }
        }

        public bool EditConnectionTizenOutDoor(string ipAddress, string name, int modelType, int pathType, string pin, string macAddress, bool changeMac, Collection<ManagedCGConnectionDataEx> cabinetGroups, bool apply, bool isGetNewData)
        {
            lock (sync)
            {
                ManagedSBoxData data = EditSBox(ipAddress, name, pin, changeMac, macAddress);
                data.ModelType = modelType;
                data.PathType = pathType;
                SetCabinetGroups(Box(ipAddress), cabinetGroups);
                EditConnectionRecords(data, cabinetGroups);
                Save();
                return true;
            }
        }

        public IEnumerable<string> GetTizenCabinetGroupsIPAddress(string sboxIp)
        {
            lock (sync)
            {
                return Box(sboxIp).CabinetGroups
                    .Select(GroupIP)
                    .Where(IsValidIP).Distinct().ToList();
            }
        }

        // A send box, or a cabinet group / IG card of one, with everything under it.
        public void DeleteConnection(string ipAddress)
        {
            lock (sync)
            {
                sboxes.Remove(ipAddress);
                foreach (SBox sbox in sboxes.Values)
                {
                    sbox.Groups.RemoveAll(x => x.IPAddress == ipAddress);
                    sbox.GroupsEx.RemoveAll(x => x.IPAddress == ipAddress);
                    sbox.ZoneCards.RemoveAll(x => x.IPAddress == ipAddress);
                    sbox.IGCards.RemoveAll(x => x.IPAddress == ipAddress);
                }
                RemoveCabinets(x => x.SBoxIp == ipAddress || x.Data.IPAddress == ipAddress);
                connectionsDB.RemoveAll(x => x.IPAddress == ipAddress || x.IPAddressParent == ipAddress);
                Save();
            }
        }

        public void DeleteDisconnectedCabinets(string sboxIp)
        {
            lock (sync)
            {
                RemoveCabinets(x => x.SBoxIp == sboxIp && !x.Data.ConnectionStatus);
                Save();
            }
        }

        public void UnInitializeConnection(string sboxIp)
        {
            lock (sync)
            {
                Box(sboxIp).Data.ConnectionStatus = false;
                Save();
            }
        }

        public int CheckPINValidToConnectFromSBox(string ipAddress, string pin)
        {
            lock (sync)
            {
                SBox sbox;
                return sboxes.TryGetValue(ipAddress, out sbox) && !string.IsNullOrEmpty(sbox.Data.PIN) && sbox.Data.PIN != pin ? 0 : 1;
            }
        }

        public int GetIGResolutionFromSBox(string ipAddress, string pin)
        {
            lock (sync)
            {
                return Box(ipAddress).Data.IGResolution;
            }
        }

        public bool SetIGResolutionFromSBox(string name, string ipAddress, int igResolution, string pin)
        {
            lock (sync)
            {
                Box(ipAddress).Data.IGResolution = igResolution;
                Save();
                return true;
            }
        }

        // The cabinet answers when it is known; the call marks it alive again.
        public bool RefreshConnectionStatus(string sboxIp, string cabinetIp, int zoneId, int setId)
        {
            lock (sync)
            {
                ManagedCabinetData cabinet = FindCabinet(cabinetIp, zoneId, setId);
                if (cabinet == null)
                {
                    return false;
                }
                cabinet.ConnectionStatus = true;
                cabinet.AliveStatus = true;
                Save();
                return true;
            }
        }

        public bool RefreshConnectionStatus(string sboxIp, string cabinetIp, int zoneId, int setId, int retryCount)
        {
            return RefreshConnectionStatus(sboxIp, cabinetIp, zoneId, setId);
        }

        public void SetAliveFalse(string sboxIp, string cabinetIp, int zoneId, int setId)
        {
            lock (sync)
            {
                ManagedCabinetData cabinet = FindCabinet(cabinetIp, zoneId, setId);
                if (cabinet != null)
                {
                    cabinet.AliveStatus = false;
                }
                Save();
            }
        }

        // Shows the id overlay on the device's screen; nothing to keep.
        public void ShowID(string sboxIp, string deviceIp, bool show)
        {
        }

        #endregion

        #region Database: connections, groups, viewports

        public Collection<ManagedConnectionDataDB> GetAllConnectionDataList()
        {
            lock (sync)
            {
                return new Collection<ManagedConnectionDataDB>(Copy(connectionsDB));
            }
        }

        public void AddConnectionDB(string ipAddress, string name, string modelType, string ipAddressParent, int cabinetCount, int portIndex, string macAddress, string pin)
        {
            lock (sync)
            {
                ManagedConnectionDataDB connection = connectionsDB.FirstOrDefault(x => x.IPAddress == ipAddress);
                if (connection == null)
                {
                    connection = new ManagedConnectionDataDB { IPAddress = ipAddress, GroupName = string.Empty, Location = string.Empty };
                    connectionsDB.Add(connection);
                }
                connection.ConnectionName = name;
                connection.ModelType = modelType;
                connection.IPAddressParent = ipAddressParent;
                connection.CabinetCount = cabinetCount;
                connection.PortIndex = portIndex;
                connection.MACId = macAddress;
                connection.PIN = pin;
                Save();
            }
        }

        public void EditConnectionDB(string ipAddress, string name, string ipAddressParent, int cabinetCount, int portIndex, string pin)
        {
            lock (sync)
            {
                foreach (ManagedConnectionDataDB connection in connectionsDB.Where(x => x.IPAddress == ipAddress))
                {
                    connection.ConnectionName = name;
                    connection.IPAddressParent = ipAddressParent;
                    connection.CabinetCount = cabinetCount;
                    connection.PortIndex = portIndex;
                    connection.PIN = pin;
                }
                Save();
            }
        }

        // No caller reads the group list back: a group lives in the GroupName of its connections.
        public void AddGroupDB(string groupName)
        {
        }

        public void DeleteGroupDB(string groupName)
        {
            lock (sync)
            {
                foreach (ManagedConnectionDataDB connection in connectionsDB.Where(x => x.GroupName == groupName))
                {
                    connection.GroupName = string.Empty;
                }
                Save();
            }
        }

        public void RenameGroupDB(string newName, string oldName)
        {
            lock (sync)
            {
                foreach (ManagedConnectionDataDB connection in connectionsDB.Where(x => x.GroupName == oldName))
                {
                    connection.GroupName = newName;
                }
                Save();
            }
        }

        public void UpdateGroupDeviceDB(string groupName, string ipAddress, int flag)
        {
            lock (sync)
            {
                foreach (ManagedConnectionDataDB connection in connectionsDB.Where(x => x.IPAddress == ipAddress))
                {
                    connection.GroupName = groupName;
                }
                Save();
            }
        }

        // No caller reads viewports back from the database.
        public void AddViewportDataDB(string ipAddress, int x, int y, int width, int height, int rowCount, int columnCount)
        {
        }

        #endregion
    }
}
