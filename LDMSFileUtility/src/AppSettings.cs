/*
 * Holds the three header strings of a container's application settings and converts them to and
 * from a small XML document. Each field starts at its default from LDMSConstants. GetXML writes
 * the fields as child elements of an AppSettings root, and LoadXML reads the same element names
 * back, so the two methods must keep using the same names.
 */
namespace LDMSFileUtility
{
    using System.Xml;

    /// <summary>
    /// The application settings document of a .ldms container (its AppSetting part).
    /// </summary>
    public class AppSettings
    {
        private string appName = LDMSConstants.APP_DEF_NAME;
        private string appVerId = LDMSConstants.APP_DEF_VERSION_ID;
        private string fileVersion = LDMSConstants.APP_DEF_FILE_VERSION;

        public string AppName
        {
            get { return this.appName; }
            set { this.appName = value; }
        }

        public string AppVerId
        {
            get { return this.appVerId; }
            set { this.appVerId = value; }
        }

        public string FileVersion
        {
            get { return this.fileVersion; }
            set { this.fileVersion = value; }
        }

        /// <summary>
        /// Builds one element per field, e.g.
        /// &lt;AppSettings&gt;&lt;AppName&gt;…&lt;/AppName&gt;&lt;AppVerId&gt;1.0&lt;/AppVerId&gt;&lt;FileVersion&gt;1.0&lt;/FileVersion&gt;&lt;/AppSettings&gt;;
        /// setting InnerText escapes characters such as &lt; and &amp;.
        /// </summary>
        public string GetXML()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("AppSettings");
            doc.AppendChild(root);

            root.AppendChild(doc.CreateElement("AppName")).InnerText = this.appName;
            root.AppendChild(doc.CreateElement("AppVerId")).InnerText = this.appVerId;
            root.AppendChild(doc.CreateElement("FileVersion")).InnerText = this.fileVersion;

            return doc.OuterXml;
        }

        public void LoadXML(string xmlData)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmlData);

            // Indexing DocumentElement by name gives the first child element with that name, or
            // null if there is none. A document missing any of the three elements therefore throws
            // NullReferenceException, and the fields read before it are already overwritten.
            this.appName = doc.DocumentElement["AppName"].InnerText;
            this.appVerId = doc.DocumentElement["AppVerId"].InnerText;
            this.fileVersion = doc.DocumentElement["FileVersion"].InnerText;
        }
    }
}
