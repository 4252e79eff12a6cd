/*
 * Wraps the viewer ActiveX control for Windows Forms. Callers use the properties and methods of
 * AxProxyViewer, and each one checks that the control's interface is bound before forwarding the
 * call unchanged. AxHost drives the lifetime: AttachInterfaces fetches the interface into ocx,
 * CreateSink connects an AxProxyViewerEventMulticaster to the control's event interface through a
 * connection point, and DetachSink disconnects it. Control callbacks come back through the
 * multicaster into the internal RaiseOn methods, which fire the public events. ocx, the
 * multicaster and the cookie are the only shared state, and each is set inside a try block whose
 * exceptions are swallowed, so a failed step leaves its field null.
 */
namespace AxProxyCtlLib
{
    /// <summary>
    /// The viewer control's AxHost wrapper, as the other wrappers are written: each member forwards to
    /// the control's interface (ocx, bound in AttachInterfaces) and throws
    /// InvalidActiveXStateException while no control is attached; AxProxyViewerEventMulticaster
    /// re-raises the control's callbacks as the events below, with this wrapper as sender.
    /// </summary>
    [System.ComponentModel.DesignTimeVisibleAttribute(true)]
    public class AxProxyViewer : System.Windows.Forms.AxHost
    {
        /// <summary>
        /// Set only by AttachInterfaces. While it is null, every property and method below throws
        /// InvalidActiveXStateException instead of forwarding, so callers must wait until the
        /// control is attached.
        /// </summary>
        private ProxyCtlLib.IProxyViewer ocx;

        /// <summary>
        /// Receives the control's _ProxyViewerEvents callbacks and passes them to the RaiseOn
        /// methods. It is created in CreateSink and stays referenced here for as long as the
        /// connection lasts.
        /// </summary>
        private AxProxyViewerEventMulticaster eventMulticaster;

        /// <summary>
        /// Handle to the connection-point link made in CreateSink. DetachSink needs it to
        /// disconnect, and it stays null if CreateSink threw before it was assigned.
        /// </summary>
        private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;

        /// <summary>
        /// The viewer's class id appears nowhere in the code base, so the empty one stands here. On
        /// Windows the control's own class id goes in its place.
        /// </summary>
        public AxProxyViewer() :
                base("00000000-0000-0000-0000-000000000000")
        {
        }

        /// <summary>
        /// Hidden serialization keeps the designer from writing these read-only runtime values into
        /// generated code. Browsable(false) also hides currentStation from the property grid.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.BrowsableAttribute(false)]
        public virtual PRXCMNLib.IProxyStation currentStation
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("currentStation", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.currentStation;
            }
        }

