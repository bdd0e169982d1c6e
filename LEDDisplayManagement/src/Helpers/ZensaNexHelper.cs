/*
 * Builds status output for the application: a fixed HTML test page with a GET form, and an XML
 * report on every device in the tree view and on the host PC. GetDataLoggerXML writes one SBox
 * element per device with General and Diagnostics sections, packing per-sub-device readings into
 * hex strings. It then writes a Server section with version, clock, memory, CPU, disk and process
 * figures taken from the private helpers below. The memory and CPU readers catch their own
 * failures and return an empty string, so a missing counter leaves an empty element instead of
 * aborting the report.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;
using System.Windows;
using System.Windows.Controls;
using LEDDisplayManagement.ViewModel;

namespace LEDDisplayManagement.Helpers
{
    static class ZensaNexHelper
    {
        #region test page
        /// <summary>
        /// The form submits the text field myValue to the relative path testpage using GET.
        /// </summary>
        public static string GetTestPage()
        {
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("<html><head><title>LED Signage Manager Test Page</title></head><body>");
            strBuilder.Append("<form name='input' action='testpage' method='get'>");
            strBuilder.Append("Enter the required value:<br>");
            strBuilder.Append("<input type='text' name='myValue'/>");
            strBuilder.Append("<input type='submit' name='submit' value='Select'><br>");
            strBuilder.Append("</form></body></html>");
            return strBuilder.ToString();
        }
        #endregion

        #region strx logger
        public static string GetDataLoggerXML()
        {
            string strxData = string.Empty;

            using (var memoryStream = new MemoryStream())
            {
                // UTF8Encoding(false) keeps a byte-order mark out of the stream, so the decoded
                // string starts directly with the XML declaration.
                using (var xmlWriter = new XmlTextWriter(memoryStream, new UTF8Encoding(false)))
                {
                    xmlWriter.WriteStartDocument();
                    xmlWriter.Formatting = Formatting.Indented;
                    xmlWriter.Indentation = 2;

                    xmlWriter.WriteStartElement("LSMInfo");
                    // Declares the default namespace for LSMInfo and its children, plus the xsi
                    // and xsd prefixes.
                    xmlWriter.WriteAttributeString("xmlns", null, "http://www.ledsignage.example");
                    xmlWriter.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
                    xmlWriter.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");

                    foreach (DeviceInfo deviceInfo in ApplicationVM.Instance.TreeViewVM.DeviceInfoCollection)
                    {
                        // The first sub-device stands in as the base module for pitch and card
                        // size. A device without sub-devices gets empty values for those three
                        // nodes.
                        DeviceInfo baseModuleInfo = deviceInfo.SubDevices.Count > 0 ? deviceInfo.SubDevices[0] : null;
                        xmlWriter.WriteStartElement("SBox");

                        #region general
                        xmlWriter.WriteStartElement("General");
                        AddNode(xmlWriter, "PanelID", deviceInfo.Name);
                        AddNode(xmlWriter, "GeographicLocation", deviceInfo.Location);
                        AddNode(xmlWriter, "SerialNumber", deviceInfo.SerialNumber);
                        AddNode(xmlWriter, "ChipType", "SOC");
                        AddNode(xmlWriter, "MatrixSizeX", "1920");
                        AddNode(xmlWriter, "MatrixSizeY", "1080");
                        AddNode(xmlWriter, "MatrixLEDPitch", baseModuleInfo != null ? baseModuleInfo.Pitch : string.Empty);
                        AddNode(xmlWriter, "CardSizeX", baseModuleInfo != null ? baseModuleInfo.HorizontalResolution.ToString(CultureInfo.InvariantCulture) : string.Empty);
                        AddNode(xmlWriter, "CardSizeY", baseModuleInfo != null ? baseModuleInfo.VerticalResolution.ToString(CultureInfo.InvariantCulture) : string.Empty);
                        xmlWriter.WriteEndElement();
                        #endregion

                        #region diagnostics
                        xmlWriter.WriteStartElement("Diagnostics");
                        AddNode(xmlWriter, "Enabled", "True");
                        AddNode(xmlWriter, "ModuleFirmwareMismatch", string.Empty);
                        AddNode(xmlWriter, "ModuleFirmwareVersionMajority", string.Empty);
                        AddNode(xmlWriter, "ModuleFirmwareVersionLatest", string.Empty);
                        AddNode(xmlWriter, "ModuleRedundantDataModeInUse", string.Empty);
                        AddNode(xmlWriter, "Status", deviceInfo.DiagnosticStatus.ToString());
                        AddNode(xmlWriter, "Interval", ApplicationVM.Instance.SupportVM.AutoRefreshInterval.ToString(CultureInfo.InvariantCulture));
                        AddNode(xmlWriter, "LastRun", deviceInfo.LastRefreshTime);
                        AddNode(xmlWriter, "PixelFailures", string.Empty);
                        AddNode(xmlWriter, "PercentageFailureOfBoard", string.Empty);
                        string lodData = string.Empty;
                        string tempData = string.Empty;
                        string powerData = string.Empty;
                        string hdbtData = string.Empty;
                        // Each sub-device appends its values in the same order with no separators.
                        // LOD has six module counts (eight for M2x4), each of at least two hex
                        // digits. For example, counts 0,1,0,0,10,0 give "000100000A00".
                        // Temperature adds at least two digits, and power and HDBT add exactly two
                        // each.
                        foreach (var subDevice in deviceInfo.SubDevices)
                        {
                            lodData += subDevice.ErrorPixelsModule1.ToString("X2", CultureInfo.InvariantCulture) +
                                subDevice.ErrorPixelsModule2.ToString("X2", CultureInfo.InvariantCulture) +
                                subDevice.ErrorPixelsModule3.ToString("X2", CultureInfo.InvariantCulture) +
                                subDevice.ErrorPixelsModule4.ToString("X2", CultureInfo.InvariantCulture) +
                                subDevice.ErrorPixelsModule5.ToString("X2", CultureInfo.InvariantCulture) +
                                subDevice.ErrorPixelsModule6.ToString("X2", CultureInfo.InvariantCulture);
                            if (subDevice.ModuleType == ModuleType.M2x4)
                            {
                                lodData += subDevice.ErrorPixelsModule7.ToString("X2", CultureInfo.InvariantCulture) +
                                    subDevice.ErrorPixelsModule8.ToString("X2", CultureInfo.InvariantCulture);
                            }
                            tempData += subDevice.Temperature.ToString("X2", CultureInfo.InvariantCulture);
                            // GetHexCode makes the first element the most significant bit, so
                            // FPGAStatus alone gives "80" and FPGAStatus plus Power1_2VStatus
                            // gives "81".
                            bool[] powerValues = { subDevice.FPGAStatus, subDevice.STM32Status, subDevice.PowerDetectICStatus,
                                subDevice.Power4_2VStatus, subDevice.Power5VStatus, subDevice.Power3_3VStatus,
                                subDevice.Power1_8VStatus, subDevice.Power1_2VStatus };
                            powerData += GetHexCode(powerValues);
                            // Elements 0 and 4 are fixed false, so bits 7 and 3 are always zero.
                            // Output status fills bits 6 to 4 and input status fills bits 2 to 0;
                            // for example, only HDBTInputConnected gives "01".
                            bool[] hdbtValues = { false, subDevice.HDBTOutputICStatus, subDevice.HDBTOutputSignalStatus, subDevice.HDBTOutputConnected,
                                false, subDevice.HDBTInputICStatus, subDevice.HDBTInputSignalStatus,  subDevice.HDBTInputConnected};
                            hdbtData += GetHexCode(hdbtValues);
                        }
                        AddNode(xmlWriter, "LODData", lodData);
                        AddNode(xmlWriter, "TempData", tempData);
                        AddNode(xmlWriter, "PowerData", powerData);
                        AddNode(xmlWriter, "HDBTData", hdbtData);
                        xmlWriter.WriteEndElement();
                        #endregion

                        xmlWriter.WriteEndElement();
                    }

                    #region server
                    xmlWriter.WriteStartElement("Server");
                    AddNode(xmlWriter, "LSMVersion", ApplicationVM.Instance.SupportVM.CurrentVersion);
                    AddNode(xmlWriter, "LSMStartDateTime", ApplicationVM.Instance.LSMStartDateTime);
                    AddNode(xmlWriter, "OSVersion", Environment.OSVersion.ToString());
                    // Boot time is estimated as the current local time minus the milliseconds
                    // since system start. Times are written as local time without an offset, and
                    // the offset follows separately in hours, for example 5.5 for UTC+05:30.
                    AddNode(xmlWriter, "SystemBootDateTime", DateTime.Now.Subtract(TimeSpan.FromMilliseconds(Environment.TickCount64)).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture));
                    AddNode(xmlWriter, "SystemCurrentDateTime", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture));
                    AddNode(xmlWriter, "TimeZoneOffset", TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalHours.ToString(CultureInfo.InvariantCulture));
                    AddNode(xmlWriter, "TemperatureOutside", string.Empty);
                    AddNode(xmlWriter, "TemperatureInside", string.Empty);
                    AddNode(xmlWriter, "CurrentFreeRAM", GetCurrentFreeRAM());
                    AddNode(xmlWriter, "CurrentCPUUsage", GetCurrentCPUUsage());
                    AddNode(xmlWriter, "HardDiskFreeSpace", GetHardDiskFreeSpace("C:\\"));
                    AddNode(xmlWriter, "PCTemp1", string.Empty);
                    AddNode(xmlWriter, "PCTemp2", string.Empty);
                    AddNode(xmlWriter, "PCTemp3", string.Empty);
                    AddNode(xmlWriter, "PCFanSpeed1", string.Empty);
                    AddNode(xmlWriter, "PCFanSpeed2", string.Empty);
                    AddNode(xmlWriter, "PCFanSpeed3", string.Empty);
                    AddNode(xmlWriter, "OutputMode", string.Empty);
                    AddNode(xmlWriter, "ScreenScrapeDelay", string.Empty);
                    AddNode(xmlWriter, "HeaderOutputDelay", string.Empty);
                    AddNode(xmlWriter, "IsForcedBlack", string.Empty);
                    AddNode(xmlWriter, "BlackOutput", string.Empty);
                    AddNode(xmlWriter, "BlackDetectedLength", string.Empty);
                    AddNode(xmlWriter, "ImageHeldLength", string.Empty);
                    AddNode(xmlWriter, "ImageStuck", string.Empty);
                    AddNode(xmlWriter, "LowPowerUsage", string.Empty);
                    AddNode(xmlWriter, "InterfaceType", string.Empty);
                    AddNode(xmlWriter, "EQRenderingMethod", string.Empty);
                    AddNode(xmlWriter, "SystemMode", string.Empty);
                    xmlWriter.WriteStartElement("Diagnostics");
                    xmlWriter.WriteStartElement("Process");
                    // When no process is returned, the Process element is written empty.
                    Process currentProcess = GetCurrentProcess();
                    if (currentProcess != null)
                    {
                        xmlWriter.WriteStartElement("ProcessData");
                        AddNode(xmlWriter, "ProcessName", currentProcess.ProcessName);
                        AddNode(xmlWriter, "WorkingSet64", currentProcess.WorkingSet64.ToString(CultureInfo.InvariantCulture));
                        AddNode(xmlWriter, "Responding", currentProcess.Responding.ToString(CultureInfo.InvariantCulture));
                        AddNode(xmlWriter, "Threads", currentProcess.Threads.Count.ToString(CultureInfo.InvariantCulture));
                        AddNode(xmlWriter, "HandleCount", currentProcess.HandleCount.ToString(CultureInfo.InvariantCulture));
                        AddNode(xmlWriter, "NonpagedSystemMemorySize64", currentProcess.NonpagedSystemMemorySize64.ToString(CultureInfo.InvariantCulture));
                        AddNode(xmlWriter, "PagedMemorySize64", currentProcess.PagedMemorySize64.ToString(CultureInfo.InvariantCulture));
                        AddNode(xmlWriter, "PagedSystemMemorySize64", currentProcess.PagedSystemMemorySize64.ToString(CultureInfo.InvariantCulture));
                        AddNode(xmlWriter, "PrivateMemorySize64", currentProcess.PrivateMemorySize64.ToString(CultureInfo.InvariantCulture));
                        // Processor time is cut to whole minutes, so 2 minutes 50 seconds is
                        // written as "2".
                        AddNode(xmlWriter, "TotalProcessorTime", (((int)currentProcess.TotalProcessorTime.TotalMinutes).ToString(CultureInfo.InvariantCulture)));
                        AddNode(xmlWriter, "VirtualMemorySize64", currentProcess.VirtualMemorySize64.ToString(CultureInfo.InvariantCulture));
                        AddNode(xmlWriter, "StartDateTime", currentProcess.StartTime.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture));
                        xmlWriter.WriteEndElement();
                    }
                    // These three calls close Process, the nested Diagnostics and Server, in that
                    // order; the next one closes the LSMInfo root.
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndElement();
                    #endregion

                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndDocument();
                }

                // Read only after the writer's using block ends, because disposing the writer
                // flushes its buffered output into the stream.
                strxData = Encoding.UTF8.GetString(memoryStream.ToArray());
            }
            return strxData;
        }
        /// <summary>
        /// WriteString escapes markup characters in the value. A null writer writes nothing.
        /// </summary>
        private static void AddNode(XmlTextWriter xmlTextWriter, string nodeName, string nodeData)
        {
            if (xmlTextWriter != null)
            {
                xmlTextWriter.WriteStartElement(nodeName);
                xmlTextWriter.WriteString(nodeData);
                xmlTextWriter.WriteEndElement();
            }
        }
        /// <summary>
        /// Reversing the array before building the BitArray puts values[0] into bit 7 of the byte,
        /// because BitArray places index 0 in the lowest bit. Both callers pass exactly eight
        /// values, which fill the single byte, and BitConverter gives two hex digits with no dash.
        /// A null array returns an empty string.
        /// </summary>
        private static string GetHexCode(bool[] values)
        {
            string strHex = string.Empty;
            if(values != null)
            {
                BitArray bitArray = new BitArray(values.Reverse().ToArray());
                byte[] bytes = new byte[1];
                bitArray.CopyTo(bytes, 0);
                strHex = BitConverter.ToString(bytes);
            }
            return strHex;
        }
        /// <summary>
        /// Returns available physical memory in megabytes. Any exception is logged and gives an
        /// empty string.
        /// </summary>
        private static string GetCurrentFreeRAM()
        {
            string freeRAM = string.Empty;
            try
            {
                using (var counter = new PerformanceCounter("Memory", "Available MBytes"))
                {
                    freeRAM = counter.NextValue().ToString(CultureInfo.InvariantCulture);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                freeRAM = string.Empty;
            }
            return freeRAM;
        }
        private static string GetCurrentCPUUsage()
        {
            string cpuUsage = string.Empty;
            try
            {
                using (var cpuCounter = new PerformanceCounter { CategoryName = "Processor", CounterName = "% Processor Time", InstanceName = "_Total" })
                {
                    // The first reading of this rate counter only sets a baseline. The second
                    // reading, taken 100 ms later, gives total CPU usage over that interval,
                    // truncated to an integer, and blocks the caller for that time.
                    cpuCounter.NextValue();
                    Thread.Sleep(100);
                    cpuUsage = ((int)cpuCounter.NextValue()).ToString(CultureInfo.InvariantCulture);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                cpuUsage = string.Empty;
            }
            return cpuUsage;
        }
        /// <summary>
        /// The name must match DriveInfo.Name exactly, as in "C:\\". Free bytes are divided down to
        /// whole MiB, so 53,687,091,200 bytes gives "51200". A drive that is absent or not ready
        /// gives an empty string.
        /// </summary>
        private static string GetHardDiskFreeSpace(string driveName)
        {
            string freeSpace = string.Empty;
            System.IO.DriveInfo[] allDrives = System.IO.DriveInfo.GetDrives();

            foreach (DriveInfo d in allDrives)
            {
                if (d.IsReady && d.Name == driveName)
                {
                    freeSpace = ((d.TotalFreeSpace) / 1024 / 1024).ToString(CultureInfo.InvariantCulture);
                }
            }
            return freeSpace;
        }
        private static Process GetCurrentProcess()
        {
            Process objCurrent = null;
            Process[] objProcesses = { Process.GetCurrentProcess() };
            if (objProcesses.Length > 0)
            {
                objCurrent = objProcesses[0];
            }
            return objCurrent;
        }
        #endregion
    }
}
