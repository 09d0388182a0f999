/*
 * Prints one page of a Bridge log file. The first argument is the file, the second is the page,
 * and an optional third is a filter in CSV form. The reader gets an optional record check and an
 * error handler. Then the header, the column titles, the page's records as CSV lines and the page
 * status are printed in turn.
 */
using System;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.Bridge.Common.Example
{
    /// <summary>Prints one page of a Bridge log file: FILE [PAGE|last] [FILTER]</summary>
    public static class Program
    {
        public static int Main(string[] inArgs)
        {
            // With no page argument the page is 1. The word "last" gives int.MaxValue, which the
            // reader tests show lands on the last page. Any other text goes to int.Parse.
            var aPage = inArgs.Length < 2 ? 1 : inArgs[1] == "last" ? int.MaxValue : int.Parse(inArgs[1]);
            BRGLogReader.LogDataCheck aLogDataCheck = null;
            BRGLogReader aReader = null;
            if (inArgs.Length > 2)
            {
                var aFilter = new BRGLogFilter(inArgs[2]);
                // The lambda reads aReader when it runs, not when it is built, so it sees the
                // reader assigned in the try block.
                aLogDataCheck = aRecord => aFilter.CheckFilter(aReader.BRGLogHeader.ModuleName, aRecord);
            }
            try
            {
                aReader = new BRGLogReader(inArgs[0], aLogDataCheck, (aSequence, aException) =>
                {
                    Console.Error.WriteLine(aException.Message);
                    return true;
                });
            }
            catch (UserException aException)
            {
                Console.WriteLine(aException.Message);
                return 1;
            }

            var aHeader = aReader.BRGLogHeader;
            Console.WriteLine("LogType: " + aHeader.LogType + ", SystemCD: " + aHeader.SystemCD + ", ModuleName: " + aHeader.ModuleName
                              + ", ComputerName: " + aHeader.ComputerName + ", Time: " + aHeader.TimeSpamp.ToDisplayDateTimeWithMillisec());
            Console.WriteLine(string.Join(",", aHeader.Titles));
            aReader.ReadBRGLogFile(aPage);
            foreach (var aRecord in aReader.BRGLogRecords) { Console.WriteLine(aRecord.CSVString); }
            Console.WriteLine("CurrentPageNumber: " + aReader.CurrentPageNumber + ", EOF: " + aReader.EOF + ", LastPageNumber: " + aReader.LastPageNumber);
            return 0;
        }
    }
}
