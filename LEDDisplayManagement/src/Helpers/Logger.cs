/*
 * Sends log lines and exception details to the LED workflow backend, gated by the static IsLogging
 * switch. Both Log overloads check the switch and then call logUsingBackend, which goes straight
 * to the backend singleton. A failure while logging is passed to the exception overload.
 */
using System;
using System.Diagnostics;
using LEDWorkflowCLIWrapper;

namespace LEDDisplayManagement.Helpers
{
    public static class Logger
    {
        private static bool isLogging;
        public static bool IsLogging
        {
            get
            {
                return isLogging;
            }

            set
            {
                isLogging = value;
            }
        }

        public static void Log(string message, LoggingType logType)
        {
            if (IsLogging)
            {
                try
                {
                    // Backend errors are caught here and passed to the exception overload instead
                    // of reaching the caller.
                    logUsingBackend(message, logType);
                }
                catch (Exception e)
                {
                    Log(e);
                }
            }
        }

        /// <summary>
        /// Performs no IsLogging check, so callers of this method log even when logging is switched
        /// off.
        /// </summary>
        public static void logUsingBackend(string message, LoggingType logType)
        {
            // The enum value is passed as its integer, so the backend sees the numeric value of
            // each LoggingType member.
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().Log((int)logType, message);
        }

        public static void Log(Exception e)
        {
            if (IsLogging)
            {
                try
                {
                    // Each part is added only when present, each with a leading comma. For
                    // example, Message "boom" and Source "App" with no stack trace or inner
                    // exception give ", Message : boom, Source : App".
                    string message = string.IsNullOrEmpty(e.Message) ? string.Empty : ", Message : " + e.Message;
                    string stackTrace = string.IsNullOrEmpty(e.StackTrace) ? string.Empty : ", StackTrace : " + e.StackTrace;
                    string innerException = e.InnerException == null ? string.Empty : ", InnerException : " + e.InnerException.ToString();
                    string source = string.IsNullOrEmpty(e.Source) ? string.Empty : ", Source : " + e.Source;
                    logUsingBackend(message + stackTrace + innerException + source, LoggingType.Error);
                }
                catch (Exception exception)
                {
                    Debug.WriteLine(exception);
                }
            }
        }
    }
}
