/*
 * Loads the log format, paging and write-retry settings from BRGLogSetting.ini in the Bridge
 * system's INI folder and exposes them through one process-wide instance. INIInstance creates the
 * instance on first use, and every later caller, including the log header, record and reader
 * classes, sees the values read at that moment. The private constructor reads each key as an
 * integer, supplying a default for when the key is absent.
 */
using System.Security.AccessControl;
using System.IO;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>BRG Log Setting INI File</summary>
    public class INIBRGLogSetting
    {
        /// <summary>
        /// Name of the WaitMutex that serialises the first creation of the instance.
        /// </summary>
        private const string c_WaitMutexString = "lorrevia.com.AWS.Common.INIBRGLogSetting";

        public const string c_FileName = "BRGLogSetting.ini";

        #region Key
        // Log File Format Setting
        /// <summary>Head Recordの書込み時の文字列Format<BR/>
        /// 1 - Plain<BR/>
        /// 2 - Base64Extension </summary>
        private const string c_BRGLogHeadFormat       = "BRGLogHeadFormat";
        /// <summary>Log Recordの書込み時の文字列Format<BR/>
        /// 1 - Plain<BR/>
        /// 2 - Base64Extension </summary>
        private const string c_BRGLogRecordFormat     = "BRGLogRecordFormat";
        /// <summary>EventLog Head Recordの書込み時の文字列Format<BR/>
        /// 1 - Plain<BR/>
        /// 2 - Base64Extension </summary>
        private const string c_EventLogHeadFormat     = "EventLogHeadFormat";
        /// <summary>EventLog Log Recordの書込み時の文字列Format<BR/>
        /// 1 - Plain<BR/>
        /// 2 - Base64Extension </summary>
        private const string c_EventLogRecordFormat   = "EventLogRecordFormat";
        /// <summary>1ページの表示件数</summary>
        private const string c_PageRecordCount        = "PageRecordCount";

        // Log Write Setting
        /// <summary>ログWrite異常時の再試行回数</summary>
        private const string c_LogWriteRetryCount              = "LogWriteRetryCount";
        /// <summary>アクセスError時の再試行間隔(ms)の値</summary>
        private const string c_LogWriteRetryIntervalMilliseconds = "LogWriteRetryIntervalMilliseconds";
        #endregion

        private static INIBRGLogSetting s_INIBRGLogSetting;
        /// <summary>Bridge Log Setting INIFile内容</summary>
        public static INIBRGLogSetting INIInstance
        {
            get
            {
                // Double-checked creation: the unlocked test skips the mutex once the instance
                // exists, and the second test inside the mutex stops two callers that both saw
                // null from building two instances.
                if (INIBRGLogSetting.s_INIBRGLogSetting == null)
                {
                    using (var aWaitMutex = new WaitMutex(c_WaitMutexString))
                    {
                        if (s_INIBRGLogSetting == null)
                        {
                            // Settings are read only here, so edits to the INI file take effect
                            // only in a new process.
                            INIBRGLogSetting.s_INIBRGLogSetting = new INIBRGLogSetting();
                        }
                    }
                }
                return INIBRGLogSetting.s_INIBRGLogSetting;
            }
        }

        /// <summary>Head Recordの書込み時の文字列Format</summary>
        public BridgeLogFormatCode BRGLogHeadFormat { get; private set; }
        /// <summary>Log Recordの書込み時の文字列Format</summary>
        public BridgeLogFormatCode BRGLogRecordFormat { get; private set; }
        /// <summary>Head EventLog Recordの書込み時の文字列Format</summary>
        public BridgeLogFormatCode EventLogHeadFormat { get; private set; }
        /// <summary>Log EventLog Recordの書込み時の文字列Format</summary>
        public BridgeLogFormatCode EventLogRecordFormat { get; private set; }
        /// <summary>1ページの表示件数</summary>
        public int PageRecordCount { get; private set; }
        /// <summary>ログWrite異常時の再試行回数</summary>
        public int LogWriteRetryCount { get; private set; }
        /// <summary>アクセスError時の再試行間隔(ms)の値</summary>
        public int LogWriteRetryIntervalMilliseconds { get; private set; }

        private INIBRGLogSetting()
        {
            // The INI folder comes from a BRGEnvironments built for the current Bridge system
            // code.
            var aINIFile = new INIFile(new BRGEnvironments(BRGEnvironments.BridgeSystemCD).INIFileFolderPath, c_FileName, false, false);
            // Log File Format Setting
            this.BRGLogHeadFormat                  = (BridgeLogFormatCode)aINIFile[c_BRGLogHeadFormat].GetIntSingleValue(200);
            // The format settings are cast straight to BridgeLogFormatCode, each with the same
            // default.
            this.BRGLogRecordFormat                = (BridgeLogFormatCode)aINIFile[c_BRGLogRecordFormat].GetIntSingleValue(200);
            this.EventLogHeadFormat                = (BridgeLogFormatCode)aINIFile[c_EventLogHeadFormat].GetIntSingleValue(200);
            this.EventLogRecordFormat              = (BridgeLogFormatCode)aINIFile[c_EventLogRecordFormat].GetIntSingleValue(200);
            // PageRecordCount defaults to 2500 records per page; BRGLogReader divides by it, so it
            // must not be configured as 0.
            this.PageRecordCount                   = aINIFile[c_PageRecordCount].GetIntSingleValue(2500);

            // Log Write Setting
            this.LogWriteRetryCount                = aINIFile[c_LogWriteRetryCount].GetIntSingleValue(3);
            // Retry count and interval in milliseconds default to 3 and 500.
            this.LogWriteRetryIntervalMilliseconds = aINIFile[c_LogWriteRetryIntervalMilliseconds].GetIntSingleValue(500);
        }
    }
}
