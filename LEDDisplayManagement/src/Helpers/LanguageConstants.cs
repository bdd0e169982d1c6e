/*
 * Each constant's value equals its own name, so the key passed to the lookup is the identifier
 * text itself. The tags cover an invalid calibration file, export errors and success, three import
 * outcomes, and the progress messages for writing settings from a file and saving them to one.
 */
namespace LEDDisplayManagement.Helpers
{
    // Keys of the language dictionary (LanguageHelper.GetString) for the calibration import/export texts.
    public static class LanguageConstants
    {
        public const string tagCalibrationFileIsInvalid = "tagCalibrationFileIsInvalid";
        public const string tagErrorExportCalibrationData = "tagErrorExportCalibrationData";
        public const string tagSuccessfullyCreatedCalibrationDataFile = "tagSuccessfullyCreatedCalibrationDataFile";
        public const string tagOkCalibrationImportedOk = "tagOkCalibrationImportedOk";
        public const string tagOkCalibrationImportedFailed = "tagOkCalibrationImportedFailed";
        public const string tagKoCalibrationImportedFailed = "tagKoCalibrationImportedFailed";
        public const string tagProgressMessageWriteCalibrationSettingFromFile = "tagProgressMessageWriteCalibrationSettingFromFile";
        public const string tagProgressMessageCalibrationSettingSaveToFile = "tagProgressMessageCalibrationSettingSaveToFile";
    }
}
