/*
 * Hosts a COM ActiveX control as a Windows Forms control by deriving from AxHost. Each property
 * and method first checks that the control's interface pointer has been obtained, then forwards
 * the call unchanged; if the pointer is missing it throws InvalidActiveXStateException instead.
 * AxHost drives the lifecycle: AttachInterfaces stores the created control as PRXHALib.IProxyHA in
 * ocx, CreateSink connects an event sink built around this host to the control's _ProxyHAEvents
 * connection point, and DetachSink disconnects it through the saved cookie. The internal RaiseOn
 * methods hand a sender and an argument object to the matching public event. The small classes and
 * delegates after the host carry each event's data as public fields that their constructors set.
 */
namespace AxPRXHALib {
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using Microsoft.Win32;
    using System.Windows.Forms;
    
    
    /// <summary>
    /// DesignTimeVisible lets the designer show the control, and AxHost reads the class identifier
    /// in ClsidAttribute. The same identifier is passed to the base constructor below, so the two
    /// must always be changed together.
    /// </summary>
    [System.ComponentModel.DesignTimeVisible(true)]
    [System.Windows.Forms.AxHost.ClsidAttribute("{f6323145-2910-11e2-a0ac-005056c00008}")]
    public class AxProxyHA : System.Windows.Forms.AxHost {
        
        /// <summary>
        /// Null until AttachInterfaces succeeds, and stays null if the cast there fails. Every
        /// property and method tests this field before touching the control.
        /// </summary>
        private PRXHALib.IProxyHA ocx;
        
        /// <summary>
        /// Holds the sink object passed to the connection point, so it stays referenced for as long
        /// as this host does.
        /// </summary>
        private AxProxyHAEventMulticaster eventMulticaster;
        
        /// <summary>
        /// Handle to the connection made in CreateSink, which DetachSink needs in order to
        /// disconnect. It stays null if CreateSink failed before assigning it.
        /// </summary>
        private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;
        
        
        /// <summary>
        /// The base constructor receives the control's class identifier, which AxHost uses when it
        /// creates the COM object. Until that happens ocx is null, so calling any member right
        /// after construction throws.
        /// </summary>
        public AxProxyHA() : 
                base("f6323145-2910-11e2-a0ac-005056c00008") {
        }
        
        /// <summary>
        /// DispId ties the property to the matching dispatch member of the control.
        /// Browsable(false) hides it from the property grid, and Hidden keeps the designer from
        /// writing it into generated form code. The property is read-only, so the returned settings
        /// object comes straight from the control.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual PRXCMNLib.IProxyHostSettings settings {
            get {
                if ((this.ocx == null)) {
                    // Throwing InvalidActiveXStateException rather than letting a null dereference
                    // happen tells the caller that the control is not created or was not attached.
                    // It also records the member name and that a property read was attempted.
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("settings", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.settings;
            }
        }
        
        /// <summary>
        /// Without Browsable(false) this string appears in the property grid. Hidden still keeps it
        /// out of designer-generated code, and there is no setter, so the value only comes from the
        /// control.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string controlID {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("controlID", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.controlID;
            }
        }
        
