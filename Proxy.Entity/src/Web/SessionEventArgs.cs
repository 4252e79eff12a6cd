/*
 * Event arguments carrying one SessionError, fixed at construction by the private setter.
 */
using System;

namespace Proxy.Entity.Web
{
    public class SessionEventArgs : EventArgs
    {
        public SessionEventArgs(SessionError error)
        {
            Error = error;
        }

        public SessionError Error { get; private set; }
    }
}
