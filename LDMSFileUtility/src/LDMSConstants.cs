/*
 * Gathers the fixed strings the utility uses. For the container these are its extension, default
 * file name, header defaults and the names of its internal XML parts. For the .xlsx export they
 * are the SpreadsheetML and relationship namespaces, the part URIs inside the package, and the
 * content types and relationship types that tie those parts together. AppSettings and FileManifest
 * start from the app defaults here until LoadXML replaces them.
 */
namespace LDMSFileUtility
{
    /// <summary>
    /// Names and values of the .ldms container and of the SpreadsheetML (.xlsx) log export.
    /// </summary>
    internal static class LDMSConstants
    {
        public const string FILE_FORMAT_DEFAULT = "ldms";
        public const string FILE_FORMAT_XLSX = "xlsx";
        public const string FILE_NAME_DEFAULT = "Untitled";

        public const string APP_DEF_NAME = "LEDDisplayManagement";
        public const string APP_DEF_VERSION_ID = "1.0";
        public const string APP_DEF_FILE_VERSION = "1.0";

        public const string APP_DEF_MF_FILE_APPSETTING = "AppSetting.xml";
        public const string APP_DEF_MF_FILE_CAMERASETTING = "CameraSetting.xml";
        public const string APP_DEF_MF_FILE_MANIFEST = "Manifest.xml";

        public const string WORKSHEET_NAME = "Log";

        public const string SPREADSHEET_ML = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        public const string RELATION_SCHEMA = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        /// <summary>
        /// XML reserves this namespace for xmlns declarations; it is needed when a namespace
        /// declaration is added as an attribute through the DOM.
        /// </summary>
        public const string ATTRIBUTE_URI = "http://www.w3.org/2000/xmlns/";

        /// <summary>
        /// Part names are absolute paths inside the package. Each one pairs with the content type
        /// and relationship type of the same part below, e.g. the workbook part with
        /// CONTENT_TYPE_WORKBOOK and RELATION_SCHEMA_WORKBOOK.
        /// </summary>
        public const string WORKBOOK_URI = "/xl/workbook.xml";
        public const string WORKSHEET_SHEET1_URI = "/xl/worksheets/sheet1.xml";
        public const string STYLES_URI = "/xl/styles.xml";
        public const string SHARED_STRINGS_URI = "/xl/sharedStrings.xml";

        public const string CONTENT_TYPE_WORKBOOK = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml";
        public const string CONTENT_TYPE_WORKSHEET = "application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml";
        public const string CONTENT_TYPE_STYLESHEET = "application/vnd.openxmlformats-officedocument.spreadsheetml.styles+xml";
        public const string CONTENT_TYPE_SHARED_STRINGS = "application/vnd.openxmlformats-officedocument.spreadsheetml.sharedStrings+xml";

        public const string RELATION_SCHEMA_WORKBOOK = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument";
        public const string RELATION_SCHEMA_WORKSHEET = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet";
        public const string RELATION_SCHEMA_STYLES = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/styles";
        public const string RELATION_SCHEMA_SHARED_STRINGS = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/sharedStrings";
    }
}