        /// <summary>
        /// Same read-only pattern as controlID: visible in the property grid, never serialized, and
        /// returned unchanged from the control.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string workstationID {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("workstationID", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.workstationID;
            }
        }
        
        /// <summary>
        /// The name given to the exception must match the property's spelling, here Version with a
        /// capital letter, so the error text points at the right member.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual PRXCMNLib.IProxyVersion Version {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Version", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Version;
            }
        }
        
        /// <summary>
        /// Returns the control's station object directly; repeated reads each go through to the COM
        /// object rather than a cached copy.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual PRXCMNLib.IProxyStation currentStation {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("currentStation", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.currentStation;
            }
        }
        
        /// <summary>
        /// The only object-typed property here with a setter. Reads use PropertyGet and writes use
        /// PropertySet in the exception, so a failure reports which direction was attempted.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual PRXCMNLib.IProxyCustomization customization {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("customization", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.customization;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("customization", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The assigned value, including null, reaches the control unchanged; any checking
                // of it is left to the control.
                this.ocx.customization = value;
            }
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual PRXCMNLib.IProxyHostStatus status {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("status", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.status;
            }
        }
        
        /// <summary>
        /// Returns the control's ConnectState value, read live on each access, so two reads can
        /// differ if the connection changes between them.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual PRXHALib.ConnectState connectStatus {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("connectStatus", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.connectStatus;
            }
        }
        
        /// <summary>
        /// A plain int with no range check on either side of this wrapper. Zero or negative values
        /// pass to the control exactly as given.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(17)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int deadConnectionTimeout {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("deadConnectionTimeout", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.deadConnectionTimeout;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("deadConnectionTimeout", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                // Forwarded without conversion, so the unit and meaning are whatever the control
                // defines for this dispatch member.
                this.ocx.deadConnectionTimeout = value;
            }
        }
        
        /// <summary>
        /// Read-only int taken as is from the control; this code gives no meaning to particular
        /// values.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(18)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int isEncrypted {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("isEncrypted", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.isEncrypted;
            }
        }
        
        /// <summary>
        /// Returns the control's encryption state object; hidden from the grid and from
        /// serialization like the other object-typed properties.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(19)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual PRXCMNLib.IProxyEncryptionState encryptionState {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("encryptionState", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.encryptionState;
            }
        }
        
        /// <summary>
        /// Read-only here. connectToHost and connectToHostViaGateway also take an IProxyCertError
        /// argument, which callers supply themselves.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(20)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual PRXCMNLib.IProxyCertError certError {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("certError", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.certError;
            }
        }
        
        /// <summary>
        /// Read/write int forwarded in both directions with no conversion, so any value the caller
        /// sets is what the control receives.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(21)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int displayMessages {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("displayMessages", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.displayMessages;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("displayMessages", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.displayMessages = value;
            }
        }
        
        /// <summary>
        /// Read/write string. A null assignment is passed to the control unchanged.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(22)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string appname {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("appname", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.appname;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("appname", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.appname = value;
            }
        }
        
        /// <summary>
        /// Same interface type as settings but a different dispatch member (23 versus 1), so the
        /// two properties can return different objects.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(23)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual PRXCMNLib.IProxyHostSettings settingsForTerminalServices {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("settingsForTerminalServices", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.settingsForTerminalServices;
            }
        }
        
        /// <summary>
        /// Read-only pass-through of the control's server authentication information object.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(24)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual PRXCMNLib.IProxyServerAuthInfo serverAuthInfo {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("serverAuthInfo", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.serverAuthInfo;
            }
        }
        
        /// <summary>
        /// onConnectSucceeded and onStatusChanged use the standard EventHandler with plain
        /// EventArgs. The other events use their own delegate and argument types, which carry the
        /// event's data.
        /// </summary>
        public event System.EventHandler onConnectSucceeded;
        
        /// <summary>
        /// Handlers receive an argument object whose public field hr holds the value the control
        /// reported.
        /// </summary>
        public event _ProxyHAEvents_onConnectFailedEventHandler onConnectFailed;
        
        public event _ProxyHAEvents_onDisconnectEventHandler onDisconnect;
        
        /// <summary>
        /// The argument's dispid field carries the int the control sent with the notification.
        /// </summary>
        public event _ProxyHAEvents_onSettingsChangedEventHandler onSettingsChanged;
        
        public event _ProxyHAEvents_onExchangeIDsEventHandler onExchangeIDs;
        
        public event System.EventHandler onStatusChanged;
        
        /// <summary>
        /// Handlers receive the control's nProgress value as an int, with no scaling applied here.
        /// </summary>
        public event _ProxyHAEvents_onConnectProgressEventHandler onConnectProgress;
        
        /// <summary>
        /// Handlers get both the property flags and the gateway control connection object the
        /// control sent.
        /// </summary>
        public event _ProxyHAEvents_onCtrlConnectionChangedEventHandler onCtrlConnectionChanged;
        
        public event _ProxyHAEvents_onTestGatewayConnectionReportEventHandler onTestGatewayConnectionReport;
        
        public event _ProxyHAEvents_onHostStatusReportProgressEventHandler onHostStatusReportProgress;
        
        public event _ProxyHAEvents_onChatTextToClientEventHandler onChatTextToClient;
        
        public event _ProxyHAEvents_onActiveHostConnectionChangedEventHandler onActiveHostConnectionChanged;
        
        /// <summary>
        /// Last event declared; each event is a plain field-like event with no custom add or remove
        /// logic.
        /// </summary>
        public event _ProxyHAEvents_onHostReportChangedEventHandler onHostReportChanged;
        
        /// <summary>
        /// All four arguments reach the control unchanged and in the same order. Methods use the
        /// MethodInvoke kind in their exception, unlike the PropertyGet and PropertySet kinds used
        /// by properties.
        /// </summary>
        public virtual void enableChangeNotifications(PRXHALib.HostNotification eVal, int eFlags, string bstrKey, int bEnable) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("enableChangeNotifications", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.enableChangeNotifications(eVal, eFlags, bstrKey, bEnable);
        }
        
        /// <summary>
        /// Returns a late-bound object exactly as the control produced it. The caller must cast or
        /// use dynamic access, since no type is imposed here.
        /// </summary>
        public virtual object getWMIServices(string bstrQuery) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("getWMIServices", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            object result = this.ocx.getWMIServices(bstrQuery);
            return result;
        }
        
        /// <summary>
        /// Like the other getters, the result is returned directly, and null is returned if the
        /// control yields no object.
        /// </summary>
        public virtual PRXCMNLib.IProxyDiagnostics getHostDiagnostics() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("getHostDiagnostics", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            PRXCMNLib.IProxyDiagnostics result = this.ocx.getHostDiagnostics();
            return result;
        }
        
        public virtual PRXCMNLib.IProxyActiveHostConnections getActiveHostConnections() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("getActiveHostConnections", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            PRXCMNLib.IProxyActiveHostConnections result = this.ocx.getActiveHostConnections();
            return result;
        }
        
        /// <summary>
        /// Returns the PRXHALib collection of gateway control connections; the
        /// onCtrlConnectionChanged event carries single items of the same connection type.
        /// </summary>
        public virtual PRXHALib.IProxyHAGatewayCtrlConnections getActiveGatewayCtrlConnections() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("getActiveGatewayCtrlConnections", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            PRXHALib.IProxyHAGatewayCtrlConnections result = this.ocx.getActiveGatewayCtrlConnections();
            return result;
        }
        
        /// <summary>
        /// The handle is passed as a 32-bit int exactly as given; nothing here opens, duplicates or
        /// closes it.
        /// </summary>
        public virtual void SetImpersonationToken(int tokenHandle) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetImpersonationToken", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetImpersonationToken(tokenHandle);
        }
        
        /// <summary>
        /// Takes no arguments and forwards straight to the control's ResetImpersonation.
        /// </summary>
        public virtual void ResetImpersonation() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ResetImpersonation", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ResetImpersonation();
        }
        
        /// <summary>
        /// The path string is forwarded untouched; an empty or null path goes to the control as is.
        /// </summary>
        public virtual PRXCMNLib.IProxyManagementClass GetProxyManagementClass(string bstrPath) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetProxyManagementClass", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            PRXCMNLib.IProxyManagementClass result = this.ocx.GetProxyManagementClass(bstrPath);
            return result;
        }
        
        /// <summary>
        /// The query text is forwarded without parsing, and the returned searcher object comes
        /// straight from the control.
        /// </summary>
        public virtual PRXCMNLib.IProxyManagementObjectSearcher GetProxyManagementObjectSearcher(string bstrQuery) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetProxyManagementObjectSearcher", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            PRXCMNLib.IProxyManagementObjectSearcher result = this.ocx.GetProxyManagementObjectSearcher(bstrQuery);
            return result;
        }
        
        /// <summary>
        /// Returns nothing. The host exposes no report result here, only the
        /// onHostStatusReportProgress and onHostReportChanged events and getHostReports.
        /// </summary>
        public virtual void beginSysInfoReport() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("beginSysInfoReport", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.beginSysInfoReport();
        }
        
        /// <summary>
        /// The report type selects which collection the control returns; the enum value is
        /// forwarded without checking.
        /// </summary>
        public virtual PRXHALib.IProxyHAHostReports getHostReports(PRXHALib.HostReportType eType) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("getHostReports", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            PRXHALib.IProxyHAHostReports result = this.ocx.getHostReports(eType);
            return result;
        }
        
        /// <summary>
        /// Only the file name is forwarded. This code does not check that the file exists.
        /// </summary>
        public virtual void installHostUpgrade(string bstrFileName) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("installHostUpgrade", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.installHostUpgrade(bstrFileName);
        }
        
        /// <summary>
        /// Returns nothing, so the caller learns nothing from the return value. The connectStatus
        /// property and the connection events are this host's other views of the connection.
        /// </summary>
        public virtual void connectToHost(PRXCMNLib.IProxyStation pHost, PRXCMNLib.IProxyCertError pCertError) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("connectToHost", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.connectToHost(pHost, pCertError);
        }
        
        /// <summary>
        /// Three strings forwarded in order; because all are strings, swapping two arguments still
        /// compiles and sends the wrong values silently.
        /// </summary>
        public virtual void connectToHostByName(string bstrProtocol, string bstrStationSpecifier, string bstrCredentials) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("connectToHostByName", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.connectToHostByName(bstrProtocol, bstrStationSpecifier, bstrCredentials);
        }
        
        /// <summary>
        /// Five arguments passed in declaration order; four are strings, so their order must be
        /// kept exactly when editing either signature.
        /// </summary>
        public virtual void connectToHostViaGateway(string bstrProtocol, string bstrGatewayStationSpecifier, string bstrHostKey, string bstrCredentials, PRXCMNLib.IProxyCertError pCertError) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("connectToHostViaGateway", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.connectToHostViaGateway(bstrProtocol, bstrGatewayStationSpecifier, bstrHostKey, bstrCredentials, pCertError);
        }
        
        /// <summary>
        /// connectToSelf, connectToSelfInstance and connectToSelfInProc share one signature and
        /// differ only in which COM method receives the credentials string.
        /// </summary>
        public virtual void connectToSelf(string bstrCredentials) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("connectToSelf", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.connectToSelf(bstrCredentials);
        }
        
        public virtual void connectToSelfInstance(string bstrCredentials) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("connectToSelfInstance", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.connectToSelfInstance(bstrCredentials);
        }
        
        public virtual void connectToSelfInProc(string bstrCredentials) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("connectToSelfInProc", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.connectToSelfInProc(bstrCredentials);
        }
        
        /// <summary>
        /// Forwards to the control's disconnect; terminateConnection below is a separate dispatch
        /// member with the same empty signature.
        /// </summary>
        public virtual void disconnect() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("disconnect", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.disconnect();
        }
        
        public virtual void terminateConnection() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("terminateConnection", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.terminateConnection();
        }
        
        /// <summary>
        /// The file name, the duration as a double, and the tag are forwarded unchanged.
        /// endLocalRecording is the parameterless call on the same control.
        /// </summary>
        public virtual void beginLocalRecording(string bstrFileName, double dSeconds, string bstrExtensionTag) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("beginLocalRecording", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.beginLocalRecording(bstrFileName, dSeconds, bstrExtensionTag);
        }
        
        public virtual void endLocalRecording() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("endLocalRecording", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.endLocalRecording();
        }
        
        /// <summary>
        /// Five values forwarded in order, including bstrReserved, which is passed on exactly as
        /// the caller supplies it.
        /// </summary>
        public virtual void pauseScreenCapture(int lFlags, string bstrMessage, int lTextAttributes, int lWhitespaceAttributes, string bstrReserved) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("pauseScreenCapture", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.pauseScreenCapture(lFlags, bstrMessage, lTextAttributes, lWhitespaceAttributes, bstrReserved);
        }
        
        /// <summary>
        /// Takes no arguments, so nothing from the earlier pauseScreenCapture call is remembered or
        /// replayed here.
        /// </summary>
        public virtual void resumeScreenCapture() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("resumeScreenCapture", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.resumeScreenCapture();
        }
        
        /// <summary>
        /// A parameterless forward; any result would have to come through the control's state or
        /// events.
        /// </summary>
        public virtual void resendHostStatusToGateways() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("resendHostStatusToGateways", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.resendHostStatusToGateways();
        }
        
        /// <summary>
        /// Returns nothing; the control also offers an onTestGatewayConnectionReport event on this
        /// host.
        /// </summary>
        public virtual void testGatewayConnection(string bstrProtocol, string bstrGatewayStationSpecifier) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("testGatewayConnection", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.testGatewayConnection(bstrProtocol, bstrGatewayStationSpecifier);
        }
        
        /// <summary>
        /// AxHost calls this after the control is created. It uses ocx, so it depends on
        /// AttachInterfaces having already set the field. Any exception is swallowed: events then
        /// never arrive and no error is reported, and cookie may stay null.
        /// </summary>
        protected override void CreateSink() {
            try {
                this.eventMulticaster = new AxProxyHAEventMulticaster(this);
                // The connection point is looked up by the _ProxyHAEvents interface type, and the
                // multicaster built around this host is registered as the object that receives its
                // calls.
                this.cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(PRXHALib._ProxyHAEvents));
            }
            catch (System.Exception ) {
            }
        }
        
        /// <summary>
        /// If CreateSink failed, cookie is null and Disconnect throws; that exception is caught
        /// like any other, so detaching never throws out of this method.
        /// </summary>
        protected override void DetachSink() {
            try {
                this.cookie.Disconnect();
            }
            catch (System.Exception ) {
            }
        }
        
        /// <summary>
        /// Stores the created control cast to PRXHALib.IProxyHA. A failed cast is swallowed and
        /// leaves ocx null, after which every member throws InvalidActiveXStateException; a null
        /// from GetOcx also leaves ocx null.
        /// </summary>
        protected override void AttachInterfaces() {
            try {
                this.ocx = ((PRXHALib.IProxyHA)(this.GetOcx()));
            }
            catch (System.Exception ) {
            }
        }
        
        /// <summary>
        /// Each Raise method passes the given sender and arguments straight to the event's
        /// subscribers. The null check makes raising with no subscribers do nothing.
        /// </summary>
        internal void RaiseOnonConnectSucceeded(object sender, System.EventArgs e) {
            if ((this.onConnectSucceeded != null)) {
                this.onConnectSucceeded(sender, e);
            }
        }
        
        /// <summary>
        /// The same argument instance goes to every subscribed handler in turn, so a change one
        /// handler makes to its public field is seen by later handlers.
        /// </summary>
        internal void RaiseOnonConnectFailed(object sender, _ProxyHAEvents_onConnectFailedEvent e) {
            if ((this.onConnectFailed != null)) {
                this.onConnectFailed(sender, e);
            }
        }
        
        internal void RaiseOnonDisconnect(object sender, _ProxyHAEvents_onDisconnectEvent e) {
            if ((this.onDisconnect != null)) {
                this.onDisconnect(sender, e);
            }
        }
        
        internal void RaiseOnonSettingsChanged(object sender, _ProxyHAEvents_onSettingsChangedEvent e) {
            if ((this.onSettingsChanged != null)) {
                this.onSettingsChanged(sender, e);
            }
        }
        
        internal void RaiseOnonExchangeIDs(object sender, _ProxyHAEvents_onExchangeIDsEvent e) {
            if ((this.onExchangeIDs != null)) {
                this.onExchangeIDs(sender, e);
            }
        }
        
        /// <summary>
        /// Takes plain EventArgs because onStatusChanged carries no data of its own.
        /// </summary>
        internal void RaiseOnonStatusChanged(object sender, System.EventArgs e) {
            if ((this.onStatusChanged != null)) {
                this.onStatusChanged(sender, e);
            }
        }
        
        internal void RaiseOnonConnectProgress(object sender, _ProxyHAEvents_onConnectProgressEvent e) {
            if ((this.onConnectProgress != null)) {
                this.onConnectProgress(sender, e);
            }
        }
        
        internal void RaiseOnonCtrlConnectionChanged(object sender, _ProxyHAEvents_onCtrlConnectionChangedEvent e) {
            if ((this.onCtrlConnectionChanged != null)) {
                this.onCtrlConnectionChanged(sender, e);
            }
        }
        
        /// <summary>
        /// Forwards the report argument unchanged to onTestGatewayConnectionReport subscribers, if
        /// any.
        /// </summary>
        internal void RaiseOnonTestGatewayConnectionReport(object sender, _ProxyHAEvents_onTestGatewayConnectionReportEvent e) {
            if ((this.onTestGatewayConnectionReport != null)) {
                this.onTestGatewayConnectionReport(sender, e);
            }
        }
        
        internal void RaiseOnonHostStatusReportProgress(object sender, _ProxyHAEvents_onHostStatusReportProgressEvent e) {
            if ((this.onHostStatusReportProgress != null)) {
                this.onHostStatusReportProgress(sender, e);
            }
        }
        
        internal void RaiseOnonChatTextToClient(object sender, _ProxyHAEvents_onChatTextToClientEvent e) {
            if ((this.onChatTextToClient != null)) {
                this.onChatTextToClient(sender, e);
            }
        }
        
        internal void RaiseOnonActiveHostConnectionChanged(object sender, _ProxyHAEvents_onActiveHostConnectionChangedEvent e) {
            if ((this.onActiveHostConnectionChanged != null)) {
                this.onActiveHostConnectionChanged(sender, e);
            }
        }
        
        /// <summary>
        /// Last of the Raise methods; like the others it adds no locking or exception handling, so
        /// a handler's exception propagates to the caller.
        /// </summary>
        internal void RaiseOnonHostReportChanged(object sender, _ProxyHAEvents_onHostReportChangedEvent e) {
            if ((this.onHostReportChanged != null)) {
                this.onHostReportChanged(sender, e);
            }
        }
    }
    
    /// <summary>
    /// Argument holder for onConnectFailed: one public mutable int field, set by the constructor
    /// and readable or writable by every handler.
    /// </summary>
    public class _ProxyHAEvents_onConnectFailedEvent {
        
        public int hr;
        
        public _ProxyHAEvents_onConnectFailedEvent(int hr) {
            this.hr = hr;
        }
    }
    /// <summary>
    /// Signature required for onConnectFailed subscribers: a sender and the argument object above.
    /// </summary>
    public delegate void _ProxyHAEvents_onConnectFailedEventHandler(object sender, _ProxyHAEvents_onConnectFailedEvent e);
    
    /// <summary>
    /// Holds the hrResult value for onDisconnect; it is a plain public field, with no property and
    /// no validation.
    /// </summary>
    public class _ProxyHAEvents_onDisconnectEvent {
        
        public int hrResult;
        
        public _ProxyHAEvents_onDisconnectEvent(int hrResult) {
            this.hrResult = hrResult;
        }
    }
    public delegate void _ProxyHAEvents_onDisconnectEventHandler(object sender, _ProxyHAEvents_onDisconnectEvent e);
    
    /// <summary>
    /// Carries the single int sent with onSettingsChanged, stored unchanged.
    /// </summary>
    public class _ProxyHAEvents_onSettingsChangedEvent {
        
        public int dispid;
        
        public _ProxyHAEvents_onSettingsChangedEvent(int dispid) {
            this.dispid = dispid;
        }
    }
    public delegate void _ProxyHAEvents_onSettingsChangedEventHandler(object sender, _ProxyHAEvents_onSettingsChangedEvent e);
    
    /// <summary>
    /// The control ID string is stored as received, so it can be null or empty.
    /// </summary>
    public class _ProxyHAEvents_onExchangeIDsEvent {
        
        public string bstrControlID;
        
        public _ProxyHAEvents_onExchangeIDsEvent(string bstrControlID) {
            this.bstrControlID = bstrControlID;
        }
    }
    public delegate void _ProxyHAEvents_onExchangeIDsEventHandler(object sender, _ProxyHAEvents_onExchangeIDsEvent e);
    
    /// <summary>
    /// Stores the progress int without clamping, so handlers see exactly what the control reported.
    /// </summary>
    public class _ProxyHAEvents_onConnectProgressEvent {
        
        public int nProgress;
        
        public _ProxyHAEvents_onConnectProgressEvent(int nProgress) {
            this.nProgress = nProgress;
        }
    }
    public delegate void _ProxyHAEvents_onConnectProgressEventHandler(object sender, _ProxyHAEvents_onConnectProgressEvent e);
    
    /// <summary>
    /// The only argument class here with two fields: the property flags enum and the connection
    /// object, both stored as passed.
    /// </summary>
    public class _ProxyHAEvents_onCtrlConnectionChangedEvent {
        
        public PRXHALib.ActiveGatewayCtrlConnectionProperty eFlags;
        
        public PRXHALib.IProxyHAGatewayCtrlConnection pGatewayCtrlConnection;
        
        public _ProxyHAEvents_onCtrlConnectionChangedEvent(PRXHALib.ActiveGatewayCtrlConnectionProperty eFlags, PRXHALib.IProxyHAGatewayCtrlConnection pGatewayCtrlConnection) {
            this.eFlags = eFlags;
            this.pGatewayCtrlConnection = pGatewayCtrlConnection;
        }
    }
    /// <summary>
    /// Delegate for onCtrlConnectionChanged; handlers read eFlags and pGatewayCtrlConnection from
    /// the argument object.
    /// </summary>
    public delegate void _ProxyHAEvents_onCtrlConnectionChangedEventHandler(object sender, _ProxyHAEvents_onCtrlConnectionChangedEvent e);
}
