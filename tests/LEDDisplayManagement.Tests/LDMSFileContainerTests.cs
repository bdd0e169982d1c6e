/*
 * Checks LDMSFileContainer's two save paths. Without a FileFormat it writes a project of app
 * settings plus one XML document per video wall, which loads back unmodified. With FileFormat set
 * to xlsx it writes the workflow log as a spreadsheet. The spreadsheet test opens the file with
 * System.IO.Packaging and follows relationships from the package root to the workbook, worksheet
 * and styles parts instead of assuming part names. Save failures are checked by return code and
 * LastError.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Xml.Linq;
using LDMSFileUtility;
using Xunit;

namespace LEDDisplayManagement.Tests
{
    public class LDMSFileContainerTests
    {
        /// <summary>
        /// SpreadsheetML namespace for sheet, row and cell elements. Rel is the relationships
        /// namespace, which also prefixes the relationship type URIs used below.
        /// </summary>
        private static readonly XNamespace Sml = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        private static readonly XNamespace Rel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";

        private static string TempFile(string extension)
        {
            // A GUID in the name keeps repeated or parallel runs from sharing a file.
            return Path.Combine(Path.GetTempPath(), "ldms_" + Guid.NewGuid().ToString("N") + extension);
        }

        [Fact]
        public void SavedContainer_LoadsBackSettingsAndVideoWalls()
        {
            string path = TempFile(".ldms");
            LDMSFileContainer saved = new LDMSFileContainer();
            saved.AppName = "Wall Planner";
            saved.AppVerId = "2.5";
            // Each wall is keyed by an IP address, and its document name is built from it as VWL_
            // plus the address plus .xml.
            saved.CreateNewVideoWall("10.0.0.1").LoadXML("<VideoWall Rows=\"2\" Columns=\"3\" />");
            saved.CreateNewVideoWall("10.0.0.2").LoadXML("<VideoWall Rows=\"1\" Columns=\"4\" />");
            try
            {
                // 0 is the success code; codes 1 and 3 appear below for failures.
                Assert.Equal(0, saved.SaveDocument(path));

                LDMSFileContainer loaded = new LDMSFileContainer();
                Assert.True(loaded.LoadDocument(path));
                Assert.False(loaded.Modified);

                Assert.Equal("Wall Planner", loaded.GetAppSettings.AppName);
                Assert.Equal("2.5", loaded.GetAppSettings.AppVerId);
                Assert.Equal(2, loaded.GetVideoWallCount);
                VideoWallModel second = loaded.GetVideowall(1);
                Assert.Equal("VWL_10.0.0.2.xml", second.DocumentName);
                Assert.Equal("4", (string)XElement.Parse(second.GetXML).Attribute("Columns"));
                // Index 2 is past the two walls, so the result is null rather than an exception.
                Assert.Null(loaded.GetVideowall(2));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void DeleteAllDocuments_LeavesNoVideoWall()
        {
            LDMSFileContainer container = new LDMSFileContainer();
            container.CreateNewVideoWall("10.0.0.1");

            container.DeleteAllDocuments();

            Assert.Equal(0, container.GetVideoWallCount);
            Assert.Null(container.GetVideowall(0));
        }

        [Fact]
        public void ExportedLog_IsASpreadsheetWithHeaderAndRows()
        {
            string path = TempFile(".xlsx");
            LDMSFileContainer container = new LDMSFileContainer();
            container.FileFormat = "xlsx";
            // Each log item carries a category, time stamp, device address and message, and the
            // export numbers the rows from 1.
            container.GetWorkFlowLogModel().AddLogItem("Error", "2024-01-02 10:00:00", "127.0.0.1", "Fan stopped");
            container.GetWorkFlowLogModel().AddLogItem("Info", "2024-01-02 10:05:00", "127.0.0.2", "Power on");
            try
            {
                Assert.Equal(0, container.SaveDocument(path));

                using (Package package = Package.Open(path, FileMode.Open, FileAccess.Read))
                {
                    // The officeDocument relationship on the package itself points to the
                    // workbook, and its target is resolved against the package root.
                    PackageRelationship toBook = package.GetRelationshipsByType(Rel.NamespaceName + "/officeDocument").Single();
                    PackagePart book = package.GetPart(PackUriHelper.ResolvePartUri(new Uri("/", UriKind.Relative), toBook.TargetUri));
                    Assert.Equal("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml", book.ContentType);

                    PackageRelationship toSheet = book.GetRelationshipsByType(Rel.NamespaceName + "/worksheet").Single();
                    XElement sheetEntry = XDocument.Load(book.GetStream()).Descendants(Sml + "sheet").Single();
                    // The workbook's sheet entry must name the worksheet by the same id as the
                    // workbook's worksheet relationship.
                    Assert.Equal(toSheet.Id, (string)sheetEntry.Attribute(Rel + "id"));

                    PackagePart sheet = package.GetPart(PackUriHelper.ResolvePartUri(book.Uri, toSheet.TargetUri));
                    string[][] rows = XDocument.Load(sheet.GetStream()).Descendants(Sml + "row")
                        .Select(r => r.Elements(Sml + "c").Select(c => c.Value).ToArray()).ToArray();
                    // One header row plus the two log rows.
                    Assert.Equal(3, rows.Length);
                    Assert.Equal(new[] { "S. No.", "Category", "Time Stamp", "Device Address", "Data" }, rows[0]);
                    Assert.Equal(new[] { "2", "Info", "2024-01-02 10:05:00", "127.0.0.2", "Power on" }, rows[2]);

                    PackagePart styles = package.GetPart(PackUriHelper.ResolvePartUri(book.Uri, book.GetRelationshipsByType(Rel.NamespaceName + "/styles").Single().TargetUri));
                    XElement styleSheet = XDocument.Load(styles.GetStream()).Root;
                    // For fonts and borders, the count attribute must equal the number of child
                    // elements.
                    foreach (string list in new[] { "fonts", "borders" })
                    {
                        Assert.Equal(styleSheet.Element(Sml + list).Elements().Count().ToString(), (string)styleSheet.Element(Sml + list).Attribute("count"));
                    }
                    Assert.Single(book.GetRelationshipsByType(Rel.NamespaceName + "/sharedStrings"));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ExportFailures_ReturnCodeAndLastError()
        {
            LDMSFileContainer container = new LDMSFileContainer();
            container.FileFormat = "xlsx";

            // A 300-character file name makes the save return 1.
            Assert.Equal(1, container.SaveDocument(Path.Combine(Path.GetTempPath(), new string('x', 300) + ".xlsx")));
            Assert.StartsWith("ERROR: ", container.LastError);

            // A folder that doesn't exist gives code 3. Both failures leave a message starting
            // with "ERROR: " in LastError.
            Assert.Equal(3, container.SaveDocument(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "log.xlsx")));
            Assert.StartsWith("ERROR: ", container.LastError);
        }
    }
}
