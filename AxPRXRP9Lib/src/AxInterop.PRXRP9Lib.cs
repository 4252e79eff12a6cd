/*
 * Hosts a COM remote-printing control on a Windows Forms surface by deriving from AxHost, which
 * creates the COM object from the class id and hands back its interface. After AttachInterfaces
 * stores that interface in ocx, each property and method of AxProxyRemotePrinting forwards to it,
 * and each one throws InvalidActiveXStateException while ocx is still null. Callbacks travel the
 * other way. CreateSink registers an AxProxyRemotePrintingEventMulticaster as the control's event
 * sink, and the control calls the multicaster's methods. Those methods wrap any integer argument
 * in a small event object and pass it to the host's internal Raise methods, which invoke the
 * handlers attached through the public events.
 */
namespace AxPRXRP9Lib {
    
    
    /// <summary>
    /// The class id in this attribute and the one passed to the base constructor are the same
    /// string. Changing one without the other would make them disagree about which COM class is
    /// hosted.
    /// </summary>
    [System.ComponentModel.DesignTimeVisibleAttribute(true)]
    [System.Windows.Forms.AxHost.ClsidAttribute("{f63231fa-2910-11e2-a0ac-005056c00008}")]
    public class AxProxyRemotePrinting : System.Windows.Forms.AxHost {

        /// <summary>
        /// Null until AttachInterfaces succeeds. The null test at the top of every forwarding
        /// member depends on this field staying null when attaching fails.
        /// </summary>
        private PRXRP9Lib.IProxyRemotePrinting ocx;

        /// <summary>
        /// Created in CreateSink and registered with the control as its sink. It holds a back
        /// reference to this host, so callbacks reach the Raise methods below.
        /// </summary>
        private AxProxyRemotePrintingEventMulticaster eventMulticaster;

        /// <summary>
        /// Returned when the sink is registered, and DetachSink disconnects through it. It stays
        /// null if CreateSink threw before the assignment.
        /// </summary>
        private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;

        /// <summary>
        /// Backing delegate for onConnectSucceeded. It is null while no handler is attached, which
        /// is why each Raise method tests its field before invoking; the other four delegate fields
        /// follow the same rule.
        /// </summary>
        private System.EventHandler ononConnectSucceededEvent;

        /// <summary>
        /// Holds the onConnectFailed handlers, which receive the failure code in an event object
        /// rather than plain EventArgs.
        /// </summary>
        private _ProxyRemotePrintingEvents_onConnectFailedEventHandler ononConnectFailedEvent;

        private _ProxyRemotePrintingEvents_onDisconnectEventHandler ononDisconnectEvent;

        /// <summary>
        /// Holds the onConnectProgress handlers. Each raise carries one progress integer taken
        /// unchanged from the control.
        /// </summary>
        private _ProxyRemotePrintingEvents_onConnectProgressEventHandler ononConnectProgressEvent;

        private System.EventHandler ononCancelEvent;
        
        /// <summary>
        /// AxHost does not create the COM object in this constructor, so ocx is still null when it
        /// returns, and any member used before attachment throws.
        /// </summary>
        public AxProxyRemotePrinting() : 
                base("f63231fa-2910-11e2-a0ac-005056c00008") {
        }

        /// <summary>
        /// Hidden stops the designer from serializing this value, so it is only read from the live
        /// control at run time. DispId is the dispatch id of the matching member on the control's
        /// interface.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        public virtual string workstationID {
            get {
                // The test is on the interface field, not on the control's visible state, so
                // reading this before the COM object is attached throws instead of returning null.
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("workstationID", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.workstationID;
            }
        }

