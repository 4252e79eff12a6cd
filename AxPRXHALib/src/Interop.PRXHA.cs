/*
 * Turns COM event callbacks from a PRXHALib source into .NET events on an AxProxyHA control.
 * AxProxyHAEventMulticaster implements _ProxyHAEvents. Each callback packs its arguments into an
 * argument object and passes it, with the parent control as sender, to the matching RaiseOn method
 * on that parent. Callbacks with no arguments pass a plain EventArgs instead. The argument classes
 * are holders whose public fields are set once in their constructors, and the delegates at the end
 * give handler signatures for five of these argument types.
 */
using AxHost = System.Windows.Forms.AxHost;

namespace AxPRXHALib {
    
    /// <summary>
    /// Arguments of a gateway connection test report: the protocol, the gateway station specifier,
    /// the int code hr and a certificate error object, kept in the order the callback receives
    /// them.
    /// </summary>
    public class _ProxyHAEvents_onTestGatewayConnectionReportEvent {
        
        public string bstrProtocol;
        
        public string bstrGatewayStationSpecifier;
        
        public int hr;
        
        public PRXCMNLib.IProxyCertError pCertError;
        
        /// <summary>
        /// Stores each value as given, with no null or range check, so a null pCertError or empty
        /// string reaches handlers unchanged.
        /// </summary>
        public _ProxyHAEvents_onTestGatewayConnectionReportEvent(
                    string bstrProtocol, 
                    string bstrGatewayStationSpecifier, 
                    int hr, 
                    PRXCMNLib.IProxyCertError pCertError) {
            this.bstrProtocol = bstrProtocol;
            this.bstrGatewayStationSpecifier = bstrGatewayStationSpecifier;
            this.hr = hr;
            this.pCertError = pCertError;
        }
    }
    
    /// <summary>
    /// Arguments of a host status progress report; nActivity and bstrInformation are copied from
    /// the callback without interpretation.
    /// </summary>
    public class _ProxyHAEvents_onHostStatusReportProgressEvent {
        
        public int nActivity;
        
        public string bstrInformation;
        
        public _ProxyHAEvents_onHostStatusReportProgressEvent(int nActivity, string bstrInformation) {
            this.nActivity = nActivity;
            this.bstrInformation = bstrInformation;
        }
    }
    
    /// <summary>
    /// Arguments of a chat message to the client: the sender's name, the sender's ID and the text,
    /// each stored as received.
    /// </summary>
    public class _ProxyHAEvents_onChatTextToClientEvent {
        
        public string bstrChatFromName;
        
        public string bstrChatFromID;
        
        public string bstrChatText;
        
        public _ProxyHAEvents_onChatTextToClientEvent(
                    string bstrChatFromName, 
                    string bstrChatFromID, 
                    string bstrChatText) {
            this.bstrChatFromName = bstrChatFromName;
            this.bstrChatFromID = bstrChatFromID;
            this.bstrChatText = bstrChatText;
        }
    }
    
    /// <summary>
    /// Pairs an ActiveHostConnectionProperty flags value with the connection object it describes,
    /// so a handler can read the flags before it reads the connection.
    /// </summary>
    public class _ProxyHAEvents_onActiveHostConnectionChangedEvent {
        
        public PRXHALib.ActiveHostConnectionProperty eFlags;
        
        public PRXCMNLib.IProxyActiveHostConnection pActiveHostConnection;
        
        public _ProxyHAEvents_onActiveHostConnectionChangedEvent(
                    PRXHALib.ActiveHostConnectionProperty eFlags, 
                    PRXCMNLib.IProxyActiveHostConnection pActiveHostConnection) {
            this.eFlags = eFlags;
            this.pActiveHostConnection = pActiveHostConnection;
        }
    }
    
    /// <summary>
    /// Pairs a HostReportProperty flags value with the host report object it describes; both come
    /// straight from the onHostReportChanged callback.
    /// </summary>
    public class _ProxyHAEvents_onHostReportChangedEvent {
        
