using System;
using System.Collections.Generic;
using System.Text;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>One comma-separated line</summary>
    public class CSV
    {
        /// <summary>What the fields of a read line may hold</summary>
        [Flags]
        public enum StringStyle
        {
            /// <summary>Commas, in a field quoted by double quotes</summary>
            AllowComma = 1,
            /// <summary>Double quotes, doubled in a quoted field</summary>
            AllowDoubleQuotation = 2
        }

        private string[] m_Items;

        /// <summary>constructor: count empty fields</summary>
        public CSV(int inCount)
        {
            this.m_Items = new string[inCount];
            for (int i = 0; i < inCount; i++) { this.m_Items[i] = string.Empty; }
        }

        /// <summary>constructor</summary>
        /// <param name="inText">Result Of Plain</param>
        /// <param name="inStyle">Quoted fields are read where the style allows commas or double quotes</param>
        public CSV(string inText, StringStyle inStyle)
        {
            var aItems = new List<string>();
            var aItem = new StringBuilder();
            bool aQuoted = false;
            for (int i = 0; i < inText.Length; i++)
            {
                var aChar = inText[i];
                if (aQuoted)
                {
                    if (aChar != '"') { aItem.Append(aChar); }
                    else if (i + 1 < inText.Length && inText[i + 1] == '"') { aItem.Append('"'); i++; }
                    else { aQuoted = false; }
                }
                else if (aChar == '"' && aItem.Length == 0 && inStyle != 0) { aQuoted = true; }
                else if (aChar == ',')
                {
                    aItems.Add(aItem.ToString());
                    aItem.Clear();
                }
                else { aItem.Append(aChar); }
            }
            // An empty line holds no field.
            if (inText.Length != 0) { aItems.Add(aItem.ToString()); }
            this.m_Items = aItems.ToArray();
        }

        /// <summary>Field</summary>
        public string this[int inIndex]
        {
            get { return this.m_Items[inIndex]; }
            set { this.m_Items[inIndex] = value; }
        }

        /// <summary>Fields</summary>
        public string[] Items { get { return this.m_Items; } }

        /// <summary>One line, a field quoted where it holds a comma or a double quote</summary>
        public string Plain
        {
            get
            {
                var aFields = new string[this.m_Items.Length];
                for (int i = 0; i < aFields.Length; i++)
                {
                    var aItem = this.m_Items[i] ?? string.Empty;
                    if (aItem.IndexOfAny(new char[] { ',', '"' }) == -1) { aFields[i] = aItem; }
                    else { aFields[i] = "\"" + aItem.Replace("\"", "\"\"") + "\""; }
                }
                return string.Join(",", aFields);
            }
        }
    }
}