        /// <summary>
        /// Browsable(false) also hides this from the property grid. The interface object comes
        /// straight from the control with no wrapping.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.BrowsableAttribute(false)]
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        public virtual PRXCMNLib.IProxyVersion Version {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Version", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Version;
            }
        }

        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.BrowsableAttribute(false)]
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        public virtual PRXCMNLib.IProxyStation currentStation {
            // Read-only, since only a getter is defined; the station interface is whatever the
            // control reports at the moment of the call.
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("currentStation", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.currentStation;
            }
        }

        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.BrowsableAttribute(false)]
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        public virtual PRXCMNLib.IProxyCustomization customization {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("customization", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.customization;
            }
            // Unlike the other interface-typed properties here, customization also has a setter,
            // which hands the assigned interface directly to the control.
            set {
                if ((this.ocx == null)) {
                    // PropertySet, rather than PropertyGet, tells the exception which kind of
                    // access failed.
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("customization", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.customization = value;
            }
        }

        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        public virtual int displayMessages {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("displayMessages", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.displayMessages;
            }
            // No range check is made here. Any failure the control reports comes back as an
            // exception from the interop call.
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("displayMessages", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.displayMessages = value;
            }
        }

        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(17)]
        public virtual int deadConnectionTimeout {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("deadConnectionTimeout", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.deadConnectionTimeout;
            }
            // No unit or bounds are enforced by the wrapper, so zero or negative values reach the
            // control exactly as written.
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("deadConnectionTimeout", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.deadConnectionTimeout = value;
            }
        }

        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(18)]
        public virtual int isEncrypted {
            // Returned as a raw int rather than a bool; the wrapper does no conversion, so callers
            // interpret the value themselves.
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("isEncrypted", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.isEncrypted;
            }
        }

        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.BrowsableAttribute(false)]
        [System.Runtime.InteropServices.DispIdAttribute(19)]
        public virtual PRXCMNLib.IProxyEncryptionState encryptionState {
            // Read-only; the state object is the control's own interface, returned directly.
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("encryptionState", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.encryptionState;
            }
        }

        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.BrowsableAttribute(false)]
        [System.Runtime.InteropServices.DispIdAttribute(20)]
        public virtual PRXCMNLib.IProxyCertError certError {
            // Read-only; compare the certError arguments that connectToHostEx and
            // connectToHostViaGatewayEx pass in separately.
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("certError", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.certError;
            }
        }

        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(22)]
        public virtual string appname {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("appname", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.appname;
            }
            // The string is forwarded without validation or trimming.
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("appname", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.appname = value;
            }
        }

        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(23)]
        public virtual string printer {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("printer", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.printer;
            }
            // As with appname, the assigned string goes to the control unchanged.
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("printer", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.printer = value;
            }
        }

        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(24)]
        public virtual int isBusy {
            // Read-only; each read is a fresh call into the control, so consecutive reads can
            // differ.
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("isBusy", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.isBusy;
            }
        }

        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(25)]
        public virtual int jobControl {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("jobControl", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.jobControl;
            }
            // Read-write integer, forwarded without any check.
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("jobControl", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.jobControl = value;
            }
        }

        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.BrowsableAttribute(false)]
        [System.Runtime.InteropServices.DispIdAttribute(26)]
        public virtual PRXCMNLib.IProxyServerAuthInfo serverAuthInfo {
            // Read-only interface handed back from the control.
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("serverAuthInfo", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.serverAuthInfo;
            }
        }

        /// <summary>
        /// The custom accessors keep handlers in ononConnectSucceededEvent. Synchronized locks on
        /// this instance, so concurrent add and remove calls cannot lose a handler. Adding the same
        /// handler twice stores two entries, and it then runs twice per raise.
        /// </summary>
        public event System.EventHandler onConnectSucceeded {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                // Combine with a null field returns value alone, so the first subscription needs
                // no special case.
                this.ononConnectSucceededEvent = ((System.EventHandler)(System.Delegate.Combine(this.ononConnectSucceededEvent, value)));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                // Remove drops the last matching entry only. Removing the final handler sets the
                // field back to null, which the Raise method treats as no subscribers.
                this.ononConnectSucceededEvent = ((System.EventHandler)(System.Delegate.Remove(this.ononConnectSucceededEvent, value)));
            }
        }

        /// <summary>
        /// Same locking and combine rules as onConnectSucceeded. The cast is needed because Combine
        /// and Remove return a plain Delegate.
        /// </summary>
        public event _ProxyRemotePrintingEvents_onConnectFailedEventHandler onConnectFailed {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.ononConnectFailedEvent = ((_ProxyRemotePrintingEvents_onConnectFailedEventHandler)(System.Delegate.Combine(this.ononConnectFailedEvent, value)));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.ononConnectFailedEvent = ((_ProxyRemotePrintingEvents_onConnectFailedEventHandler)(System.Delegate.Remove(this.ononConnectFailedEvent, value)));
            }
        }

        public event _ProxyRemotePrintingEvents_onDisconnectEventHandler onDisconnect {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.ononDisconnectEvent = ((_ProxyRemotePrintingEvents_onDisconnectEventHandler)(System.Delegate.Combine(this.ononDisconnectEvent, value)));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.ononDisconnectEvent = ((_ProxyRemotePrintingEvents_onDisconnectEventHandler)(System.Delegate.Remove(this.ononDisconnectEvent, value)));
            }
        }

        /// <summary>
        /// Same pattern; handlers receive an object holding the progress integer.
        /// </summary>
        public event _ProxyRemotePrintingEvents_onConnectProgressEventHandler onConnectProgress {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.ononConnectProgressEvent = ((_ProxyRemotePrintingEvents_onConnectProgressEventHandler)(System.Delegate.Combine(this.ononConnectProgressEvent, value)));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.ononConnectProgressEvent = ((_ProxyRemotePrintingEvents_onConnectProgressEventHandler)(System.Delegate.Remove(this.ononConnectProgressEvent, value)));
            }
        }

        /// <summary>
        /// Plain EventHandler, because the sink's cancel callback has no arguments; the multicaster
        /// supplies a new EventArgs each time.
        /// </summary>
        public event System.EventHandler onCancel {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.ononCancelEvent = ((System.EventHandler)(System.Delegate.Combine(this.ononCancelEvent, value)));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.ononCancelEvent = ((System.EventHandler)(System.Delegate.Remove(this.ononCancelEvent, value)));
            }
        }

        /// <summary>
        /// Forwards the station object to the control. MethodInvoke marks the exception as coming
        /// from a method call rather than a property access.
        /// </summary>
        public virtual void connectToHost(PRXCMNLib.IProxyStation pHost) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("connectToHost", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.connectToHost(pHost);
        }

        /// <summary>
        /// The three strings are forwarded in this order; the wrapper neither parses nor checks
        /// them.
        /// </summary>
        public virtual void connectToHostByName(string bstrProtocol, string bstrStationSpecifier, string bstrCredentials) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("connectToHostByName", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.connectToHostByName(bstrProtocol, bstrStationSpecifier, bstrCredentials);
        }

        /// <summary>
        /// Like every member here, this throws if called before the COM object is attached, even
        /// when nothing is connected.
        /// </summary>
        public virtual void disconnect() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("disconnect", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.disconnect();
        }

        /// <summary>
        /// The four strings go to the control in the same order as declared, so swapping arguments
        /// at a call site is not caught here.
        /// </summary>
        public virtual void connectToHostViaGateway(string bstrProtocol, string bstrGatewayStationSpecifier, string bstrHostKey, string bstrCredentials) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("connectToHostViaGateway", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.connectToHostViaGateway(bstrProtocol, bstrGatewayStationSpecifier, bstrHostKey, bstrCredentials);
        }

        /// <summary>
        /// Same as connectToHostViaGateway, plus a certificate-error object passed through
        /// untouched.
        /// </summary>
        public virtual void connectToHostViaGatewayEx(string bstrProtocol, string bstrGatewayStationSpecifier, string bstrHostKey, string bstrCredentials, PRXCMNLib.IProxyCertError pCertError) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("connectToHostViaGatewayEx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.connectToHostViaGatewayEx(bstrProtocol, bstrGatewayStationSpecifier, bstrHostKey, bstrCredentials, pCertError);
        }

        /// <summary>
        /// Same as connectToHost, plus a certificate-error object forwarded with the station.
        /// </summary>
        public virtual void connectToHostEx(PRXCMNLib.IProxyStation pHost, PRXCMNLib.IProxyCertError pCertError) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("connectToHostEx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.connectToHostEx(pHost, pCertError);
        }
        
        /// <summary>
        /// AxHost calls this to hook up events. It reads ocx, so it depends on AttachInterfaces
        /// having already set it.
        /// </summary>
        protected override void CreateSink() {
            // Any exception is discarded. A failed registration therefore leaves the control
            // usable, but none of the five events is ever raised, and cookie may remain null.
            try {
                this.eventMulticaster = new AxProxyRemotePrintingEventMulticaster(this);
                // ConnectionPointCookie looks up the connection point for
                // _ProxyRemotePrintingEvents on ocx and advises the multicaster; the cookie is
                // what later undoes that.
                this.cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(PRXRP9Lib._ProxyRemotePrintingEvents));
            }
            catch (System.Exception ex) {
            }
        }
        
        /// <summary>
        /// AxHost calls this when event handling is torn down. Disconnect stops the control from
        /// calling the multicaster.
        /// </summary>
        protected override void DetachSink() {
            // If CreateSink never produced a cookie, the dereference below throws and is caught,
            // so detaching then does nothing.
            try {
                this.cookie.Disconnect();
            }
            catch (System.Exception ex) {
            }
        }
        
        /// <summary>
        /// AxHost calls this once the COM object exists. GetOcx returns it, and the cast queries it
        /// for IProxyRemotePrinting.
        /// </summary>
        protected override void AttachInterfaces() {
            // A failed cast is discarded and ocx stays null, so every member above keeps throwing
            // as if the control had never been created.
            try {
                this.ocx = ((PRXRP9Lib.IProxyRemotePrinting)(this.GetOcx()));
            }
            catch (System.Exception ex) {
            }
        }

        /// <summary>
        /// Internal so the multicaster in this assembly can reach it. Handlers run synchronously on
        /// whichever thread called the multicaster.
        /// </summary>
        internal void RaiseOnonConnectSucceeded(object sender, System.EventArgs e) {
            // Null means no subscriber. Without this test, invoking the field would throw
            // NullReferenceException.
            if ((this.ononConnectSucceededEvent != null)) {
                this.ononConnectSucceededEvent(sender, e);
            }
        }

        /// <summary>
        /// Same null guard; the event object is shared by every handler in the list.
        /// </summary>
        internal void RaiseOnonConnectFailed(object sender, _ProxyRemotePrintingEvents_onConnectFailedEvent e) {
            if ((this.ononConnectFailedEvent != null)) {
                this.ononConnectFailedEvent(sender, e);
            }
        }

        /// <summary>
        /// Same null guard, passing the disconnect result object to each handler.
        /// </summary>
        internal void RaiseOnonDisconnect(object sender, _ProxyRemotePrintingEvents_onDisconnectEvent e) {
            if ((this.ononDisconnectEvent != null)) {
                this.ononDisconnectEvent(sender, e);
            }
        }

        /// <summary>
        /// Same null guard for progress handlers.
        /// </summary>
        internal void RaiseOnonConnectProgress(object sender, _ProxyRemotePrintingEvents_onConnectProgressEvent e) {
            if ((this.ononConnectProgressEvent != null)) {
                this.ononConnectProgressEvent(sender, e);
            }
        }

        /// <summary>
        /// Same null guard for cancel handlers.
        /// </summary>
        internal void RaiseOnonCancel(object sender, System.EventArgs e) {
            if ((this.ononCancelEvent != null)) {
                this.ononCancelEvent(sender, e);
            }
        }
    }

    /// <summary>
    /// Carries the integer the control reports with a failed connection. It is a plain class, not
    /// an EventArgs subclass, and hr is a public writable field, so a handler that changes it
    /// affects the handlers after it in the same raise.
    /// </summary>
    public class _ProxyRemotePrintingEvents_onConnectFailedEvent {
        public int hr;

        public _ProxyRemotePrintingEvents_onConnectFailedEvent(int hr) {
            this.hr = hr;
        }
    }

    /// <summary>
    /// Handler signature for onConnectFailed. When raised through the multicaster, sender is the
    /// AxProxyRemotePrinting instance.
    /// </summary>
    public delegate void _ProxyRemotePrintingEvents_onConnectFailedEventHandler(object sender, _ProxyRemotePrintingEvents_onConnectFailedEvent e);

    /// <summary>
    /// Same shape as the failed-connection object, holding the integer the control passes with a
    /// disconnect.
    /// </summary>
    public class _ProxyRemotePrintingEvents_onDisconnectEvent {
        public int hrResult;

        public _ProxyRemotePrintingEvents_onDisconnectEvent(int hrResult) {
            this.hrResult = hrResult;
        }
    }

    /// <summary>
    /// Handler signature for onDisconnect; sender is the hosting control.
    /// </summary>
    public delegate void _ProxyRemotePrintingEvents_onDisconnectEventHandler(object sender, _ProxyRemotePrintingEvents_onDisconnectEvent e);

    /// <summary>
    /// nProgress is copied unchanged from the callback. No scale or bounds are applied, so handlers
    /// see exactly the number the control sent.
    /// </summary>
    public class _ProxyRemotePrintingEvents_onConnectProgressEvent {
        public int nProgress;

        public _ProxyRemotePrintingEvents_onConnectProgressEvent(int nProgress) {
            this.nProgress = nProgress;
        }
    }

    /// <summary>
    /// Handler signature for onConnectProgress.
    /// </summary>
    public delegate void _ProxyRemotePrintingEvents_onConnectProgressEventHandler(object sender, _ProxyRemotePrintingEvents_onConnectProgressEvent e);
    
    /// <summary>
    /// ClassInterfaceType.None exposes no class interface, so the control reaches this object only
    /// through _ProxyRemotePrintingEvents.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxProxyRemotePrintingEventMulticaster : PRXRP9Lib._ProxyRemotePrintingEvents {
        
        /// <summary>
        /// Set once in the constructor; every callback is routed to this host's Raise methods.
        /// </summary>
        private AxProxyRemotePrinting parent;

        public AxProxyRemotePrintingEventMulticaster(AxProxyRemotePrinting parent) {
            this.parent = parent;
        }

        /// <summary>
        /// Called by the control. It passes parent as sender, so handlers see the host control
        /// rather than this sink.
        /// </summary>
        public virtual void onConnectSucceeded() {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnonConnectSucceeded(parent, e);
        }

        /// <summary>
        /// Wraps hr in a fresh event object per callback, so edits a handler makes do not carry
        /// over to the next failure.
        /// </summary>
        public virtual void onConnectFailed(int hr) {
            _ProxyRemotePrintingEvents_onConnectFailedEvent e = new _ProxyRemotePrintingEvents_onConnectFailedEvent(hr);
            this.parent.RaiseOnonConnectFailed(parent, e);
        }

        /// <summary>
        /// Wraps hrResult the same way before raising onDisconnect.
        /// </summary>
        public virtual void onDisconnect(int hrResult) {
            _ProxyRemotePrintingEvents_onDisconnectEvent e = new _ProxyRemotePrintingEvents_onDisconnectEvent(hrResult);
            this.parent.RaiseOnonDisconnect(parent, e);
        }

        /// <summary>
        /// Wraps nProgress in a new object for each progress callback.
        /// </summary>
        public virtual void onConnectProgress(int nProgress) {
            _ProxyRemotePrintingEvents_onConnectProgressEvent e = new _ProxyRemotePrintingEvents_onConnectProgressEvent(nProgress);
            this.parent.RaiseOnonConnectProgress(parent, e);
        }

        /// <summary>
        /// A new EventArgs is created per cancel callback and passed with parent as sender.
        /// </summary>
        public virtual void onCancel() {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnonCancel(parent, e);
        }
    }
}
