/*
 * Checks three device report exports: serial numbers, firmware versions and usage time. Each is
 * written synchronously as an XML file whose name starts with a type prefix, the controller's name
 * and IP, and, for the first two, the cabinet group's name and IP. Each test gets its own temp
 * root with an out folder, created in the constructor and deleted with all its contents in
 * Dispose, which xUnit calls after every test.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;
using Xunit;

namespace LEDDisplayManagement.Tests
{
    // The exports write to folderPath + "\" + file name; on this host that name lands beside the folder,
    // so each test looks for the one written file anywhere under its own temp folder.
    public class ReportExportTests : IDisposable
    {
        /// <summary>
        /// Unique per test instance, so tests never see each other's files.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "ledexp_" + Guid.NewGuid().ToString("N"));

        public ReportExportTests()
        {
            Directory.CreateDirectory(Path.Combine(root, "out"));
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        private string Folder => Path.Combine(root, "out");

        private XElement Written(string prefix)
        {
            // Single fails the test if the export wrote no file or more than one.
            string file = Directory.GetFiles(root, "*.xml", SearchOption.AllDirectories).Single();
            // Where the backslash ends up inside the file name, splitting on it drops the folder
            // part before the prefix check.
            Assert.StartsWith(prefix, Path.GetFileName(file).Split('\\').Last());
            return XDocument.Load(file).Root;
        }

        [Fact]
        public void OutdoorSerialNumbers_ListAliveCabinetsPerZoneBySetId()
        {
            // For this outdoor model and port index 1, the root is named CabinetGroup2, and five
            // zones are listed though the cabinets use only two.
            DeviceInfo sbox = new DeviceInfo { Name = "SB", IPAddress = "10.63.0.1", ModelType = ModelType.WithCabinetIP4KOutdoor };
            DeviceInfo group = new DeviceInfo { Name = "CG", IPAddress = "10.63.0.2", PortIndex = 1 };
            group.SubDevices.Add(new DeviceInfo { ZoneId = 1, SetId = 2, SerialNumber = "SN-B", AliveStatus = true });
            group.SubDevices.Add(new DeviceInfo { ZoneId = 1, SetId = 1, SerialNumber = "SN-A", AliveStatus = true });
            group.SubDevices.Add(new DeviceInfo { ZoneId = 2, SetId = 1, SerialNumber = "SN-X" });

            Assert.True(new ExportSerialNumVM().ExportSerialNumDataSync(sbox, group, Folder));

            XElement xml = Written("LSM_SerialNum_SB_10.63.0.1_CG_10.63.0.2_");
            Assert.Equal("CabinetGroup2", xml.Name.LocalName);
            Assert.Equal(new[] { "1", "2", "3", "4", "5" }, xml.Elements("Zone").Select(z => (string)z.Element("ZoneID")));
            // Cabinets are ordered by SetId even though 2 was added before 1, and each SetId is
            // written as CabinetID. The zone-2 cabinet is not alive, so zone 2 is empty.
            Assert.Equal(new[] { "1:SN-A", "2:SN-B" }, xml.Elements("Zone").First().Elements("Cabinet").Select(c => c.Element("CabinetID").Value + ":" + c.Element("SerialNumber").Value));
            Assert.Empty(xml.Elements("Zone").ElementAt(1).Elements("Cabinet"));
        }

        [Fact]
        public void SBoxWithoutCabinetGroups_ExportsItsAndItsIGCardsVersions()
        {
            // UseIGIP is on, and the IG card is on port 0, the same as the unset port of the empty
            // group passed below, so the card's three versions follow the controller's.
            DeviceInfo sbox = new DeviceInfo { Name = "SB", IPAddress = "10.63.0.3", FirmwareVersion = "T-1010", FirmwareVersionFPGA = "F12", UseIGIP = true };
            sbox.SubDevicesIG.Add(new DeviceInfo { PortIndex = 0, FirmwareVersion = "IG-7", FirmwareVersionFPGA = "IGF-2", FirmwareVersionSUBMICOM = "M-3" });

            Assert.True(new ExportVersionDataVM().ExportVersionDataSync(sbox, new DeviceInfo(), Folder));

            // The empty group's name and IP leave two underscores in a row in the file name.
            XElement versions = Written("LSM_FirmwareVersion_SB_10.63.0.3__").Element("S-Box");
            // The empty string is the controller's third version, which was left unset.
            Assert.Equal(new[] { "T-1010", "F12", "", "IG-7", "IGF-2", "M-3" }, versions.Elements().Select(x => x.Value));
        }

        [Fact]
        public void CabinetGroupOnAPortWithoutIGCard_IsExportedWithoutIGVersions()
        {
            DeviceInfo sbox = new DeviceInfo { Name = "SB", IPAddress = "10.63.0.5", FirmwareVersion = "T-1010", UseIGIP = true };
            sbox.SubDevicesIG.Add(new DeviceInfo { PortIndex = 0, FirmwareVersion = "IG-7" });

            // The group is on port 1 and the only IG card is on port 0, so no IGCardMain element
            // is written.
            Assert.True(new ExportVersionDataVM().ExportVersionDataSync(sbox, new DeviceInfo { PortIndex = 1 }, Folder));

            Assert.Null(Written("LSM_FirmwareVersion_SB_10.63.0.5__").Element("S-Box").Element("IGCardMain"));
        }

        [Fact]
        public void UsageTime_IsTheSBoxRunTime()
        {
            // SOCRunTime is written unchanged as the UsageTime value.
            DeviceInfo sbox = new DeviceInfo { Name = "SB", IPAddress = "10.63.0.4", SOCRunTime = 5321 };

            Assert.True(new ExportUsageTimeVM().ExportUsageTimeDataSync(sbox, Folder));

            Assert.Equal("5321", (string)Written("LSM_UsageTime_SB_10.63.0.4_").Element("UsageTime"));
        }

        [Fact]
        public void Export_ToMissingFolder_ReportsFailure()
        {
            DeviceInfo sbox = new DeviceInfo { Name = "SB", IPAddress = "10.63.0.5" };

            // The export doesn't create the missing folder; it returns false.
            Assert.False(new ExportUsageTimeVM().ExportUsageTimeDataSync(sbox, Path.Combine(root, "missing", "out")));
            Assert.Empty(Directory.GetFiles(root, "*", SearchOption.AllDirectories));
        }
    }
}
