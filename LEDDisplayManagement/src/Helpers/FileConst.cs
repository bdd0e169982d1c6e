/*
 * Holds shared constants: name prefixes, extensions and timestamp formats for file and folder
 * names, and, in PwdConst, password length limits, result codes and the phrase CryptoHelper hashes
 * into its key.
 */
using System;

namespace LEDDisplayManagement.Helpers
{
    public static class FileConst
    {
        public static readonly string FILE_CAL_NAME_PREFIX = "RGB_";
        public static readonly string FILE_EXTENSION_XML = ".xml";
        public static readonly string FILE_EXTENSION_CSV = ".csv";
        public static readonly string FILE_EXTENSION_TEXT = ".txt";
        public static readonly string FILE_EXTENSION_EXCEL = ".xlsx";
        public static readonly string FILE_EXTENSION_ZIP = ".zip";
        /// <summary>
        /// Yields 8 date digits, an underscore and 6 time digits on a 24-hour clock, 15 characters
        /// in all.
        /// </summary>
        public static readonly string FILE_DATETIMESTAMP_FORMAT = "yyyyMMdd_HHmmss";
        public static readonly string FILE_LOG_NAME_PREFIX = "LSM_Log_";
        public static readonly string FILE_IGLOG_NAME_PREFIX = "LSM_IGLog";
        public static readonly string FILE_CABINETLOG_NAME_PREFIX = "LSM_CabinetLog_";
        public static readonly string FILE_LAYOUT_NAME_PREFIX = "LSM_Layout_";
        public static readonly string FILE_SETTINGS_NAME_PREFIX = "LSM_Settings_";
        public static readonly string FILE_SERIALNUM_NAME_PREFIX = "LSM_SerialNum_";
        public static readonly string FILE_CALIB_NAME_PREFIX = "LSM_Calibration_";
        public static readonly string FILE_VIDEOPATH_NAME_PREFIX = "LSM_VideoPath_";
        public static readonly string FILE_FIRMWAREVERSION_NAME_PREFIX = "LSM_FirmwareVersion_";
        public static readonly string FILE_USAGETIME_NAME_PREFIX = "LSM_UsageTime_";
        public static readonly string FILE_CALIB_LL_NAME_PREFIX = "LSM_LowLevelCalibration_";
        public static readonly string FILE_DATESTAMP_FORMAT = "yyyyMMdd";
        /// <summary>
        /// Day, month and two-digit year, six digits in all.
        /// </summary>
        public static readonly string FILE_DATESTAMP_FORMAT_MICOM = "ddMMyy";
        public static readonly string FILE_HSMDATA_NAME_PREFIX = "hsm_store_";
        public static readonly string FOLDER_REPORTS_PREFIX = "LSM_Reports_";
    }

    public static class PwdConst
    {
        /// <summary>
        /// PWD_SUCCESS (0) and the error codes 1 to 4 are distinct, so a single int result can tell
        /// which check failed.
        /// </summary>
        public static readonly int PWD_SUCCESS = 0;
        /// <summary>
        /// CryptoHelper derives its TripleDES key from this phrase, so changing it leaves every
        /// string encrypted earlier unreadable by Decrypt.
        /// </summary>
        public static readonly string PWD_PHRASE = "password";
        public static readonly int PWD_LENGTH_MIN = 6; // Windows Password Minimum Size
        public static readonly int PWD_LENGTH_MAX = 15; // Windows Password Maxmimum Size
        public static readonly int PWD_LENGTH_ERROR = 1; // Length Error Code
        public static readonly int PWD_ERROR_INVALID_CHAR = 2; // Error: Invalid Char found
        public static readonly int PWD_ERROR_CONSECUTIVE_CHAR = 3; // Error: Same Char Rgt and left
        public static readonly int PWD_ERROR_SAME_CHAR_REPEATED = 4; // Error: Same Char Repeated throughout the password
    }
}
