namespace LEDDisplayManagement.Helpers
{
    // Keys of the language dictionary (LanguageHelper.GetString) for the log export and clock texts.
    public static class Constants
    {
        public const string LID_StaticTextBlock_ExportLogFailed = "LID_StaticTextBlock_ExportLogFailed";
        public const string LID_Content_MessageBox_ToDateNotGreaterThanFromDate = "LID_Content_MessageBox_ToDateNotGreaterThanFromDate";
        public const string LID_StaticText_PleaseWait = "LID_StaticText_PleaseWait";
        public const string LID_StaticTextBlock_ExportLogs = "LID_StaticTextBlock_ExportLogs";
    }
}
