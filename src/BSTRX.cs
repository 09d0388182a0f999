using System;
using System.Collections.Generic;
using System.Text;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>List of strings kept as one string</summary>
    /// <remarks>Plain: each item followed by a tab, a tab or backslash inside an item escaped by a backslash.<BR/>
    /// Base64Extension: Base64 of the UTF-8 Plain, one line of ASCII.</remarks>
    public class BSTRX
    {
        /// <summary>Form of the string given to the constructor</summary>
        public enum StringStyle
        {
            /// <summary>Result Of Base64Extension</summary>
            Base64Extension = 2
        }

        private const char c_Separator = '\t';
        private const char c_Escape = '\\';

        private string[] m_Items;

        /// <summary>constructor: count empty items</summary>
        public BSTRX(int inCount)
        {
            this.m_Items = new string[inCount];
            for (int i = 0; i < inCount; i++) { this.m_Items[i] = string.Empty; }
        }

        /// <summary>constructor</summary>
        public BSTRX(string[] inItems) { this.m_Items = inItems; }

        /// <summary>constructor</summary>
        /// <param name="inPlain">Result Of Plain</param>
        public BSTRX(string inPlain)
        {
            var aItems = new List<string>();
            var aItem = new StringBuilder();
            for (int i = 0; i < inPlain.Length; i++)
            {
                if (inPlain[i] == c_Separator)
                {
                    aItems.Add(aItem.ToString());
                    aItem.Clear();
                }
                else if (inPlain[i] == c_Escape && i + 1 < inPlain.Length)
                {
                    i++;
                    aItem.Append(inPlain[i] == 't' ? c_Separator : inPlain[i]);
                }
                else
                {
                    aItem.Append(inPlain[i]);
                }
            }
            // Text after the last separator is one more item.
            if (aItem.Length != 0) { aItems.Add(aItem.ToString()); }
            this.m_Items = aItems.ToArray();
        }

        /// <summary>constructor</summary>
        /// <param name="inText">Result Of Base64Extension</param>
        /// <param name="inStyle">Base64Extension</param>
        public BSTRX(string inText, StringStyle inStyle)
            : this(Encoding.UTF8.GetString(Convert.FromBase64String(inText)))
        { }

        /// <summary>Item</summary>
        public string this[int inIndex]
        {
            get { return this.m_Items[inIndex]; }
            set { this.m_Items[inIndex] = value; }
        }

        /// <summary>Items</summary>
        public string[] Items { get { return this.m_Items; } }

        /// <summary>Plain string</summary>
        public string Plain
        {
            get
            {
                var aPlain = new StringBuilder();
                foreach (var aItem in this.m_Items)
                {
                    aPlain.Append((aItem ?? string.Empty).Replace("\\", "\\\\").Replace("\t", "\\t")).Append(c_Separator);
                }
                return aPlain.ToString();
            }
        }

        /// <summary>Base64 string of Plain</summary>
        public string Base64Extension { get { return Convert.ToBase64String(Encoding.UTF8.GetBytes(this.Plain)); } }
    }
}
