/*
 * Holds shared constants: product identifiers, default device values, the config file and its
 * element names, message-box texts and a timestamp format. CommonHelper uses BYTES_IN_1_MB as the
 * free-space minimum before writing XML.
 */
namespace LEDDisplayManagement.Helpers
{
    /// <summary>
    /// Generic constants file
    /// Add here as and when needed
    /// </summary>
    internal static class Constants
    {    //Ex, 'A-LEDMGD48',See file:'SLMinterface.h'
        public const string PRODUCT_VERSION_NAME = "A-LEDMGDSP";
        //Ex, '045V15' See file:'SLMinterface.h'
        public const string PRODUCT_SLMUPDATE_CODE = "010L07";
        //Ex'\xFF\xFF\xFF\xFF\xFF\xFF\xFF\xFF\xFF\xFF\xFF\xFF'
        public const string DEFAULT_SERIAL_NUMBER = "000000000000";
        /// <summary>
        /// An all-zero IPv4 address string kept as a named default.
        /// </summary>
        public const string IP_ZERO = "0.0.0.0";
        //Use to compare info keyword to indentify error result 'Error'
        //means communication error. The device my be power off or the cable
        //might be unplugged.Check theH the device status and reconnect
        public const string ERROR_TEXT = "Error";
        //Config file
        public const string CONFIG_LOGGING = "Logging";
        public const string CONFIG_SHOULD_LOG_ELEMENT = "Log";
        public const string CONFIG_FILE = "LEDDisplayManagement_Config.xml";
        /// <summary>
        /// WriteToXML refuses to write below this many free bytes.
        /// </summary>
        public const long BYTES_IN_1_MB = 1048576; // 1024 * 1024 = 1048576 bytes
        public static readonly string DEFAULT_FW_VERSION = string.Empty;
        /// <summary>
        /// The embedded \n characters break the message-box text over several lines.
        /// </summary>
        public const string NO_PERMISSION = "Administrator rights are required to execute this\nsoftware.\nChange user account type to Computer administrator in\nControl Panel > User account > User`s account type.";
        public const string APP_LOAD_ERROR = "Some exception occured while loading the app. Please check your system configuration.";
        public const string MSGBOX_WARNING_TXT = "Warning";
        public const string MSGBOX_TXT_CLOSE_CURR_PROG = "This action will close the current program. Do you want to continue?";
        public const string LOCALHOST_IP_ADDRESS = "localhost";
        /// <summary>
        /// Unlike GetCurrentTimestamp, this format uses slashes and appends milliseconds after a
        /// plus sign.
        /// </summary>
        public const string TIMESTAMP_FORMAT = "yyyy/MM/dd HH:mm:ss +fff";
    }
}
