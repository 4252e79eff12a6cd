namespace AxProxyFTLib
{
    using System;

    /// <summary>
    /// Carries the failure code the control reports for a failed connection attempt.
    /// </summary>
    public class _ProxyFTEvents_onConnectFailedEvent
    {
        public int hr;

        public _ProxyFTEvents_onConnectFailedEvent(int hr)
        {
            this.hr = hr;
        }
    }

    public delegate void _ProxyFTEvents_onConnectFailedEventHandler(object sender, _ProxyFTEvents_onConnectFailedEvent e);

    /// <summary>
    /// Carries the result code the control reports when a connection ends.
    /// </summary>
    public class _ProxyFTEvents_onDisconnectEvent
    {
        public int hrResult;

        public _ProxyFTEvents_onDisconnectEvent(int hrResult)
        {
            this.hrResult = hrResult;
        }
    }

    public delegate void _ProxyFTEvents_onDisconnectEventHandler(object sender, _ProxyFTEvents_onDisconnectEvent e);

    /// <summary>
    /// Carries the dispatch id of the control property whose state changed.
    /// </summary>
    public class _ProxyFTEvents_onUpdateUIEvent
    {
        public int dispid;

        public _ProxyFTEvents_onUpdateUIEvent(int dispid)
        {
            this.dispid = dispid;
        }
    }

    public delegate void _ProxyFTEvents_onUpdateUIEventHandler(object sender, _ProxyFTEvents_onUpdateUIEvent e);

    /// <summary>
    /// Carries the result code of a transfer job that failed.
    /// </summary>
    public class _ProxyFTEvents_onJobErrorEvent
    {
        public int hr;

        public _ProxyFTEvents_onJobErrorEvent(int hr)
        {
            this.hr = hr;
        }
    }

    public delegate void _ProxyFTEvents_onJobErrorEventHandler(object sender, _ProxyFTEvents_onJobErrorEvent e);

    /// <summary>
    /// Carries the progress value exactly as the control reports it.
    /// </summary>
    public class _ProxyFTEvents_onConnectProgressEvent
    {
        public int nProgress;

        public _ProxyFTEvents_onConnectProgressEvent(int nProgress)
        {
            this.nProgress = nProgress;
        }
    }

    public delegate void _ProxyFTEvents_onConnectProgressEventHandler(object sender, _ProxyFTEvents_onConnectProgressEvent e);

    /// <summary>
    /// Sink handed to the control's connection point: each callback of _ProxyFTEvents wraps its
    /// arguments and raises the matching event of the wrapper, with the wrapper as sender.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxProxyFTEventMulticaster : ProxyFTLib._ProxyFTEvents
    {
        private AxProxyFT parent;

        public AxProxyFTEventMulticaster(AxProxyFT parent)
        {
            this.parent = parent;
        }

        public virtual void onConnectSucceeded()
        {
            this.parent.RaiseOnonConnectSucceeded(parent, new EventArgs());
        }

        public virtual void onConnectFailed(int hr)
        {
            this.parent.RaiseOnonConnectFailed(parent, new _ProxyFTEvents_onConnectFailedEvent(hr));
        }

        public virtual void onDisconnect(int hrResult)
        {
            this.parent.RaiseOnonDisconnect(parent, new _ProxyFTEvents_onDisconnectEvent(hrResult));
        }

        public virtual void onUpdateUI(int dispid)
        {
            this.parent.RaiseOnonUpdateUI(parent, new _ProxyFTEvents_onUpdateUIEvent(dispid));
        }

        public virtual void onComplete()
        {
            this.parent.RaiseOnonComplete(parent, new EventArgs());
        }

        public virtual void onCancel()
        {
            this.parent.RaiseOnonCancel(parent, new EventArgs());
        }

        public virtual void onJobError(int hr)
        {
            this.parent.RaiseOnonJobError(parent, new _ProxyFTEvents_onJobErrorEvent(hr));
        }

        public virtual void onConnectProgress(int nProgress)
        {
            this.parent.RaiseOnonConnectProgress(parent, new _ProxyFTEvents_onConnectProgressEvent(nProgress));
        }
    }
}
