/*
 * Exposes the callbacks of a COM viewer control to .NET code as ordinary events. Each callback
 * that has arguments gets a small class whose public fields hold those arguments unchanged, and a
 * matching delegate type that takes the sender plus that class. Callbacks without arguments use
 * System.EventArgs instead. AxProxyViewerEventMulticaster implements the COM event interface, so
 * the COM side calls its methods; each one wraps its arguments in a new object and passes it to a
 * RaiseOn method on the AxProxyViewer given at construction, naming that same viewer as sender.
 * That viewer reference is the only state the multicaster keeps.
 */
#pragma warning disable 1591

namespace AxProxyCtlLib
{


    /// <summary>
    /// Holds the value passed to onConnectFailed in a public, writable field; the constructor
    /// copies it without any check.
    /// </summary>
    public class _ProxyViewerEvents_onConnectFailedEvent
    {
    
        /// <summary>
        /// Kept exactly as the COM side passed it; it is not turned into an exception or a bool
        /// here.
        /// </summary>
        public int hr;

        public _ProxyViewerEvents_onConnectFailedEvent(int hr)
        {
            this.hr = hr;
        }
    }

    public class _ProxyViewerEvents_onDisconnectEvent
    {
    
        public int hrResult;

        public _ProxyViewerEvents_onDisconnectEvent(int hrResult)
        {
            this.hrResult = hrResult;
        }
    }

    public class _ProxyViewerEvents_onHostMessageEvent
    {
    
        public int nID;

        /// <summary>
        /// Stored as received, so a null message from the COM side reaches handlers as null.
        /// </summary>
        public string strMessage;

        public _ProxyViewerEvents_onHostMessageEvent(int nID, string strMessage)
        {
            this.nID = nID;
            this.strMessage = strMessage;
        }
    }

    public class _ProxyViewerEvents_onMarkCompleteEvent
    {
    
        /// <summary>
        /// The corners are kept in parameter order, and no ordering such as x1 &lt;= x2 is
        /// enforced: a mark from (50,40) to (10,5) is stored as x1=50, y1=40, x2=10, y2=5.
        /// </summary>
        public int x1;

        public int y1;

        public int x2;

        public int y2;

        public _ProxyViewerEvents_onMarkCompleteEvent(int x1, int y1, int x2, int y2)
        {
            this.x1 = x1;
            this.y1 = y1;
            this.x2 = x2;
            this.y2 = y2;
        }
    }

    public class _ProxyViewerEvents_onSeekCompleteEvent
    {
    
        /// <summary>
        /// The position is passed through as a double with no range check or rounding.
        /// </summary>
        public double dPosition;

        public _ProxyViewerEvents_onSeekCompleteEvent(double dPosition)
        {
            this.dPosition = dPosition;
        }
    }

    public class _ProxyViewerEvents_onPlaybackProgressEvent
    {
    
        public double dPosition;

        public _ProxyViewerEvents_onPlaybackProgressEvent(double dPosition)
        {
            this.dPosition = dPosition;
        }
    }

    public class _ProxyViewerEvents_onNewPaletteEvent
    {
    
        /// <summary>
        /// hPal is held as a plain int, exactly as the callback delivered it.
        /// </summary>
        public int hPal;

        public _ProxyViewerEvents_onNewPaletteEvent(int hPal)
        {
            this.hPal = hPal;
        }
    }

    public class _ProxyViewerEvents_onConnectProgressEvent
    {
    
        public int nProgress;

        public _ProxyViewerEvents_onConnectProgressEvent(int nProgress)
        {
            this.nProgress = nProgress;
        }
    }

    public class _ProxyViewerEvents_onClipboardResultEvent
    {
    
        public int hr;

        public _ProxyViewerEvents_onClipboardResultEvent(int hr)
        {
            this.hr = hr;
        }
    }

    public class _ProxyViewerEvents_onClipboardBusyEvent
    {
    
        /// <summary>
        /// The raw int is kept rather than a bool, so a value of 2 reaches handlers as 2 and is not
        /// folded to 1 or true.
        /// </summary>
        public int bBusy;

