/*
 * Checks that INIBRGLogSetting.INIInstance reads values from BRGLogSetting.ini for system TST, and
 * that it falls back to defaults for keys the file lacks or when the file is missing.
 */
using lorrevia.com.Bridge.Common;
using Xunit;

namespace lorrevia.com.Bridge.Common.Tests
{
    public class SettingTests
    {
        [Fact]
        public void INIInstanceReadsTheFileOrGivesDefaults()
        {
            var aSetting = TestSettings.Use("PageRecordCount=3", "BRGLogHeadFormat=2");
            Assert.Equal(3, aSetting.PageRecordCount);
            Assert.Equal(BridgeLogFormatCode.Base64Extension, aSetting.BRGLogHeadFormat);
            // Keys missing from the file keep their default of 200.
            Assert.Equal((BridgeLogFormatCode)200, aSetting.BRGLogRecordFormat);
            Assert.Equal(3, aSetting.LogWriteRetryCount);
            // With head format 2, the header encoding must not contain the plain sign.
            Assert.DoesNotContain(TestSettings.PlainSign, new BRGLogHeader("TST", "Mod", UTCDateTime.NowDateTime).EncodeString);

            // Passing null deletes the file, so every value here is a default.
            aSetting = TestSettings.Use(null);
            Assert.Equal(2500, aSetting.PageRecordCount);
            Assert.Equal(3, aSetting.LogWriteRetryCount);
            Assert.Equal(500, aSetting.LogWriteRetryIntervalMilliseconds);
            Assert.Equal((BridgeLogFormatCode)200, aSetting.BRGLogHeadFormat);
            Assert.Equal((BridgeLogFormatCode)200, aSetting.BRGLogRecordFormat);
            Assert.Equal((BridgeLogFormatCode)200, aSetting.EventLogHeadFormat);
            Assert.Equal((BridgeLogFormatCode)200, aSetting.EventLogRecordFormat);
            // With the default format, the header text begins with the plain sign.
            Assert.StartsWith(TestSettings.PlainSign, new BRGLogHeader("TST", "Mod", UTCDateTime.NowDateTime).EncodeString);
        }
    }
}
