/*
 * Wraps a PrxCriticalSection's monitor in a disposable handle, so a using block releases it on
 * exit. Lock and Unlock update the section's shared acquiredLock, enterCount and threadId fields
 * the same way PrxCriticalSection.Lock does.
 */
using System;
using System.Threading;

namespace Proxy.Mono.Utility.PrxCom
{
    public class SimpleLock : Object, IDisposable
    {
        // Flag: Has Dispose already been called?
        bool disposed = false;

        bool acquiredLock;

        PrxCriticalSection criticalSection;
        
        public SimpleLock(ref PrxCriticalSection critsec, bool bLock = false)
        {
            criticalSection = critsec;

            acquiredLock = false;

            if ( true == bLock )
            {
                Lock();
            }
        }

        public void Lock()
        {
            // acquiredLock must be false here, because Monitor.Enter throws if it is handed true,
            // so call Unlock before locking again.
            Monitor.Enter( criticalSection, ref acquiredLock );

            criticalSection.acquiredLock = true;

            criticalSection.enterCount++;

            criticalSection.threadId = Thread.CurrentThread.ManagedThreadId;
        }

        public void Unlock()
        {
            // Skips the release when this handle never took the monitor, so repeated Unlock or
            // Dispose calls do nothing.
            if ( true == acquiredLock )
            {
                acquiredLock = false;
                
                if ( --criticalSection.enterCount == 0 )
                {
                    criticalSection.acquiredLock = false;

                    criticalSection.threadId = 0;
                }

                Monitor.Pulse( criticalSection );

                Monitor.Exit( criticalSection );
            }
        }

        public bool IsLocked()
        {
            return acquiredLock;
        }

        // Protected implementation of Dispose pattern.
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;
            
            // The finalizer passes false because it runs on another thread, which cannot exit a
            // monitor it does not own.
            if (disposing) {
                Unlock();
            }

            disposed = true;
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion


        ~SimpleLock() 
        {
            Dispose(false);
        }

    }
} // namespace Proxy.Mono.Utility.PrxCom
