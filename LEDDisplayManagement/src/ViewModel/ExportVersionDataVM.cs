/*
 * Writes the firmware versions of an S-Box, one of its cabinet groups and that group's cabinets
 * into an indented XML file named after both devices and the current time. ExportVersionDataSync
 * picks the layout from the S-Box model series. eCX4B goes to ExportVersionDataOutdoor, which
 * lists cabinets per zone, and every other series lists them in one flat run with optional IG card
 * versions under the S-Box. Both layouts are built in a memory stream through the AddNode helpers
 * and produced as a string, which ExportVersionDataSync then parses and saves.
 * ExportVersionDataSync turns a cancel or any exception into false.
 */
using LEDDisplayManagement.Helpers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace LEDDisplayManagement.ViewModel
{
    public class ExportVersionDataVM
    {
        /// <summary>
        /// Export the version data.
        /// </summary>
        /// <param name="deviceInfoSBox">The sbox info</param>
        /// <param name="deviceInfoCabinetGroup">The cabinet group info</param>
        /// <param name="folderPath">The folder to save file</param>
        /// <returns></returns>
        public bool ExportVersionDataSync(DeviceInfo deviceInfoSBox, DeviceInfo deviceInfoCabinetGroup, string folderPath)
        {
            bool result = false;
            try
            {
                string fileName = FileConst.FILE_FIRMWAREVERSION_NAME_PREFIX 
                                    + deviceInfoSBox.Name + "_" 
                                    + deviceInfoSBox.IPAddress + "_" 
                                    + deviceInfoCabinetGroup.Name + "_"
                                    + deviceInfoCabinetGroup.IPAddress + "_"
                                    + DateTime.Now.ToString(FileConst.FILE_DATESTAMP_FORMAT, CultureInfo.InvariantCulture);
                fileName = fileName.Replace("::", " ").Replace(":", " ");
                string filePath = folderPath + "\\" + fileName + FileConst.FILE_EXTENSION_XML;

                string resultStr = string.Empty;
                // Only eCX4B takes the zoned layout; every other ModelNameSeries value falls into
                // the flat layout below.
                if (deviceInfoSBox.ModelNameSeries == ModelNameSeries.eCX4B)
                {
                    resultStr = ExportVersionDataOutdoor(deviceInfoSBox, deviceInfoCabinetGroup);
                }
                else
                {
                    // Cabinets are written in ascending SetId order; OrderBy is stable, so equal
                    // SetIds keep their order in SubDevices.
                    List<DeviceInfo> cabinetsInfo = deviceInfoCabinetGroup.SubDevices.OrderBy(x => x.SetId).ToList();

                    // Init xml data
                    using (MemoryStream mStream = new MemoryStream())
                    {
                        using (XmlTextWriter xmlTextWriter = new XmlTextWriter(mStream, new UTF8Encoding(false)))
                        {
                            xmlTextWriter.WriteStartDocument();
                            xmlTextWriter.Formatting = Formatting.Indented;
                            xmlTextWriter.Indentation = 2;
                            xmlTextWriter.WriteStartElement("FirmwareVersion");

                            // sbox
                            xmlTextWriter.WriteStartElement("S-Box");
                            AddNode(xmlTextWriter, "SWVersion", deviceInfoSBox.FirmwareVersion);
                            AddNode(xmlTextWriter, "FPGAVersion", deviceInfoSBox.FirmwareVersionFPGA);
                            AddNode(xmlTextWriter, "FPGAVersion2", deviceInfoSBox.FirmwareVersionFPGA2);
                            // IG card versions are added only when IG is in use and at least one
                            // IG device is listed. The first IG device whose PortIndex matches the
                            // cabinet group is taken, and if none matches, the S-Box element
                            // simply has no IG nodes.
                            if (deviceInfoSBox.UseIGIP && deviceInfoSBox.SubDevicesIG.Count > 0)
                            {
                                DeviceInfo deviceInfoIGIP = deviceInfoSBox.SubDevicesIG.FirstOrDefault(x => x.PortIndex == deviceInfoCabinetGroup.PortIndex);
                                if (deviceInfoIGIP != null)
                                {
                                    AddNode(xmlTextWriter, "IGCardMain", deviceInfoIGIP.FirmwareVersion);
                                    AddNode(xmlTextWriter, "IGCardFPGA", deviceInfoIGIP.FirmwareVersionFPGA);
                                    AddNode(xmlTextWriter, "IGMICOM", deviceInfoIGIP.FirmwareVersionSUBMICOM);
                                }
                            }
                            xmlTextWriter.WriteEndElement();

                            // cg
                            xmlTextWriter.WriteStartElement("CabinetGroup" + (deviceInfoCabinetGroup.PortIndex + 1).ToString());
                            foreach (var cabinet in cabinetsInfo)
                            {
                                // Cancellation is polled before each cabinet; returning false
                                // skips the save below, so a partial file is never written.
                                if (!ApplicationVM.Instance.ProgressBarVM.CancelTask)
                                {
                                    xmlTextWriter.WriteStartElement("Cabinet");
                                    AddNode(xmlTextWriter, "CabinetID", cabinet.SetId);
                                    AddNode(xmlTextWriter, "SWVersion", cabinet.FirmwareVersion);
                                    AddNode(xmlTextWriter, "FPGAVersion", cabinet.FirmwareVersionFPGA);
                                    xmlTextWriter.WriteEndElement();
                                }
                                else
                                {
                                    return false;
                                }
                            }
                            // These two closes end the cabinet group and then the FirmwareVersion
                            // root, matching the opens above.
                            xmlTextWriter.WriteEndElement();

                            xmlTextWriter.WriteEndElement();
                            xmlTextWriter.WriteEndDocument();
                        }

                        resultStr = UTF8Encoding.UTF8.GetString(mStream.ToArray());
                    }
                }

                // Both layouts arrive here as a string. It is parsed into an XmlDocument and saved
                // to filePath, and a parse or file error, or any exception from
                // ExportVersionDataOutdoor, ends in the catch and returns false.
                XmlDocument xdResult = new XmlDocument();
                xdResult.LoadXml(resultStr);
                xdResult.Save(filePath);
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Export the version data for outdoor.
        /// </summary>
        /// <param name="deviceInfoSBox">The sbox info</param>
        /// <param name="deviceInfoCabinetGroup">The cabinet group info</param>
        /// <returns></returns>
        private string ExportVersionDataOutdoor(DeviceInfo deviceInfoSBox, DeviceInfo deviceInfoCabinetGroup)
        {
            // Unlike the flat layout, this path writes no IG card nodes, records the cabinet
            // group's own versions and does not poll for cancellation.
            string resultStr = string.Empty;

            // Init xml data
            using (MemoryStream mStream = new MemoryStream())
            {
                using (XmlTextWriter xmlTextWriter = new XmlTextWriter(mStream, new UTF8Encoding(false)))
                {
                    xmlTextWriter.WriteStartDocument();
                    xmlTextWriter.Formatting = Formatting.Indented;
                    xmlTextWriter.Indentation = 2;
                    xmlTextWriter.WriteStartElement("FirmwareVersion");

                    // sbox
                    xmlTextWriter.WriteStartElement("S-Box");
                    AddNode(xmlTextWriter, "SWVersion", deviceInfoSBox.FirmwareVersion);
                    AddNode(xmlTextWriter, "FPGAVersion", deviceInfoSBox.FirmwareVersionFPGA);
                    AddNode(xmlTextWriter, "FPGAVersion2", deviceInfoSBox.FirmwareVersionFPGA2);
                    xmlTextWriter.WriteEndElement();

                    // cg
                    xmlTextWriter.WriteStartElement("CabinetGroup" + (deviceInfoCabinetGroup.PortIndex + 1).ToString());
                    AddNode(xmlTextWriter, "SWVersion", deviceInfoCabinetGroup.FirmwareVersion);
                    AddNode(xmlTextWriter, "FPGAVersion", deviceInfoCabinetGroup.FirmwareVersionFPGA);

                    // Zones are fixed at 1 through 5, so cabinets with any other ZoneId are left
                    // out, and a zone with no cabinets still yields a Zone element holding only
                    // its ZoneID.
                    for (int zoneIndex = 1; zoneIndex <= 5; zoneIndex++)
                    {
                        xmlTextWriter.WriteStartElement("Zone");
                        AddNode(xmlTextWriter, "ZoneID", zoneIndex);

                        // Each zone rescans all sub-devices, filtering by zone and sorting by
                        // SetId, e.g. cabinets with SetIds 3 and 1 in zone 2 are written 1 then 3.
                        List<DeviceInfo> cabinetsInfo = deviceInfoCabinetGroup.SubDevices.Where(x => x.ZoneId == zoneIndex)
                                                                            .OrderBy(x => x.SetId).ToList();
                        foreach (var cabinet in cabinetsInfo)
                        {
                            // check the cabinet is alive.
                            if (cabinet.AliveStatus == false)
                            {
                                continue;
                            }

                            xmlTextWriter.WriteStartElement("Cabinet");
                            AddNode(xmlTextWriter, "CabinetID", cabinet.SetId);
                            AddNode(xmlTextWriter, "SWVersion", cabinet.FirmwareVersion);
                            AddNode(xmlTextWriter, "FPGAVersion", cabinet.FirmwareVersionFPGA);
                            xmlTextWriter.WriteEndElement();
                        }

                        xmlTextWriter.WriteEndElement();
                    }

                    xmlTextWriter.WriteEndElement();

                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.WriteEndDocument();
                }

                // The writer has been disposed by this point, so all of its output is in the
                // stream before it is decoded.
                resultStr = UTF8Encoding.UTF8.GetString(mStream.ToArray());
            }

            return resultStr;
        }

        /// <summary>
        /// Add node.
        /// </summary>
        /// <param name="xmlTextWriter"></param>
        /// <param name="nodeName"></param>
        /// <param name="nodeData"></param>
        private void AddNode(XmlTextWriter xmlTextWriter, string nodeName, int nodeData)
        {
            // Both overloads write nothing when the writer is null; this one turns the integer
            // into text with ToString before writing it.
            if (xmlTextWriter != null)
            {
                xmlTextWriter.WriteStartElement(nodeName);
                xmlTextWriter.WriteString(nodeData.ToString());
                xmlTextWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Add node.
        /// </summary>
        /// <param name="xmlTextWriter"></param>
        /// <param name="nodeName"></param>
        /// <param name="nodeData"></param>
        private void AddNode(XmlTextWriter xmlTextWriter, string nodeName, string nodeData)
        {
            if (xmlTextWriter != null)
            {
                xmlTextWriter.WriteStartElement(nodeName);
                xmlTextWriter.WriteString(nodeData);
                xmlTextWriter.WriteEndElement();
            }
        }
    }
}
