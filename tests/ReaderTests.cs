/*
 * Writes small log files and reads them a page at a time. It covers page size, saving and
 * restoring a page, finding the last page, filtering, bad record lines and bad files.
 */
using System;
using System.IO;
using System.Linq;
using lorrevia.com.Bridge.Common;
using Xunit;

namespace lorrevia.com.Bridge.Common.Tests
{
    public class ReaderTests
    {
        private static string[] SubModules(BRGLogReader inReader)
        {
            return inReader.BRGLogRecords.Select(aRecord => aRecord.SubModule).ToArray();
        }

        [Fact]
        public void ReadsPagesOfThree()
        {
            // Seven records, Sub0 to Sub6, in pages of three give the pages {0,1,2}, {3,4,5} and
            // {6}.
            TestSettings.Use("PageRecordCount=3");
            var aReader = new BRGLogReader(TestSettings.WriteLog(7));

            aReader.ReadBRGLogFile(1);
            Assert.Equal(new[] { "Sub0", "Sub1", "Sub2" }, SubModules(aReader));
            Assert.False(aReader.EOF);
            Assert.True(aReader.InPageControl);
            aReader.SavePage();

            aReader.ReadBRGLogFile(3);
            Assert.Equal(new[] { "Sub6" }, SubModules(aReader));
            Assert.True(aReader.EOF);

            // RecoverPage brings back page 1 as saved, with its page number and EOF state.
            aReader.RecoverPage();
            Assert.Equal(new[] { "Sub0", "Sub1", "Sub2" }, SubModules(aReader));
            Assert.Equal(1, aReader.CurrentPageNumber);
            Assert.False(aReader.EOF);

            aReader.ReadBRGLogFile(int.MaxValue);
            Assert.Equal(new[] { "Sub6" }, SubModules(aReader));
            Assert.Equal(3, aReader.CurrentPageNumber);

            // Six records fill exactly two pages, so the last page is 2 and not an empty page 3.
            aReader = new BRGLogReader(TestSettings.WriteLog(6));
            aReader.ReadBRGLogFile(int.MaxValue);
            Assert.Equal(new[] { "Sub3", "Sub4", "Sub5" }, SubModules(aReader));
            Assert.Equal(2, aReader.CurrentPageNumber);
        }

        [Fact]
        public void FilterKeepsMatchingRecordsNumberedFromZero()
        {
            TestSettings.Use("PageRecordCount=3");
            // Matching ignores case, so ^mod$ matches Mod. Sub3, Sub5 and Sub6 fill page 1 by
            // themselves and are numbered 0 to 2.
            var aFilter = new BRGLogFilter("^mod$,Sub[356]");
            var aReader = new BRGLogReader(TestSettings.WriteLog(7), aRecord => aFilter.CheckFilter("Mod", aRecord), null);

            aReader.ReadBRGLogFile(1);
            Assert.Equal(new[] { "Sub3", "Sub5", "Sub6" }, SubModules(aReader));
            Assert.Equal(new[] { 0, 1, 2 }, aReader.BRGLogRecords.Select(aRecord => aRecord.RecordSequence));
            // When a filter is set, the reader reports no page control.
            Assert.False(aReader.InPageControl);
        }

        [Fact]
        public void BadRecordLineThrowsOrIsSkipped()
        {
            TestSettings.Use(null);
            var aPath = TestSettings.WriteLog(TestSettings.Record("Sub0", "a").EncodeString, TestSettings.PlainSign + "bad", TestSettings.Record("Sub2", "b").EncodeString);

            // A bad line throws when there is no handler, or when the handler returns false.
            Assert.Throws<LogDataException>(() => new BRGLogReader(aPath).ReadBRGLogFile(1));
            Assert.Throws<LogDataException>(() => new BRGLogReader(aPath, null, (aSequence, aException) => false).ReadBRGLogFile(1));

            Exception aSkipped = null;
            // This handler returns true only for sequence 0, and the bad line is skipped, so the
            // bad line was reported with sequence 0.
            var aReader = new BRGLogReader(aPath, null, (aSequence, aException) => { aSkipped = aException; return aSequence == 0; });
            aReader.ReadBRGLogFile(1);
            Assert.Equal(new[] { "Sub0", "Sub2" }, SubModules(aReader));
            Assert.IsType<LogDataException>(aSkipped);
        }

        [Fact]
        public void MissingEmptyOrBadHeaderFileThrows()
        {
            TestSettings.Use(null);
            // GetTempFileName creates an empty file, and its name plus ".none" does not exist.
            var aEmpty = Path.GetTempFileName();
            var aBadHeader = Path.GetTempFileName();
            // This header line holds only the file ID field.
            File.WriteAllText(aBadHeader, TestSettings.PlainSign + "Bridge Common Log File\t\n");

            Assert.StartsWith("Bridge Log File Not Found:", Assert.Throws<UserException>(() => new BRGLogReader(aEmpty + ".none")).Message);
            Assert.StartsWith("Bridge Log File is Empty:", Assert.Throws<UserException>(() => new BRGLogReader(aEmpty)).Message);
            // A header with one field fails with a LogHeadException.
            Assert.EndsWith("Invalid Header Record Format", Assert.Throws<LogHeadException>(() => new BRGLogReader(aBadHeader)).Message);
        }
    }
}
