/*
 * Each value repeats its constant's name, so renaming a constant keeps lookups working, while
 * changing a value needs a matching language dictionary entry.
 */
namespace LEDDisplayManagement.Helpers
{
    // Keys of the language dictionary (LanguageHelper.GetString).
    public static class StringTable
    {
        public const string Information = "Information";
        public const string Close = "Close";
        /// <summary>
        /// Unlike Information and Close, this key is spelled in error-code capitals.
        /// </summary>
        public const string ERRCODE_CABINET_DUPLICATE = "ERRCODE_CABINET_DUPLICATE";
        public const string IMPORT_LAYOUT = "IMPORT_LAYOUT";
        public const string EXPORT_LAYOUT = "EXPORT_LAYOUT";
        public const string LOG_IMPORT_LAYOUT = "LOG_IMPORT_LAYOUT";
        public const string LOG_EXPORT_LAYOUT = "LOG_EXPORT_LAYOUT";
        public const string LOG_IMPORT_NO_LAYOUT = "LOG_IMPORT_NO_LAYOUT";
        public const string LOG_IMPORT_EXPORT_LAYOUT_ERROR = "LOG_IMPORT_EXPORT_LAYOUT_ERROR";
    }
}
