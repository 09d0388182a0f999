/*
 * Reads a Bridge log file page by page. The constructor reads only the header line; ReadBRGLogFile
 * then reopens the file, parses each body line into a BRGLogRecord, passes it through the optional
 * LogDataCheck filter and keeps only the accepted records on the requested page, whose size is
 * PageRecordCount from the shared INI settings. Lines that fail to parse go to the optional
 * LogDataError handler, which may skip them or let the error propagate. CurrentPageNumber, EOF and
 * LastReadSeqence describe the latest read, and SavePage and RecoverPage keep one snapshot of the
 * current page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.AccessControl;
using System.IO;
using lorrevia.com.Bridge.Resource.Common;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>Bridge Log File Reader Class</summary>
    public class BRGLogReader
    {
        #region Delegate
        /// <summary>LogDataCheck delegate</summary>
        /// <param name="inBRGLogRecord">Check target</param>
        /// <returns>true:display</returns>
        public delegate bool LogDataCheck(BRGLogRecord inBRGLogRecord);

        /// <summary>On exception reading Log Data, use this delegate</summary>
        /// <param name="inException">Exception detail saved by the LogDataException constructor</param>
        /// <param name="inSequence">Sequence of record read</param>
        /// <returns>false:raise exception</returns>
        public delegate bool LogDataError(int inSequence, Exception inException);
        #endregion

        // Setting
        private INIBRGLogSetting m_INIBRGLogSetting;

        // Const
        private string m_FilePath;
        /// <summary>
        /// Both delegates may be null: no filter accepts every record, and no error handler makes
        /// any unparsable line throw.
        /// </summary>
        private LogDataCheck m_LogDataCheck;
        private LogDataError m_LogDataError;

        // data
        private BRGLogHeader m_BRGLogHeader;
        // Current Page Log Data. Max size is PageRecordCount.
        private BRGLogRecord[] m_BRGLogRecords;

        // For Save/Recover
        private int m_Save_CurrentPageNumber;
        private bool m_Save_EOF;
        private BRGLogRecord[] m_Save_BRGLogRecords;

        /// <summary>constructor</summary>
        /// <param name="inFilePath">BRG Log File Path</param>
        public BRGLogReader(string inFilePath)
            : this(inFilePath, null, null)
        { }

        /// <summary>constructor</summary>
        /// <param name="inFilePath">BRG Log File Path</param>
        /// <param name="inLogDataCheck">Filter method</param>
        /// <param name="inLogDataError">Read error procedure</param>
        public BRGLogReader(string inFilePath, LogDataCheck inLogDataCheck, LogDataError inLogDataError)
        {
            // Setting
            this.m_INIBRGLogSetting = INIBRGLogSetting.INIInstance;

            // Constructor
            this.m_FilePath = inFilePath;
            this.m_LogDataCheck = inLogDataCheck;
            this.m_LogDataError = inLogDataError;

            // Page
            this.CurrentPageNumber = 0;

            // Get Header Data at this time only
            doGetHead();
        }

        /// <summary>Read only header record</summary>
        private void doGetHead()
        {
            // Exists?
            var aFileInfo = new FileInfo(this.m_FilePath);
            // The file must exist and hold at least a header line; ReadBRGLogFile repeats both
            // checks because it opens the file again on every call.
            if (! aFileInfo.Exists) { throw new UserException("Bridge Log File Not Found:" + this.m_FilePath); }

            // Reader
            this.LastReadSeqence = -1;
            // Any failure building the header, not only a bad field count or ID, is wrapped in
            // LogHeadException.
            using (var aTextReader = new TextReader(this.m_FilePath))
            {
                // Read Header
                var aHaveData = aTextReader.Read();
                if (! aHaveData) { throw new UserException("Bridge Log File is Empty:" + this.m_FilePath); }

                // Header
                try { this.m_BRGLogHeader = new BRGLogHeader(aTextReader.Line); }
                catch (Exception aException) { throw new LogHeadException(aException); }
            }
        }

        /// <summary>Read</summary>
        /// <param name="inTargetPageNumber">Target Page (int.MaxValue is last page)</param>
        public void ReadBRGLogFile(int inTargetPageNumber)
        {
            // Exists?
            var aFileInfo = new FileInfo(this.m_FilePath);
            if ( ! aFileInfo.Exists) { throw new UserException("Bridge Log File Not Found:" + this.m_FilePath); }

            // Reader
            this.LastReadSeqence = -1;
            // aBRGLogRecords collects the requested page; aNextPage is filled only for the
            // last-page request and holds the records read since the last full page.
            var aBRGLogRecords = new List<BRGLogRecord>();
            var aNextPage = new List<BRGLogRecord>();
            using (var aTextReader = new TextReader(this.m_FilePath))
            {
                // Read Header
                var aHaveData = aTextReader.Read();
                if (! aHaveData) { throw new UserException("Bridge Log File is Empty:" + this.m_FilePath); }

                // Read Body
                // 表示対象Log Record 開始sequence
                int aTargetRecordTop;
                // Page N starts at accepted-record index (N-1)*PageRecordCount, e.g. page 3 at
                // 2500 per page starts at 5000; the last-page request uses int.MaxValue so every
                // record takes the catch-up branch below.
                if (inTargetPageNumber == int.MaxValue) { aTargetRecordTop = int.MaxValue; }
                else { aTargetRecordTop = ((inTargetPageNumber - 1) * this.m_INIBRGLogSetting.PageRecordCount); }
                
                int aCurrentRecordSeq = 0;
                while (aTextReader.Read())
                {
                    // Counts every body line from 1, parsed or not; LastReadSeqence counts only
                    // accepted records from 0, and that index becomes each record's
                    // RecordSequence.
                    aCurrentRecordSeq++;
                    var aBRGLogRecord = this.doGetBRGLogRecord(aCurrentRecordSeq, aTextReader.Line);
                    if (aBRGLogRecord != null)
                    {
                        // 表示対象チェック
                        if (this.m_LogDataCheck == null || this.m_LogDataCheck(aBRGLogRecord))
                        {
                            // 有効data
                            this.LastReadSeqence++;
                            aBRGLogRecord.RecordSequence = this.LastReadSeqence;
                            // 表示対象RecordがあるPageを探す
                            if (aTargetRecordTop > this.LastReadSeqence)
                            {
                                // 表示対象Recordをめざす
                                if (inTargetPageNumber == int.MaxValue)
                                {// 最終Pageにて読み出し中
                                    // Keeps only the newest page: with 3 per page and 7 accepted
                                    // records, the list is reset at records 3 and 6 and ends
                                    // holding record 6 alone, which is page 3.
                                    if (aNextPage.Count == this.m_INIBRGLogSetting.PageRecordCount)
                                    {// 古い情報をすてる
                                        aNextPage = new List<BRGLogRecord>();
                                    }
                                    aNextPage.Add(aBRGLogRecord);
                                }
                            }
                            else
                            {
                                // 現在の表示対象Pageを読み込み
                                if (aBRGLogRecords.Count == this.m_INIBRGLogSetting.PageRecordCount)
                                {// 次Recordが現ページにはいらない
                                    // Stops when one more accepted record would overflow the page;
                                    // that record was already counted, so LastReadSeqence is one
                                    // past the page and LastPageNumber covers only the records
                                    // read so far.
                                    this.EOF = false;
                                    this.m_BRGLogRecords = aBRGLogRecords.ToArray();
                                    this.CurrentPageNumber = inTargetPageNumber;
                                    return;
                                }
                                aBRGLogRecords.Add(aBRGLogRecord);
                            }
                            
                        }
                    }
                }
            }
            // 最終データ
            this.EOF = true;
            // Reaching the end of the file sets EOF; for the last-page request the page number
            // comes from the total accepted count and is 0 when no record was accepted.
            if (inTargetPageNumber == int.MaxValue)
            {
                this.m_BRGLogRecords = aNextPage.ToArray();
                this.CurrentPageNumber = this.LastPageNumber;
            }
            else
            {
                this.m_BRGLogRecords = aBRGLogRecords.ToArray();
                this.CurrentPageNumber = inTargetPageNumber;
            }
        }

        /// <summary>Parse BRG Log Record Line</summary>
        /// <param name="inRecordSequence">sequence of record</param>
        /// <param name="inLine"></param>
        /// <returns>対応外	のrecordはnull</returns>
        private BRGLogRecord doGetBRGLogRecord(int inRecordSequence, string inLine)
        {
            // The handler receives the LogDataException wrapper, which carries the count of
            // accepted records before this line and the line's position among body lines.
            try
            {
                return new BRGLogRecord(inLine);
            }
            catch (Exception aException)
            {
                var aLogDataException = new LogDataException(this.LastReadSeqence, inRecordSequence, aException);
                if (this.m_LogDataError == null) { throw aLogDataException; }
                if (! this.m_LogDataError(this.LastReadSeqence, aLogDataException)) { throw aLogDataException; }
                // A null result makes ReadBRGLogFile skip the line without counting it.
                return null;
            }
        }

        /// <summary>ファイル名</summary>
        public string FilePath { get { return this.m_FilePath; } }

        /// <summary>Current Page No. 1 start</summary>
        public int CurrentPageNumber { get; private set; }

        /// <summary>表示対象の最後まで読んだ</summary>
        public bool EOF { get; private set; }
        /// <summary>最後に読み込んだRecord No.</summary>
        public int LastReadSeqence { get; private set; }
        /// <summary>最終Page No.</summary>
        public int LastPageNumber
        {
            get
            {
                // Turns the last zero-based index into a count and rounds up: 7 records at 3 per
                // page gives 7/3 = 2, and since 2*3 is not 7 the result is 3; PageRecordCount must
                // be non-zero for the division.
                var aCount = this.LastReadSeqence + 1;
                var aLastPage = aCount / this.m_INIBRGLogSetting.PageRecordCount;
                if ((aLastPage * this.m_INIBRGLogSetting.PageRecordCount) != aCount) { aLastPage++; }
                return aLastPage;
            }
        }
        /// <summary>1件以上あり、pageも1つ以上</summary>
        public bool InPageControl
        {
            get
            {
                // False only when page 1 was read to the end, meaning all accepted records fit on
                // one page.
                if (this.CurrentPageNumber == 1 && this.EOF) { return false; }
                return true;
            }
        }
        /// <summary>ログファイルHeader</summary>
        public BRGLogHeader BRGLogHeader { get { return this.m_BRGLogHeader; } }

        /// <summary>Log Recordsの現在Page分</summary>
        public BRGLogRecord[] BRGLogRecords { get { return this.m_BRGLogRecords; } }

        /// <summary>Save information</summary>
        /// <remarks>遡りReload for DB Writeする場合にSave</remarks>
        public void SavePage()
        {
            this.m_Save_CurrentPageNumber = this.CurrentPageNumber;
            this.m_Save_EOF = this.EOF;
            // The array is kept by reference, and ReadBRGLogFile assigns a new array each time, so
            // a later read leaves the snapshot intact; LastReadSeqence is not saved, so
            // LastPageNumber after RecoverPage reflects the latest read.
            this.m_Save_BRGLogRecords = this.m_BRGLogRecords;
        }

        /// <summary>Recover information</summary>
        public void RecoverPage()
        {
            this.CurrentPageNumber = this.m_Save_CurrentPageNumber;
            this.EOF = this.m_Save_EOF;
            this.m_BRGLogRecords = this.m_Save_BRGLogRecords;
        }
    }
}
