/*
 * Wraps a COM ActiveX encoder control so it can sit on a Windows Forms surface through AxHost, and
 * turns its COM callbacks into ordinary .NET events. AxHost creates the control from the class id.
 * It then calls AttachInterfaces to cast the control into the ocx field and CreateSink to join its
 * event connection point; DetachSink later drops that connection. Every property and method checks
 * that ocx is set and forwards its arguments unchanged, so callers must wait until the COM object
 * exists. Callbacks arrive on AxProxyEncoderEventMulticaster, which wraps each int argument in a
 * small args object and hands it to the matching internal Raise method, which invokes the handlers
 * gathered by the public events.
 */
namespace AxPRXENCLib {
    
    
    /// <summary>
    /// DefaultEvent names the event a designer wires up by default. The ClsidAttribute must name
    /// the same class id as the string passed to the base constructor, because AxHost creates the
    /// COM object from that id.
    /// </summary>
    [System.ComponentModel.DefaultEvent("onConnectProgress")]
    [System.Windows.Forms.AxHost.ClsidAttribute("{f632317e-2910-11e2-a0ac-005056c00008}")]
    [System.ComponentModel.DesignTimeVisible(true)]
    public class AxProxyEncoder : System.Windows.Forms.AxHost {
        /// <summary>
        /// Typed view of the live COM control. It is null until AttachInterfaces succeeds, and
        /// every property and method below throws InvalidActiveXStateException while it stays null.
        /// </summary>
        private PRXENCLib.IProxyEncoder ocx;
        /// <summary>
        /// Sink object handed to the connection point; holding it in a field keeps it reachable for
        /// as long as the COM control may call into it.
        /// </summary>
        private AxProxyEncoderEventMulticaster eventMulticaster;
        /// <summary>
        /// Handle for the event connection made in CreateSink; DetachSink needs it to disconnect,
        /// and it stays null if CreateSink failed before assigning it.
        /// </summary>
        private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;
        /// <summary>
        /// Backing delegates for the seven public events. Each is null while it has no handlers,
        /// and the Raise methods check for that before invoking.
        /// </summary>
        private _ProxyEncoderEvents_onConnectProgressEventHandler onConnectProgressEvent;
        private _ProxyEncoderEvents_onConnectVideoSuccessEventHandler onConnectVideoSuccessEvent;
        private _ProxyEncoderEvents_onConnectAudioSuccessEventHandler onConnectAudioSuccessEvent;
        private _ProxyEncoderEvents_onEncodeStartEventHandler onEncodeStartEvent;
        private _ProxyEncoderEvents_onEncodeProgressEventHandler onEncodeProgressEvent;
        private _ProxyEncoderEvents_onEncodeCompleteEventHandler onEncodeCompleteEvent;
        private _ProxyEncoderEvents_onEncodeErrorEventHandler onEncodeErrorEvent;
        /// <summary>
        /// The string lacks the braces of the attribute value but names the same class id; AxHost
        /// uses it to instantiate the hosted control.
        /// </summary>
        public AxProxyEncoder() : 
                base("f632317e-2910-11e2-a0ac-005056c00008") {
        }
        /// <summary>
        /// Read-only, hidden from the property grid and never written by the designer, since
        /// reading it before the control exists throws.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        [System.ComponentModel.Browsable(false)]
        public virtual PRXCMNLib.IProxyVersion Version {
            get {
                if ((this.ocx == null)) {
                    // The member name and the kind of access go into the exception, so the message
                    // identifies which call came before the control was ready.
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Version", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // Only the interface reference is handed back; calls made on it go straight to the
                // COM object without the null guard this wrapper adds.
                return this.ocx.Version;
            }
        }
        /// <summary>
        /// Unlike Version, this property stays visible in the property grid, but its value is still
        /// not serialized into the form's code, so set it at run time once the control has been
        /// created.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(73)]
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
                // The string is passed straight to the control; no null or empty check happens on
                // this side.
                this.ocx.appname = value;
            }
        }
        /// <summary>
        /// The add and remove accessors are marked Synchronized, so they lock on this instance and
        /// concurrent subscribers cannot overwrite each other. Delegate.Combine with a null field
        /// simply returns value, and Delegate.Remove of the last handler returns null, which
        /// silences the event again. For example, adding A, then B, then removing A leaves only B.
        /// </summary>
        public event _ProxyEncoderEvents_onConnectProgressEventHandler onConnectProgress {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.onConnectProgressEvent = ((_ProxyEncoderEvents_onConnectProgressEventHandler)(System.Delegate.Combine(this.onConnectProgressEvent, value)));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.onConnectProgressEvent = ((_ProxyEncoderEvents_onConnectProgressEventHandler)(System.Delegate.Remove(this.onConnectProgressEvent, value)));
            }
        }
        
        /// <summary>
        /// Same locking and Combine/Remove pattern as onConnectProgress; the handlers receive the
        /// ulLength copied from the control's callback.
        /// </summary>
        public event _ProxyEncoderEvents_onConnectVideoSuccessEventHandler onConnectVideoSuccess {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.onConnectVideoSuccessEvent = ((_ProxyEncoderEvents_onConnectVideoSuccessEventHandler)(System.Delegate.Combine(this.onConnectVideoSuccessEvent, value)));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.onConnectVideoSuccessEvent = ((_ProxyEncoderEvents_onConnectVideoSuccessEventHandler)(System.Delegate.Remove(this.onConnectVideoSuccessEvent, value)));
            }
        }
        
        public event _ProxyEncoderEvents_onConnectAudioSuccessEventHandler onConnectAudioSuccess {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.onConnectAudioSuccessEvent = ((_ProxyEncoderEvents_onConnectAudioSuccessEventHandler)(System.Delegate.Combine(this.onConnectAudioSuccessEvent, value)));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.onConnectAudioSuccessEvent = ((_ProxyEncoderEvents_onConnectAudioSuccessEventHandler)(System.Delegate.Remove(this.onConnectAudioSuccessEvent, value)));
            }
        }
        
        public event _ProxyEncoderEvents_onEncodeStartEventHandler onEncodeStart {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.onEncodeStartEvent = ((_ProxyEncoderEvents_onEncodeStartEventHandler)(System.Delegate.Combine(this.onEncodeStartEvent, value)));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.onEncodeStartEvent = ((_ProxyEncoderEvents_onEncodeStartEventHandler)(System.Delegate.Remove(this.onEncodeStartEvent, value)));
            }
        }
        
        public event _ProxyEncoderEvents_onEncodeProgressEventHandler onEncodeProgress {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.onEncodeProgressEvent = ((_ProxyEncoderEvents_onEncodeProgressEventHandler)(System.Delegate.Combine(this.onEncodeProgressEvent, value)));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.onEncodeProgressEvent = ((_ProxyEncoderEvents_onEncodeProgressEventHandler)(System.Delegate.Remove(this.onEncodeProgressEvent, value)));
            }
        }
        
        public event _ProxyEncoderEvents_onEncodeCompleteEventHandler onEncodeComplete {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.onEncodeCompleteEvent = ((_ProxyEncoderEvents_onEncodeCompleteEventHandler)(System.Delegate.Combine(this.onEncodeCompleteEvent, value)));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.onEncodeCompleteEvent = ((_ProxyEncoderEvents_onEncodeCompleteEventHandler)(System.Delegate.Remove(this.onEncodeCompleteEvent, value)));
            }
        }
        
        /// <summary>
        /// Same pattern again; the handlers receive the lErrorID from the control's error callback.
        /// </summary>
        public event _ProxyEncoderEvents_onEncodeErrorEventHandler onEncodeError {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.onEncodeErrorEvent = ((_ProxyEncoderEvents_onEncodeErrorEventHandler)(System.Delegate.Combine(this.onEncodeErrorEvent, value)));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.onEncodeErrorEvent = ((_ProxyEncoderEvents_onEncodeErrorEventHandler)(System.Delegate.Remove(this.onEncodeErrorEvent, value)));
            }
        }
        
        /// <summary>
        /// The COM side fills an out VARIANT, which arrives here as a plain object; this wrapper
        /// does not fix its runtime type, so callers must inspect or cast it themselves.
        /// </summary>
        public virtual void GetSupportedVideoCodecList(out object pvarVideoCodecList) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetSupportedVideoCodecList", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.GetSupportedVideoCodecList(out pvarVideoCodecList);
        }
        
        public virtual void GetSupportedAudioCodecList(out object pvarAudioCodecList) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetSupportedAudioCodecList", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.GetSupportedAudioCodecList(out pvarAudioCodecList);
        }
        
        /// <summary>
        /// The codec string is forwarded unchecked, and the format list comes back as an untyped
        /// object, like the two codec lists.
        /// </summary>
        public virtual void GetSupportedAudioFormatList(string bstrAudioCodec, out object pvarAudioFormatList) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetSupportedAudioFormatList", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.GetSupportedAudioFormatList(bstrAudioCodec, out pvarAudioFormatList);
        }
        
        /// <summary>
        /// Each SetInput method only forwards its arguments. Which inputs and which combinations
        /// the control accepts before StartEncoding is decided inside the COM object, not here.
        /// </summary>
        public virtual void SetInputLocalRecordingFile(string bstrProxyFileName) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetInputLocalRecordingFile", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetInputLocalRecordingFile(bstrProxyFileName);
        }
        
        /// <summary>
        /// pCertError is a COM interface reference passed through as is; the wrapper neither
        /// creates it nor keeps it after the call.
        /// </summary>
        public virtual void SetInputGatewayRecordedSession(string bstrProtocol, string bstrStationName, string bstrSessionKey, string bstrCredentials, PRXCMNLib.IProxyCertError pCertError) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetInputGatewayRecordedSession", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetInputGatewayRecordedSession(bstrProtocol, bstrStationName, bstrSessionKey, bstrCredentials, pCertError);
        }
        
        /// <summary>
        /// Same argument order as SetInputGatewayRecordedSession, with a file name in place of the
        /// session key; all five values are forwarded unchanged.
        /// </summary>
        public virtual void SetInputGatewayRecordedSessionFile(string bstrProtocol, string bstrStationName, string bstrFilename, string bstrCredentials, PRXCMNLib.IProxyCertError pCertError) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetInputGatewayRecordedSessionFile", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetInputGatewayRecordedSessionFile(bstrProtocol, bstrStationName, bstrFilename, bstrCredentials, pCertError);
        }
        
        /// <summary>
        /// URL and credentials are forwarded as given; no parsing or validation of the URL happens
        /// in this wrapper.
        /// </summary>
        public virtual void SetInputRecordingFileURL(string bstrRecordingURL, string bstrCredentials, PRXCMNLib.IProxyCertError pCertError) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetInputRecordingFileURL", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetInputRecordingFileURL(bstrRecordingURL, bstrCredentials, pCertError);
        }
        
        public virtual void SetInputAudioFile(string bstrAudioFileName) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetInputAudioFile", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetInputAudioFile(bstrAudioFileName);
        }
        
        public virtual void SetInputProfileFile(string bstrProfileFileName) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetInputProfileFile", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetInputProfileFile(bstrProfileFileName);
        }
        
        public virtual void SetOutputVideoFile(string bstrVideoFileName) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetOutputVideoFile", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetOutputVideoFile(bstrVideoFileName);
        }
        
        /// <summary>
        /// All seven values are forwarded without range checks, so zero or negative ints reach the
        /// control exactly as passed.
        /// </summary>
        public virtual void SetVideoParams(PRXENCLib.ProxyEncoderMode eMode, int ulFrameWidth, int ulFrameHeight, int ulQuality, int ulPeakBitRate, int ulTimePerFrame, int ulKeyFrameDistance) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetVideoParams", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetVideoParams(eMode, ulFrameWidth, ulFrameHeight, ulQuality, ulPeakBitRate, ulTimePerFrame, ulKeyFrameDistance);
        }
        
        /// <summary>
        /// Start and end are forwarded unchanged; nothing here checks that start comes before end.
        /// </summary>
        public virtual void SetInputVideoRange(int lVideoStartTime, int lVideoEndTime) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetInputVideoRange", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetInputVideoRange(lVideoStartTime, lVideoEndTime);
        }
        
        public virtual void SetInputAudioRange(int lAudioStartTime, int lAudioEndTime) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetInputAudioRange", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetInputAudioRange(lAudioStartTime, lAudioEndTime);
        }
        
        /// <summary>
        /// A single offset forwarded unchanged; any sign or size limits are left to the COM
        /// control.
        /// </summary>
        public virtual void SetInputAudioOffset(int lAudioStartOffset) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetInputAudioOffset", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetInputAudioOffset(lAudioStartOffset);
        }
        
        /// <summary>
        /// The four metadata strings are forwarded in this order; null or empty strings are not
        /// filtered.
        /// </summary>
        public virtual void SetOutputDescription(string bstrAuthor, string bstrCopyRight, string bstrTitle, string bstrDescription) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetOutputDescription", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetOutputDescription(bstrAuthor, bstrCopyRight, bstrTitle, bstrDescription);
        }
        
        public virtual void SetVideoCodecInfo(string bstrVideoCodecName) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetVideoCodecInfo", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetVideoCodecInfo(bstrVideoCodecName);
        }
        
        /// <summary>
        /// Codec and format names are forwarded together in one call, with no check that the format
        /// belongs to the codec.
        /// </summary>
        public virtual void SetAudioCodecInfo(string bstrAudioCodecName, string bstrAudioFormatName) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetAudioCodecInfo", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetAudioCodecInfo(bstrAudioCodecName, bstrAudioFormatName);
        }
        
        /// <summary>
        /// Returns as soon as the COM call returns. Whatever the control reports afterward reaches
        /// .NET code only through the events, and only if CreateSink joined the connection point.
        /// </summary>
        public virtual void StartEncoding() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("StartEncoding", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.StartEncoding();
        }
        
        /// <summary>
        /// Forwarded with no state check on this side; calling it when nothing is encoding is left
        /// to the control to handle.
        /// </summary>
        public virtual void CancelEncoding() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CancelEncoding", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.CancelEncoding();
        }
        
        /// <summary>
        /// Returns the control's string as is. Any int is forwarded, including the lErrorID that
        /// onEncodeError hands to its handlers.
        /// </summary>
        public virtual string GetErrorDescription(int lErrorID) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetErrorDescription", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            string retVal = this.ocx.GetErrorDescription(lErrorID);
            return retVal;
        }
        
        /// <summary>
        /// AxHost calls this after AttachInterfaces, so ocx is already set when the cookie is
        /// built. Creating the multicaster and the cookie joins the control's _ProxyEncoderEvents
        /// connection point. Any exception is caught and dropped: the control still loads, but
        /// cookie may stay null and none of the events will fire.
        /// </summary>
        protected override void CreateSink() {
            try {
                this.eventMulticaster = new AxProxyEncoderEventMulticaster(this);
                this.cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(PRXENCLib._ProxyEncoderEvents));
            }
            catch (System.Exception ) {
            }
        }
        
        /// <summary>
        /// Breaks the connection made in CreateSink. If CreateSink failed, cookie is null and the
        /// resulting exception is swallowed here like any other.
        /// </summary>
        protected override void DetachSink() {
            try {
                this.cookie.Disconnect();
            }
            catch (System.Exception ) {
            }
        }
        
        /// <summary>
        /// Casts the hosted COM object to IProxyEncoder. A failed cast is swallowed and leaves ocx
        /// null, so later calls throw InvalidActiveXStateException instead of failing here.
        /// </summary>
        protected override void AttachInterfaces() {
            try {
                this.ocx = ((PRXENCLib.IProxyEncoder)(this.GetOcx()));
            }
            catch (System.Exception ) {
            }
        }
        
        /// <summary>
        /// Called only by the multicaster. The null check skips the call when no handler is
        /// attached, and the handlers run synchronously inside the COM callback that triggered
        /// them.
        /// </summary>
        internal void RaiseOnonConnectProgress(object sender, _ProxyEncoderEvents_onConnectProgressEvent e) {
            if ((this.onConnectProgressEvent != null)) {
                this.onConnectProgressEvent(sender, e);
            }
        }
        
        internal void RaiseOnonConnectVideoSuccess(object sender, _ProxyEncoderEvents_onConnectVideoSuccessEvent e) {
            if ((this.onConnectVideoSuccessEvent != null)) {
                this.onConnectVideoSuccessEvent(sender, e);
            }
        }
        
        internal void RaiseOnonConnectAudioSuccess(object sender, _ProxyEncoderEvents_onConnectAudioSuccessEvent e) {
            if ((this.onConnectAudioSuccessEvent != null)) {
                this.onConnectAudioSuccessEvent(sender, e);
            }
        }
        
        internal void RaiseOnonEncodeStart(object sender, _ProxyEncoderEvents_onEncodeStartEvent e) {
            if ((this.onEncodeStartEvent != null)) {
                this.onEncodeStartEvent(sender, e);
            }
        }
        
        internal void RaiseOnonEncodeProgress(object sender, _ProxyEncoderEvents_onEncodeProgressEvent e) {
            if ((this.onEncodeProgressEvent != null)) {
                this.onEncodeProgressEvent(sender, e);
            }
        }
        
        internal void RaiseOnonEncodeComplete(object sender, _ProxyEncoderEvents_onEncodeCompleteEvent e) {
            if ((this.onEncodeCompleteEvent != null)) {
                this.onEncodeCompleteEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Same guard as the other Raise methods; an error callback with no subscribed handler is
        /// silently dropped.
        /// </summary>
        internal void RaiseOnonEncodeError(object sender, _ProxyEncoderEvents_onEncodeErrorEvent e) {
            if ((this.onEncodeErrorEvent != null)) {
                this.onEncodeErrorEvent(sender, e);
            }
        }
    }
    
    /// <summary>
    /// Handler signatures for the seven events; each handler receives the wrapper control as sender
    /// and a one-field args object.
    /// </summary>
    public delegate void _ProxyEncoderEvents_onConnectProgressEventHandler(object sender, _ProxyEncoderEvents_onConnectProgressEvent e);
    
    public delegate void _ProxyEncoderEvents_onConnectVideoSuccessEventHandler(object sender, _ProxyEncoderEvents_onConnectVideoSuccessEvent e);
    
    public delegate void _ProxyEncoderEvents_onConnectAudioSuccessEventHandler(object sender, _ProxyEncoderEvents_onConnectAudioSuccessEvent e);
    
    public delegate void _ProxyEncoderEvents_onEncodeStartEventHandler(object sender, _ProxyEncoderEvents_onEncodeStartEvent e);
    
    public delegate void _ProxyEncoderEvents_onEncodeProgressEventHandler(object sender, _ProxyEncoderEvents_onEncodeProgressEvent e);
    
    public delegate void _ProxyEncoderEvents_onEncodeCompleteEventHandler(object sender, _ProxyEncoderEvents_onEncodeCompleteEvent e);
    
    public delegate void _ProxyEncoderEvents_onEncodeErrorEventHandler(object sender, _ProxyEncoderEvents_onEncodeErrorEvent e);
    
    /// <summary>
    /// Each args class just holds the single int from its matching COM callback. The constructor
    /// sets it, but it stays a public mutable field that handlers can change.
    /// </summary>
    public class _ProxyEncoderEvents_onConnectProgressEvent {
        public int ulProgress;

        public _ProxyEncoderEvents_onConnectProgressEvent(int ulProgress) {
            this.ulProgress = ulProgress;
        }
    }

    public class _ProxyEncoderEvents_onConnectVideoSuccessEvent {
        public int ulLength;

        public _ProxyEncoderEvents_onConnectVideoSuccessEvent(int ulLength) {
            this.ulLength = ulLength;
        }
    }

    public class _ProxyEncoderEvents_onConnectAudioSuccessEvent {
        public int ulLength;

        public _ProxyEncoderEvents_onConnectAudioSuccessEvent(int ulLength) {
            this.ulLength = ulLength;
        }
    }

    public class _ProxyEncoderEvents_onEncodeStartEvent {
        public int ulLength;

        public _ProxyEncoderEvents_onEncodeStartEvent(int ulLength) {
            this.ulLength = ulLength;
        }
    }

    /// <summary>
    /// Unlike the args that carry a length, this one holds ulTime, copied unchanged from the
    /// callback.
    /// </summary>
    public class _ProxyEncoderEvents_onEncodeProgressEvent {
        public int ulTime;

        public _ProxyEncoderEvents_onEncodeProgressEvent(int ulTime) {
            this.ulTime = ulTime;
        }
    }

    public class _ProxyEncoderEvents_onEncodeCompleteEvent {
        public int ulLength;

        public _ProxyEncoderEvents_onEncodeCompleteEvent(int ulLength) {
            this.ulLength = ulLength;
        }
    }

    /// <summary>
    /// Holds an int of the same type as the parameter of GetErrorDescription, which returns the
    /// control's string for an id.
    /// </summary>
    public class _ProxyEncoderEvents_onEncodeErrorEvent {
        public int lErrorID;

        public _ProxyEncoderEvents_onEncodeErrorEvent(int lErrorID) {
            this.lErrorID = lErrorID;
        }
    }

    /// <summary>
    /// ClassInterfaceType.None stops .NET from generating a class interface, so COM sees this
    /// object only through _ProxyEncoderEvents.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxProxyEncoderEventMulticaster : PRXENCLib._ProxyEncoderEvents {
        /// <summary>
        /// Back reference used to raise the events. It is also passed as the sender, so handlers
        /// see the wrapper control rather than this sink.
        /// </summary>
        private AxProxyEncoder parent;
        public AxProxyEncoderEventMulticaster(AxProxyEncoder parent) {
            this.parent = parent;
        }
        /// <summary>
        /// Each callback copies its int into a new args object and forwards it at once; nothing is
        /// queued or moved to another thread here.
        /// </summary>
        public virtual void onConnectProgress(int ulProgress) {
            _ProxyEncoderEvents_onConnectProgressEvent e = new _ProxyEncoderEvents_onConnectProgressEvent(ulProgress);
            this.parent.RaiseOnonConnectProgress(this.parent, e);
        }

        public virtual void onConnectVideoSuccess(int ulLength) {
            _ProxyEncoderEvents_onConnectVideoSuccessEvent e = new _ProxyEncoderEvents_onConnectVideoSuccessEvent(ulLength);
            this.parent.RaiseOnonConnectVideoSuccess(this.parent, e);
        }

        public virtual void onConnectAudioSuccess(int ulLength) {
            _ProxyEncoderEvents_onConnectAudioSuccessEvent e = new _ProxyEncoderEvents_onConnectAudioSuccessEvent(ulLength);
            this.parent.RaiseOnonConnectAudioSuccess(this.parent, e);
        }

        public virtual void onEncodeStart(int ulLength) {
            _ProxyEncoderEvents_onEncodeStartEvent e = new _ProxyEncoderEvents_onEncodeStartEvent(ulLength);
            this.parent.RaiseOnonEncodeStart(this.parent, e);
        }

        public virtual void onEncodeProgress(int ulTime) {
            _ProxyEncoderEvents_onEncodeProgressEvent e = new _ProxyEncoderEvents_onEncodeProgressEvent(ulTime);
            this.parent.RaiseOnonEncodeProgress(this.parent, e);
        }

        public virtual void onEncodeComplete(int ulLength) {
            _ProxyEncoderEvents_onEncodeCompleteEvent e = new _ProxyEncoderEvents_onEncodeCompleteEvent(ulLength);
            this.parent.RaiseOnonEncodeComplete(this.parent, e);
        }

        /// <summary>
        /// The error id goes through exactly like the other callbacks; no lookup of its description
        /// happens at this point.
        /// </summary>
        public virtual void onEncodeError(int lErrorID) {
            _ProxyEncoderEvents_onEncodeErrorEvent e = new _ProxyEncoderEvents_onEncodeErrorEvent(lErrorID);
            this.parent.RaiseOnonEncodeError(this.parent, e);
        }
    }
}
