using System;

namespace Proxy.Mono.Transport.PrxNetClient
{
    public class ConnectedEventArgs : EventArgs
    {
    }

    public class ErrorEventArgs : EventArgs
    {
        public ErrorEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }

    public class DisconnectedEventArgs : EventArgs
    {
        public DisconnectedEventArgs(int hResult)
        {
            HResult = hResult;
        }

        public int HResult { get; private set; }
    }

    public class ConnectionProgressEventArgs : EventArgs
    {
        public ConnectionProgressEventArgs(NetSessionMgrDef.ProgressState progress)
        {
            Progress = progress;
        }

        public NetSessionMgrDef.ProgressState Progress { get; private set; }
    }
}
