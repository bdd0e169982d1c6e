namespace LEDDisplayManagement.PublicData
{
    // Keys of the language dictionary (Helpers.LanguageHelper.GetString) for the block calibration progress texts.
    public static class StringResources
    {
        public const string ApplyingCalibrationValue = "ApplyingCalibrationValue";
        public const string ResetingCabinetCalibrationValue = "ResetingCabinetCalibrationValue";
    }
}
