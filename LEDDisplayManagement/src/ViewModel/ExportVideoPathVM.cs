/*
 * Report export of a cabinet group's video paths: one XML file per cabinet group listing each
 * cabinet's zone, cabinet id and video path, named like the other report files. Writing stops,
 * and the export fails, when the report's progress window is cancelled.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;
    using LEDDisplayManagement.Helpers;

    class ExportVideoPathVM
    {
        public bool ExportVideoPathDataSync(DeviceInfo deviceInfoSBox, DeviceInfo deviceInfoCabinetGroup, string folderPath)
        {
            try
            {
                string fileName = FileConst.FILE_VIDEOPATH_NAME_PREFIX +
                    deviceInfoSBox.Name + "_" + deviceInfoSBox.IPAddress + "_" +
                    deviceInfoCabinetGroup.Name + "_" + deviceInfoCabinetGroup.IPAddress + "_" +
                    DateTime.Now.ToString(FileConst.FILE_DATESTAMP_FORMAT, CultureInfo.InvariantCulture);
                fileName = fileName.Replace("::", " ").Replace(":", " ");

                XElement root = new XElement("CabinetGroup" + (deviceInfoCabinetGroup.PortIndex + 1));
                foreach (DeviceInfo cabinet in deviceInfoCabinetGroup.SubDevices.OrderBy(x => x.ZoneId).ThenBy(x => x.SetId))
                {
                    if (ApplicationVM.Instance.ProgressBarVM.CancelTask)
                    {
                        return false;
                    }

                    root.Add(new XElement(
                        "Cabinet",
                        new XElement("ZoneID", cabinet.ZoneId),
                        new XElement("CabinetID", cabinet.SetId),
                        new XElement("VideoPath", cabinet.VideoPath)));
                }

                new XDocument(new XDeclaration("1.0", "utf-8", null), root).Save(folderPath + "\\" + fileName + FileConst.FILE_EXTENSION_XML);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }
    }
}
