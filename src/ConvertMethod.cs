/*
 * Escapes carriage returns, line feeds and backslashes so that multi-line text fits on one line,
 * and reverses the escaping.
 */
using System.Text;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>String conversions</summary>
    public static class ConvertMethod
    {
        /// <summary>Carriage return, line feed and backslash to \r, \n and \\</summary>
        public static string NewLine2Escape(string inText)
        {
            // Backslashes are replaced first; otherwise the backslash added for \r or \n would be
            // doubled as well.
            return inText.Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        /// <summary>Reverse of NewLine2Escape</summary>
        public static string Escape2NewLine(string inText)
        {
            var aText = new StringBuilder();
            for (int i = 0; i < inText.Length; i++)
            {
                // A backslash at the very end is kept as it is. A backslash before any character
                // other than r, n or a backslash keeps both characters, so "a\x" reads back
                // unchanged.
                if (inText[i] == '\\' && i + 1 < inText.Length)
                {
                    i++;
                    if (inText[i] == 'r') { aText.Append('\r'); }
                    else if (inText[i] == 'n') { aText.Append('\n'); }
                    else if (inText[i] == '\\') { aText.Append('\\'); }
                    else { aText.Append('\\').Append(inText[i]); }
                }
                else
                {
                    aText.Append(inText[i]);
                }
            }
            return aText.ToString();
        }
    }
}
