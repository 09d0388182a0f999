using System;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>Exception whose message is meant for the user</summary>
    public class UserException : Exception
    {
        /// <summary>constructor</summary>
        public UserException(string inMessage) : base(inMessage) { }

        /// <summary>constructor</summary>
        public UserException(string inMessage, Exception inException) : base(inMessage, inException) { }

        /// <summary>Message of the exception, without its stack trace</summary>
        public static string GetExceptionSimpleMessage(Exception inException) { return inException.Message; }
    }
}
