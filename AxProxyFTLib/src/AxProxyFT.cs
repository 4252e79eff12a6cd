/*
 * Wraps a COM ActiveX control as a Windows Forms control, so .NET code can host it, read and set
 * its properties, call its commands and subscribe to its events. AxHost creates the ActiveX
 * instance from the class id given to the base constructor. AttachInterfaces then stores that
 * instance in the ocx field, and CreateSink registers an event sink with it through a COM
 * connection point. Each public property and public method checks ocx and forwards the call
 * unchanged, so none of them work until that field is set. Events flow the other way: the sink
 * object is handed this control, subscribers sit in private delegate fields, and the internal
 * Raise methods invoke them.
 */
namespace AxProxyFTLib
{
    using PRXCMNLib;
    using ProxyFTLib;
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    /// <summary>
    /// The Clsid attribute and the string passed to the base constructor carry the same class id,
    /// and AxHost uses it to locate and create the COM control. Keep the two in step: if only one
    /// is changed, the designer and the runtime would refer to different controls.
    /// DesignTimeVisible(true) lets the control be placed from a designer toolbox.
    /// </summary>
    [AxHost.Clsid("{f6323133-2910-11e2-a0ac-005056c00008}"), DesignTimeVisible(true)]
    public class AxProxyFT : AxHost
    {
        /// <summary>
        /// Live COM interface of the hosted control, assigned only in AttachInterfaces. It stays
        /// null until that runs, and also stays null if the cast there throws. In either case every
        /// forwarding member below throws InvalidActiveXStateException instead of reaching the
        /// control.
        /// </summary>
        private IProxyFT ocx;

        /// <summary>
        /// Sink object built in CreateSink with a reference to this control, then registered with
        /// the COM control through cookie so the control has something to call back into.
        /// </summary>
        private AxProxyFTEventMulticaster eventMulticaster;

        /// <summary>
        /// Subscription handle returned when the sink was registered; DetachSink calls Disconnect
        /// on it. It remains null if CreateSink threw before assigning it.
        /// </summary>
        private ConnectionPointCookie cookie;

        /// <summary>
        /// One private delegate field per event, each starting null to mean no subscribers. Only
        /// the matching add and remove accessors below change a field, and only the matching Raise
        /// method reads it.
        /// </summary>
        private EventHandler ononConnectSucceededEvent;

        private _ProxyFTEvents_onConnectFailedEventHandler ononConnectFailedEvent;

        private _ProxyFTEvents_onDisconnectEventHandler ononDisconnectEvent;

        private _ProxyFTEvents_onUpdateUIEventHandler ononUpdateUIEvent;

        /// <summary>
        /// The onComplete and onCancel fields use plain EventHandler, so their subscribers receive
        /// only a sender and EventArgs, with no event-specific data.
        /// </summary>
        private EventHandler ononCompleteEvent;

        private EventHandler ononCancelEvent;

        private _ProxyFTEvents_onJobErrorEventHandler ononJobErrorEvent;

        private _ProxyFTEvents_onConnectProgressEventHandler ononConnectProgressEvent;

        /// <summary>
        /// Nothing but the class id is set up here; AxHost creates the ActiveX instance later, so
        /// ocx is still null right after construction and any property access at that point throws.
        /// </summary>
        public AxProxyFT()
            : base("f6323133-2910-11e2-a0ac-005056c00008")
        {
        }

        /// <summary>
        /// Integer forwarded to the control as it is, with no range check in this class, so any
        /// limit or unit is enforced by the control alone. Hidden serialization stops the Forms
        /// designer from writing this value into form code, so it has to be assigned at run time
        /// once the control exists.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(0x1c)]
        public virtual int deadConnectionTimeout
        {
            // Every getter and setter in this class uses the same guard: check ocx first, so that
            // an access made before the COM instance is attached fails with
            // InvalidActiveXStateException. That exception names the member and the kind of
            // access, which a bare NullReferenceException would not.
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("deadConnectionTimeout", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.deadConnectionTimeout;
            }
            set
            {
                // The PropertySet kind in this exception tells the caller that assigning failed,
                // as opposed to reading, which uses PropertyGet above.
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("deadConnectionTimeout", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.deadConnectionTimeout = value;
            }
        }

        /// <summary>
        /// Read-only: there is no setter, so .NET code can observe this state but never change it
        /// through the wrapper.
        /// </summary>
        [DispId(0x19), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool isBusy
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("isBusy", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.isBusy;
            }
        }

        /// <summary>
        /// Browsable(false) keeps this object-valued property out of the property grid. The
        /// IProxyStation object returned by the control is handed back directly, with no wrapping
        /// or copying in this class.
        /// </summary>
        [DispId(1), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public virtual IProxyStation currentStation
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("currentStation", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.currentStation;
            }
        }

        /// <summary>
        /// Read-only. The pane object can be fetched but not replaced through this wrapper, and the
        /// same holds for rightPane below.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), DispId(2)]
        public virtual ProxyFTPane leftPane
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("leftPane", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.leftPane;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(3), Browsable(false)]
        public virtual ProxyFTPane rightPane
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("rightPane", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.rightPane;
            }
        }

