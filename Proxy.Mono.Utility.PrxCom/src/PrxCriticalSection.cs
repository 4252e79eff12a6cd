using System;
using System.Threading;

namespace Proxy.Mono.Utility.PrxCom
{
  
    /// <summary>
    /// This class is a clone of the C++ custom CRITICAL_SECTION object,
    /// wrapping System.Threading.Monitor static methods exposed in the C# standard library
    /// </summary>
    public class PrxCriticalSection
    {
        public delegate void ProtectedCode();

        public bool acquiredLock;
        public Int32 threadId;
        public Int32 enterCount;

        /// <summary>
        /// Runs code while holding the monitor on this instance, the same object SimpleLock locks.
        /// Nested calls on one thread re-enter, and the state fields reset only when the outermost
        /// call leaves.
        /// </summary>
        public void Lock(ProtectedCode code)
        {
            bool lockTaken = false;

            try
            {
                // acquire the lock
                Monitor.Enter( this, ref lockTaken );

                acquiredLock = true;

                enterCount++;

                threadId = Thread.CurrentThread.ManagedThreadId;

                code();
            }
            finally
            {
                if ( true == lockTaken )
                {
                    --enterCount;

                    if ( enterCount == 0 )
                    {
                        acquiredLock = false;

                        threadId = 0;
                    }

                    // Pulse must precede Exit, since it throws unless the monitor is held.
                    Monitor.Pulse( this );

                    Monitor.Exit( this );
                }
            }
        }
    }
}
