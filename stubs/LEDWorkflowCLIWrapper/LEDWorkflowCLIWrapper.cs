/*
 * Stands in for LEDWorkflowCLIWrapper, the managed wrapper class of the native LED workflow
 * library, which talks to the controllers (send boxes, cabinet groups, cabinets) on the network
 * and keeps the application's database. Neither the library nor the controllers are available, so
 * this class keeps everything in memory, per controller IP address: what an Add/Set/Update call
 * stores, the matching Get call returns. Commands that ask a controller to act complete at once
 * and report success; readings only hardware makes (temperatures, fault flags, sensor values,
 * counters) keep the defaults of a new record. Calls come from background workers and parallel
 * loops, so every member locks the store.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;

namespace LEDWorkflowCLIWrapper
{
    public partial class LEDWorkflowCLIWrapper
    {
        // Everything kept for one send box.
        private class SBox
        {
            public ManagedSBoxData Data = new ManagedSBoxData();
            public readonly List<object> CabinetGroups = new List<object>();   // ManagedCGConnectionData(Ex) as last connected
            public readonly List<ManagedZoneCardData> ZoneCards = new List<ManagedZoneCardData>();
            public readonly List<ManagedIGCardData> IGCards = new List<ManagedIGCardData>();
            public readonly Collection<ManagedHolidayData> Holidays = new Collection<ManagedHolidayData>();
            public readonly int[] ColorSpaceCustom = new int[4];     // colour, red, green, blue delta
            public bool ScreenOffScheduling;
            public readonly int[] ScreenOffTime = new int[4];        // start hour, start minute, end hour, end minute
        }

        // A cabinet of a send box; Tizen cabinets share their cabinet group's IP and differ by zone and set id.
        private class Cabinet
        {
            public string SBoxIp;
            public ManagedCabinetData Data;
        }

        private readonly object sync = new object();
        private readonly Dictionary<string, SBox> sboxes = new Dictionary<string, SBox>();
        private readonly Dictionary<string, Cabinet> cabinets = new Dictionary<string, Cabinet>();
        private readonly List<ManagedConnectionDataDB> connectionsDB = new List<ManagedConnectionDataDB>();
        private readonly HashSet<string> dehumidifying = new HashSet<string>();
        private readonly Dictionary<string, string> appSettings = new Dictionary<string, string>();

        // Columns of each app-settings section, with the value of a new record.
        private static readonly Dictionary<string, string[]> appSettingSections = new Dictionary<string, string[]>
        {
            { "Version", new[] { "AutoUpdate=False" } },
            { "Faultalert", new[] { "SMTPPort=", "Recipients1=", "Recipients2=", "Recipients3=", "SenderID=", "SMTPServer=", "UseSSL=False", "SenderPwd=" } },
            { "Support", new[] { "ExpFilePath=", "ExpStartDate=", "ExpEndDate=", "ExpMDCCommands=False", "ExpCommunications=False", "FaultAlertInterval=0", "FaultAlert=False", "LogBackup=False", "LogBackupDays=0" } },
            { "Options", new[] { "TempAlert=False", "TempAlertValue=0", "TempAlertCG=False", "TempAlertCGValue=0", "TempAlertSBox=False", "TempAlertSBoxValue=0", "ClockSyncValue=0", "AutoBrightness=0", "AutoRefreshOn=False", "AutoRefreshInterval=0", "RetryCount=0" } },
            { "Login", new[] { "UsePassword=False", "Password=" } },
        };

        // Declared after appSettingSections, which the constructor reads.
        private static readonly LEDWorkflowCLIWrapper instance = new LEDWorkflowCLIWrapper();

        private LEDWorkflowCLIWrapper()
        {
            foreach (string column in appSettingSections.Values.SelectMany(x => x))
            {
                int split = column.IndexOf('=');
                appSettings[column.Substring(0, split)] = column.Substring(split + 1);
            }
        }

        public static LEDWorkflowCLIWrapper GetInstance()
        {
            return instance;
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

        // The cabinets (set ids 2 on) the controller reports for a node and zone: each kept if known, else created as connected.
        private void AddCabinets(string sboxIp, string ipAddress, int zoneId, int count, string name, int portIndex)
        {
            ManagedSBoxData sbox = Box(sboxIp).Data;
            for (int setId = 2; setId < count + 2; setId++)
            {
                string key = Key(ipAddress, zoneId, setId);
                if (!cabinets.ContainsKey(key))
                {
                    ManagedCabinetData data = new ManagedCabinetData
                    {
                        IPAddress = ipAddress, ZoneId = zoneId, SetId = setId, Name = name, PortIndex = portIndex, PIN = sbox.PIN,
                        ModelType = sbox.ModelType, PathType = sbox.PathType, ConnectionStatus = true, AliveStatus = true
                    };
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
            ManagedSBoxData data = EditSBox(ipAddress, name, pin, true, macAddress);
            data.ModelType = modelType;
            data.ConnectionStatus = true;
            data.IsPowerOn = true;
        }

        // Zone (cabinet group) cards and IG cards follow the cabinet groups given to a connect or edit call.
        private void SetCabinetGroups(SBox sbox, IEnumerable<object> groups)
        {
            sbox.CabinetGroups.Clear();
            sbox.CabinetGroups.AddRange(groups);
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
                        sbox.ZoneCards.Add(card);
                    }
                    card.Name = cg != null ? cg.Name : cgEx.Name;
                    card.PortIndex = cg != null ? cg.PortIndex : cgEx.PortIndex;
                    card.PIN = cg != null ? sbox.Data.PIN : cgEx.PIN;
                    card.ModelType = sbox.Data.ModelType;
                    card.CabinetCount = cg != null ? cg.CabinetCount : cgEx.CabinetCounts.Sum();
                    if (cgEx != null)
                    {
                        card.PathType = cgEx.PathType;
                        card.RedunPortIndex = cgEx.RedunPortIndex;
                    }
                }
                if (cg != null && IsValidIP(cg.IGIPAddress))
                {
                    igIps.Add(cg.IGIPAddress);
                    ManagedIGCardData card = sbox.IGCards.FirstOrDefault(x => x.IPAddress == cg.IGIPAddress);
                    if (card == null)
                    {
                        card = new ManagedIGCardData { IPAddress = cg.IGIPAddress, ConnectionStatus = true };
                        sbox.IGCards.Add(card);
                    }
                    card.Name = cg.Name;
                    card.PortIndex = cg.PortIndex;
                    card.PIN = sbox.Data.PIN;
                }
            }
            sbox.ZoneCards.RemoveAll(x => !zoneIps.Contains(x.IPAddress));
            sbox.IGCards.RemoveAll(x => !igIps.Contains(x.IPAddress));
        }

        #region Instance and app settings

        public bool CheckUpdateDatabase()
        {
            // The in-memory database has no older schema to migrate from.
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
                return true;
            }
        }

        // Creates the cabinets of one cabinet group: zone -1 for an indoor group, zones 1 to 5 (pillars) for an outdoor one.
        // A count beyond one byte asks the group to find its cabinets itself, which only a real group can do.
        public void AddConnectionTizenCabinetGroups(string sboxIp, string cabinetGroupIp, bool isGetNewData, bool existing, List<bool> automatics)
        {
            lock (sync)
            {
                foreach (object group in Box(sboxIp).CabinetGroups)
                {
                    ManagedCGConnectionData cg = group as ManagedCGConnectionData;
                    ManagedCGConnectionDataEx cgEx = group as ManagedCGConnectionDataEx;
                    if (cg != null && cg.IPAddress == cabinetGroupIp && cg.CabinetCount <= byte.MaxValue)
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
                    sbox.CabinetGroups.RemoveAll(x => GroupIP(x) == ipAddress);
                    sbox.ZoneCards.RemoveAll(x => x.IPAddress == ipAddress);
                    sbox.IGCards.RemoveAll(x => x.IPAddress == ipAddress);
                }
                foreach (string key in cabinets.Where(x => x.Value.SBoxIp == ipAddress || x.Value.Data.IPAddress == ipAddress).Select(x => x.Key).ToList())
                {
                    cabinets.Remove(key);
                }
                connectionsDB.RemoveAll(x => x.IPAddress == ipAddress || x.IPAddressParent == ipAddress);
            }
        }

        public void DeleteDisconnectedCabinets(string sboxIp)
        {
            lock (sync)
            {
                foreach (string key in cabinets.Where(x => x.Value.SBoxIp == sboxIp && !x.Value.Data.ConnectionStatus).Select(x => x.Key).ToList())
                {
                    cabinets.Remove(key);
                }
            }
        }

        public void UnInitializeConnection(string sboxIp)
        {
            lock (sync)
            {
                Box(sboxIp).Data.ConnectionStatus = false;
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
                return new Collection<ManagedConnectionDataDB>(connectionsDB.ToList());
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
            }
        }

        // No caller reads viewports back from the database.
        public void AddViewportDataDB(string ipAddress, int x, int y, int width, int height, int rowCount, int columnCount)
        {
        }

        #endregion
    }
}
