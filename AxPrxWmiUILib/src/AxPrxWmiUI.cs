/*
 * Hosts a COM ActiveX control, identified by a CLSID, as a Windows Forms control through AxHost.
 * AxHost calls AttachInterfaces to cast the created control to IPrxWmiUI2 and store it in ocx.
 * Every property and method here forwards to ocx, and throws InvalidActiveXStateException while
 * ocx is null. CreateSink connects a multicaster to the control's _PrxWmiUIEvents connection
 * point. When the control fires onUpdateUI, the multicaster wraps the dispid and calls
 * RaiseOnonUpdateUI, which invokes the .NET onUpdateUI subscribers. DetachSink disconnects that
 * connection through the saved cookie.
 */
namespace AxPrxWmiUILib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.ComponentModel;
    using System.Windows.Forms;
    
    
    /// <summary>
    /// The CLSID given here is the same one the constructor passes to AxHost.
    /// </summary>
    [DesignTimeVisible(true)]
    [ClsidAttribute("{f632318f-2910-11e2-a0ac-005056c00008}")]
    public class AxPrxWmiUI : AxHost
    {
        /// <summary>
        /// Set only by AttachInterfaces. It stays null until then, or if the cast there fails, and
        /// every member checks it before forwarding.
        /// </summary>
        private PrxWmiUILib.IPrxWmiUI2 ocx;
        
        /// <summary>
        /// Receives the control's COM events and relays them to this wrapper; it is created in
        /// CreateSink.
        /// </summary>
        private AxPrxWmiUIEventMulticaster eventMulticaster;
        
        /// <summary>
        /// Returned when the multicaster is connected; DetachSink needs it to disconnect.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;
        
        /// <summary>
        /// AxHost creates the ActiveX control from this CLSID string, which is written without
        /// braces.
        /// </summary>
        public AxPrxWmiUI() : 
                base("f632318f-2910-11e2-a0ac-005056c00008")
        {
        }
        
        #region 属性

        /// <summary>
        /// DispId gives the COM dispatch ID of this member. Hidden and Browsable(false) keep it out
        /// of designer serialization and the property grid. It has a getter only.
        /// </summary>
        [DispId(100)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual PRXCMNLib.IProxyVersion Version
        {
            get
            {
                // A null ocx means the control was not created or did not cast. The exception
                // names the member and the kind of access.
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Version", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Version;
            }
        }
        
        /// <summary>
        /// Both the getter and the setter forward to the control, with the same null check.
        /// </summary>
        [DispId(101)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual PRXCMNLib.IProxyCustomization customization
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("customization", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.customization;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("customization", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.customization = value;
            }
        }
        
        /// <summary>
        /// Hidden from serialization but not marked Browsable(false), so it can still show in the
        /// property grid; it is read-only.
        /// </summary>
        [DispId(102)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string workstationID
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("workstationID", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.workstationID;
            }
        }
        
        /// <summary>
        /// The value is read from and written to the control, and no range check is made here.
        /// </summary>
        [DispId(103)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int splitterPos
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("splitterPos", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.splitterPos;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("splitterPos", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.splitterPos = value;
            }
        }
        
        /// <summary>
        /// The filter value is passed through unchanged in both directions.
        /// </summary>
        [DispId(104)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual PrxWmiUILib.PrxWmiUIFilter columnFilter
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("columnFilter", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.columnFilter;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("columnFilter", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.columnFilter = value;
            }
        }
        
        /// <summary>
        /// Read-only; the int comes straight from the control.
        /// </summary>
        [DispId(105)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int canDisplayByColumns
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("canDisplayByColumns", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.canDisplayByColumns;
            }
        }
        
        /// <summary>
        /// Settable counterpart to canDisplayByColumns, forwarded as an int.
        /// </summary>
        [DispId(106)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int displayByColumns
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("displayByColumns", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.displayByColumns;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("displayByColumns", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.displayByColumns = value;
            }
        }
        
        /// <summary>
        /// Read-only value taken directly from the control.
        /// </summary>
        [DispId(107)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int canFilterDisplay
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("canFilterDisplay", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.canFilterDisplay;
            }
        }

        #endregion
        #region 事件
        /// <summary>
        /// Holds the combined handlers; it is null while there are no subscribers.
        /// </summary>
        private _PrxWmiUIEvents_onUpdateUIEventHandler onUpdateUIEvent;
        /// <summary>
        /// Synchronized locks the instance, so concurrent add and remove calls cannot overwrite
        /// each other's Combine or Remove result.
        /// </summary>
        public event _PrxWmiUIEvents_onUpdateUIEventHandler onUpdateUI
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                onUpdateUIEvent = (_PrxWmiUIEvents_onUpdateUIEventHandler)Delegate.Combine(onUpdateUIEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                onUpdateUIEvent = (_PrxWmiUIEvents_onUpdateUIEventHandler)Delegate.Remove(onUpdateUIEvent, value);
            }
        }

        /// <summary>
        /// Called by the multicaster when the control fires the event. The null check skips the
        /// call when there are no subscribers.
        /// </summary>
        internal void RaiseOnonUpdateUI(object sender, _PrxWmiUIEvents_onUpdateUIEvent e)
        {
            if (onUpdateUIEvent !=null) onUpdateUIEvent(sender, e);
        }
        #endregion

        #region 方法
        /// <summary>
        /// All five arguments go to the control unchanged.
        /// </summary>
        public virtual void attachWbemLocator(object punkWbemLocator, string strNetworkResource, string strUser, string strPassword, string strAuthority)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("attachWbemLocator", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.attachWbemLocator(punkWbemLocator, strNetworkResource, strUser, strPassword, strAuthority);
        }
        
        /// <summary>
        /// The object is passed as is to the control's attachPrxHA.
        /// </summary>
        public virtual void attachPrxHA(object punkPrxHA)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("attachPrxHA", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.attachPrxHA(punkPrxHA);
        }
        
        /// <summary>
        /// Forwards to the control's refresh, with the same null-state check as the other methods.
        /// </summary>
        public virtual void refresh()
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("refresh", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.refresh();
        }
        #endregion

        /// <summary>
        /// The multicaster must exist before the cookie is made, because the cookie registers it
        /// with the control's _PrxWmiUIEvents connection point. If this fails, the exception is
        /// swallowed and no onUpdateUI events arrive.
        /// </summary>
        protected override void CreateSink()
        {
            // Create the Event Binder for _PrxWmiUIEvents
            try
            {
                this.eventMulticaster = new AxPrxWmiUIEventMulticaster(this);
                this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(PrxWmiUILib._PrxWmiUIEvents));
            }
            catch (Exception)
            {
            }
        }
        
        /// <summary>
        /// If CreateSink failed, cookie is null and the resulting exception is swallowed by the
        /// catch.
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
        /// GetOcx returns the hosted control object. If the cast to IPrxWmiUI2 throws, it is
        /// swallowed and ocx stays null, so later member calls raise InvalidActiveXStateException.
        /// </summary>
        protected override void AttachInterfaces()
        {
            try
            {
                this.ocx = ((PrxWmiUILib.IPrxWmiUI2)(this.GetOcx()));
            }
            catch (Exception)
            {
            }
        }
    }
    
    /// <summary>
    /// Event data for onUpdateUI; it carries only the dispid the control reported.
    /// </summary>
    public class _PrxWmiUIEvents_onUpdateUIEvent
    {
        public int dispid;
        public _PrxWmiUIEvents_onUpdateUIEvent(int dispid)
        {
            this.dispid = dispid;
        }
    }
    
    /// <summary>
    ///This class supports the AxActiveX infrastructure and is not intended to be used directly from your code.
    ///Please use AxPrxWmiUI instead.
    ///
    ///</summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class AxPrxWmiUIEventMulticaster : PrxWmiUILib._PrxWmiUIEvents
    {
        /// <summary>
        /// The wrapper whose handlers receive the relayed events.
        /// </summary>
        private AxPrxWmiUI parent;
        
        public AxPrxWmiUIEventMulticaster(AxPrxWmiUI parent)
        {
            this.parent = parent;
        }
        
        /// <summary>
        /// The control calls this through COM. For example, onUpdateUI(5) builds args with dispid 5
        /// and raises the event with the parent as sender.
        /// </summary>
        public virtual void onUpdateUI(int dispid)
        {
            _PrxWmiUIEvents_onUpdateUIEvent e = new _PrxWmiUIEvents_onUpdateUIEvent(dispid);
            this.parent.RaiseOnonUpdateUI(this.parent, e);
        }
        
    }
    
    /// <summary>
    /// Handler signature for onUpdateUI; the sender is always the AxPrxWmiUI wrapper.
    /// </summary>
    public delegate void _PrxWmiUIEvents_onUpdateUIEventHandler(object sender, _PrxWmiUIEvents_onUpdateUIEvent e);
}
