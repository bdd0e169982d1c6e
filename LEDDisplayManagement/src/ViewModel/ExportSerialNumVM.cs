/*
 * Writes the serial numbers of a cabinet group's cabinets to a timestamped XML file in a given
 * folder. ExportSerialNumDataSync builds the file name from both devices' names and addresses,
 * then picks a layout from the send box's model series: eCX4B gets zone-grouped output from
 * ExportVersionDataOutdoor, and any other model gets a flat list sorted by SetId. Both layouts are
 * written into an in-memory UTF-8 buffer through the AddNode overloads, decoded to a string,
 * reparsed with XmlDocument and saved. The result is true only once the file is saved; any
 * exception, or a cancel request seen while writing the flat list, gives false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.IO;
using System.Xml;
using LEDDisplayManagement.Helpers;
using System.Globalization;

namespace LEDDisplayManagement.ViewModel
{
    class ExportSerialNumVM
    {
        /// <summary>
        /// Export serial number data.
        /// </summary>
        /// <param name="folderPath">Path to folder where file is located.</param>
        /// <param name="deviceInfoSBox">Send card details.</param>
        /// <param name="deviceInfoCabinetGroup">Cabinet group screen names details.</param>
        public bool ExportSerialNumDataSync(DeviceInfo deviceInfoSBox, DeviceInfo deviceInfoCabinetGroup, string folderPath)
        {
            // Stays false until the save succeeds and is the method's only result apart from the
            // early return on cancel.
            bool siteDetails = false;

            try
            {
                // Get file name 
                string fileName = Helpers.FileConst.FILE_SERIALNUM_NAME_PREFIX +
                    deviceInfoSBox.Name + "_" +
                     deviceInfoSBox.IPAddress + "_" +
                    deviceInfoCabinetGroup.Name + "_" +
                     deviceInfoCabinetGroup.IPAddress + "_" +
                    System.DateTime.Now.ToString(Helpers.FileConst.FILE_DATESTAMP_FORMAT, CultureInfo.InvariantCulture);
                    // Colons are not valid in Windows file names. "::" is replaced first so that
                    // an address like "fe80::1" becomes "fe80 1" with one space, not two.
                    fileName = fileName.Replace("::", " ").Replace(":", " ");

                string siteFilePath = folderPath + "\\" + fileName + Helpers.FileConst.FILE_EXTENSION_XML;
                string xmlData = string.Empty;

                // The model series alone picks the layout. eCX4B gets zones, and every other
                // series gets the flat cabinet list.
                if (deviceInfoSBox.ModelNameSeries == Helpers.ModelNameSeries.eCX4B)
                {
                    // 1. Outdoor 
                    xmlData = ExportVersionDataOutdoor(deviceInfoSBox, deviceInfoCabinetGroup);
                }
                else
                {
                    // 2. Indoor 

                    List<DeviceInfo> cabinetList = (deviceInfoCabinetGroup.SubDevices.OrderBy(x => x.SetId)).ToList();

                    // Create site file buffer in memory.
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        // UTF8Encoding(false) writes no byte order mark, so the buffer begins
                        // directly with the XML declaration.
                        using (XmlTextWriter textWriter = new XmlTextWriter(memoryStream, new UTF8Encoding(false)))
                        {
                            textWriter.WriteStartDocument();

                            //Formatting.
                            textWriter.Formatting = Formatting.Indented;
                            textWriter.Indentation = 2;

                            // The root name is built from the zero-based port index. PortIndex 0
                            // gives "CabinetGroup1" and PortIndex 2 gives "CabinetGroup3".
                            textWriter.WriteStartElement("CabinetGroup" + (deviceInfoCabinetGroup.PortIndex + 1));

                            // Cabinet
                            foreach (DeviceInfo cabinet in cabinetList)
                            {
                                //If cancel task is triggered then stop writing.
                                if (ApplicationVM.Instance.ProgressBarVM.CancelTask == false)
                                {
                                    textWriter.WriteStartElement("Cabinet");
                                    AddNode(textWriter, "CabinetID", cabinet.SetId);
                                    AddNode(textWriter, "SerialNumber", cabinet.SerialNumber);
                                    textWriter.WriteEndElement();
                                }
                                else
                                {
                                    // Returning here skips the save, so no file is written at all.
                                    // The using blocks still dispose the writer and the stream.
                                    return false;
                                }
                            }

                            textWriter.WriteEndElement();

                            textWriter.WriteEndDocument();
                        }

                        // The writer has been disposed by this point, so everything it buffered is
                        // in the stream before ToArray reads it.
                        xmlData = Encoding.UTF8.GetString(memoryStream.ToArray());
                    }
                }


                XmlDocument xmlDocument = new XmlDocument();
                // LoadXml throws on text that is not well-formed. That exception is caught below
                // and reported as false.
                xmlDocument.LoadXml(xmlData);
                xmlDocument.Save(siteFilePath);
                siteDetails = true;
            }
            catch (Exception)
            {
                // Any failure, such as a missing folder or a null SubDevices list, ends here as
                // false. The exception itself is not kept.
                siteDetails = false;
            }

            return siteDetails;
        }

        /// <summary>
        /// Builds exactly five Zone elements with ZoneID 1 to 5, each holding that zone's cabinets
        /// ascending by SetId. A zone with no matching cabinets still produces an empty Zone
        /// element, and cabinets whose ZoneId is outside 1 to 5 are never written. This path does
        /// not check the cancel flag.
        /// </summary>
        private string ExportVersionDataOutdoor(DeviceInfo deviceInfoSBox, DeviceInfo deviceInfoCabinetGroup)
        {
            string xmlData = string.Empty;

            // Create site file buffer in memory.
            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (XmlTextWriter textWriter = new XmlTextWriter(memoryStream, new UTF8Encoding(false)))
                {
                    textWriter.WriteStartDocument();

                    //Formatting.
                    textWriter.Formatting = Formatting.Indented;
                    textWriter.Indentation = 2;

                    textWriter.WriteStartElement("CabinetGroup" + (deviceInfoCabinetGroup.PortIndex + 1));

                    //Zones.
                    for (int zoneIndex = 1; zoneIndex <= 5; zoneIndex++)
                    {
                        // Zone.
                        textWriter.WriteStartElement("Zone");
                        AddNode(textWriter, "ZoneID", zoneIndex);


                        // Re-filters the whole SubDevices list once per zone, so each cabinet is
                        // checked five times.
                        List<DeviceInfo> lstReversedCabinetsbasedOnItsSetId = (from x in deviceInfoCabinetGroup.SubDevices
                                                           where x.ZoneId == zoneIndex
                                                           orderby x.SetId
                                                           select x).ToList();



                        for (int cabinetIndex = 0; cabinetIndex < lstReversedCabinetsbasedOnItsSetId.Count; cabinetIndex++)
                        {
                            // Cabinets whose AliveStatus is false are left out, so a zone can list
                            // fewer cabinets than it holds.
                            if (lstReversedCabinetsbasedOnItsSetId[cabinetIndex].AliveStatus)
                            {
                                textWriter.WriteStartElement("Cabinet");
                                AddNode(textWriter, "CabinetID", lstReversedCabinetsbasedOnItsSetId[cabinetIndex].SetId);
                                AddNode(textWriter, "SerialNumber", lstReversedCabinetsbasedOnItsSetId[cabinetIndex].SerialNumber);
                                textWriter.WriteEndElement();
                            }
                           
                        }
                        textWriter.WriteEndElement();
                    }
                    textWriter.WriteEndElement();

                    textWriter.WriteEndDocument();
                }

                xmlData = Encoding.UTF8.GetString(memoryStream.ToArray());
            }

            return xmlData;
        }

        /// <summary>
        /// Writes one element with the number as its text, for example
        /// &lt;CabinetID&gt;3&lt;/CabinetID&gt;. A null writer makes the call do nothing.
        /// </summary>
        private void AddNode(XmlTextWriter xmlTextWriter, string nodeName, int nodeData)
        {
            if (xmlTextWriter != null)
            {
                xmlTextWriter.WriteStartElement(nodeName);
                xmlTextWriter.WriteString(nodeData.ToString());
                xmlTextWriter.WriteEndElement();
            }
        }
        /// <summary>
        /// WriteString escapes characters such as &amp; and &lt;, so serial numbers containing them
        /// still produce well-formed XML.
        /// </summary>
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
