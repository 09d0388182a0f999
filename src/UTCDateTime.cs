/*
 * Holds a UTC moment. It writes the moment as culture-independent text with milliseconds for
 * saving, parses that text back, and shows the moment in local time.
 */
using System;
using System.Globalization;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>A moment in UTC</summary>
    public class UTCDateTime
    {
        private const string c_SaveFormat = "yyyy-MM-dd'T'HH:mm:ss.fff'Z'";
        private const string c_DisplayFormat = "yyyy/MM/dd HH:mm:ss.fff";

        private DateTime m_DateTime;

        /// <summary>
        /// NowDateTime calls this with DateTime.UtcNow, so the held value is UTC.
        /// </summary>
        private UTCDateTime(DateTime inDateTime) { this.m_DateTime = inDateTime; }

        /// <summary>constructor</summary>
        /// <param name="inSaveDateTime">Result Of SaveDateTimeWithMillisec</param>
        public UTCDateTime(string inSaveDateTime)
        {
            // The Z in the text is a quoted literal, so AssumeUniversal marks the value as UTC and
            // AdjustToUniversal keeps it UTC. Anything below a millisecond is lost in the saved
            // text, which is why the tests compare saved strings.
            this.m_DateTime = DateTime.ParseExact(inSaveDateTime, c_SaveFormat, CultureInfo.InvariantCulture,
                                                  DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
        }

        /// <summary>Now</summary>
        public static UTCDateTime NowDateTime { get { return new UTCDateTime(DateTime.UtcNow); } }

        /// <summary>Culture-independent UTC text with milliseconds</summary>
        public string SaveDateTimeWithMillisec { get { return this.m_DateTime.ToString(c_SaveFormat, CultureInfo.InvariantCulture); } }

        /// <summary>Local time with milliseconds, for display</summary>
        public string ToDisplayDateTimeWithMillisec()
        {
            // ToLocalTime converts the UTC value. The invariant culture keeps '/' as the date
            // separator.
            return this.m_DateTime.ToLocalTime().ToString(c_DisplayFormat, CultureInfo.InvariantCulture);
        }
    }
}
