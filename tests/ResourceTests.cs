/*
 * Checks that BRGLogRecord.Refresh swaps the stored message for the text looked up in the record's
 * resource, and that it leaves the message as it is when no text can be found. It also checks that
 * a record built from EventLogData takes its fields from that data. Each test first calls
 * TestSettings.Use, which rebuilds the single per-process settings instance.
 */
using System;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Resource.Common;
using Xunit;

namespace lorrevia.com.Bridge.Common.Tests
{
    public class ResourceTests
    {
        /// <summary>A resource class with no .resx</summary>
        public class NoResx : ResourceBase { }

        [Fact]
        public void RefreshTakesTheResourceText()
        {
            TestSettings.Use(null);
            // Until Refresh, MessageLines holds the message passed in, not the resource text.
            var aRecord = new BRGLogRecord("Sub", "Owner", LogRecTypeCode.Error, new CommonResource(), 1, "old", new[] { "x.log" });
            Assert.Equal(new[] { "old" }, aRecord.MessageLines);
            // Refresh looks up key 1 in CommonResource and inserts the argument x.log into that
            // text.
            aRecord.Refresh();
            Assert.Equal("Bridge Log File Not Found:x.log", aRecord.Message);
            Assert.Equal(new[] { "Bridge Log File Not Found:x.log" }, aRecord.MessageLines);

            // Swapping the assembly name in the encoded string gives a record whose resource type
            // cannot be found.
            var aNoType = new BRGLogRecord(aRecord.EncodeString.Replace("\tlorrevia.com.Bridge.Common\t", "\tNoSuchAssembly\t"));
            var aNoKey = new BRGLogRecord("Sub", "Owner", LogRecTypeCode.Error, new CommonResource(), 9999, "kept", new string[0]);
            var aNoResx = new BRGLogRecord("Sub", "Owner", LogRecTypeCode.Error, new NoResx(), 1, "kept", new string[0]);
            var aEvent = new BRGLogRecord(new EventLogData(UTCDateTime.NowDateTime, "Application", "Src", EventLogData.EntryTypeCode.Error, 1, "event"));
            // None of these records has resource text to use (unknown assembly, missing key 9999,
            // class without .resx, event-log source), so Refresh must keep the message.
            foreach (var aKept in new[] { aNoType, aNoKey, aNoResx, aEvent })
            {
                var aMessage = aKept.Message;
                aKept.Refresh();
                Assert.Equal(aMessage, aKept.Message);
            }
            Assert.Equal("NoSuchAssembly", aNoType.ResourceAssemblyName);
        }

        [Fact]
        public void EventLogDataMapsToRecord()
        {
            // The test expects EventLogRecordFormat=2 to come out as Base64Extension.
            TestSettings.Use("EventLogRecordFormat=2");
            foreach (EventLogData.EntryTypeCode aEntryType in Enum.GetValues(typeof(EventLogData.EntryTypeCode)))
            {
                // The event id 4000000000 is larger than int can hold, so MessageCD is expected to
                // wrap under an unchecked cast.
                var aData = new EventLogData(UTCDateTime.NowDateTime, "System", "Disk", aEntryType, 4000000000L, "event message");
                var aRecord = new BRGLogRecord(aData);
                Assert.Equal(aEntryType.ToString(), aRecord.LogRecType.ToString());
                Assert.Same(aData.OccurredTime, aRecord.TimeStamp);
                Assert.Equal("System", aRecord.SubModule);
                Assert.Equal("Disk", aRecord.OwnerCD);
                Assert.Equal(unchecked((int)4000000000L), aRecord.MessageCD);
                Assert.Equal("event message", aRecord.Message);
                Assert.Equal(BridgeLogFormatCode.Base64Extension, aRecord.BridgeLogFormat);
            }
        }
    }
}
