// Stands in for the extension engine's logger (REXLogger) with its error codes (REXErrors) and licence levels (REXLevel).
using System;
using System.Diagnostics;

namespace REX.Common
{
    /// <summary>
    /// Writes the engine's log lines to the trace listeners, under the channel set last.
    /// </summary>
    public static partial class REXLogger
    {
        /// <summary>
        /// Severity of a log line.
        /// </summary>
        public enum Level
        {
            Debug,
            Warning,
            Error,
            ERROR = Error,
            Fail,
            EXCEPTION
        }

        static string channel = "REX";

        /// <summary>
        /// Sets the channel that the following lines are written under.
        /// </summary>
        public static void Set(string name)
        {
            channel = string.IsNullOrEmpty(name) ? "REX" : name;
        }

        public static void Log(Level level, string message)
        {
            Write(level.ToString(), message);
        }

        public static void Log(Level level, string message, Exception exception)
        {
            Write(level.ToString(), message + (exception == null ? "" : " " + exception));
        }

        public static void Log(REXErrors.ErrorCode code, string message)
        {
            Write(code.ToString(), message);
        }

        public static void Log(string message, Exception exception)
        {
            Write(Level.EXCEPTION.ToString(), message + (exception == null ? "" : " " + exception));
        }

        static void Write(string kind, string message)
        {
            Trace.WriteLine(DateTime.Now.ToString("s") + " " + kind + ": " + message, channel);
        }
    }

    /// <summary>
    /// The engine's error codes.
    /// </summary>
    public static class REXErrors
    {
        public enum ErrorCode
        {
            REX_ERROR_CL_EXCEPTION,
            WrongDataSettings
        }
    }

    /// <summary>
    /// Licence level of a module.
    /// </summary>
    public enum REXLevel
    {
        REXL_FreeOrStandard,
        REXL_ProOrWiP
    }
}