        /// <summary>
        /// enableGet through enableCreateDir (DispIds 4 to 10) are read/write flags forwarded
        /// unchanged. The isEnabled properties further down read separate values from the control
        /// and are not computed from these flags in this class.
        /// </summary>
        [DispId(4), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool enableGet
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("enableGet", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.enableGet;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("enableGet", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.enableGet = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(5)]
        public virtual bool enablePut
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("enablePut", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.enablePut;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("enablePut", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.enablePut = value;
            }
        }

        [DispId(6), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool enableDelete
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("enableDelete", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.enableDelete;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("enableDelete", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.enableDelete = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(7)]
        public virtual bool enableRename
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("enableRename", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.enableRename;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("enableRename", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.enableRename = value;
            }
        }

        [DispId(8), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool enableMove
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("enableMove", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.enableMove;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("enableMove", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.enableMove = value;
            }
        }

        [DispId(9), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool enableListDir
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("enableListDir", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.enableListDir;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("enableListDir", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.enableListDir = value;
            }
        }

        [DispId(10), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool enableCreateDir
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("enableCreateDir", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.enableCreateDir;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("enableCreateDir", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.enableCreateDir = value;
            }
        }

        /// <summary>
        /// The setter passes any int through, negative or oversized values included, so it is the
        /// control that decides what it accepts.
        /// </summary>
        [DispId(11), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int splitterWidth
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("splitterWidth", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.splitterWidth;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("splitterWidth", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.splitterWidth = value;
            }
        }

        /// <summary>
        /// Pairs with splitterWidth above: same guard, same unchecked forwarding, with DispId 12
        /// following 11.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(12)]
        public virtual int splitterHeight
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("splitterHeight", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.splitterHeight;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("splitterHeight", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.splitterHeight = value;
            }
        }

        /// <summary>
        /// Boolean view option forwarded as it is; toggling it from .NET goes straight to the
        /// control with no local state kept.
        /// </summary>
        [DispId(13), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool viewAttributes
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("viewAttributes", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.viewAttributes;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("viewAttributes", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.viewAttributes = value;
            }
        }

        [DispId(14), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool viewHiddenSystemFiles
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("viewHiddenSystemFiles", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.viewHiddenSystemFiles;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("viewHiddenSystemFiles", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.viewHiddenSystemFiles = value;
            }
        }

        /// <summary>
        /// isEnabledGet through isEnabledSelectAll have getters only. Each call reads the current
        /// value from the control, with nothing cached here, so two reads in a row can differ if
        /// the control's state changed between them.
        /// </summary>
        [DispId(15), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool isEnabledGet
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("isEnabledGet", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.isEnabledGet;
            }
        }

        [DispId(0x10), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool isEnabledPut
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("isEnabledPut", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.isEnabledPut;
            }
        }

        [DispId(0x11), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool isEnabledDelete
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("isEnabledDelete", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.isEnabledDelete;
            }
        }

        [DispId(0x12), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool isEnabledRename
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("isEnabledRename", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.isEnabledRename;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(0x13)]
        public virtual bool isEnabledMove
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("isEnabledMove", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.isEnabledMove;
            }
        }

        /// <summary>
        /// DispId 20 written in decimal equals 0x14, which places it between isEnabledMove at 0x13
        /// and isEnabledCreateDir at 0x15.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(20)]
        public virtual bool isEnabledListDir
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("isEnabledListDir", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.isEnabledListDir;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(0x15)]
        public virtual bool isEnabledCreateDir
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("isEnabledCreateDir", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.isEnabledCreateDir;
            }
        }

        /// <summary>
        /// No enable flag with a setter matches this one in this class, so select-all availability
        /// can only be read, not switched, from here.
        /// </summary>
        [DispId(0x16), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool isEnabledSelectAll
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("isEnabledSelectAll", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.isEnabledSelectAll;
            }
        }

        /// <summary>
        /// The version object comes straight from the control and is hidden from the property grid;
        /// the wrapper neither builds nor caches it.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(0x17)]
        public virtual IProxyVersion Version
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("Version", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Version;
            }
        }

        /// <summary>
        /// This is the only object-valued property here that has a setter. The assigned
        /// IProxyCustomization goes to the control unchanged, and because no check is made in this
        /// class, null is forwarded too.
        /// </summary>
        [Browsable(false), DispId(0x18), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual IProxyCustomization customization
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("customization", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.customization;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("customization", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.customization = value;
            }
        }

        /// <summary>
        /// Read-only flag; isEncrypted, workstationID and encryptionState occupy the consecutive
        /// DispIds 0x1d, 30 and 0x1f.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(0x1d)]
        public virtual bool isEncrypted
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("isEncrypted", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.isEncrypted;
            }
        }

        /// <summary>
        /// DispId 30 in decimal equals 0x1e, the slot between isEncrypted at 0x1d and
        /// encryptionState at 0x1f. The string comes from the control on every read.
        /// </summary>
        [DispId(30), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string workstationID
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("workstationID", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.workstationID;
            }
        }

        [DispId(0x1f), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual IProxyEncryptionState encryptionState
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("encryptionState", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.encryptionState;
            }
        }

        /// <summary>
        /// Read-only here. connectToHost and connectToHostViaGateway take an IProxyCertError
        /// argument of the same type, which is passed in separately.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(0x20), Browsable(false)]
        public virtual IProxyCertError certError
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("certError", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.certError;
            }
        }

        /// <summary>
        /// Integer setting with getter and setter, forwarded with no validation, so the set of
        /// accepted values is defined entirely by the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(0x21)]
        public virtual int displayMessages
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("displayMessages", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.displayMessages;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("displayMessages", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.displayMessages = value;
            }
        }

        /// <summary>
        /// String forwarded both ways unchanged, null included, since no check is made in this
        /// class.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(0x22)]
        public virtual string appname
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("appname", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.appname;
            }
            set
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("appname", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.appname = value;
            }
        }

        /// <summary>
        /// Read-only and hidden from the property grid; it is the last property, at DispId 0x23.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(0x23)]
        public virtual IProxyServerAuthInfo serverAuthInfo
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("serverAuthInfo", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.serverAuthInfo;
            }
        }

        /// <summary>
        /// The custom accessors store subscribers in the private field. Synchronized takes a lock
        /// on this instance for each add and remove, so concurrent subscribe and unsubscribe calls
        /// on one control cannot lose an update. Delegate.Combine on a null field returns the new
        /// handler on its own.
        /// </summary>
        public event EventHandler onConnectSucceeded
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.ononConnectSucceededEvent = (EventHandler)Delegate.Combine(this.ononConnectSucceededEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                // Delegate.Remove of a handler that was never added leaves the list as it was. If
                // a handler was added twice, one removal drops only its last occurrence. Removing
                // the final handler sets the field back to null, which the Raise method treats as
                // no subscribers.
                this.ononConnectSucceededEvent = (EventHandler)Delegate.Remove(this.ononConnectSucceededEvent, value);
            }
        }

        /// <summary>
        /// The event types below that are not EventHandler stand beside the forwarder. Their
        /// argument classes carry the data the control sends with the event.
        /// </summary>
        public event _ProxyFTEvents_onConnectFailedEventHandler onConnectFailed
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.ononConnectFailedEvent = (_ProxyFTEvents_onConnectFailedEventHandler)Delegate.Combine(this.ononConnectFailedEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.ononConnectFailedEvent = (_ProxyFTEvents_onConnectFailedEventHandler)Delegate.Remove(this.ononConnectFailedEvent, value);
            }
        }

        /// <summary>
        /// Same locked accessor pattern; subscribers get the _ProxyFTEvents_onDisconnectEvent
        /// object that RaiseOnonDisconnect receives.
        /// </summary>
        public event _ProxyFTEvents_onDisconnectEventHandler onDisconnect
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.ononDisconnectEvent = (_ProxyFTEvents_onDisconnectEventHandler)Delegate.Combine(this.ononDisconnectEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.ononDisconnectEvent = (_ProxyFTEvents_onDisconnectEventHandler)Delegate.Remove(this.ononDisconnectEvent, value);
            }
        }

        /// <summary>
        /// Same locked pattern for onUpdateUI; its field is read only by RaiseOnonUpdateUI.
        /// </summary>
        public event _ProxyFTEvents_onUpdateUIEventHandler onUpdateUI
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.ononUpdateUIEvent = (_ProxyFTEvents_onUpdateUIEventHandler)Delegate.Combine(this.ononUpdateUIEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.ononUpdateUIEvent = (_ProxyFTEvents_onUpdateUIEventHandler)Delegate.Remove(this.ononUpdateUIEvent, value);
            }
        }

        /// <summary>
        /// Uses plain EventHandler, so handlers written for any EventHandler-based event can
        /// subscribe directly.
        /// </summary>
        public event EventHandler onComplete
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.ononCompleteEvent = (EventHandler)Delegate.Combine(this.ononCompleteEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.ononCompleteEvent = (EventHandler)Delegate.Remove(this.ononCompleteEvent, value);
            }
        }

