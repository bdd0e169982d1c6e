/*
 * Holds one video wall document as an unparsed XML string plus its document name, which the
 * container uses to name the package part.
 */
namespace LDMSFileUtility
{
    public class VideoWallModel
    {
        private string fileVersion = LDMSConstants.APP_DEF_FILE_VERSION;
        private string appVerId = LDMSConstants.APP_DEF_VERSION_ID;
        private string appName = LDMSConstants.APP_DEF_NAME;
        private string documentName = string.Empty;
        private string xmlStringData = string.Empty;

        private bool modified = false;

        public bool Modified
        {
            get { return this.modified; }
            set { this.modified = value; }
        }

        public string FileVersion
        {
            get { return this.fileVersion; }

            set
            {
                this.fileVersion = value;
                // Only this setter marks the model modified; changing the other properties or
                // loading XML does not.
                this.modified = true;
            }
        }

        public string AppVerId
        {
            get { return this.appVerId; }
            set { this.appVerId = value; }
        }

        public string AppName
        {
            get { return this.appName; }
            set { this.appName = value; }
        }

        public string DocumentName
        {
            get { return this.documentName; }
            set { this.documentName = value; }
        }

        public string XmlStringData
        {
            get { return this.xmlStringData; }
            set { this.xmlStringData = value; }
        }

        /// <summary>
        /// Returns the same field as XmlStringData, and LoadXML writes that field, so the three
        /// accessors share one value.
        /// </summary>
        public string GetXML
        {
            get { return this.xmlStringData;  }
        }

        public void LoadXML(string xmlData)
        {
            this.xmlStringData = xmlData;
        }
    }
}
