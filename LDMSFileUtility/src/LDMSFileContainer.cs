/*
 * Keeps an in-memory set of documents (app settings, a manifest, a list of video wall models and a
 * workflow log) and writes them into a package with System.IO.Packaging. SaveDocument picks the
 * output from FileFormat: the XLSX constant produces a one-sheet SpreadsheetML workbook built from
 * the workflow log, and any other value produces a package of XML parts described by the manifest.
 * LoadDocument reads only the second form. It takes the manifest first and uses its video wall
 * entries to find and rebuild each wall. The manifest and the video wall list are updated
 * together, and index lookups assume they stay in the same order.
 */
namespace LDMSFileUtility
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.IO.Packaging;
    using System.Linq;
    using global::LDMSFileUtility.Interfaces;

    public class LDMSFileContainer : ILDMSFileContainer
    {
        /// <summary>
        /// Compared with FILE_FORMAT_XLSX in SaveDocument; any other value, including this default,
        /// selects the XML part package.
        /// </summary>
        private string fileFormat = LDMSConstants.FILE_FORMAT_DEFAULT;
        /// <summary>
        /// Reassigned by SaveDocument and LoadDocument; while it still equals this default,
        /// Untitled reports true.
        /// </summary>
        private string fileName = LDMSConstants.FILE_NAME_DEFAULT;

        private string appName = LDMSConstants.APP_DEF_NAME;
        private string appVerId = LDMSConstants.APP_DEF_VERSION_ID;
        private string fileVersion = LDMSConstants.APP_DEF_FILE_VERSION;

        /// <summary>
        /// Reset to false after a successful load; nothing in this class sets it to true.
        /// </summary>
        private bool modified = false;
        /// <summary>
        /// Holds the package opened by the last save or load; each save or load opens a new one on
        /// fileName and closes it before returning.
        /// </summary>
        private Package filePackage;

        /// <summary>
        /// Set only when the XLSX save catches an exception; nothing clears it, so it keeps the
        /// last message.
        /// </summary>
        private string lastError;

        private AppSettings objAppSetting = new AppSettings();
        /// <summary>
        /// Maps document types to part file names; LoadLdmsDocument walks it to find the video wall
        /// parts.
        /// </summary>
        private FileManifest objFileManifest = new FileManifest();
        /// <summary>
        /// Positions here must match the manifest's video wall entries, because GetVideowall checks
        /// the index against the manifest count but reads from this list.
        /// </summary>
        private List<VideoWallModel> objVideoWallList = new List<VideoWallModel>();
        /// <summary>
        /// Written out only by the XLSX save; the XML package neither writes nor reads it.
        /// </summary>
        private WorkFlowLogModel objWorkFlowLog = new WorkFlowLogModel();

        /// <summary>
        /// Copies the default identity strings into both the app settings and the manifest, then
        /// registers the fixed file names of the app setting and camera setting documents, so a
        /// fresh container's manifest already lists them.
        /// </summary>
        public LDMSFileContainer()
        {
            this.objAppSetting.AppName = this.appName;
            this.objFileManifest.AppName = this.appName;

            this.objAppSetting.AppVerId = this.appVerId;
            this.objFileManifest.AppVerId = this.appVerId;

            this.objAppSetting.FileVersion = this.fileVersion;
            this.objFileManifest.FileVersion = this.fileVersion;

            this.objFileManifest.SetDocumentName(LDMSConstants.APP_DEF_MF_FILE_APPSETTING, DocumentType.AppSetting);
            this.objFileManifest.SetDocumentName(LDMSConstants.APP_DEF_MF_FILE_CAMERASETTING, DocumentType.CameraSetting);
        }

        public string FileFormat
        {
            get { return this.fileFormat; }
            set { this.fileFormat = value; }
        }

        public string FileName
        {
            get { return this.fileName; }
            set { this.fileName = value; }
        }

        public string AppName
        {
            get { return this.appName; }

            // Each identity setter pushes the value into both the app settings and the manifest so
            // the saved parts agree; video wall models and the workflow log keep their own copies
            // and are not updated.
            set
            {
                this.appName = value;
                this.objAppSetting.AppName = value;
                this.objFileManifest.AppName = value;
            }
        }

        public string AppVerId
        {
            get { return this.appVerId; }

            set
            {
                this.appVerId = value;
                this.objAppSetting.AppVerId = value;
                this.objFileManifest.AppVerId = value;
            }
        }

        public string FileVersion
        {
            get { return this.fileVersion; }

            set
            {
                this.fileVersion = value;
                this.objAppSetting.FileVersion = value;
                this.objFileManifest.FileVersion = value;
            }
        }

        public bool Modified
        {
            get { return this.modified; }
        }

        /// <summary>
        /// Example: a new container, or one whose name was set back to FILE_NAME_DEFAULT, is
        /// Untitled; after SaveDocument with any other name it is not.
        /// </summary>
        public bool Untitled
        {
            get { return this.fileName == LDMSConstants.FILE_NAME_DEFAULT ? true : false; }
        }

        public string LastError
        {
            get { return this.lastError; }
        }

        /// <summary>
        /// Empties the manifest and the video wall list together, keeping them aligned; app
        /// settings and the workflow log are left as they are.
        /// </summary>
        public void DeleteAllDocuments()
        {
            this.objFileManifest.DeleteAll();
            this.objVideoWallList.Clear();
        }

        public AppSettings GetAppSettings
        {
            get { return this.objAppSetting; }
        }

        /// <summary>
        /// Builds the document name from the connection id, e.g. id "12" gives "VWL_12.xml", then
        /// appends the model to the list and registers the name in the manifest. LoadLdmsDocument
        /// also uses this method to recreate saved walls.
        /// </summary>
        public VideoWallModel CreateNewVideoWall(string conectionId)
        {
            VideoWallModel videoWall = new VideoWallModel();
            videoWall.DocumentName = "VWL_" + conectionId + ".xml";

            this.objVideoWallList.Add(videoWall);

            this.objFileManifest.SetDocumentName(videoWall.DocumentName, DocumentType.VideoWall);

            return videoWall;
        }

        /// <summary>
        /// Unlike CreateNewVideoWall, the caller supplies the DocumentName, which is used as given
        /// for the manifest entry and, on save, for the part name.
        /// </summary>
        public void AddVideoWall(VideoWallModel videoWall)
        {
            this.objVideoWallList.Add(videoWall);

            this.objFileManifest.SetDocumentName(videoWall.DocumentName, DocumentType.VideoWall);
        }

        /// <summary>
        /// Counts through the manifest, not the list.
        /// </summary>
        public int GetVideoWallCount
        {
            get { return this.objFileManifest.GetDocumentCount(DocumentType.VideoWall); }
        }

        public VideoWallModel GetVideowall(int vwIndex)
        {
            VideoWallModel videoWall = null;

            int totalvw = this.objFileManifest.GetDocumentCount(DocumentType.VideoWall);
            // Returns null for a negative index or one at or past the manifest count; e.g. with 3
            // walls, index 3 gives null and index 2 gives the third wall.
            if (vwIndex > -1 && vwIndex < totalvw)
            {
                videoWall = this.objVideoWallList.ElementAt(vwIndex);
            }

            return videoWall;
        }

        public WorkFlowLogModel GetWorkFlowLogModel()
        {
            return this.objWorkFlowLog;
        }

        /// <summary>
        /// Writes the workflow log as a minimal spreadsheet package: workbook, worksheet, styles
        /// and shared strings parts, then the relationships that link them. Returns 0 on success, 1
        /// when the path is too long, 2 on out-of-memory and 3 for any other exception, with the
        /// message kept in LastError; exceptions are not rethrown.
        /// </summary>
        private int SaveXlsxDocument()
        {
            try
            {
                // FileMode.Create replaces an existing file of the same name.
                this.filePackage = Package.Open(this.fileName, FileMode.Create, FileAccess.ReadWrite);

                // Create the Workbook part and add to package.
                Uri uriWorkBook = new Uri(LDMSConstants.WORKBOOK_URI, UriKind.Relative);
                PackagePart partWorkBook = this.filePackage.CreatePart(uriWorkBook, LDMSConstants.CONTENT_TYPE_WORKBOOK);
                using (Stream s = partWorkBook.GetStream(FileMode.Create, FileAccess.Write))
                {
                    using (StreamWriter w = new StreamWriter(s))
                    {
                        System.Xml.XmlDocument docWorkBook = PackagingHelper.CreateWorkBook();
                        docWorkBook.Save(w);
                        // Closing the writer flushes its buffer into the part stream before the
                        // package itself is flushed.
                        w.Close();
                        this.filePackage.Flush();
                    }
                }

                // Create the WorkSheet part and add to package.
                Uri uriWorkSheet = new Uri(LDMSConstants.WORKSHEET_SHEET1_URI, UriKind.Relative);
                PackagePart partWorkSheet = this.filePackage.CreatePart(uriWorkSheet, LDMSConstants.CONTENT_TYPE_WORKSHEET);
                using (Stream s = partWorkSheet.GetStream(FileMode.Create, FileAccess.Write))
                {
                    using (StreamWriter w = new StreamWriter(s))
                    {
                        // The sheet content comes from the workflow log model, which adds the
                        // header row and one row per log entry.
                        this.objWorkFlowLog.GetWorkSheetXML().Save(w);
                        w.Close();
                        this.filePackage.Flush();
                    }
                }

                // Create the Styles part and add to package.
                Uri uriStyles = new Uri(LDMSConstants.STYLES_URI, UriKind.Relative);
                PackagePart partStyles = this.filePackage.CreatePart(uriStyles, LDMSConstants.CONTENT_TYPE_STYLESHEET);
                using (Stream s = partStyles.GetStream(FileMode.Create, FileAccess.Write))
                {
                    using (StreamWriter w = new StreamWriter(s))
                    {
                        PackagingHelper.CreateStyleSheet().Save(w);
                        w.Close();
                        this.filePackage.Flush();
                    }
                }

                // Create the SharedStrings part and add to package.
                Uri uriSharedStrings = new Uri(LDMSConstants.SHARED_STRINGS_URI, UriKind.Relative);
                PackagePart partSharedStrings = this.filePackage.CreatePart(uriSharedStrings, LDMSConstants.CONTENT_TYPE_SHARED_STRINGS);
                using (Stream s = partSharedStrings.GetStream(FileMode.Create, FileAccess.Write))
                {
                    using (StreamWriter w = new StreamWriter(s))
                    {
                        PackagingHelper.CreateSharedStrings().Save(w);
                        w.Close();
                        this.filePackage.Flush();
                    }
                }

                // Create relationships.
                this.filePackage.CreateRelationship(uriWorkBook, TargetMode.Internal, LDMSConstants.RELATION_SCHEMA_WORKBOOK, "rId1");
                // rId1 here must match the r:id that CreateWorkBook puts on its only sheet
                // element; the package-level rId1 pointing at the workbook belongs to a separate
                // relationship set, so the ids do not clash.
                partWorkBook.CreateRelationship(uriWorkSheet, TargetMode.Internal, LDMSConstants.RELATION_SCHEMA_WORKSHEET, "rId1");
                partWorkBook.CreateRelationship(uriStyles, TargetMode.Internal, LDMSConstants.RELATION_SCHEMA_STYLES, "rId2");
                partWorkBook.CreateRelationship(uriSharedStrings, TargetMode.Internal, LDMSConstants.RELATION_SCHEMA_SHARED_STRINGS, "rId3");

                // Flush and close the package.
                this.filePackage.Flush();
                this.filePackage.Close();

                return 0;
            }
            catch (PathTooLongException e)
            {
                this.lastError = string.Format(CultureInfo.InvariantCulture, "ERROR: {0}", e.Message);
                return 1;
            }
            catch (OutOfMemoryException e)
            {
                this.lastError = string.Format(CultureInfo.InvariantCulture, "ERROR: {0}", e.Message);
                return 2;
            }
            catch (Exception e)
            {
                this.lastError = string.Format(CultureInfo.InvariantCulture, "ERROR: {0}", e.Message);
                return 3;
            }
            finally
            {
                // Also reached when an exception leaves the package open, so the file is released
                // on the error paths too.
                if (this.filePackage != null)
                {
                    this.filePackage.Close();
                }
            }
        }

        /// <summary>
        /// Writes the native package: one XML part each for app settings, camera settings and every
        /// video wall, each under a folder named after its DocumentType member, plus the manifest
        /// part. Exceptions from opening, parsing or writing propagate to the caller; otherwise it
        /// returns true.
        /// </summary>
        private bool SaveLdmsDocument()
        {
            //// Create a container of compressed package type.
            this.filePackage = Package.Open(this.fileName, FileMode.Create, FileAccess.ReadWrite);
            try
            {

            //// Create appsetting part and file.
            Uri partAppSetting = PackUriHelper.CreatePartUri(new Uri(DocumentType.AppSetting.ToString() + "\\" + LDMSConstants.APP_DEF_MF_FILE_APPSETTING, UriKind.Relative));
            // Each XML string is parsed into an XmlDocument before saving, so malformed XML throws
            // here instead of being written as is.
            using (Stream s = this.filePackage.CreatePart(partAppSetting, "text/xml").GetStream(FileMode.Create, FileAccess.ReadWrite))
            {
                using (StringReader sr = new StringReader(this.objAppSetting.GetXML()))
                {
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    doc.Load(sr);

                    doc.Save(s);
                }
            }

            //// Create cameraSetting part and file.
            Uri partCamSetting = PackUriHelper.CreatePartUri(new Uri(DocumentType.CameraSetting.ToString() + "\\" + LDMSConstants.APP_DEF_MF_FILE_CAMERASETTING, UriKind.Relative));
            // This part is filled from objAppSetting.GetXML(), the same source as the app setting
            // part.
            using (Stream s = this.filePackage.CreatePart(partCamSetting, "text/xml").GetStream(FileMode.Create, FileAccess.ReadWrite))
            {
                using (StringReader sr = new StringReader(this.objAppSetting.GetXML()))
                {
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    doc.Load(sr);

                    doc.Save(s);
                }
            }

            //// Create VWL part and file.
            foreach (VideoWallModel vw in this.objVideoWallList)
            {
                // The part path uses the model's DocumentName, e.g. VideoWall plus VWL_12.xml;
                // CreatePart throws if two models share a DocumentName, since part URIs must be
                // unique.
                Uri partData = PackUriHelper.CreatePartUri(new Uri(DocumentType.VideoWall.ToString() + "\\" + vw.DocumentName, UriKind.Relative));
                using (Stream s = this.filePackage.CreatePart(partData, "text/xml").GetStream(FileMode.Create, FileAccess.ReadWrite))
                {
                    using (StringReader sr = new StringReader(vw.GetXML))
                    {
                        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                        doc.Load(sr);

                        doc.Save(s);
                    }
                }
            }

            //// Create filemanifest part and file.
            Uri partMf = PackUriHelper.CreatePartUri(new Uri(LDMSConstants.APP_DEF_MF_FILE_MANIFEST, UriKind.Relative));
            // The manifest is written after the data parts; LoadLdmsDocument reads it first to
            // learn which video wall parts exist.
            using (Stream s = this.filePackage.CreatePart(partMf, "text/xml").GetStream(FileMode.Create, FileAccess.ReadWrite))
            {
                using (StringReader sr = new StringReader(this.objFileManifest.GetXML()))
                {
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    doc.Load(sr);

                    doc.Save(s);
                }
            }

            }
            finally
            {
                // Releases the file whether or not a part write threw.
                this.filePackage.Close();
            }

            return true;
        }

        /// <summary>
        /// Stores the name first so the chosen routine writes to it and Untitled changes, then
        /// folds both routines into one int: the XLSX path gives 0 to 3, and the native path maps
        /// true to 0 and false to 1.
        /// </summary>
        public int SaveDocument(string name)
        {
            int errCode = 0;

            this.fileName = name;
            // Only an exact, case-sensitive match with FILE_FORMAT_XLSX selects the spreadsheet
            // export.
            if (this.fileFormat == LDMSConstants.FILE_FORMAT_XLSX)
            {
                errCode = this.SaveXlsxDocument();
            }
            else
            {
                errCode = this.SaveLdmsDocument() == true ? 0 : 1;
            }

            return errCode;
        }

        /// <summary>
        /// Reads the manifest, then the app settings, then each video wall the manifest lists, in
        /// manifest order; the camera setting part is not read. GetPart throws if a listed part is
        /// missing, and such exceptions propagate after the package is closed.
        /// </summary>
        private bool LoadLdmsDocument()
        {
            this.filePackage = Package.Open(this.fileName, FileMode.Open, FileAccess.Read);
            try
            {

            //// Get the manifest part from the package.
            Uri partMf = PackUriHelper.CreatePartUri(new Uri(LDMSConstants.APP_DEF_MF_FILE_MANIFEST, UriKind.Relative));
            using (Stream s = this.filePackage.GetPart(partMf).GetStream(FileMode.Open, FileAccess.Read))
            {
                using (StreamReader sr = new StreamReader(s))
                {
                    string mf = sr.ReadToEnd();
                    this.objFileManifest.LoadXML(mf);
                }
            }

            Uri partAppSetting = PackUriHelper.CreatePartUri(new Uri(DocumentType.AppSetting.ToString() + "\\" + LDMSConstants.APP_DEF_MF_FILE_APPSETTING, UriKind.Relative));
            using (Stream s = this.filePackage.GetPart(partAppSetting).GetStream(FileMode.Open, FileAccess.Read))
            {
                using (StreamReader sr = new StreamReader(s))
                {
                    string appSetting = sr.ReadToEnd();
                    this.objAppSetting.LoadXML(appSetting);
                }
            }

            // Captured once before the loop, so the names CreateNewVideoWall registers inside the
            // loop do not change how many iterations run.
            int totalVw = this.objFileManifest.GetDocumentCount(DocumentType.VideoWall);

            for (int vw = 0; vw < totalVw; vw++)
            {
                FileManifestItem fitem = this.objFileManifest.GetDocumentName(DocumentType.VideoWall, vw);
                // Entries the manifest cannot resolve come back null and are skipped.
                if (fitem != null)
                {
                    Uri partAppData = PackUriHelper.CreatePartUri(new Uri(DocumentType.VideoWall.ToString() + "\\" + fitem.DocName, UriKind.Relative));
                    using (Stream s = this.filePackage.GetPart(partAppData).GetStream(FileMode.Open, FileAccess.Read))
                    {
                        using (StreamReader sr = new StreamReader(s))
                        {
                            string vwl = sr.ReadToEnd();

                            // Recovers the connection id from the stored name, e.g. "VWL_12.xml"
                            // becomes "12", so CreateNewVideoWall rebuilds the same name and adds
                            // the wall to the list and the manifest before its XML is loaded.
                            string connId = fitem.DocName;
                            connId = connId.Replace("VWL_", "");
                            connId = connId.Replace(".xml", "");
                            this.CreateNewVideoWall(connId).LoadXML(vwl);
                        }
                    }
                }
            }

            }
            finally
            {
                this.filePackage.Close();
            }

            // Reached only when every read succeeded, since an exception skips past it.
            this.modified = false;

            return true;
        }

        /// <summary>
        /// Always loads the native package format, whatever FileFormat is set to; returns true or
        /// throws.
        /// </summary>
        public bool LoadDocument(string name)
        {
            this.fileName = name;
            return this.LoadLdmsDocument();
        }
    }
}