        /// <summary>
        /// Unlike currentStation, sessionPosition and sessionLength stay browsable, and reading
        /// them still needs an attached control.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual double sessionPosition
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("sessionPosition", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // Returned exactly as the control reports it. No unit conversion or range check
                // happens in the wrapper.
                return this.ocx.sessionPosition;
            }
        }

        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual double sessionLength
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("sessionLength", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.sessionLength;
            }
        }

        /// <summary>
        /// These events are raised only through the RaiseOn methods below. The ones typed
        /// System.EventHandler carry no data; the others carry the matching
        /// _ProxyViewerEvents_...Event argument built by the multicaster.
        /// </summary>
        public event System.EventHandler onConnectSucceeded;
        public event _ProxyViewerEvents_onConnectFailedEventHandler onConnectFailed;
        public event _ProxyViewerEvents_onDisconnectEventHandler onDisconnect;
        public event System.EventHandler onHostModeSwitch;
        public event _ProxyViewerEvents_onHostMessageEventHandler onHostMessage;
        public event System.EventHandler onClearHostMessage;
        public event _ProxyViewerEvents_onMarkCompleteEventHandler onMarkComplete;
        public event System.EventHandler onCancelMarkMode;
        public event _ProxyViewerEvents_onSeekCompleteEventHandler onSeekComplete;
        public event _ProxyViewerEvents_onPlaybackProgressEventHandler onPlaybackProgress;
        public event System.EventHandler onEndOfSession;
        public event System.EventHandler onInputControlChanged;
        public event _ProxyViewerEvents_onNewPaletteEventHandler onNewPalette;
        public event _ProxyViewerEvents_onConnectProgressEventHandler onConnectProgress;
        public event System.EventHandler onConnectClipboard;
        public event System.EventHandler onDisconnectClipboard;
        public event _ProxyViewerEvents_onClipboardResultEventHandler onClipboardResult;
        public event _ProxyViewerEvents_onClipboardBusyEventHandler onClipboardBusy;

        /// <summary>
        /// dRate goes to the control unchecked. Any range the control rejects is enforced there,
        /// and its exceptions reach the caller, because nothing here catches them.
        /// </summary>
        public virtual void fastForward(double dRate)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("fastForward", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.fastForward(dRate);
        }

        public virtual void pause()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("pause", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.pause();
        }

        public virtual void resume()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("resume", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.resume();
        }

        /// <summary>
        /// Neither seek nor synchronize compares dPosition with sessionLength, so out-of-range
        /// positions reach the control unchanged.
        /// </summary>
        public virtual void seek(double dPosition)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("seek", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.seek(dPosition);
        }

        public virtual void synchronize(double dPosition)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("synchronize", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.synchronize(dPosition);
        }

        /// <summary>
        /// Of the three ways to start playback, only the file variant takes no IProxyCertError. All
        /// the strings, null included, are forwarded untouched.
        /// </summary>
        public virtual void playRecordedSessionURL(string bstrRecordingURL, string bstrCredentials, PRXCMNLib.IProxyCertError pCertError)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("playRecordedSessionURL", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.playRecordedSessionURL(bstrRecordingURL, bstrCredentials, pCertError);
        }

        public virtual void playRecordedSessionFile(string bstrFileName, string bstrCredentials)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("playRecordedSessionFile", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.playRecordedSessionFile(bstrFileName, bstrCredentials);
        }

        public virtual void connectToRecordedSession(string bstrProtocol, string bstrStationName, string bstrSessionKey, string bstrCredentials, PRXCMNLib.IProxyCertError pCertError)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("connectToRecordedSession", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.connectToRecordedSession(bstrProtocol, bstrStationName, bstrSessionKey, bstrCredentials, pCertError);
        }

        /// <summary>
        /// Relies on ocx already being bound, because the cookie connects to it. The multicaster is
        /// built first because the cookie needs it as the sink. If either step throws, the
        /// exception is swallowed and no events are ever raised.
        /// </summary>
        protected override void CreateSink()
        {
            try
            {
                this.eventMulticaster = new AxProxyViewerEventMulticaster(this);
                // The connection point is looked up by the _ProxyViewerEvents interface type, so
                // the multicaster must implement that interface.
                this.cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(ProxyCtlLib._ProxyViewerEvents));
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Any exception is swallowed, including the one thrown when CreateSink left cookie null,
        /// so detaching never throws.
        /// </summary>
        protected override void DetachSink()
        {
            try
            {
                this.cookie.Disconnect();
            }
            catch (System.Exception)
            {
            }
        }

        protected override void AttachInterfaces()
        {
            try
            {
                // If GetOcx returns an object without IProxyViewer, the cast throws, the exception
                // is swallowed and ocx keeps its previous value, which is null on the first
                // attach.
                this.ocx = ((ProxyCtlLib.IProxyViewer)(this.GetOcx()));
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Called by the multicaster for each control callback. Sender and arguments are passed on
        /// unchanged.
        /// </summary>
        internal void RaiseOnonConnectSucceeded(object sender, System.EventArgs e)
        {
            if ((this.onConnectSucceeded != null))
            {
                this.onConnectSucceeded(sender, e);
            }
        }

        /// <summary>
        /// Every RaiseOn method follows the same pattern: a null delegate means nobody subscribed,
        /// and the callback is then dropped without error.
        /// </summary>
        internal void RaiseOnonConnectFailed(object sender, _ProxyViewerEvents_onConnectFailedEvent e)
        {
            if ((this.onConnectFailed != null))
            {
                this.onConnectFailed(sender, e);
            }
        }

        internal void RaiseOnonDisconnect(object sender, _ProxyViewerEvents_onDisconnectEvent e)
        {
            if ((this.onDisconnect != null))
            {
                this.onDisconnect(sender, e);
            }
        }

        internal void RaiseOnonHostModeSwitch(object sender, System.EventArgs e)
        {
            if ((this.onHostModeSwitch != null))
            {
                this.onHostModeSwitch(sender, e);
            }
        }

        internal void RaiseOnonHostMessage(object sender, _ProxyViewerEvents_onHostMessageEvent e)
        {
            if ((this.onHostMessage != null))
            {
                this.onHostMessage(sender, e);
            }
        }

        internal void RaiseOnonClearHostMessage(object sender, System.EventArgs e)
        {
            if ((this.onClearHostMessage != null))
            {
                this.onClearHostMessage(sender, e);
            }
        }

        internal void RaiseOnonMarkComplete(object sender, _ProxyViewerEvents_onMarkCompleteEvent e)
        {
            if ((this.onMarkComplete != null))
            {
                this.onMarkComplete(sender, e);
            }
        }

        internal void RaiseOnonCancelMarkMode(object sender, System.EventArgs e)
        {
            if ((this.onCancelMarkMode != null))
            {
                this.onCancelMarkMode(sender, e);
            }
        }

        internal void RaiseOnonSeekComplete(object sender, _ProxyViewerEvents_onSeekCompleteEvent e)
        {
            if ((this.onSeekComplete != null))
            {
                this.onSeekComplete(sender, e);
            }
        }

        /// <summary>
        /// Handlers run synchronously on whatever thread the multicaster calls from, so slow work
        /// in a handler holds up the control's callback until it returns.
        /// </summary>
        internal void RaiseOnonPlaybackProgress(object sender, _ProxyViewerEvents_onPlaybackProgressEvent e)
        {
            if ((this.onPlaybackProgress != null))
            {
                this.onPlaybackProgress(sender, e);
            }
        }

        internal void RaiseOnonEndOfSession(object sender, System.EventArgs e)
        {
            if ((this.onEndOfSession != null))
            {
                this.onEndOfSession(sender, e);
            }
        }

        internal void RaiseOnonInputControlChanged(object sender, System.EventArgs e)
        {
            if ((this.onInputControlChanged != null))
            {
                this.onInputControlChanged(sender, e);
            }
        }

        internal void RaiseOnonNewPalette(object sender, _ProxyViewerEvents_onNewPaletteEvent e)
        {
            if ((this.onNewPalette != null))
            {
                this.onNewPalette(sender, e);
            }
        }

        internal void RaiseOnonConnectProgress(object sender, _ProxyViewerEvents_onConnectProgressEvent e)
        {
            if ((this.onConnectProgress != null))
            {
                this.onConnectProgress(sender, e);
            }
        }

        internal void RaiseOnonConnectClipboard(object sender, System.EventArgs e)
        {
            if ((this.onConnectClipboard != null))
            {
                this.onConnectClipboard(sender, e);
            }
        }

        internal void RaiseOnonDisconnectClipboard(object sender, System.EventArgs e)
        {
            if ((this.onDisconnectClipboard != null))
            {
                this.onDisconnectClipboard(sender, e);
            }
        }

        /// <summary>
        /// Clipboard result and busy notifications have their own argument types, and these are
        /// forwarded untouched like the rest.
        /// </summary>
        internal void RaiseOnonClipboardResult(object sender, _ProxyViewerEvents_onClipboardResultEvent e)
        {
            if ((this.onClipboardResult != null))
            {
                this.onClipboardResult(sender, e);
            }
        }

        internal void RaiseOnonClipboardBusy(object sender, _ProxyViewerEvents_onClipboardBusyEvent e)
        {
            if ((this.onClipboardBusy != null))
            {
                this.onClipboardBusy(sender, e);
            }
        }
    }
}
