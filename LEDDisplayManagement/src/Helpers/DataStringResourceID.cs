namespace LEDDisplayManagement.Helpers
{
    // Numeric ids of the language dictionary (LanguageHelper.GetString(int)).
    public static class DataStringResourceID
    {
        public const int ID01156 = 1156;
        public const int ID01683 = 1683;
        public const int ID01706 = 1706;
        public const int ID01708 = 1708;
        public const int ID01713 = 1713;
    }
}
