/*
 * Describes one log-view filter: regular-expression patterns for the module name, sub module,
 * owner and message text, exact values for record type and message code, and a case-insensitivity
 * flag. The settings round-trip through a seven-column CSV line: CSVString writes it, and the
 * string constructor parses it back, so a filter can be stored as text and rebuilt. CheckFilter
 * tests a record, together with the module name it belongs to, against every criterion that is set
 * and passes it only if all of them match. Empty strings and -1 mean a criterion is unset, except
 * that an empty module pattern rejects every record.
 */
using System;
using System.Security.AccessControl;
using System.Reflection;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// Log Filter
    /// </summary>
    public class BRGLogFilter
    {
        // For serialize
        private string m_ModuleName;
        private string m_SubModule;
        private string m_OwnerCD;
        /// <summary>
        /// -1 here and in m_MessageCD marks the criterion as unset; the CSV form writes it as an
        /// empty column.
        /// </summary>
        private int m_LogRecTypeInt;
        private int m_MessageCD;
        private string m_WriteMessage;
        private bool m_IgnoreCase;

        /// <summary>Module名(Bridge System ID), regex</summary>
        public string ModuleName { get { return this.m_ModuleName; } }

        /// <summary>Sub Module名(Component名), regex</summary>
        public string SubModule { get { return this.m_SubModule; } }

        /// <summary>Owner CD, regex</summary>
        public string OwnerCD { get { return this.m_OwnerCD; } }

        /// <summary>Log Recordの種類(int)</summary>
        public int LogRecTypeInt { get { return this.m_LogRecTypeInt; } }

        /// <summary>Message CD 数値</summary>
        public int MessageCD { get { return this.m_MessageCD; } }

        /// <summary>メッセージ本文, regex</summary>
        public string WriteMessage { get { return this.m_WriteMessage; } }

        /// <summary>大文字小文字同一視When RegularExpression match</summary>
        public bool IgnoreCase { get { return this.m_IgnoreCase; } }

        /// <summary>Default constructor</summary>
        public BRGLogFilter()
        {
            doClear();
        }

        /// <summary>
        /// Resets every criterion to its unset value, with IgnoreCase defaulting to true; the CSV
        /// setter calls it first so columns missing from the input keep these defaults.
        /// </summary>
        private void doClear()
        {
            this.m_ModuleName = string.Empty;
            this.m_SubModule = string.Empty;
            this.m_OwnerCD = string.Empty;
            this.m_LogRecTypeInt = -1;
            this.m_MessageCD = -1;
            this.m_WriteMessage = string.Empty;
            this.m_IgnoreCase = true;
        }

        /// <summary>constructor By Serialized string</summary>
        /// <param name="inCSVString">Result Of this.CSVString</param>
        public BRGLogFilter(string inCSVString) { this.CSVString = inCSVString; }

        /// <summary>String used for serialize</summary>
        public string CSVString
        {
            get
            {
                var aCSV = new CSV(7);
                aCSV[0] = this.m_ModuleName;
                aCSV[1] = this.m_SubModule;
                aCSV[2] = this.m_OwnerCD;
                // An unset number is written as an empty column rather than -1, and the setter
                // reads an empty column back as -1.
                if (this.m_LogRecTypeInt == -1) { aCSV[3] = string.Empty; }
                else { aCSV[3] = this.m_LogRecTypeInt.ToString(); }
                if (this.m_MessageCD == -1) { aCSV[4] = string.Empty; }
                else { aCSV[4] = this.m_MessageCD.ToString(); }
                aCSV[5] = this.m_WriteMessage;
                // bool.ToString gives True or False, which bool.Parse in the setter accepts.
                aCSV[6] = this.m_IgnoreCase.ToString();

                return aCSV.Plain;
            }

            private set
            {
                doClear();

                CSV aCSV = new CSV(value, CSV.StringStyle.AllowComma | CSV.StringStyle.AllowDoubleQuotation);
                // Parsing stops at the first missing column, so a line such as Mod,Sub sets only
                // ModuleName and SubModule and leaves the rest as doClear set them.
                if (aCSV.Items.Length < 1) { return; }

                this.m_ModuleName = aCSV[0];
                if (aCSV.Items.Length < 2) { return; }

                this.m_SubModule = aCSV[1];
                if (aCSV.Items.Length < 3) { return; }

                this.m_OwnerCD = aCSV[2];
                if (aCSV.Items.Length < 4) { return; }

                // A non-empty column that is not an integer makes int.Parse throw, so the
                // constructor fails rather than returning a filter.
                if (aCSV[3].Length != 0) { this.m_LogRecTypeInt = int.Parse(aCSV[3]); }
                if (aCSV.Items.Length < 5) { return; }

                if (aCSV[4].Length != 0) { this.m_MessageCD = int.Parse(aCSV[4]); }
                if (aCSV.Items.Length < 6) { return; }

                this.m_WriteMessage = aCSV[5];
                if (aCSV.Items.Length < 7) { return; }

                if (aCSV[6].Length != 0) { this.m_IgnoreCase = bool.Parse(aCSV[6]); }
            }
        }

        /// <summary>CheckFilter</summary>
        /// <param name="inModuleName">Bridge System Name</param>
        /// <param name="inBRGLogRecord">Bridge Log Record</param>
        /// <returns>true:Display</returns>
        public bool CheckFilter(string inModuleName, BRGLogRecord inBRGLogRecord)
        {
            // Module Name
            if (this.m_ModuleName.Length == 0) { return false; }
            // The module pattern is matched against the caller-supplied module name, not a record
            // field; the check just before it means a filter with no module pattern passes
            // nothing.
            if (! CheckMethod.RegularExpression(inModuleName, this.m_ModuleName, this.m_IgnoreCase)) { return false; }
            // Sub Module
            if (this.m_SubModule.Length                != 0 
             && ! CheckMethod.RegularExpression(inBRGLogRecord.SubModule, this.m_SubModule, this.m_IgnoreCase)) 
            { return false; }
            // Owner CD
            if (this.m_OwnerCD.Length                  != 0 
             && ! CheckMethod.RegularExpression(inBRGLogRecord.OwnerCD, this.m_OwnerCD, this.m_IgnoreCase))
            { return false; }
            // Log Record Type
            if (this.m_LogRecTypeInt                   != -1
             && this.m_LogRecTypeInt                   != (int)inBRGLogRecord.LogRecType)
            { return false; }
            // Message CD
            if (this.m_MessageCD                       != -1
             && this.m_MessageCD                       != inBRGLogRecord.MessageCD)
            { return false; }
            // WriteMessage
            if (this.m_WriteMessage.Length             != 0
             && ! CheckMethod.RegularExpression(inBRGLogRecord.Message, this.m_WriteMessage, this.m_IgnoreCase))
            { return false; }

            // Reached only when every criterion that is set has matched, so a filter with only
            // ModuleName set passes all records of a matching module.
            return true;
        }
    }
}