        public PRXHALib.HostReportProperty eFlags;
        
        public PRXHALib.IProxyHAHostReport pHostReport;
        
        public _ProxyHAEvents_onHostReportChangedEvent(
                    PRXHALib.HostReportProperty eFlags, 
                    PRXHALib.IProxyHAHostReport pHostReport) {
            this.eFlags = eFlags;
            this.pHostReport = pHostReport;
        }
    }
    
    /// <summary>
    /// With ClassInterfaceType.None, COM gets no generated class interface, so callers reach this
    /// object only through the interfaces it implements, here _ProxyHAEvents.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxProxyHAEventMulticaster : PRXHALib._ProxyHAEvents {
        
        /// <summary>
        /// Set once by the constructor and read by every callback; a null parent would throw
        /// NullReferenceException on the first event.
        /// </summary>
        private AxProxyHA parent;
        
        public AxProxyHAEventMulticaster(AxProxyHA parent) {
            this.parent = parent;
        }
        
        /// <summary>
        /// Callbacks without arguments build a new EventArgs each time rather than reusing
        /// EventArgs.Empty, so each handler call gets its own object.
        /// </summary>
        public virtual void onConnectSucceeded() {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnonConnectSucceeded(parent, e);
        }
        
        /// <summary>
        /// The int hr passes to handlers unchanged, so a handler sees exactly the value that was
        /// reported.
        /// </summary>
        public virtual void onConnectFailed(int hr) {
            _ProxyHAEvents_onConnectFailedEvent e = new _ProxyHAEvents_onConnectFailedEvent(hr);
            this.parent.RaiseOnonConnectFailed(parent, e);
        }
        
        /// <summary>
        /// The disconnect code hrResult is forwarded as is, wrapped in its own argument type.
        /// </summary>
        public virtual void onDisconnect(int hrResult) {
            _ProxyHAEvents_onDisconnectEvent e = new _ProxyHAEvents_onDisconnectEvent(hrResult);
            this.parent.RaiseOnonDisconnect(parent, e);
        }
        
        /// <summary>
        /// Forwards the dispid of the changed setting, so a handler can tell which setting changed.
        /// </summary>
        public virtual void onSettingsChanged(int dispid) {
            _ProxyHAEvents_onSettingsChangedEvent e = new _ProxyHAEvents_onSettingsChangedEvent(dispid);
            this.parent.RaiseOnonSettingsChanged(parent, e);
        }
        
        public virtual void onExchangeIDs(string bstrControlID) {
            _ProxyHAEvents_onExchangeIDsEvent e = new _ProxyHAEvents_onExchangeIDsEvent(bstrControlID);
            this.parent.RaiseOnonExchangeIDs(parent, e);
        }
        
        public virtual void onStatusChanged() {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnonStatusChanged(parent, e);
        }
        
        public virtual void onConnectProgress(int nProgress) {
            _ProxyHAEvents_onConnectProgressEvent e = new _ProxyHAEvents_onConnectProgressEvent(nProgress);
            this.parent.RaiseOnonConnectProgress(parent, e);
        }
        
        /// <summary>
        /// Methods are virtual, so a subclass can override one callback to change or suppress what
        /// reaches the parent without touching the others.
        /// </summary>
        public virtual void onCtrlConnectionChanged(
                    PRXHALib.ActiveGatewayCtrlConnectionProperty eFlags, 
                    PRXHALib.IProxyHAGatewayCtrlConnection pGatewayCtrlConnection) {
            _ProxyHAEvents_onCtrlConnectionChangedEvent e = 
                    new _ProxyHAEvents_onCtrlConnectionChangedEvent(
                            eFlags, 
                            pGatewayCtrlConnection);
            this.parent.RaiseOnonCtrlConnectionChanged(parent, e);
        }
        
