using System;
using System.Diagnostics;

namespace Encore.Logger
{
    /// <summary>
    /// Writes warnings and errors to the trace listeners.
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// Logs a warning.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="type">The type that logs it.</param>
        public static void LogWarn(string message, Type type)
        {
            Trace.TraceWarning("{0}: {1}", type, message);
        }

        /// <summary>
        /// Logs an error.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="exception">The exception.</param>
        /// <param name="type">The type that logs it.</param>
        public static void LogError(string message, System.Exception exception, Type type)
        {
            Trace.TraceError("{0}: {1} {2}", type, message, exception);
        }
    }
}
