namespace lorrevia.com.Bridge.Common
{
    /// <summary>An entry of an event log, filled by the caller</summary>
    public class EventLogData
    {
        /// <summary>Type of the entry</summary>
        public enum EntryTypeCode
        {
            /// <summary>Information</summary>
            Information,
            /// <summary>Warning</summary>
            Warning,
            /// <summary>Error</summary>
            Error,
            /// <summary>Verbose</summary>
            Verbose,
            /// <summary>LogAlways</summary>
            LogAlways,
            /// <summary>Critical</summary>
            Critical,
            /// <summary>SuccessAudit</summary>
            SuccessAudit,
            /// <summary>FailureAudit</summary>
            FailureAudit
        }

        /// <summary>Time of the entry</summary>
        public UTCDateTime OccurredTime { get; private set; }
        /// <summary>Name of the event log</summary>
        public string LogName { get; private set; }
        /// <summary>Source of the entry</summary>
        public string Source { get; private set; }
        /// <summary>Type of the entry</summary>
        public EntryTypeCode EntryType { get; private set; }
        /// <summary>Message code (event ID)</summary>
        public long MessageCD { get; private set; }
        /// <summary>Message</summary>
        public string Message { get; private set; }

        /// <summary>constructor</summary>
        public EventLogData(UTCDateTime inOccurredTime, string inLogName, string inSource, EntryTypeCode inEntryType, long inMessageCD, string inMessage)
        {
            this.OccurredTime = inOccurredTime;
            this.LogName = inLogName;
            this.Source = inSource;
            this.EntryType = inEntryType;
            this.MessageCD = inMessageCD;
            this.Message = inMessage;
        }
    }
}
