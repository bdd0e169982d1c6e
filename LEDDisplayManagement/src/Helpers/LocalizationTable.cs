/*
 * Each value repeats its constant's name. Five keys are progress bar messages for changing the
 * VPHDR mode, scanning rate, input source, gamut and auto source. One key is a message box text
 * for disabling auto brightness.
 */
namespace LEDDisplayManagement.MonitorMessage
{
    // Keys of the language dictionary (Helpers.LanguageHelper.GetString) for the input settings texts.
    public static class LocalizationTable
    {
        public const string ProgressBarMessageChangeVPHDRMode = "ProgressBarMessageChangeVPHDRMode";
        public const string ProgressBarMessageChangeScanningRate = "ProgressBarMessageChangeScanningRate";
        public const string ProgressBarMessageChangeInputSource = "ProgressBarMessageChangeInputSource";
        public const string ProgressBarMessageChangeGamut = "ProgressBarMessageChangeGamut";
        public const string ProgressBarMessageChangeAutoSource = "ProgressBarMessageChangeAutoSource";
        public const string MessageBoxDisableAutoBrightness = "MessageBoxDisableAutoBrightness";
    }
}
