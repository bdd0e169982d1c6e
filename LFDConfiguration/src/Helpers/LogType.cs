namespace LEDDisplayManagement.Helpers
{
    /// <summary>
    /// Application log types
    /// </summary>
    public enum LogType
    {
        /// <summary>
        /// Marks the source a log entry came from.
        /// </summary>
        Communications,
        MDCCommands
    }    
}
