namespace lorrevia.com.Bridge.Common
{
    /// <summary>Type of a log record; the number is written into the log file</summary>
    public enum LogRecTypeCode
    {
        /// <summary>Unknown</summary>
        Unknown = 0,
        /// <summary>Information</summary>
        Information = 1,
        /// <summary>Warning</summary>
        Warning = 2,
        /// <summary>Error</summary>
        Error = 3,
        /// <summary>Verbose</summary>
        Verbose = 4,
        /// <summary>LogAlways</summary>
        LogAlways = 5,
        /// <summary>Critical</summary>
        Critical = 6,
        /// <summary>SuccessAudit</summary>
        SuccessAudit = 7,
        /// <summary>FailureAudit</summary>
        FailureAudit = 8
    }
}