        public event EventHandler onCancel
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.ononCancelEvent = (EventHandler)Delegate.Combine(this.ononCancelEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.ononCancelEvent = (EventHandler)Delegate.Remove(this.ononCancelEvent, value);
            }
        }

        /// <summary>
        /// Same locked pattern; job error data reaches subscribers only through the argument object
        /// passed to RaiseOnonJobError.
        /// </summary>
        public event _ProxyFTEvents_onJobErrorEventHandler onJobError
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.ononJobErrorEvent = (_ProxyFTEvents_onJobErrorEventHandler)Delegate.Combine(this.ononJobErrorEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.ononJobErrorEvent = (_ProxyFTEvents_onJobErrorEventHandler)Delegate.Remove(this.ononJobErrorEvent, value);
            }
        }

        /// <summary>
        /// Same locked pattern; the last of the event declarations, paired with
        /// RaiseOnonConnectProgress at the end of the class.
        /// </summary>
        public event _ProxyFTEvents_onConnectProgressEventHandler onConnectProgress
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.ononConnectProgressEvent = (_ProxyFTEvents_onConnectProgressEventHandler)Delegate.Combine(this.ononConnectProgressEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.ononConnectProgressEvent = (_ProxyFTEvents_onConnectProgressEventHandler)Delegate.Remove(this.ononConnectProgressEvent, value);
            }
        }

        /// <summary>
        /// Both COM objects go straight to the control with no null check in this class. The method
        /// returns void, so the wrapper gives the caller no outcome value.
        /// </summary>
        public virtual void connectToHost(IProxyStation pHost, IProxyCertError pCertError)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("connectToHost", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.connectToHost(pHost, pCertError);
        }

        /// <summary>
        /// All three strings go to the control unchanged, null included. Their format is defined by
        /// the control, not by this class.
        /// </summary>
        public virtual void connectToHostByName(string bstrProtocol, string bstrStationSpecifier, string bstrCredentials)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("connectToHostByName", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.connectToHostByName(bstrProtocol, bstrStationSpecifier, bstrCredentials);
        }

        /// <summary>
        /// The five arguments are forwarded in the order they are declared. Four of them are
        /// strings, so reordering parameters here would compile and silently put values into the
        /// wrong COM slots.
        /// </summary>
        public virtual void connectToHostViaGateway(string bstrProtocol, string bstrGatewayStationSpecifier, string bstrHostKey, string bstrCredentials, IProxyCertError pCertError)
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("connectToHostViaGateway", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.connectToHostViaGateway(bstrProtocol, bstrGatewayStationSpecifier, bstrHostKey, bstrCredentials, pCertError);
        }

        /// <summary>
        /// Takes no arguments; the ocx guard still applies, so calling it before the control exists
        /// throws rather than doing nothing.
        /// </summary>
        public virtual void disconnect()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("disconnect", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.disconnect();
        }

        /// <summary>
        /// refresh, selectAll and cancel, like the file commands below, forward a call with no
        /// arguments and return nothing.
        /// </summary>
        public virtual void refresh()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("refresh", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.refresh();
        }

        public virtual void selectAll()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("selectAll", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.selectAll();
        }

        /// <summary>
        /// get, put, del, rename, move, listDir and createDir take no arguments, so nothing here
        /// says what they act on; that is decided inside the control.
        /// </summary>
        public virtual void get()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("get", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.get();
        }

        public virtual void put()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("put", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.put();
        }

        public virtual void del()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("del", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.del();
        }

        public virtual void rename()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("rename", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.rename();
        }

        public virtual void move()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("move", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.move();
        }

        public virtual void listDir()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("listDir", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.listDir();
        }

        public virtual void createDir()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("createDir", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.createDir();
        }

        /// <summary>
        /// Uses the same ocx guard as the other commands, so cancel throws
        /// InvalidActiveXStateException when no instance is attached.
        /// </summary>
        public virtual void cancel()
        {
            if (this.ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("cancel", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.cancel();
        }

        /// <summary>
        /// AxHost calls this to hook up events. The multicaster is created first because
        /// ConnectionPointCookie needs the sink to register it with the control's _ProxyFTEvents
        /// connection point, and it passes ocx, so it depends on AttachInterfaces having already
        /// set that field. If either step throws, the exception is discarded and cookie stays
        /// unset; events then do not come through this sink, while properties and methods still
        /// work.
        /// </summary>
        protected override void CreateSink()
        {
            try
            {
                this.eventMulticaster = new AxProxyFTEventMulticaster(this);
                this.cookie = new ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(_ProxyFTEvents));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Ends the subscription made in CreateSink. If cookie was never assigned, the call throws,
        /// the catch discards the exception, and detaching simply does nothing.
        /// </summary>
        protected override void DetachSink()
        {
            try
            {
                this.cookie.Disconnect();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// AxHost calls this once the COM instance exists. GetOcx returns that instance, and the
        /// cast selects the IProxyFT interface that every wrapper member uses. If the cast throws,
        /// the exception is discarded and ocx stays null, so the failure shows up later as
        /// InvalidActiveXStateException from whichever member is used first.
        /// </summary>
        protected override void AttachInterfaces()
        {
            try
            {
                this.ocx = (IProxyFT)this.GetOcx();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Internal, so these Raise methods are reachable only from within this assembly, and they
        /// are the only code here that invokes the subscriber fields. With no subscribers the field
        /// is null and nothing happens. Otherwise the handlers run in subscription order on the
        /// calling thread, and an exception thrown by one handler stops the rest and propagates to
        /// the caller. The sender is passed on as given, not replaced with this control.
        /// </summary>
        internal void RaiseOnonConnectSucceeded(object sender, EventArgs e)
        {
            if (this.ononConnectSucceededEvent != null)
            {
                this.ononConnectSucceededEvent(sender, e);
            }
        }

        /// <summary>
        /// The event-specific argument object is handed to subscribers unchanged; this method
        /// neither creates nor alters it.
        /// </summary>
        internal void RaiseOnonConnectFailed(object sender, _ProxyFTEvents_onConnectFailedEvent e)
        {
            if (this.ononConnectFailedEvent != null)
            {
                this.ononConnectFailedEvent(sender, e);
            }
        }

        /// <summary>
        /// Same null check and pass-through; if no handler is subscribed to onDisconnect, the call
        /// returns without effect.
        /// </summary>
        internal void RaiseOnonDisconnect(object sender, _ProxyFTEvents_onDisconnectEvent e)
        {
            if (this.ononDisconnectEvent != null)
            {
                this.ononDisconnectEvent(sender, e);
            }
        }

        /// <summary>
        /// Same pattern for onUpdateUI; the argument object reaches every subscriber as the same
        /// instance.
        /// </summary>
        internal void RaiseOnonUpdateUI(object sender, _ProxyFTEvents_onUpdateUIEvent e)
        {
            if (this.ononUpdateUIEvent != null)
            {
                this.ononUpdateUIEvent(sender, e);
            }
        }

        /// <summary>
        /// Plain EventArgs pass-through for onComplete; nothing is raised while the field is null.
        /// </summary>
        internal void RaiseOnonComplete(object sender, EventArgs e)
        {
            if (this.ononCompleteEvent != null)
            {
                this.ononCompleteEvent(sender, e);
            }
        }

        /// <summary>
        /// Plain EventArgs pass-through for onCancel, following the same null-check rule.
        /// </summary>
        internal void RaiseOnonCancel(object sender, EventArgs e)
        {
            if (this.ononCancelEvent != null)
            {
                this.ononCancelEvent(sender, e);
            }
        }

        /// <summary>
        /// Forwards the job error argument object unchanged to the onJobError subscribers, if any.
        /// </summary>
        internal void RaiseOnonJobError(object sender, _ProxyFTEvents_onJobErrorEvent e)
        {
            if (this.ononJobErrorEvent != null)
            {
                this.ononJobErrorEvent(sender, e);
            }
        }

        /// <summary>
        /// Last of the Raise methods: the same null check and pass-through, feeding
        /// onConnectProgress subscribers.
        /// </summary>
        internal void RaiseOnonConnectProgress(object sender, _ProxyFTEvents_onConnectProgressEvent e)
        {
            if (this.ononConnectProgressEvent != null)
            {
                this.ononConnectProgressEvent(sender, e);
            }
        }
    }
}