        public _ProxyViewerEvents_onClipboardBusyEvent(int bBusy)
        {
            this.bBusy = bBusy;
        }
    }
    /// <summary>
    ///_ProxyViewerEvents_onConnectFailedEventHandler delegate
    /// </summary>
    public delegate void _ProxyViewerEvents_onConnectFailedEventHandler(object sender, _ProxyViewerEvents_onConnectFailedEvent e);
    /// <summary>
    ///_ProxyViewerEvents_onDisconnectEventHandler delegate
    /// </summary>
    public delegate void _ProxyViewerEvents_onDisconnectEventHandler(object sender, _ProxyViewerEvents_onDisconnectEvent e);
    /// <summary>
    ///_ProxyViewerEvents_onHostMessageEventHandler delegate
    /// </summary>
    public delegate void _ProxyViewerEvents_onHostMessageEventHandler(object sender, _ProxyViewerEvents_onHostMessageEvent e);
    /// <summary>
    ///_ProxyViewerEvents_onMarkCompleteEventHandler delegate
    /// </summary>
    public delegate void _ProxyViewerEvents_onMarkCompleteEventHandler(object sender, _ProxyViewerEvents_onMarkCompleteEvent e);
    /// <summary>
    ///_ProxyViewerEvents_onSeekCompleteEventHandler delegate
    /// </summary>
    public delegate void _ProxyViewerEvents_onSeekCompleteEventHandler(object sender, _ProxyViewerEvents_onSeekCompleteEvent e);
    /// <summary>
    ///_ProxyViewerEvents_onPlaybackProgressEventHandler delegate
    /// </summary>
    public delegate void _ProxyViewerEvents_onPlaybackProgressEventHandler(object sender, _ProxyViewerEvents_onPlaybackProgressEvent e);
    /// <summary>
    ///_ProxyViewerEvents_onNewPaletteEventHandler delegate
    /// </summary>
    public delegate void _ProxyViewerEvents_onNewPaletteEventHandler(object sender, _ProxyViewerEvents_onNewPaletteEvent e);
    /// <summary>
    ///_ProxyViewerEvents_onConnectProgressEventHandler delegate
    /// </summary>
    public delegate void _ProxyViewerEvents_onConnectProgressEventHandler(object sender, _ProxyViewerEvents_onConnectProgressEvent e);
    /// <summary>
    ///_ProxyViewerEvents_onClipboardResultEventHandler delegate
    /// </summary>
    public delegate void _ProxyViewerEvents_onClipboardResultEventHandler(object sender, _ProxyViewerEvents_onClipboardResultEvent e);
    /// <summary>
    ///_ProxyViewerEvents_onClipboardBusyEventHandler delegate
    /// </summary>
    public delegate void _ProxyViewerEvents_onClipboardBusyEventHandler(object sender, _ProxyViewerEvents_onClipboardBusyEvent e);

