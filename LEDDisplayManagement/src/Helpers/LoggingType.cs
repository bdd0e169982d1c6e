/*
 * Logging levels from Info to Fatal, plus a value that disables logging.
 */
namespace LEDDisplayManagement.Helpers
{
    public enum LoggingType
    {
        Info,
        Warn,
        Error,
        Fatal,
        LoggingDisabled
    }
}
