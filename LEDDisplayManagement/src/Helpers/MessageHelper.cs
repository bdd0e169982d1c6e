/*
 * Each constant's value spells out its own name, including the odd casing of
 * InValidPasswordFormat; the value, not the identifier, must match a language dictionary entry.
 */
namespace LEDDisplayManagement
{
    // Keys of the language dictionary (Helpers.LanguageHelper.GetString) for the password messages.
    public static class MessageHelper
    {
        public const string PasswordMismatch = "PasswordMismatch";
        public const string PasswordInvalidLength = "PasswordInvalidLength";
        public const string InValidPasswordFormat = "InValidPasswordFormat";
        public const string PasswordCharRepeatedMoreThanTwice = "PasswordCharRepeatedMoreThanTwice";
        public const string IncorrectPassword = "IncorrectPassword";
    }
}