    /// <summary>
    /// ClassInterfaceType.None stops the runtime from generating a class interface, so COM sees
    /// this object only through the interfaces it implements, here _ProxyViewerEvents.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxProxyViewerEventMulticaster : ProxyCtlLib._ProxyViewerEvents
    {
        
        /// <summary>
        /// Every callback is forwarded to this viewer and names it as sender; it is set once in the
        /// constructor and not reassigned in this class.
        /// </summary>
        private AxProxyViewer parent;

        /// <summary>
        /// A null parent is accepted here, but the first callback would then throw
        /// NullReferenceException when it calls through it.
        /// </summary>
        public AxProxyViewerEventMulticaster(AxProxyViewer parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// The methods are virtual, so a subclass can override a callback; an override that skips
        /// the base call keeps that event from reaching the viewer.
        /// </summary>
        public virtual void onConnectSucceeded()
        {
            // Callbacks without arguments still build a new EventArgs on each call instead of
            // sharing one instance.
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnonConnectSucceeded(parent, e);
        }

        public virtual void onConnectFailed(int hr)
        {
            // This is the pattern for every callback with arguments: copy the COM arguments into a
            // new argument object, then pass it on, so each call gets its own object.
            _ProxyViewerEvents_onConnectFailedEvent e = new _ProxyViewerEvents_onConnectFailedEvent(hr);
            parent.RaiseOnonConnectFailed(parent, e);
        }

        public virtual void onDisconnect(int hrResult)
        {
            _ProxyViewerEvents_onDisconnectEvent e = new _ProxyViewerEvents_onDisconnectEvent(hrResult);
            parent.RaiseOnonDisconnect(parent, e);
        }

        public virtual void onHostModeSwitch()
        {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnonHostModeSwitch(parent, e);
        }

        public virtual void onHostMessage(int nID, string strMessage)
        {
            // nID and strMessage are copied in parameter order; strMessage is not checked for null
            // or empty.
            _ProxyViewerEvents_onHostMessageEvent e = new _ProxyViewerEvents_onHostMessageEvent(nID, strMessage);
            parent.RaiseOnonHostMessage(parent, e);
        }

        public virtual void onClearHostMessage()
        {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnonClearHostMessage(parent, e);
        }

        public virtual void onMarkComplete(int x1, int y1, int x2, int y2)
        {
            // The coordinates are handed over in parameter order, so swapping two arguments here
            // would swap them for every handler.
            _ProxyViewerEvents_onMarkCompleteEvent e = new _ProxyViewerEvents_onMarkCompleteEvent(x1, y1, x2, y2);
            parent.RaiseOnonMarkComplete(parent, e);
        }

        public virtual void onCancelMarkMode()
        {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnonCancelMarkMode(parent, e);
        }

        public virtual void onSeekComplete(double dPosition)
        {
            // Seek completion and playback progress each carry one double but use separate
            // argument classes and separate RaiseOn methods.
            _ProxyViewerEvents_onSeekCompleteEvent e = new _ProxyViewerEvents_onSeekCompleteEvent(dPosition);
            parent.RaiseOnonSeekComplete(parent, e);
        }

        public virtual void onPlaybackProgress(double dPosition)
        {
            _ProxyViewerEvents_onPlaybackProgressEvent e = new _ProxyViewerEvents_onPlaybackProgressEvent(dPosition);
            parent.RaiseOnonPlaybackProgress(parent, e);
        }

        public virtual void onEndOfSession()
        {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnonEndOfSession(parent, e);
        }

        public virtual void onInputControlChanged()
        {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnonInputControlChanged(parent, e);
        }

        public virtual void onNewPalette(int hPal)
        {
            // The palette value is forwarded untouched as an int.
            _ProxyViewerEvents_onNewPaletteEvent e = new _ProxyViewerEvents_onNewPaletteEvent(hPal);
            parent.RaiseOnonNewPalette(parent, e);
        }

        public virtual void onConnectProgress(int nProgress)
        {
            // nProgress is forwarded as received, with no clamping to any range.
            _ProxyViewerEvents_onConnectProgressEvent e = new _ProxyViewerEvents_onConnectProgressEvent(nProgress);
            parent.RaiseOnonConnectProgress(parent, e);
        }

        public virtual void onConnectClipboard()
        {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnonConnectClipboard(parent, e);
        }

        public virtual void onDisconnectClipboard()
        {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnonDisconnectClipboard(parent, e);
        }

        public virtual void onClipboardResult(int hr)
        {
            // The result value of the clipboard operation is wrapped unchanged, like the value in
            // onConnectFailed.
            _ProxyViewerEvents_onClipboardResultEvent e = new _ProxyViewerEvents_onClipboardResultEvent(hr);
            parent.RaiseOnonClipboardResult(parent, e);
        }

        public virtual void onClipboardBusy(int bBusy)
        {
            // bBusy is passed on as the raw int, so handlers see exactly what the COM side sent.
            _ProxyViewerEvents_onClipboardBusyEvent e = new _ProxyViewerEvents_onClipboardBusyEvent(bBusy);
            parent.RaiseOnonClipboardBusy(parent, e);
        }
    }
}
#pragma warning restore 1591
