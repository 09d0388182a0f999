namespace lorrevia.com.Bridge.Common
{
    /// <summary>String form of a log line, as the keys of BRGLogSetting.ini give it</summary>
    public enum BridgeLogFormatCode
    {
        /// <summary>Plain text after the sign =BGLog=</summary>
        Plain = 1,
        /// <summary>Base64 of the plain text</summary>
        Base64Extension = 2
    }
}
