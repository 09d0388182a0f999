using System;
using System.IO;
using System.Reflection;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Resource.Common;
using Xunit;

// The settings are one instance per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace lorrevia.com.Bridge.Common.Tests
{
    internal static class TestSettings
    {
        public const string PlainSign = "=BGLog=";
        private static readonly string s_Home = Path.Combine(Path.GetTempPath(), "BridgeCommonTests" + Environment.ProcessId);

        /// <summary>Writes BRGLogSetting.ini for system TST (null: no file) and builds INIInstance anew</summary>
        public static INIBRGLogSetting Use(params string[] inLines)
        {
            Environment.SetEnvironmentVariable("BRIDGE_HOME", s_Home);
            Environment.SetEnvironmentVariable("BRIDGE_SYSTEM_CD", "TST");
            var aFolder = Path.Combine(s_Home, "TST");
            Directory.CreateDirectory(aFolder);
            var aPath = Path.Combine(aFolder, INIBRGLogSetting.c_FileName);
            if (inLines == null) { File.Delete(aPath); }
            else { File.WriteAllLines(aPath, inLines); }
            typeof(INIBRGLogSetting).GetField("s_INIBRGLogSetting", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            return INIBRGLogSetting.INIInstance;
        }

        public static BRGLogRecord Record(string inSubModule, string inMessage)
        {
            return new BRGLogRecord(inSubModule, "Owner", LogRecTypeCode.Warning, new CommonResource(), 7, inMessage, new string[0]);
        }

        /// <summary>A log file of a header of module Mod and the lines</summary>
        public static string WriteLog(params string[] inLines)
        {
            var aPath = Path.Combine(s_Home, Guid.NewGuid() + ".log");
            File.WriteAllText(aPath, new BRGLogHeader("TST", "Mod", UTCDateTime.NowDateTime).EncodeString + "\n");
            File.AppendAllLines(aPath, inLines);
            return aPath;
        }

        /// <summary>A log file of a header and records Sub0 .. Sub(count - 1)</summary>
        public static string WriteLog(int inCount)
        {
            var aLines = new string[inCount];
            for (int i = 0; i < inCount; i++) { aLines[i] = Record("Sub" + i, "Record " + i).EncodeString; }
            return WriteLog(aLines);
        }
    }
}
