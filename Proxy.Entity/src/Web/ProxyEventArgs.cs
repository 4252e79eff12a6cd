/*
 * Event arguments carrying an HRESULT code and a message, both fixed once constructed.
 */
using System;

namespace Proxy.Entity.Web
{
    public class ProxyEventArgs : EventArgs
    {
        public ProxyEventArgs(int hr, string message)
        {
            HResult = hr;
            Message = message;
        }

        public int HResult { get; private set; }

        public string Message { get; private set; }
    }
}
