/*
 * Writes run-time figures for an S-Box and each of its cabinet groups into an indented XML file.
 * The file is named after the device, its address and the current time. ExportUsageTimeDataSync
 * builds the document in a memory stream through AddNode, decodes it to a string, parses it with
 * XmlDocument and saves it into the given folder. A cancel flag on the shared progress bar view
 * model is polled before each cabinet group. A cancelled or failing export returns false instead
 * of throwing.
 */
using LEDDisplayManagement.Helpers;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace LEDDisplayManagement.ViewModel
{
    internal class ExportUsageTimeVM
    {
        /// <summary>
        /// Export the usage time data.
        /// </summary>
        /// <param name="deviceInfoSBox">SBox info</param>
        /// <param name="folderPath">The folder to save file</param>
        /// <returns></returns>
        public bool ExportUsageTimeDataSync(DeviceInfo deviceInfoSBox, string folderPath)
        {
            bool result = false;
            try
            {
                string fileName = FileConst.FILE_USAGETIME_NAME_PREFIX
                                    + deviceInfoSBox.Name + "_"
                                    + deviceInfoSBox.IPAddress + "_"
                                    + DateTime.Now.ToString(FileConst.FILE_DATESTAMP_FORMAT, CultureInfo.InvariantCulture);
                // Colons are not allowed in Windows file names. "::" is replaced first so a
                // compressed IPv6 gap becomes one space rather than two, e.g. "fe80::1:2" becomes
                // "fe80 1 2".
                fileName = fileName.Replace("::", " ").Replace(":", " ");
                string filePath = folderPath + "\\" + fileName + FileConst.FILE_EXTENSION_XML;

                string resultStr = string.Empty;

                // Init xml data
                using (MemoryStream mStream = new MemoryStream())
                {
                    // UTF8Encoding(false) writes no byte order mark, so the string decoded later
                    // starts directly with the XML declaration.
                    using (XmlTextWriter xmlTextWriter = new XmlTextWriter(mStream, new UTF8Encoding(false)))
                    {
                        xmlTextWriter.WriteStartDocument();
                        xmlTextWriter.Formatting = Formatting.Indented;
                        xmlTextWriter.Indentation = 2;
                        xmlTextWriter.WriteStartElement("S-Box");

                        // usage time SBox
                        AddNode(xmlTextWriter, "UsageTime", deviceInfoSBox.DeviceRunTime);

                        // usage time cabinet group
                        foreach (var cg in deviceInfoSBox.SubDevices)
                        {
                            // The flag is checked only before each cabinet group, so a cancel
                            // after the last group is not seen and the file is still saved.
                            if (!ApplicationVM.Instance.ProgressBarVM.CancelTask)
                            {
                                // Element names are one-based, e.g. PortIndex 0 gives a
                                // CabinetGroup1 element.
                                xmlTextWriter.WriteStartElement("CabinetGroup" + (cg.PortIndex + 1).ToString());
                                AddNode(xmlTextWriter, "UsageTime", cg.DeviceRunTime);
                                xmlTextWriter.WriteEndElement();
                            }
                            else
                            {
                                // Returning here disposes the writer and stream and skips the
                                // save, so a cancelled export creates no file.
                                return false;
                            }
                        }

                        xmlTextWriter.WriteEndElement();
                        xmlTextWriter.WriteEndDocument();
                    }

                    resultStr = UTF8Encoding.UTF8.GetString(mStream.ToArray());
                }

                // The text is parsed back into an XmlDocument before saving; a parse or file error
                // lands in the catch below and yields false.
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
        /// Add node.
        /// </summary>
        /// <param name="xmlTextWriter"></param>
        /// <param name="nodeName"></param>
        /// <param name="nodeData"></param>
        private void AddNode(XmlTextWriter xmlTextWriter, string nodeName, int nodeData)
        {
            // A null writer is ignored and nothing is written.
            if (xmlTextWriter != null)
            {
                xmlTextWriter.WriteStartElement(nodeName);
                xmlTextWriter.WriteString(nodeData.ToString());
                xmlTextWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Add node with string value.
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
