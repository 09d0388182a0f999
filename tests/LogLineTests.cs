/*
 * Writes header and record lines in the plain form (1) and the Base64 form (2), reads them back
 * and compares every field. It also reads a hand-built record that lacks the sub module field. It
 * checks the errors of bad header lines, a record's CSV output, and its split message lines.
 */
using System;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Resource.Common;
using Xunit;

namespace lorrevia.com.Bridge.Common.Tests
{
    public class LogLineTests
    {
        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        public void HeaderOfEachTypeReadsBack(int inFormat)
        {
            // Both header keys take the format under test, so each log type is written in that
            // format.
            TestSettings.Use("BRGLogHeadFormat=" + inFormat, "EventLogHeadFormat=" + inFormat);
            foreach (var aLogType in new[] { BRGLogHeader.LogTypeCode.BridgeLog, BRGLogHeader.LogTypeCode.EventLog })
            {
                // The module name holds a literal backslash-n, a comma, a CR LF and a tab, all of
                // which the encoded line must carry safely.
                var aHeader = new BRGLogHeader(aLogType, "TST", "Mod\\n,\r\nule\t", UTCDateTime.NowDateTime);
                var aLine = aHeader.EncodeString;
                Assert.DoesNotContain("\n", aLine);
                // Only the plain form starts with the plain sign.
                Assert.Equal(inFormat == 1, aLine.StartsWith(TestSettings.PlainSign));

                var aRead = new BRGLogHeader(aLine);
                Assert.Equal((BridgeLogFormatCode)inFormat, aRead.BridgeLogFormat);
                Assert.Equal(aLogType, aRead.LogType);
                Assert.Equal(aHeader.LogFileID, aRead.LogFileID);
                Assert.Equal("010000", aRead.FileVersion);
                Assert.Equal("TST", aRead.SystemCD);
                Assert.Equal(aHeader.ModuleName, aRead.ModuleName);
                Assert.Equal(Environment.MachineName, aRead.ComputerName);
                // Saved texts are compared because they drop anything below a millisecond.
                Assert.Equal(aHeader.TimeSpamp.SaveDateTimeWithMillisec, aRead.TimeSpamp.SaveDateTimeWithMillisec);
                Assert.Equal(aLogType == BRGLogHeader.LogTypeCode.BridgeLog ? "Sub Module" : "Log Name", aRead.Titles[2]);
            }
        }

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        public void RecordReadsBackFieldForField(int inFormat)
        {
            TestSettings.Use("BRGLogRecordFormat=" + inFormat);
            // aNested is a BSTRX Plain string, so one message value carries tabs.
            var aNested = new BSTRX(new[] { "n,1", "" }).Plain;
            // The empty list and the list holding one empty string must stay distinct. Under BSTRX
            // rules their Plain texts are "" and a single tab.
            foreach (var aValues in new[] { new[] { "a,\"b\"", "", "x\r\ny\t\\n\\", aNested }, new string[0], new[] { "" } })
            {
                // The message mixes real line breaks with literal \r text and backslashes, so
                // escaping and unescaping must keep them apart.
                var aRecord = new BRGLogRecord("Sub", "Owner", LogRecTypeCode.Critical, new CommonResource(), 12, "line1\r\n\\r C:\\x\\\n", aValues);
                var aLine = aRecord.EncodeString;
                Assert.DoesNotContain("\n", aLine);

                var aRead = new BRGLogRecord(aLine);
                Assert.Equal((BridgeLogFormatCode)inFormat, aRead.BridgeLogFormat);
                Assert.Equal(aRecord.TimeStamp.SaveDateTimeWithMillisec, aRead.TimeStamp.SaveDateTimeWithMillisec);
                Assert.Equal("Sub", aRead.SubModule);
                Assert.Equal("Owner", aRead.OwnerCD);
                Assert.Equal(LogRecTypeCode.Critical, aRead.LogRecType);
                Assert.Equal("lorrevia.com.Bridge.Common", aRead.ResourceAssemblyName);
                Assert.Equal("lorrevia.com.Bridge.Resource.Common", aRead.ResourceNameSpace);
                Assert.Equal("CommonResource", aRead.ResourceName);
                Assert.Equal(12, aRead.MessageCD);
                Assert.Equal(aValues, aRead.MessageValues);
                Assert.Equal(aRecord.Message, aRead.Message);
            }
            // "n,1\t\t" yields "n,1" at the first tab and "" at the second. Nothing follows, so no
            // third item is added.
            Assert.Equal(new[] { "n,1", "" }, new BSTRX(aNested).Items);
        }

        [Fact]
        public void OlderNineFieldRecordReadsWithEmptySubModule()
        {
            // The line is built by hand as the plain sign plus the escaped Plain of nine fields,
            // with no sub module field.
            var aTime = UTCDateTime.NowDateTime.SaveDateTimeWithMillisec;
            var aBSTRX = new BSTRX(new[] { aTime, "Owner", "1", "Asm", "NS", "Name", "5", new BSTRX(new[] { "v" }).Plain, "msg" });

            var aRead = new BRGLogRecord(TestSettings.PlainSign + ConvertMethod.NewLine2Escape(aBSTRX.Plain));
            Assert.Equal(string.Empty, aRead.SubModule);
            Assert.Equal("Owner", aRead.OwnerCD);
            // The type field "1" is LogRecTypeCode.Information.
            Assert.Equal(LogRecTypeCode.Information, aRead.LogRecType);
            Assert.Equal("Name", aRead.ResourceName);
            Assert.Equal(5, aRead.MessageCD);
            Assert.Equal(new[] { "v" }, aRead.MessageValues);
            Assert.Equal("msg", aRead.Message);
            Assert.Equal(aTime, aRead.TimeStamp.SaveDateTimeWithMillisec);
        }

        [Fact]
        public void BadHeaderLineThrowsUserException()
        {
            var aTime = UTCDateTime.NowDateTime.SaveDateTimeWithMillisec;
            var aOtherID = new BSTRX(new[] { "Other Log File", "010000", "TST", "Mod", "PC", aTime });
            var aFiveFields = new BSTRX(new[] { "Bridge Common Log File", "010000", "TST", "Mod", "PC" });

            // A line without the plain sign is read in the Base64 form. A wrong file ID and a
            // header of five fields each fail with the message shown.
            Assert.Equal("Invalid File ID", Assert.Throws<UserException>(() => new BRGLogHeader(aOtherID.Base64Extension)).Message);
            Assert.Equal("Invalid Header Record Format", Assert.Throws<UserException>(() => new BRGLogHeader(aFiveFields.Base64Extension)).Message);
        }

        [Fact]
        public void CSVStringAndMessageLines()
        {
            TestSettings.Use(null);
            var aNewLine = Environment.NewLine;
            var aRecord = TestSettings.Record("Sub,1", "first,\"q\"" + aNewLine + aNewLine + "third" + aNewLine + aNewLine);

            var aCSV = new CSV(aRecord.CSVString, CSV.StringStyle.AllowComma | CSV.StringStyle.AllowDoubleQuotation);
            // The CSV fields are the type name, the local display time, the sub module, the owner,
            // the message code, and the message with its line breaks escaped.
            Assert.Equal(new[] { "Warning", aRecord.TimeStamp.ToDisplayDateTimeWithMillisec(), "Sub,1", "Owner", "7", ConvertMethod.NewLine2Escape(aRecord.Message) }, aCSV.Items);
            // Inner empty lines are kept and trailing ones are dropped.
            Assert.Equal(new[] { "first,\"q\"", "", "third" }, aRecord.MessageLines);
        }
    }
}