        /// <summary>
        /// The four arguments are copied into the event object in callback order, and the parent is
        /// raised with itself as sender.
        /// </summary>
        public virtual void onTestGatewayConnectionReport(
                    string bstrProtocol, 
                    string bstrGatewayStationSpecifier, 
                    int hr, 
                    PRXCMNLib.IProxyCertError pCertError) {
            _ProxyHAEvents_onTestGatewayConnectionReportEvent e = 
                    new _ProxyHAEvents_onTestGatewayConnectionReportEvent(
                            bstrProtocol, 
                            bstrGatewayStationSpecifier, 
                            hr, 
                            pCertError);
            this.parent.RaiseOnonTestGatewayConnectionReport(parent, e);
        }
        
        /// <summary>
        /// nActivity and bstrInformation are forwarded in that order; no filtering or throttling
        /// happens here, so each progress callback becomes one event.
        /// </summary>
        public virtual void onHostStatusReportProgress(int nActivity, string bstrInformation) {
            _ProxyHAEvents_onHostStatusReportProgressEvent e = 
                    new _ProxyHAEvents_onHostStatusReportProgressEvent(
                            nActivity, bstrInformation);
            this.parent.RaiseOnonHostStatusReportProgress(parent, e);
        }
        
        /// <summary>
        /// Each chat callback produces one event, carrying name, ID and text in the order they
        /// arrive.
        /// </summary>
        public virtual void onChatTextToClient(
                    string bstrChatFromName, 
                    string bstrChatFromID, 
                    string bstrChatText) {
            _ProxyHAEvents_onChatTextToClientEvent e = 
                    new _ProxyHAEvents_onChatTextToClientEvent(
                            bstrChatFromName, 
                            bstrChatFromID, 
                            bstrChatText);
            this.parent.RaiseOnonChatTextToClient(parent, e);
        }
        
        public virtual void onActiveHostConnectionChanged(
                    PRXHALib.ActiveHostConnectionProperty eFlags, 
                    PRXCMNLib.IProxyActiveHostConnection pActiveHostConnection) {
            _ProxyHAEvents_onActiveHostConnectionChangedEvent e = 
                    new _ProxyHAEvents_onActiveHostConnectionChangedEvent(
                            eFlags, 
                            pActiveHostConnection);
            this.parent.RaiseOnonActiveHostConnectionChanged(parent, e);
        }
        
        /// <summary>
        /// The flags and report object go out together in one event, so handlers get both in a
        /// single call.
        /// </summary>
        public virtual void onHostReportChanged(
                    PRXHALib.HostReportProperty eFlags, 
                    PRXHALib.IProxyHAHostReport pHostReport) {
            _ProxyHAEvents_onHostReportChangedEvent e = 
                    new _ProxyHAEvents_onHostReportChangedEvent(
                            eFlags, 
                            pHostReport);
            this.parent.RaiseOnonHostReportChanged(parent, e);
        }
    }

    #region Delegates
    /// <summary>
    /// Handlers follow the (object sender, args) pattern; when raised through the multicaster,
    /// sender is the parent AxProxyHA and e holds the callback's values.
    /// </summary>
    public delegate void _ProxyHAEvents_onActiveHostConnectionChangedEventHandler(object sender, _ProxyHAEvents_onActiveHostConnectionChangedEvent e);

    public delegate void _ProxyHAEvents_onChatTextToClientEventHandler(object sender, _ProxyHAEvents_onChatTextToClientEvent e);

    public delegate void _ProxyHAEvents_onHostReportChangedEventHandler(object sender, _ProxyHAEvents_onHostReportChangedEvent e);

    public delegate void _ProxyHAEvents_onHostStatusReportProgressEventHandler(object sender, _ProxyHAEvents_onHostStatusReportProgressEvent e);

    /// <summary>
    /// The test report handler gets pCertError as received, which may be null when the callback
    /// passes no certificate error.
    /// </summary>
    public delegate void _ProxyHAEvents_onTestGatewayConnectionReportEventHandler(object sender, _ProxyHAEvents_onTestGatewayConnectionReportEvent e);
    #endregion
}
