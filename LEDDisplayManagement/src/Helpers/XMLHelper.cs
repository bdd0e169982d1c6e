using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

namespace LEDDisplayManagement.Helpers
{
    /// <summary>
    /// This class provides interface to XML file like read from XML, write XML etc.
    /// </summary>
    public class XMLHelper
    {
        #region Private fields

        private string filePath = string.Empty;

        private XDocument xDoc;

        #endregion Private fields

        #region Public properties

        /// <summary>
        /// Gets or sets XML file path
        /// </summary>
        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; }
        }

        /// <summary>
        /// Gets or sets XML file document
        /// </summary>
        public XDocument XDoc
        {
            get { return xDoc; }
            set { xDoc = value; }
        }

        #endregion Public properties

        #region Public methods

        /// <summary>
        /// Load XML file from Application Path
        /// </summary>
        /// <param name="fileNameInAppPath">FileName in application path</param>
        public void LoadXmlFileInAppPath(string fileNameInAppPath)
        {
            try
            {
                UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
                string path = Uri.UnescapeDataString(uri.Path);

                //// Get File path
                filePath = Path.GetDirectoryName(path);
                filePath = Path.Combine(filePath, fileNameInAppPath);

                //// Open the file, read the contents into xDoc XML tree
                xDoc = XDocument.Load(filePath);
            }
            catch (ArgumentException)
            {
            }
            catch (PathTooLongException) 
            { 
            }
            catch (Exception) 
            { 
            }
        }

        /// <summary>
        /// Get Element attribute
        /// </summary>
        /// <param name="element">Element</param>
        /// <param name="name">Name</param>
        /// <returns>Attribute value</returns>
        public static string GetAttribute(XElement element, XName name)
        {
            XAttribute attrib = element.Attribute(name);
            return attrib == null ? null : attrib.Value;
        }

        /// <summary>
        /// Set Element attribute
        /// </summary>
        /// <param name="element">Element</param>
        /// <param name="name">Name</param>
        /// <param name="value">Attribute value</param>
        public static void SetAttribute(XElement element, XName name, object value)
        {
            element.SetAttributeValue(name, value);
        }

        /// <summary>
        /// Get Value of element attribute
        /// </summary>
        /// <param name="element">Element</param>
        /// <param name="name">Name</param>
        /// <param name="defaultValue">Default value</param>
        /// <returns>Attribute value</returns>
        public static string GetAttribute(XElement element, string name, string defaultValue)
        {
            return GetAttribute(element, name) ?? defaultValue;
        }

        /// <summary>
        /// Read reflection XML
        /// </summary>
        /// <param name="xPath">xPath string</param>
        /// <param name="attributeName">Specifies the value to be read</param>
        /// <returns>Value of the argument</returns>
        public string GetXmlElementValue(string xPath, string attributeName)
        {
            string xPathValue = string.Empty;
            var node = xDoc?.XPathSelectElement(xPath);
            if (node != null)
            {
                var attribute = node.Attribute(attributeName);
                if (attribute != null)
                {
                    xPathValue = attribute.Value;
                }
            }

            return xPathValue;
        }

        /// <summary>
        /// Get XML elements count A argument based on XPath
        /// </summary>
        /// <param name="xPath">xPath string</param>
        /// <returns>Number of argument in the file</returns>
        public int GetXmlElementCount(string xPath)
        {
            return GetXmlElements(xPath).Count();
        }

        /// <summary>
        /// Build an XML tree based on an xpath
        /// </summary>
        /// <param name="xmlDocument">XmlDocument that sould be updated</param>
        /// <param name="xpath">target xpath</param>
        /// <param name="nodeName">Specifies the node name</param>
        /// <param name="attrName">Specifies the attribute name to be inserted</param>
        /// <param name="attrVal">Specifies the attribute value to be inserted</param>
        /// <returns>A modified xml document</returns>
        public static XmlDocument GenerateXPathXmlElements(XmlDocument xmlDocument, string xpath, string nodeName, string attrName, string attrVal)
        {
            XmlNode topParNode = xmlDocument;
            if (xmlDocument != null && !string.IsNullOrEmpty(xpath))
            {
                string[] pathList = xpath.Split('/');
                string partialPath = string.Empty;

                // Generate tree using partial paths and xpath
                foreach (string path in pathList)
                {
                    if (!string.IsNullOrEmpty(path))
                    {
                        partialPath = partialPath + "/" + path.Trim();

                        XmlNode partialPathNode = xmlDocument.SelectSingleNode(partialPath);
                        if (partialPathNode == null)
                        {
                            partialPathNode = xmlDocument.CreateElement(path);
                            if ((path == nodeName) && (attrName != null))
                            {
                                XmlAttribute attribute = xmlDocument.CreateAttribute(attrName);
                                attribute.Value = attrVal;
                                partialPathNode.Attributes.Append(attribute);
                            }
                        }
                        else
                        {
                            // Append to path which are already avaialble
                            if ((path == nodeName) && (attrName != null))
                            {
                                XmlAttribute attribute = xmlDocument.CreateAttribute(attrName);
                                attribute.Value = attrVal;
                                partialPathNode.Attributes.Append(attribute);
                            }
                        }
                        topParNode.AppendChild(partialPathNode);
                        topParNode = partialPathNode; // Maintain previous node to add child
                    }
                }
            }

            return xmlDocument;
        }

        /// <summary>
        ///  Get all XML elements which matching input XPath criteria
        /// </summary>
        /// <param name="xPath">xPath criteria</param>
        /// <returns>XML element collection matching input criteria</returns>
        public IEnumerable<XElement> GetXmlElements(string xPath)
        {
            return xDoc?.XPathSelectElements(xPath) ?? Enumerable.Empty<XElement>();
        }

        /// <summary>
        /// Read reflection XML
        /// </summary>
        /// <param name="element">Specifies the value to be read</param>
        /// <returns>Value of the argument</returns>
        public string ReadFromConfig(string element)
        {
            string xpathValue = string.Empty;
            if (xDoc != null)
            {
                xpathValue = xDoc.Descendants("Configurations").Descendants(element).Select(e => e.Value).FirstOrDefault() ?? string.Empty;
            }
            return xpathValue;
        }

        /// <summary>
        /// Write XML file with input data
        /// </summary>
        /// <param name="element">Specifies the value to be write</param>
        /// <param name="value">Vale of the argument</param>
        /// <returns>Returns a boolean values based on the operation successful or not.</returns>
        public bool UpdateConfig(string element, string value)
        {
            try
            {
                if (xDoc != null)
                {
                    var parameter = xDoc.Element("Configurations");
                    if (parameter != null)
                    {
                        parameter.SetElementValue(element, value);
                        xDoc.Save(filePath);
                        return true;
                    }
                }
            }
            catch (ArgumentException)
            {
            }

            return false;
        }

        /// <summary>
        /// Parse XML
        /// </summary>
        /// <param name="xml">XML string</param>
        /// <returns>XElement object</returns>
        public static XElement Parse(string xml)
        {
            return XElement.Parse(xml);
        }

        /// <summary>
        /// Get a list of child nodes for a XML doc
        /// </summary>
        /// <param name="element">Container Element</param>
        /// <param name="name">Element name</param>
        /// <returns>XElement object collection</returns>
        public static IEnumerable<XElement> ChildNodes(XContainer element, XName name)
        {
            if (element != null)
            {
                return element.Elements(name);
            }

            return new List<XElement>();
        }

        /// <summary>
        /// XMl Element child count
        /// </summary>
        /// <param name="element">Container element</param>
        /// <returns>XElement object</returns>
        public static XElement SingleChild(XContainer element)
        {
            if (element == null)
            {
                return null;
            }

            return element.Elements().Take(1).SingleOrDefault();
        }

        /// <summary>
        /// Get XML element
        /// </summary>
        /// <param name="element">XML node</param>
        /// <param name="expression">string expression</param>
        /// <param name="namespaceManager">XML namespace</param>
        /// <returns>XElement object</returns>
        public static XElement SelectElement(XNode element, string expression, System.Xml.IXmlNamespaceResolver namespaceManager)
        {
            return element.XPathSelectElement(expression, namespaceManager);
        }

        /// <summary>
        /// Generate Node from xpath
        /// </summary>
        /// <param name="xpath">xml file xpath</param>
        /// <returns>Xml node</returns>
        public XmlNode GenerateNodeFromXPath(string xpath)
        {
            XmlDocument doc = new XmlDocument();
            return GenerateNodeFromXPath(doc, doc, xpath, false);
        }

        #endregion Public methods

        #region Private Method

        /// <summary>
        /// Generate ndoe from xpath
        /// </summary>
        /// <param name="doc">input doc</param>
        /// <param name="parent">input parent</param>
        /// <param name="xpath">input xpath</param>
        /// <param name="attr">input attributes</param>
        /// <returns>xml node</returns>
        private XmlNode GenerateNodeFromXPath(XmlDocument doc, XmlNode parent, string xpath, bool attr)
        {
            string[] path = xpath.Trim("/".ToCharArray()).Split('/');
            if (path.Length == 0)
            {
                return parent;
            }

            string current = path[0];

            if (string.IsNullOrEmpty(current))
            {
                return parent;
            }

            XmlNode node = parent.SelectSingleNode(current);

            if (node == null)
            {
                if (attr)
                {
                    XmlAttribute attrib = doc.CreateAttribute(current.Substring(0));
                    node = parent.Attributes.Append(attrib);
                }
                else
                {
                    node = parent.AppendChild(doc.CreateElement(current));
                }
            }
            
            string next = string.Join("/", path, 1, path.Length - 1);
            return GenerateNodeFromXPath(doc, node, next, attr);
        }

        #endregion Private methods
    }
}
