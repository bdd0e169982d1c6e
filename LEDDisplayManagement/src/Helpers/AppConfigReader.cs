namespace LEDDisplayManagement.Helpers
{
    // Names of the login settings the wrapper's app settings store holds.
    public static class AppConfigReader
    {
        public const string UsePassword = "UsePassword";
        public const string Password = "Password";
    }
}
