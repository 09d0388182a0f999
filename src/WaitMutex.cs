using System;
using System.Threading;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>Holds a named system mutex from construction to Dispose</summary>
    public class WaitMutex : IDisposable
    {
        private Mutex m_Mutex;

        /// <summary>constructor: waits until the mutex is held</summary>
        /// <param name="inName">Mutex name</param>
        public WaitMutex(string inName)
        {
            this.m_Mutex = new Mutex(false, inName);
            this.m_Mutex.WaitOne();
        }

        /// <summary>Release the mutex</summary>
        public void Dispose()
        {
            this.m_Mutex.ReleaseMutex();
            this.m_Mutex.Dispose();
        }
    }
}
