using System.Text.RegularExpressions;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>Checks of strings</summary>
    public static class CheckMethod
    {
        /// <summary>Whether the regular expression matches the input</summary>
        public static bool RegularExpression(string inInput, string inPattern, bool inIgnoreCase)
        {
            return Regex.IsMatch(inInput, inPattern, inIgnoreCase ? RegexOptions.IgnoreCase : RegexOptions.None);
        }
    }
}
