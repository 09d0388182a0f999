/*
 * Checks that a filter read from its own CSV string writes the same string back. Also checks that
 * each filter field, and the ignore-case flag, decide whether a record matches.
 */
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Resource.Common;
using Xunit;

namespace lorrevia.com.Bridge.Common.Tests
{
    public class FilterTests
    {
        [Fact]
        public void CSVStringGivesTheSameFilter()
        {
            // Fields run module, sub module, owner, record type, message code, message text and
            // ignore case. The quoted module reads back as M,o"d.
            var aFilter = new BRGLogFilter("\"M,o\"\"d\",Sub,Own,2,7,disk,False");
            var aCopy = new BRGLogFilter(aFilter.CSVString);
            Assert.Equal(aFilter.CSVString, aCopy.CSVString);
            Assert.Equal("M,o\"d", aCopy.ModuleName);
            Assert.Equal(2, aCopy.LogRecTypeInt);
            Assert.Equal(7, aCopy.MessageCD);
            Assert.False(aCopy.IgnoreCase);

            // Missing fields come back empty, and ignore case comes back as True.
            var aShort = new BRGLogFilter("Mod,Sub");
            Assert.Equal("Mod,Sub,,,,,True", aShort.CSVString);
        }

        [Fact]
        public void CheckFilterHonoursEachFieldAndIgnoreCase()
        {
            TestSettings.Use(null);
            var aRecord = new BRGLogRecord("SubA", "OwnX", LogRecTypeCode.Warning, new CommonResource(), 7, "Disk full", new string[0]);

            Assert.True(new BRGLogFilter("mod,suba,ownx,2,7,disk").CheckFilter("Mod", aRecord));
            Assert.False(new BRGLogFilter("").CheckFilter("Mod", aRecord));
            // With ignore case False, "mod" no longer matches "Mod".
            Assert.False(new BRGLogFilter("mod,,,,,,False").CheckFilter("Mod", aRecord));
            // Each case differs from the record in one field: the module, the sub module, the
            // owner, type 3 instead of Warning's 2, code 8 instead of 7, or the message text.
            foreach (var aCSVString in new[] { "Other", "Mod,SubB", "Mod,,OwnY", "Mod,,,3", "Mod,,,,8", "Mod,,,,,quota" })
            {
                Assert.False(new BRGLogFilter(aCSVString).CheckFilter("Mod", aRecord), aCSVString);
            }
        }
    }
}
