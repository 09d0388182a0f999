using System;
using System.IO;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>Environment of the Bridge systems on this machine</summary>
    /// <remarks>Environment variable BRIDGE_SYSTEM_CD gives the current system ID (default empty),
    /// BRIDGE_HOME the folder that holds one folder of INI files per system ID (default the program's folder).</remarks>
    public class BRGEnvironments
    {
        private const string c_SystemCDVariable = "BRIDGE_SYSTEM_CD";
        private const string c_HomeVariable = "BRIDGE_HOME";

        private string m_SystemCD;

        /// <summary>Name of this machine</summary>
        public static string ComputerName { get { return Environment.MachineName; } }

        /// <summary>ID of the current Bridge system</summary>
        public static string BridgeSystemCD { get { return Environment.GetEnvironmentVariable(c_SystemCDVariable) ?? string.Empty; } }

        /// <summary>constructor</summary>
        /// <param name="inSystemCD">Bridge System ID</param>
        public BRGEnvironments(string inSystemCD) { this.m_SystemCD = inSystemCD; }

        /// <summary>Folder of the system's INI files</summary>
        public string INIFileFolderPath
        {
            get { return Path.Combine(Environment.GetEnvironmentVariable(c_HomeVariable) ?? AppContext.BaseDirectory, this.m_SystemCD); }
        }
    }
}
