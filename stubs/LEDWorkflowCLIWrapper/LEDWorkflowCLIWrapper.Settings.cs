/*
 * Stands in for the remaining device settings of the LED workflow wrapper (see
 * LEDWorkflowCLIWrapper.cs) that the setting dialogs read and write as a whole block, for the
 * per-connection database flags, for the controllers' clocks and for the log table of the
 * application's database. A setting block keeps what its Set call stored (as JSON, so each Get
 * hands out a new object); before that the Get call returns a new record.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace LEDWorkflowCLIWrapper
{
    public partial class LEDWorkflowCLIWrapper
    {
        private const string LogTimeStampFormat = "yyyy:MM:dd HH:mm:ss";

        // Setting blocks as JSON, keyed by "<controller IP>/<setting>".
        private Dictionary<string, string> settings = new Dictionary<string, string>();
        private readonly DataTable logTable = CreateLogTable();
        private ManagedAutoBrightnessData autoBrightnessDB = new ManagedAutoBrightnessData();

        private static DataTable CreateLogTable()
        {
            DataTable table = new DataTable("Log");
            foreach (string column in new[] { "Category", "TimeStamp", "DeviceAddress", "Data" })
            {
                table.Columns.Add(column, typeof(string));
            }
            return table;
        }

        private T Stored<T>(string ipAddress, string name) where T : class
        {
            lock (sync)
            {
                string value;
                return settings.TryGetValue(ipAddress + "/" + name, out value) ? JsonSerializer.Deserialize<T>(value, Json) : null;
            }
        }

        private bool Store(string ipAddress, string name, object value)
        {
            lock (sync)
            {
                settings[ipAddress + "/" + name] = JsonSerializer.Serialize(value, Json);
                Save();
                return true;
            }
        }

        private void UpdateConnectionDB(string ipAddress, Action<ManagedConnectionDataDB> update)
        {
            lock (sync)
            {
                connectionsDB.Where(x => x.IPAddress == ipAddress).ToList().ForEach(update);
                Save();
            }
        }

        #region Setting blocks

        // A controller's clock runs from the current time, moved by what SetClockSet set (a year below 100 is 20xx).
        public ManagedClockSet GetClockSet(string ipAddress)
        {
            lock (sync)
            {
                SBox sbox = Box(ipAddress);
                DateTime now = DateTime.Now + sbox.ClockOffset;
                return new ManagedClockSet(now.Year, now.Month, now.Day, now.Hour, now.Minute, sbox.ClockAMPM);
            }
        }

        public bool SetClockSet(string ipAddress, ManagedClockSet clock)
        {
            lock (sync)
            {
                SBox sbox = Box(ipAddress);
                sbox.ClockOffset = new DateTime(clock.Year < 100 ? 2000 + clock.Year : clock.Year, clock.Month, clock.Day, clock.Hour, clock.Minute, 0) - DateTime.Now;
                sbox.ClockAMPM = clock.AMPM;
                Save();
                return true;
            }
        }

        public ManagedDSTClock GetDSTClock(string ipAddress) { return Stored<ManagedDSTClock>(ipAddress, "DST") ?? new ManagedDSTClock(); }
        public bool SetDSTClock(string ipAddress, ManagedDSTClock value) { return Store(ipAddress, "DST", value); }
        public ManagedColorMappingData GetColorMappingData(string ipAddress) { return Stored<ManagedColorMappingData>(ipAddress, "ColorMapping") ?? new ManagedColorMappingData(); }
        public bool SetColorMappingData(string ipAddress, ManagedColorMappingData value) { return Store(ipAddress, "ColorMapping", value); }
        public ManagedHDMIUHDColorData GetHDMIUHDColorData(string ipAddress) { return Stored<ManagedHDMIUHDColorData>(ipAddress, "HDMIUHDColor") ?? new ManagedHDMIUHDColorData(); }
        public bool SetHDMIUHDColorData(string ipAddress, ManagedHDMIUHDColorData value) { return Store(ipAddress, "HDMIUHDColor", value); }
        public ManagedDynamicPeakingData GetDynamicPeakingData(string ipAddress) { return Stored<ManagedDynamicPeakingData>(ipAddress, "DynamicPeaking") ?? new ManagedDynamicPeakingData(); }
        public bool SetDynamicPeakingData(string ipAddress, ManagedDynamicPeakingData value) { return Store(ipAddress, "DynamicPeaking", value); }
        public ManagedInverseToneMappingData GetInverseToneMappingData(string ipAddress) { return Stored<ManagedInverseToneMappingData>(ipAddress, "InverseToneMapping") ?? new ManagedInverseToneMappingData(); }
        public bool SetInverseToneMappingData(string ipAddress, ManagedInverseToneMappingData value) { return Store(ipAddress, "InverseToneMapping", value); }

        public ManagedSBoxWBData GetSBoxWBData(string ipAddress) { return Stored<ManagedSBoxWBData>(ipAddress, "WhiteBalance") ?? new ManagedSBoxWBData(); }
        public bool SetSBoxWBData(string ipAddress, ManagedSBoxWBData value) { return Store(ipAddress, "WhiteBalance", value); }

        public ManagedFPGASettingsData GetFPGASettingsData(string sboxIp, string cabinetIp, int zoneId, int setId)
        {
            return Stored<ManagedFPGASettingsData>(Key(cabinetIp, zoneId, setId), "FPGA") ?? new ManagedFPGASettingsData();
        }

        public bool SetFPGASettingsData(string sboxIp, string cabinetIp, int zoneId, int setId, ManagedFPGASettingsData value)
        {
            return Store(Key(cabinetIp, zoneId, setId), "FPGA", value);
        }

        // Source, not-optimum-mode, no-signal, MDC and download-status OSD flags; null until set.
        public int[] GetOSDDisplay(string ipAddress) { return Stored<int[]>(ipAddress, "OSD"); }
        public bool SetOSDDisplay(string ipAddress, int[] values) { return Store(ipAddress, "OSD", values.ToArray()); }

        // Output resolution, picture size, width, height, x, y, fit to screen; null until set.
        public int[] GetLEDPictureSize(string ipAddress) { return Stored<int[]>(ipAddress, "LEDPictureSize"); }
        public bool SetLEDPictureSize(string ipAddress, int[] values) { return Store(ipAddress, "LEDPictureSize", values.ToArray()); }

        public bool GetDisplayOrientation(string ipAddress, ref int menu, ref int content)
        {
            int[] orientation = Stored<int[]>(ipAddress, "Orientation");
            if (orientation != null)
            {
                menu = orientation[0];
                content = orientation[1];
            }
            return true;
        }

        public bool SetDisplayOrientation(string ipAddress, int menu, int content) { return Store(ipAddress, "Orientation", new[] { menu, content }); }

        public bool GetConnectToServer(string ipAddress, ref string serverIP, ref int ssl, ref int port)
        {
            Tuple<string, int, int> server = Stored<Tuple<string, int, int>>(ipAddress, "Server");
            if (server != null)
            {
                serverIP = server.Item1;
                ssl = server.Item2;
                port = server.Item3;
            }
            return true;
        }

        public bool SetConnectToServer(string ipAddress, string serverIP, int ssl, int port) { return Store(ipAddress, "Server", Tuple.Create(serverIP, ssl, port)); }

        // The send box joins the group play itself; no caller reads the setting back.
        public bool SetGroupPlay(string ipAddress, bool isGroupPlay, string computationIPAddress, string token)
        {
            return true;
        }

        public Collection<ManagedScheduleData> GetSchedules(string ipAddress)
        {
            return new Collection<ManagedScheduleData>((Stored<List<ManagedScheduleData>>(ipAddress, "Schedules") ?? new List<ManagedScheduleData>()).ToList());
        }

        public bool SetSchedules(string ipAddress, Collection<ManagedScheduleData> schedules) { return Store(ipAddress, "Schedules", schedules.ToList()); }

        public bool SetHolidays(string ipAddress, Collection<ManagedHolidayData> holidays)
        {
            lock (sync)
            {
                Collection<ManagedHolidayData> stored = Box(ipAddress).Holidays;
                stored.Clear();
                Copy(holidays.ToList()).ForEach(stored.Add);
                Save();
                return true;
            }
        }

        public bool SetMultiLinkHDR(string ipAddress, bool multiLinkHDR, int deviceId, int deviceCount)
        {
            UpdateSBox(ipAddress, d =>
            {
                d.MultiLinkHDR = multiLinkHDR;
                d.MultiLinkHDRDeviceID = deviceId;
                d.MultiLinkHDRTotalDeviceNum = deviceCount;
            });
            return true;
        }

        #endregion

        #region Database: connection flags, auto brightness

        public void UpdateAutoBrightnessDB(string ipAddress, bool value) { UpdateConnectionDB(ipAddress, x => x.IsAutoBrightness = value); }
        public void UpdateMultipleABLDB(string ipAddress, bool value) { UpdateConnectionDB(ipAddress, x => x.IsMultipleABL = value); }
        public void UpdateLocationDB(string ipAddress, string location) { UpdateConnectionDB(ipAddress, x => x.Location = location); }

        public ManagedAutoBrightnessData GetAutoBrightnessDataDB()
        {
            lock (sync)
            {
                return Copy(autoBrightnessDB);
            }
        }

        public void UpdateAutoBrightnessDataDB(ManagedAutoBrightnessData data)
        {
            lock (sync)
            {
                autoBrightnessDB = Copy(data);
                Save();
            }
        }

        #endregion

        #region Log table

        private static DateTime LogDate(DataRow row)
        {
            DateTime date;
            return DateTime.TryParseExact(row["TimeStamp"].ToString(), LogTimeStampFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? date.Date : DateTime.MinValue;
        }

        // Rows whose day lies from startDate to endDate (yyyy-MM-dd); a date that does not parse leaves that side open.
        private List<DataRow> LogRows(string startDate, string endDate)
        {
            DateTime start, end;
            if (!DateTime.TryParse(startDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out start))
            {
                start = DateTime.MinValue;
            }
            if (!DateTime.TryParse(endDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out end))
            {
                end = DateTime.MaxValue;
            }
            return logTable.Rows.Cast<DataRow>().Where(x => LogDate(x) >= start.Date && LogDate(x) <= end.Date).ToList();
        }

        public void AddLogData(string category, string timeStamp, string deviceAddress, string data)
        {
            lock (sync)
            {
                logTable.Rows.Add(category, timeStamp, deviceAddress, data);
                Save();
            }
        }

        public void Log(int logType, string message)
        {
            AddLogData(logType.ToString(CultureInfo.InvariantCulture), DateTime.Now.ToString(LogTimeStampFormat, CultureInfo.InvariantCulture), string.Empty, message);
        }

        public DataTable GetLogData(string startDate, string endDate)
        {
            lock (sync)
            {
                DataTable result = logTable.Clone();
                LogRows(startDate, endDate).ForEach(result.ImportRow);
                return result;
            }
        }

        public void DeleteLogData(string startDate, string endDate)
        {
            lock (sync)
            {
                LogRows(startDate, endDate).ForEach(logTable.Rows.Remove);
                Save();
            }
        }

        public string GetMinLogDate()
        {
            lock (sync)
            {
                List<DateTime> dates = logTable.Rows.Cast<DataRow>().Select(LogDate).Where(x => x != DateTime.MinValue).ToList();
                return dates.Count == 0 ? string.Empty : dates.Min().ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
        }

        #endregion
    }
}
