/*
 * Builds and parses the first line of a Bridge log or event log file. A header carries a file ID
 * that tells the two log kinds apart, a format version, system code, module name, computer name
 * and save time; the constructors fill these from arguments and the environment, and EncodeString
 * turns them into one line. The line is either a base64-extension form of six BSTRX fields or a
 * plain form marked by a leading c_PlainSign with newlines escaped, and the string constructor
 * detects which form was used and restores every field. BRGLogRecord uses the same sign for its
 * own lines.
 */
using System;
using System.Security.AccessControl;
using System.IO;
using System.Diagnostics;
using System.Reflection;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// Header record In Bridge Log, Event Log
    /// </summary>
    public class BRGLogHeader
    {
        /// <summary>Log File Type</summary>
        public enum LogTypeCode
        {
            /// <summary>Bridge Log</summary>
            BridgeLog = 100,
            /// <summary>Event Log</summary>
            EventLog = 200
        }

        /// <summary>Bridge Log File ID</summary>
        private const string c_BridgeLogFileID = "Bridge Common Log File";
        /// <summary>Event Log File ID</summary>
        private const string c_EventLogFileID = "Bridge Event Log File";
        /// <summary>Current File Version</summary>
        private const string c_CurrentFileVersion = "010000";
        // internal 
        /// <summary>Sign For Plain and Base64Extension</summary>
        internal const string c_PlainSign = "=BGLog=";

        // For serialize
        private LogTypeCode m_LogType;
        private string[] m_Titles;
        // Field 1
        private string m_LogFileID;
        // Field 2
        private string m_FileVersion;
        // Field 3
        private string m_SystemCD;
        // Field 4
        private string m_ModuleName;
        // Field 5
        private string m_ComputerName;
        // Field 6
        private UTCDateTime m_TimeStamp;

        /// <summary>文字列Format</summary>
        public BridgeLogFormatCode BridgeLogFormat { get; private set; }
        /// <summary>ログ種類</summary>
        public LogTypeCode LogType { get { return this.m_LogType; } }
        /// <summary>タイトル行</summary>
        public string[] Titles
        {
            get
            {
                // Titles are built once and cached; the event-log variant labels the third and
                // fourth columns Log Name and Source because BRGLogRecord stores an event's log
                // name and source in its sub-module and owner fields.
                if (this.m_Titles == null)
                {
                    if (this.m_LogType == LogTypeCode.BridgeLog)
                    {
                        this.m_Titles = new string[] { "Entry Type", "Time", "Sub Module", "Owner", "Message CD", "Message" };
                    }
                    else
                    {
                        this.m_Titles = new string[] { "Entry Type", "Time", "Log Name", "Source", "Message CD", "Message" };
                    }
                }
                return this.m_Titles;
            }
        }
        /// <summary>ログファイル識別ID</summary>
        public string LogFileID { get { return this.m_LogFileID; } }
        /// <summary>ログファイルVersion</summary>
        public string FileVersion { get { return this.m_FileVersion; } }
        /// <summary>Bridge System ID</summary>
        public string SystemCD { get { return this.m_SystemCD; } }
        /// <summary>Bridge Module名</summary>
        public string ModuleName { get { return this.m_ModuleName; } }
        /// <summary>書き込みを行ったComputer名</summary>
        public string ComputerName { get { return this.m_ComputerName; } }
        /// <summary>ファイルSave日時</summary>
        public UTCDateTime TimeSpamp { get { return this.m_TimeStamp; } }

        /// <summary>constructor</summary>
        /// <param name="inSystemCD"></param>
        /// <param name="inModuleName"></param>
        /// <param name="inSaveTime"></param>
        public BRGLogHeader(string inSystemCD, string inModuleName, UTCDateTime inSaveTime)
            : this(LogTypeCode.BridgeLog, inSystemCD, inModuleName, inSaveTime)
        { }

        /// <summary>constructor</summary>
        /// <param name="inLogType"></param>
        /// <param name="inSystemCD"></param>
        /// <param name="inModuleName"></param>
        /// <param name="inSaveTime"></param>
        public BRGLogHeader(LogTypeCode inLogType, string inSystemCD, string inModuleName, UTCDateTime inSaveTime)
        {
            // The log type decides both the file ID written as the first field and which INI
            // setting picks the output format, so the header format is configured separately from
            // the record format.
            this.m_LogType = inLogType;
            if (this.m_LogType == LogTypeCode.BridgeLog)
            {
                this.m_LogFileID = c_BridgeLogFileID;
                this.BridgeLogFormat = INIBRGLogSetting.INIInstance.BRGLogHeadFormat;
            }
            else
            {
                this.m_LogFileID = c_EventLogFileID;
                this.BridgeLogFormat = INIBRGLogSetting.INIInstance.EventLogHeadFormat;
            }
            // Always stamped with the current version; when a header is parsed, whatever version
            // the file holds is kept without comparison.
            this.m_FileVersion = c_CurrentFileVersion;
            this.m_SystemCD = inSystemCD;
            this.m_ModuleName = inModuleName;
            // Taken from the machine doing the writing, not passed in by the caller.
            this.m_ComputerName = BRGEnvironments.ComputerName;
            this.m_TimeStamp = inSaveTime;
        }

        /// <summary>constructor</summary>
        /// <param name="inEncodeString">Result Of EncodeString</param>
        public BRGLogHeader(string inEncodeString) { this.EncodeString = inEncodeString; }

        /// <summary>Encode String</summary>
        public string EncodeString
        {
            get
            {
                var aBSTRX = new BSTRX(6);
                aBSTRX[0] = this.m_LogFileID;
                aBSTRX[1] = this.m_FileVersion;
                aBSTRX[2] = this.m_SystemCD;
                aBSTRX[3] = this.m_ModuleName;
                aBSTRX[4] = this.m_ComputerName;
                // Field order must match the indexes the setter reads; the time is saved with
                // milliseconds and parsed back by the UTCDateTime string constructor.
                aBSTRX[5] = this.m_TimeStamp.SaveDateTimeWithMillisec;

                if (this.BridgeLogFormat == BridgeLogFormatCode.Base64Extension)
                {
                    return aBSTRX.Base64Extension;
                }
                else
                {
                    // Escaping newlines keeps the plain header on one line; the setter strips the
                    // sign and reverses the escaping.
                    return c_PlainSign + ConvertMethod.NewLine2Escape(aBSTRX.Plain);
                }
            }

            private set
            {
                BSTRX aBSTRX;

                // When reading, the sign rather than the INI setting decides the format, so a file
                // still reads after the setting changes; anything without the sign is treated as
                // base64-extension.
                if (value.StartsWith(c_PlainSign))
                {
                    this.BridgeLogFormat = BridgeLogFormatCode.Plain;
                    aBSTRX = new BSTRX(ConvertMethod.Escape2NewLine(value.Substring(c_PlainSign.Length)));
                }
                else
                {
                    this.BridgeLogFormat = BridgeLogFormatCode.Base64Extension;
                    aBSTRX = new BSTRX(value, BSTRX.StringStyle.Base64Extension);
                }
                // Check
                if (aBSTRX.Items.Length != 6)
                {
                    // Any field count other than six is rejected; BRGLogReader wraps this and
                    // every other error here in a LogHeadException.
                    throw new UserException("Invalid Header Record Format");
                }
                // ログ種類check
                if (aBSTRX[0] == c_BridgeLogFileID)
                {
                    // The file ID must equal one of the two IDs exactly, and the LogType set from
                    // it later chooses which Titles are built.
                    this.m_LogType = LogTypeCode.BridgeLog;
                }
                else if (aBSTRX[0] == c_EventLogFileID)
                {
                    this.m_LogType = LogTypeCode.EventLog;
                }
                else
                {
                    throw new UserException("Invalid File ID");
                }
                // Log file ID
                this.m_LogFileID = aBSTRX[0];

                // Log file Version
                this.m_FileVersion = aBSTRX[1];

                // Bridge System ID
                this.m_SystemCD = aBSTRX[2];

                // Bridge Module名
                this.m_ModuleName = aBSTRX[3];

                // 書き込みを行ったComputer名
                this.m_ComputerName = aBSTRX[4];

                // ファイルSave日時
                this.m_TimeStamp = new UTCDateTime(aBSTRX[5]);
            }
        }
    }
}
