using System;
using System.Collections.Generic;
using System.IO;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>Key=Value lines of an INI file</summary>
    public class INIFile
    {
        /// <summary>Value of one key; null where the key is missing</summary>
        public class INIValue
        {
            private string m_Value;

            internal INIValue(string inValue) { this.m_Value = inValue; }

            /// <summary>The value as int</summary>
            /// <param name="inDefault">Value where the key is missing</param>
            public int GetIntSingleValue(int inDefault)
            {
                if (this.m_Value == null) { return inDefault; }
                return int.Parse(this.m_Value);
            }
        }

        private Dictionary<string, string> m_Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private bool m_KeyRequired;

        /// <summary>constructor: reads the file</summary>
        /// <param name="inFolderPath">Folder of the file</param>
        /// <param name="inFileName">File name</param>
        /// <param name="inFileRequired">true: a missing file throws FileNotFoundException; false: it holds no key</param>
        /// <param name="inKeyRequired">true: a missing key throws KeyNotFoundException; false: it gives the default</param>
        public INIFile(string inFolderPath, string inFileName, bool inFileRequired, bool inKeyRequired)
        {
            this.m_KeyRequired = inKeyRequired;
            var aFilePath = Path.Combine(inFolderPath, inFileName);
            if (! File.Exists(aFilePath))
            {
                if (inFileRequired) { throw new FileNotFoundException("INI File Not Found:" + aFilePath, aFilePath); }
                return;
            }
            foreach (var aLine in File.ReadAllLines(aFilePath))
            {
                var aIndex = aLine.IndexOf('=');
                if (aIndex > 0) { this.m_Values[aLine.Substring(0, aIndex).Trim()] = aLine.Substring(aIndex + 1).Trim(); }
            }
        }

        /// <summary>Value of a key</summary>
        public INIValue this[string inKey]
        {
            get
            {
                string aValue;
                if (! this.m_Values.TryGetValue(inKey, out aValue) && this.m_KeyRequired) { throw new KeyNotFoundException("INI Key Not Found:" + inKey); }
                return new INIValue(aValue);
            }
        }
    }
}
