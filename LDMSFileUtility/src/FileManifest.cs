/*
 * Keeps a container's table of contents: three header strings plus, for each DocumentType, an
 * ordered list of document names, and serializes it to and from XML. SetDocumentName is the only
 * way names are added, both for callers and for LoadXML, so its rule that a name appears once per
 * type also holds for loaded manifests. GetXML flattens the lists into Document elements with Type
 * and Name attributes under a FileManifest root that carries the header as attributes; LoadXML
 * reverses that.
 */
namespace LDMSFileUtility
{
    using System;
    using System.Collections.Generic;
    using System.Xml;

    public class FileManifestItem
    {
        public string DocName { get; set; }
    }

    /// <summary>
    /// The manifest of a .ldms container: the header and the names of the documents it holds, by type.
    /// </summary>
    public class FileManifest
    {
        private string appName = LDMSConstants.APP_DEF_NAME;
        private string appVerId = LDMSConstants.APP_DEF_VERSION_ID;
        private string fileVersion = LDMSConstants.APP_DEF_FILE_VERSION;

        /// <summary>
        /// SetDocumentName creates a type's list on first use; a type that has no list reads as
        /// zero documents.
        /// </summary>
        private Dictionary<DocumentType, List<FileManifestItem>> documents = new Dictionary<DocumentType, List<FileManifestItem>>();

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
        /// Lists a document under its type; a name already listed under that type is not listed again.
        /// </summary>
        public void SetDocumentName(string name, DocumentType type)
        {
            List<FileManifestItem> items;
            if (!this.documents.TryGetValue(type, out items))
            {
                items = new List<FileManifestItem>();
                this.documents.Add(type, items);
            }

            // The duplicate check is ordinal string equality within one type. The same name under
            // two types is kept twice, but a name added twice to one type stays a single item.
            if (!items.Exists(x => x.DocName == name))
            {
                items.Add(new FileManifestItem() { DocName = name });
            }
        }

        public void DeleteAll()
        {
            this.documents.Clear();
        }

        public int GetDocumentCount(DocumentType type)
        {
            List<FileManifestItem> items;
            return this.documents.TryGetValue(type, out items) ? items.Count : 0;
        }

        public FileManifestItem GetDocumentName(DocumentType type, int index)
        {
            List<FileManifestItem> items;
            // A type never listed, a negative index or an index past the end gives null instead of
            // throwing.
            if (this.documents.TryGetValue(type, out items) && index > -1 && index < items.Count)
            {
                return items[index];
            }

            return null;
        }

        public string GetXML()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("FileManifest");
            root.SetAttribute("AppName", this.appName);
            root.SetAttribute("AppVerId", this.appVerId);
            root.SetAttribute("FileVersion", this.fileVersion);
            doc.AppendChild(root);

            // Output is grouped by type and keeps insertion order within each type. Type holds the
            // enum member's name, so an item listed under a member X is written as Type="X".
            foreach (KeyValuePair<DocumentType, List<FileManifestItem>> entry in this.documents)
            {
                foreach (FileManifestItem item in entry.Value)
                {
                    XmlElement xeDocument = doc.CreateElement("Document");
                    xeDocument.SetAttribute("Type", entry.Key.ToString());
                    xeDocument.SetAttribute("Name", item.DocName);
                    root.AppendChild(xeDocument);
                }
            }

            return doc.OuterXml;
        }

        public void LoadXML(string xmlData)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmlData);

            XmlElement root = doc.DocumentElement;
            // GetAttribute returns an empty string for a missing attribute, so a header absent
            // from the XML replaces the default instead of failing.
            this.appName = root.GetAttribute("AppName");
            this.appVerId = root.GetAttribute("AppVerId");
            this.fileVersion = root.GetAttribute("FileVersion");

            this.documents.Clear();
            foreach (XmlElement item in root.GetElementsByTagName("Document"))
            {
                // Enum.Parse throws ArgumentException for a Type that names no DocumentType
                // member. The list was cleared above, so a failed load leaves a partly filled
                // manifest.
                this.SetDocumentName(item.GetAttribute("Name"), (DocumentType)Enum.Parse(typeof(DocumentType), item.GetAttribute("Type")));
            }
        }
    }
}
