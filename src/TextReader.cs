using System;
using System.IO;
using System.Text;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>Reads a UTF-8 text file line by line; the file may still be open for writing</summary>
    public class TextReader : IDisposable
    {
        private StreamReader m_StreamReader;

        /// <summary>constructor: opens the file</summary>
        public TextReader(string inFilePath)
        {
            this.m_StreamReader = new StreamReader(new FileStream(inFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete), Encoding.UTF8);
        }

        /// <summary>Line read last</summary>
        public string Line { get; private set; }

        /// <summary>Read the next line</summary>
        /// <returns>false: no more line</returns>
        public bool Read()
        {
            this.Line = this.m_StreamReader.ReadLine();
            return this.Line != null;
        }

        /// <summary>Close the file</summary>
        public void Dispose() { this.m_StreamReader.Dispose(); }
    }
}
