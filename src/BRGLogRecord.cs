/*
 * Represents one body line of a Bridge log or event log. A record is created from live data with a
 * resource reference and message code, from an event log entry, or by parsing a line produced by
 * EncodeString, and the parser accepts both an older nine-field layout without a sub module and
 * the current layout. EncodeString writes eleven BSTRX fields in the format the INI setting
 * chooses for the record kind, using the same plain sign as BRGLogHeader. CSVString renders six
 * display columns in the order of the header's Titles, MessageLines splits the message into lines,
 * and Refresh rebuilds the message text from its resource.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.AccessControl;
using System.IO;
using System.Reflection;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>Bridge Log record In Bridge Log File</summary>
    public class BRGLogRecord
    {
        // For serialize
        private int m_RecordSequence;
        // Field 1
        private UTCDateTime m_TimeStamp;
        // Field 2
        private string m_SubModule;
        // Field 3
        private string m_OwnerCD;
        // Field 4
        private LogRecTypeCode m_LogRecType;
        // Field 5
        private string m_ResourceAssemblyName;
        // Field 6
        private string m_ResourceNameSpace;
        // Field 7
        private string m_ResourceName;
        // Field 8
        private int m_MessageCD;
        // Field 9
        private string[] m_MessageValues;
        // Field 10
        private string m_Message;

        /// <summary>ログ行数</summary>
        private string[] m_MessageLines;

        /// <summary>文字列Format</summary>
        public BridgeLogFormatCode BridgeLogFormat { get; private set; }
        /// <summary>Read時の行No.</summary>
        public int RecordSequence { get { return this.m_RecordSequence; } internal set { this.m_RecordSequence = value; } }
        /// <summary>ログ出力日時</summary>
        public UTCDateTime TimeStamp { get { return this.m_TimeStamp; } }
        /// <summary>サブModule名</summary>
        public string SubModule { get { return this.m_SubModule; } }
        /// <summary>文字コードを含む収録処理名</summary>
        public string OwnerCD { get { return this.m_OwnerCD; } }
        /// <summary>ログ種類</summary>
        public LogRecTypeCode LogRecType { get { return this.m_LogRecType; } }
        /// <summary>メッセージ格納名</summary>
        public string ResourceAssemblyName { get { return this.m_ResourceAssemblyName; } }
        /// <summary>メッセージ格納NameSpace</summary>
        public string ResourceNameSpace { get { return this.m_ResourceNameSpace; } }
        /// <summary>メッセージ格納Name</summary>
        public string ResourceName { get { return this.m_ResourceName; } }
        /// <summary>メッセージCD</summary>
        public int MessageCD { get { return this.m_MessageCD; } }
        /// <summary>メッセージ置換部分</summary>
        public string[] MessageValues { get { return this.m_MessageValues; } }
        /// <summary>ログ内容</summary>
        public string Message { get { return this.m_Message; } }

        /// <summary>ログ行</summary>
        public string[] MessageLines
        {
            get
            {
                if (this.m_MessageLines == null)
                {
                    // Splits Message on Environment.NewLine and drops only trailing empty lines:
                    // with NL as the newline, A NL B NL NL yields A, B and an empty piece, and
                    // removing the empty tail leaves two lines; an empty message gives an empty
                    // array.
                    var aList = new List<string>();
                    // 一行ごとにparse
                    for (int aBegin = 0; aBegin < this.m_Message.Length; )
                    {
                        int aLineEnd = this.m_Message.IndexOf(Environment.NewLine, aBegin);
                        if (aLineEnd == -1)
                        {
                            aList.Add(this.m_Message.Substring(aBegin));
                            break;
                        }
                        else
                        {
                            aList.Add(this.m_Message.Substring(aBegin, aLineEnd - aBegin));
                            aBegin = aLineEnd + Environment.NewLine.Length;
                        }
                    }
                    // 空行を抜く
                    for (int i = aList.Count - 1; i > -1; i--)
                    {
                        // Stops at the last non-empty line, so blank lines in the middle are kept.
                        if (aList[i].Length != 0) { break; }
                        aList.RemoveAt(i);
                    }
                    // Cached on first use; Refresh clears the cache when it changes the message.
                    this.m_MessageLines = aList.ToArray();
                }
                return this.m_MessageLines;
            }
        }

        /// <summary>CSV形式の文字列(項目區切りはComma=,)	文字列内の改行はEscape</summary>
        /// <remarks>UI出力向けにserializeしたもの</remarks>
        public string CSVString
        {
            get
            {
                // CSV作成
                var aCSV = new CSV(6);
                // Columns follow the Titles order in BRGLogHeader: entry type name, display time,
                // sub module, owner, message code and message.
                aCSV[0] = this.m_LogRecType.ToString();
                aCSV[1] = this.m_TimeStamp.ToDisplayDateTimeWithMillisec();
                aCSV[2] = this.m_SubModule;
                aCSV[3] = this.m_OwnerCD;
                aCSV[4] = this.m_MessageCD.ToString();
                // Escaping newlines keeps a multi-line message inside one CSV line.
                aCSV[5] = ConvertMethod.NewLine2Escape(this.m_Message);

                return aCSV.Plain;
            }
        }

        /// <summary>Encode String</summary>
        public string EncodeString
        {
            get
            {
                // Eleven fields are written, but the setter reads only the first ten, so the type
                // name in the last field, beside the numeric type in field 3, is not read back.
                var aBSTRX = new BSTRX(11);
                aBSTRX[0] = this.m_TimeStamp.SaveDateTimeWithMillisec;
                aBSTRX[1] = this.m_SubModule;
                aBSTRX[2] = this.m_OwnerCD;
                aBSTRX[3] = ((int)this.m_LogRecType).ToString();
                aBSTRX[4] = this.m_ResourceAssemblyName;
                aBSTRX[5] = this.m_ResourceNameSpace;
                aBSTRX[6] = this.m_ResourceName;
                aBSTRX[7] = this.m_MessageCD.ToString();
                // The substitution values are nested as one plain BSTRX string inside this field,
                // and the setter unpacks them with the Items of a new BSTRX.
                aBSTRX[8] = new BSTRX(this.m_MessageValues).Plain;
                aBSTRX[9] = this.m_Message;
                aBSTRX[10] = this.m_LogRecType.ToString();

                if (this.BridgeLogFormat == BridgeLogFormatCode.Base64Extension)
                {
                    return aBSTRX.Base64Extension;
                }
                else
                {
                    return BRGLogHeader.c_PlainSign + ConvertMethod.NewLine2Escape(aBSTRX.Plain);
                }
            }

            private set
            {
                // After decoding, exactly nine fields means the older layout, whose missing sub
                // module is read as empty; any other count is parsed as the current layout, and a
                // non-numeric type or code makes int.Parse throw, which BRGLogReader passes to its
                // error handler.
                BSTRX aBSTRX;

                // As in BRGLogHeader, the sign at the start of the line decides the format, so a
                // record encoded again keeps the format it was read in.
                if (value.StartsWith(BRGLogHeader.c_PlainSign))
                {
                    this.BridgeLogFormat = BridgeLogFormatCode.Plain;
                    // The sign is stripped before the newline escapes are reversed and the fields
                    // are split.
                    aBSTRX = new BSTRX(ConvertMethod.Escape2NewLine(value.Substring(BRGLogHeader.c_PlainSign.Length)));
                }
                else
                {
                    this.BridgeLogFormat = BridgeLogFormatCode.Base64Extension;
                    aBSTRX = new BSTRX(value, BSTRX.StringStyle.Base64Extension);
                }

                // Check
                if (aBSTRX.Items.Length == 9)
                {
                    // for upper compatibility
                    // ログ出力日時
                    this.m_TimeStamp = new UTCDateTime(aBSTRX[0]);
                    // サブModule名
                    this.m_SubModule = string.Empty;
                    // 文字コードを含む収録処理名
                    this.m_OwnerCD = aBSTRX[1];
                    // ログ種類
                    this.m_LogRecType = (LogRecTypeCode)int.Parse(aBSTRX[2]);
                    // メッセージ格納名
                    this.m_ResourceAssemblyName = aBSTRX[3];
                    // メッセージクラス
                    this.m_ResourceNameSpace = aBSTRX[4];
                    // メッセージ格納Name
                    this.m_ResourceName = aBSTRX[5];
                    // メッセージCD
                    this.m_MessageCD = int.Parse(aBSTRX[6]);
                    // メッセージ置換部分
                    this.m_MessageValues = new BSTRX(aBSTRX[7]).Items;
                    // ログ内容
                    this.m_Message = aBSTRX[8];
                }
                else
                {// 新ファイルフォーマット
                    // ログ出力日時
                    this.m_TimeStamp = new UTCDateTime(aBSTRX[0]);
                    // サブModule名
                    this.m_SubModule = aBSTRX[1];
                    // 文字コードを含む収録処理名
                    this.m_OwnerCD = aBSTRX[2];
                    // ログ種類
                    this.m_LogRecType = (LogRecTypeCode)int.Parse(aBSTRX[3]);
                    // メッセージ格納名
                    this.m_ResourceAssemblyName = aBSTRX[4];
                    // メッセージクラス
                    this.m_ResourceNameSpace = aBSTRX[5];
                    // メッセージ格納Name
                    this.m_ResourceName = aBSTRX[6];
                    // メッセージCD
                    this.m_MessageCD = int.Parse(aBSTRX[7]);
                    // メッセージ置換部分
                    this.m_MessageValues = new BSTRX(aBSTRX[8]).Items;
                    // ログ内容
                    this.m_Message = aBSTRX[9];
                }
            }
        }

        /// <summary>constructor By Serialized string</summary>
        /// <param name="inEncodeString">Result Of EncodeString</param>
        public BRGLogRecord(string inEncodeString) { this.EncodeString = inEncodeString; }

        /// <summary>constructor</summary>
        /// <param name="inSubModule"></param>
        /// <param name="inOwnerCD"></param>
        /// <param name="inLogRecType"></param>
        /// <param name="inResource"></param>
        /// <param name="inMessageCD"></param>
        /// <param name="inWriteMessage"></param>
        /// <param name="inMessageValues"></param>
        public BRGLogRecord(string inSubModule, string inOwnerCD, LogRecTypeCode inLogRecType, ResourceBase inResource, int inMessageCD, string inWriteMessage, string[] inMessageValues)
        {
            // The time is taken when the record is built, and the output format comes from the
            // record setting of the shared INI instance.
            this.m_TimeStamp          = UTCDateTime.NowDateTime;
            this.m_SubModule          = inSubModule;
            this.m_OwnerCD            = inOwnerCD;
            this.m_LogRecType         = inLogRecType;
            this.m_ResourceAssemblyName = inResource.ResourceAssemblyName;
            this.m_ResourceNameSpace  = inResource.ResourceNameSpace;
            this.m_ResourceName       = inResource.ResourceName;
            this.m_MessageCD          = inMessageCD;
            this.m_MessageValues      = inMessageValues;
            // The message is stored as given; Refresh can later replace it with text rebuilt from
            // the resource.
            this.m_Message            = inWriteMessage;

            // 出力文字列形式
            this.BridgeLogFormat = INIBRGLogSetting.INIInstance.BRGLogRecordFormat;
        }

        /// <summary>constructor</summary>
        /// <param name="inEventLogData"></param>
        /// <remarks>EventLogの時のconstructor</remarks>
        public BRGLogRecord(EventLogData inEventLogData)
        {
            // An event's log name and source fill the sub-module and owner fields to match the
            // event-log Titles; the resource fields are left empty, so Refresh leaves such records
            // unchanged.
            this.m_TimeStamp          = inEventLogData.OccurredTime;
            this.m_SubModule          = inEventLogData.LogName;
            this.m_OwnerCD            = inEventLogData.Source;
            this.m_LogRecType         = this.GetLogRecTypeCode(inEventLogData);
            this.m_ResourceAssemblyName = string.Empty;
            this.m_ResourceNameSpace  = string.Empty;
            this.m_ResourceName       = string.Empty;
            this.m_MessageCD          = (int)inEventLogData.MessageCD;
            this.m_MessageValues      = new string[0];
            this.m_Message            = inEventLogData.Message;

            // 出力文字列形式
            this.BridgeLogFormat = INIBRGLogSetting.INIInstance.EventLogRecordFormat;
        }

        /// <summary>ログ種類の取得</summary>
        /// <param name="inEventLogData"></param>
        /// <returns>ログ種類</returns>
        private LogRecTypeCode GetLogRecTypeCode(EventLogData inEventLogData)
        {
            // Maps each known entry type to the log type of the same name; any other entry type
            // becomes Unknown.
            if (inEventLogData.EntryType == EventLogData.EntryTypeCode.Information)
            {
                return LogRecTypeCode.Information;
            }

            if (inEventLogData.EntryType == EventLogData.EntryTypeCode.Warning)
            {
                return LogRecTypeCode.Warning;
            }

            if (inEventLogData.EntryType == EventLogData.EntryTypeCode.Error)
            {
                return LogRecTypeCode.Error;
            }

            if (inEventLogData.EntryType == EventLogData.EntryTypeCode.Verbose)
            {
                return LogRecTypeCode.Verbose;
            }

            if (inEventLogData.EntryType == EventLogData.EntryTypeCode.LogAlways)
            {
                return LogRecTypeCode.LogAlways;
            }

            if (inEventLogData.EntryType == EventLogData.EntryTypeCode.Critical)
            {
                return LogRecTypeCode.Critical;
            }

            if (inEventLogData.EntryType == EventLogData.EntryTypeCode.SuccessAudit)
            {
                return LogRecTypeCode.SuccessAudit;
            }

            if (inEventLogData.EntryType == EventLogData.EntryTypeCode.FailureAudit)
            {
                return LogRecTypeCode.FailureAudit;
            }

            return LogRecTypeCode.Unknown;
        }

        /// <summary>最新のメッセージに更新</summary>
        public void Refresh()
        {
            // Records without a resource name, such as those built from event log entries, keep
            // their stored message.
            if (this.m_ResourceName.Length == 0) { return; }

            // Resource Object
            var aResourceName = this.m_ResourceNameSpace + "." + this.m_ResourceName;
            // The type is looked up by assembly-qualified name, e.g. namespace N, name M and
            // assembly A give N.M,A; if it cannot be resolved the stored message stays.
            var aResourceType = System.Type.GetType(aResourceName + "," + this.m_ResourceAssemblyName);
            if (aResourceType == null) { return; }
            var aAssembly = Assembly.GetAssembly(aResourceType);

            string aMessage;
            // The text is rebuilt from the resource using a key derived from MessageCD and the
            // stored substitution values; if that fails the old text is kept.
            if (! ResourceBase.GetMessage_Static(out aMessage, aAssembly, aResourceName, ResourceBase.GetMessageKey(this.m_MessageCD), this.m_MessageValues))
            {
                return;
            }

            this.m_Message = aMessage;
            this.m_MessageLines = null;
        }
    }
}
