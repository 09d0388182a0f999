using System;
using System.Security.AccessControl;
using lorrevia.com.Bridge.Resource.Common;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>ReadException of Log Data <BR/>
    /// Usually, ignore</summary>
    public class LogDataException : UserException
    {
        /// <summary>constructor</summary>
        /// <param name="inReadSequence">Sequence of record read</param>
        /// <param name="inRecordSequence">Sequence statement of record</param>
        /// <param name="inException">Raw exception</param>
        public LogDataException(int inReadSequence, int inRecordSequence, Exception inException)
            : base("Bridge Log Data Error" + Environment.NewLine + "Sequence#:" + inReadSequence.ToString("#,##0") + "(Line#:"
                   + inRecordSequence.ToString("#,##0") + ")" + Environment.NewLine + Environment.NewLine + GetExceptionSimpleMessage(inException), inException)
        { }
    }

    /// <summary>ReadException of Head Data<BR/>
    /// Cannot ignore</summary>
    public class LogHeadException : UserException
    {
        /// <summary>constructor</summary>
        /// <param name="inException">Raw exception</param>
        public LogHeadException(Exception inException)
            : base("Bridge Log Header Error" + Environment.NewLine + Environment.NewLine + GetExceptionSimpleMessage(inException),
                   inException) 
        { }
    }
}
