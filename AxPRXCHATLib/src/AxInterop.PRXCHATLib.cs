/*
 * Hosts a COM chat control on a Windows Forms surface and exposes its properties, methods and
 * events as .NET members. AxProxyChat derives from AxHost: AttachInterfaces stores the control's
 * IProxyChat interface in ocx, and every property and method forwards to ocx after checking it is
 * set. CreateSink connects an AxProxyChatEventMulticaster to the control's _ProxyChatEvents
 * connection point. The control calls the multicaster, which packs the arguments into a small
 * event class and calls one of the parent's Raise methods to fire the matching .NET event.
 * DetachSink undoes the connection through the stored cookie.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Windows.Forms;
namespace AxPRXCHATLib
{
	/// <summary>
	/// The class id here is the same as the string passed to the base constructor; the two must
	/// stay equal so the designer and AxHost refer to the same COM class.
	/// </summary>
	[ClsidAttribute("{F6323188-2910-11E2-A0AC-005056C00008}")]
	[DesignTimeVisibleAttribute(true)]
	public class AxProxyChat: AxHost
	{
		/// <summary>
		/// Stays null until AxHost has created the control and AttachInterfaces has cast it; it
		/// also stays null if that cast throws, because the exception is swallowed there.
		/// </summary>
		private PRXCHATLib.IProxyChat ocx;
		/// <summary>
		/// Kept as a field so the sink object lives as long as the connection that the cookie
		/// holds.
		/// </summary>
		private AxProxyChatEventMulticaster eventMulticaster;
		/// <summary>
		/// Set only when CreateSink succeeds; DetachSink calls Disconnect on it to stop event
		/// delivery.
		/// </summary>
		private AxHost.ConnectionPointCookie cookie;
		/// <summary>
		/// This field and the seven below each hold the subscriber chain for one event and are null
		/// while nobody is subscribed.
		/// </summary>
		private System.EventHandler        ononConnectSucceededEvent;
		private _ProxyChatEvents_onConnectFailedEventHandler ononConnectFailedEvent;
		private _ProxyChatEvents_onDisconnectEventHandler ononDisconnectEvent;
		private _ProxyChatEvents_onExchangeIDsEventHandler ononExchangeIDsEvent;
		private _ProxyChatEvents_onConnectProgressEventHandler ononConnectProgressEvent;
		private _ProxyChatEvents_onChatTextToClientEventHandler ononChatTextToClientEvent;
		private _ProxyChatEvents_onChatClientChangedEventHandler ononChatClientChangedEvent;
		private _ProxyChatEvents_onHelpInfoEventHandler ononHelpInfoEvent;
		/// <summary>
		/// The class id passed to AxHost selects which COM class it creates; ocx is not usable
		/// until that creation and AttachInterfaces have both run.
		/// </summary>
		public AxProxyChat() :
			base("F6323188-2910-11E2-A0AC-005056C00008")
		{
		}
		/// <summary>
		/// The DispId matches the member's dispatch id on the control, and Hidden keeps the value
		/// out of designer-written initialization code, since it can only be read from a live
		/// control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(2)]
		public virtual string controlID
		{
			get
			{
				// Every member repeats this guard: with no attached control it throws
				// InvalidActiveXStateException naming the member and the kind of access instead of
				// dereferencing null.
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("controlID", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.controlID;
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(3)]
		public virtual string workstationID
		{
			get
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("workstationID", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.workstationID;
			}
		}
		/// <summary>
		/// Browsable(false) hides this interface-typed value from the property grid; the returned
		/// object comes straight from the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(4)]
		public virtual PRXCMNLib.IProxyVersion Version
		{
			get
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("Version", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.Version;
			}
		}
		/// <summary>
		/// Read-only; the wrapper keeps no copy of the returned station, so each read asks the
		/// control again.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[DispId(6)]
		public virtual PRXCMNLib.IProxyStation currentStation
		{
			get
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("currentStation", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.currentStation;
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(7)]
		public virtual PRXCMNLib.IProxyCustomization customization
		{
			// The value goes to the control unchanged; any checking is up to the control.
			set
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("customization", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.customization = value;
			}
			get
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("customization", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.customization;
			}
		}
		/// <summary>
		/// Read and written as a plain int with no range check in this wrapper.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(17)]
		public virtual int deadConnectionTimeout
		{
			set
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("deadConnectionTimeout", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.deadConnectionTimeout = value;
			}
			get
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("deadConnectionTimeout", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.deadConnectionTimeout;
			}
		}
		/// <summary>
		/// Typed as int, not bool, because the value comes from the control's interface as an
		/// integer.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(18)]
		public virtual int isEncrypted
		{
			get
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("isEncrypted", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.isEncrypted;
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(19)]
		public virtual PRXCMNLib.IProxyEncryptionState encryptionState
		{
			get
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("encryptionState", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.encryptionState;
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[DispId(20)]
		public virtual PRXCMNLib.IProxyCertError certError
		{
			get
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("certError", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.certError;
			}
		}
		/// <summary>
		/// Like isEncrypted, an integer flag passed through without conversion.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(21)]
		public virtual int displayMessages
		{
			set
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("displayMessages", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.displayMessages = value;
			}
			get
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("displayMessages", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.displayMessages;
			}
		}
		/// <summary>
		/// Both accessors forward to the control, so a value set before the control exists throws
		/// instead of being stored.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(22)]
		public virtual string appname
		{
			set
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("appname", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.appname = value;
			}
			get
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("appname", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.appname;
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(23)]
		public virtual string clientname
		{
			set
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("clientname", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.clientname = value;
			}
			get
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("clientname", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.clientname;
			}
		}
		/// <summary>
		/// Read-only and hidden from the property grid; the object is returned as the control
		/// supplies it.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[DispId(24)]
		public virtual PRXCMNLib.IProxyServerAuthInfo serverAuthInfo
		{
			get
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("serverAuthInfo", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.serverAuthInfo;
			}
		}
		/// <summary>
		/// Synchronized accessors lock on this instance while adding or removing a handler; raising
		/// the event in RaiseOnonConnectSucceeded does not take that lock.
		/// </summary>
		public event System.EventHandler onConnectSucceeded
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				ononConnectSucceededEvent += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				ononConnectSucceededEvent -= value;
			}
		}
		/// <summary>
		/// onConnectFailed and the events after it use the same locked add and remove over their
		/// own delegate field.
		/// </summary>
		public event _ProxyChatEvents_onConnectFailedEventHandler onConnectFailed
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				ononConnectFailedEvent += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				ononConnectFailedEvent -= value;
			}
		}
		public event _ProxyChatEvents_onDisconnectEventHandler onDisconnect
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				ononDisconnectEvent += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				ononDisconnectEvent -= value;
			}
		}
		public event _ProxyChatEvents_onExchangeIDsEventHandler onExchangeIDs
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				ononExchangeIDsEvent += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				ononExchangeIDsEvent -= value;
			}
		}
		public event _ProxyChatEvents_onConnectProgressEventHandler onConnectProgress
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				ononConnectProgressEvent += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				ononConnectProgressEvent -= value;
			}
		}
		public event _ProxyChatEvents_onChatTextToClientEventHandler onChatTextToClient
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				ononChatTextToClientEvent += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				ononChatTextToClientEvent -= value;
			}
		}
		public event _ProxyChatEvents_onChatClientChangedEventHandler onChatClientChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				ononChatClientChangedEvent += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				ononChatClientChangedEvent -= value;
			}
		}
		public event _ProxyChatEvents_onHelpInfoEventHandler onHelpInfo
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				ononHelpInfoEvent += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				ononHelpInfoEvent -= value;
			}
		}
		/// <summary>
		/// Only forwards the call; whether connecting finishes now or later, success and failure
		/// are reported through onConnectSucceeded, onConnectFailed and onConnectProgress once the
		/// sink is attached.
		/// </summary>
		public virtual void connectToHost(PRXCMNLib.IProxyStation pHost, PRXCMNLib.IProxyCertError pCertError)
		{
			if( ocx == null )
			{
				throw new AxHost.InvalidActiveXStateException("connectToHost", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.connectToHost(pHost, pCertError);
		}
		/// <summary>
		/// The three strings pass through unchanged; their format is whatever the control accepts.
		/// </summary>
		public virtual void connectToHostByName(string bstrProtocol, string bstrStationSpecifier, string bstrCredentials)
		{
			if( ocx == null )
			{
				throw new AxHost.InvalidActiveXStateException("connectToHostByName", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.connectToHostByName(bstrProtocol, bstrStationSpecifier, bstrCredentials);
		}
		/// <summary>
		/// Same forwarding as connectToHostByName, with an extra gateway specifier, host key and
		/// certificate-error object.
		/// </summary>
		public virtual void connectToHostViaGateway(string bstrProtocol, string bstrGatewayStationSpecifier, string bstrHostKey, string bstrCredentials, PRXCMNLib.IProxyCertError pCertError)
		{
			if( ocx == null )
			{
				throw new AxHost.InvalidActiveXStateException("connectToHostViaGateway", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.connectToHostViaGateway(bstrProtocol, bstrGatewayStationSpecifier, bstrHostKey, bstrCredentials, pCertError);
		}
		/// <summary>
		/// Forwards to the control; a resulting onDisconnect event, if the control sends one, comes
		/// back through the multicaster.
		/// </summary>
		public virtual void disconnect()
		{
			if( ocx == null )
			{
				throw new AxHost.InvalidActiveXStateException("disconnect", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.disconnect();
		}
		public virtual void openChatWindow()
		{
			if( ocx == null )
			{
				throw new AxHost.InvalidActiveXStateException("openChatWindow", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.openChatWindow();
		}
		/// <summary>
		/// Sends text to the connected host; text coming the other way arrives as
		/// onChatTextToClient.
		/// </summary>
		public virtual void chatTextToHost(string bstrChatFromName, string bstrChatToID, string bstrChatText)
		{
			if( ocx == null )
			{
				throw new AxHost.InvalidActiveXStateException("chatTextToHost", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.chatTextToHost(bstrChatFromName, bstrChatToID, bstrChatText);
		}
		/// <summary>
		/// Both outputs come back as object, exactly as the control fills them; callers must cast
		/// them to whatever type the control actually returns.
		/// </summary>
		public virtual void getClients(out object pvarClientNames, out object pvarClientIDs)
		{
			if( ocx == null )
			{
				throw new AxHost.InvalidActiveXStateException("getClients", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.getClients(out pvarClientNames, out pvarClientIDs);
		}
		/// <summary>
		/// AxHost calls this to hook up events. Any exception is caught and dropped, so if it fails
		/// no event of this class will ever fire and nothing reports why.
		/// </summary>
		protected override void CreateSink()
		{
			try
			{
				eventMulticaster = new AxProxyChatEventMulticaster(this);
				// Needs ocx to be set already; the cookie advises the multicaster on the
				// connection point for the _ProxyChatEvents interface.
				cookie = new AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(PRXCHATLib._ProxyChatEvents));
			}
			catch
			{
			}
		}
		/// <summary>
		/// If CreateSink failed, cookie is null and the resulting exception is caught here, so
		/// detaching never throws.
		/// </summary>
		protected override void DetachSink()
		{
			try
			{
				cookie.Disconnect();
			}
			catch
			{
			}
		}
		/// <summary>
		/// GetOcx returns the underlying COM object; the cast to IProxyChat is what makes every
		/// forwarding member usable.
		/// </summary>
		protected override void AttachInterfaces()
		{
			try
			{
				ocx = (PRXCHATLib.IProxyChat) GetOcx();
			}
			catch
			{
			}
		}
		/// <summary>
		/// Called only by the multicaster. Each Raise method checks the subscriber chain for null
		/// so that an event with no handlers is silently dropped.
		/// </summary>
		internal void RaiseOnonConnectSucceeded(object sender, System.EventArgs e)
		{
			if (ononConnectSucceededEvent != null)
				ononConnectSucceededEvent(sender, e);
		}
		/// <summary>
		/// The sender passed along is the AxProxyChat instance, not the COM object.
		/// </summary>
		internal void RaiseOnonConnectFailed(object sender, _ProxyChatEvents_onConnectFailedEvent e)
		{
			if (ononConnectFailedEvent != null)
				ononConnectFailedEvent(sender, e);
		}
		internal void RaiseOnonDisconnect(object sender, _ProxyChatEvents_onDisconnectEvent e)
		{
			if (ononDisconnectEvent != null)
				ononDisconnectEvent(sender, e);
		}
		internal void RaiseOnonExchangeIDs(object sender, _ProxyChatEvents_onExchangeIDsEvent e)
		{
			if (ononExchangeIDsEvent != null)
				ononExchangeIDsEvent(sender, e);
		}
		internal void RaiseOnonConnectProgress(object sender, _ProxyChatEvents_onConnectProgressEvent e)
		{
			if (ononConnectProgressEvent != null)
				ononConnectProgressEvent(sender, e);
		}
		internal void RaiseOnonChatTextToClient(object sender, _ProxyChatEvents_onChatTextToClientEvent e)
		{
			if (ononChatTextToClientEvent != null)
				ononChatTextToClientEvent(sender, e);
		}
		internal void RaiseOnonChatClientChanged(object sender, _ProxyChatEvents_onChatClientChangedEvent e)
		{
			if (ononChatClientChangedEvent != null)
				ononChatClientChangedEvent(sender, e);
		}
		internal void RaiseOnonHelpInfo(object sender, _ProxyChatEvents_onHelpInfoEvent e)
		{
			if (ononHelpInfoEvent != null)
				ononHelpInfoEvent(sender, e);
		}
	}
	/// <summary>
	/// This class and the six after it are plain holders with public fields, each built by the
	/// multicaster from one callback's arguments; none derives from EventArgs.
	/// </summary>
	public class _ProxyChatEvents_onConnectFailedEvent
	{
		/// <summary>
		/// The integer result code from the control, passed through unchanged.
		/// </summary>
		public int hr;
		public _ProxyChatEvents_onConnectFailedEvent(int hr)
		{
			this.hr = hr;
		}
	}
	public class _ProxyChatEvents_onDisconnectEvent
	{
		/// <summary>
		/// The disconnect result code, copied as the control sent it.
		/// </summary>
		public int hrResult;
		public _ProxyChatEvents_onDisconnectEvent(int hrResult)
		{
			this.hrResult = hrResult;
		}
	}
	public class _ProxyChatEvents_onExchangeIDsEvent
	{
		/// <summary>
		/// Carries the id string the control reports.
		/// </summary>
		public string bstrControlID;
		public _ProxyChatEvents_onExchangeIDsEvent(string bstrControlID)
		{
			this.bstrControlID = bstrControlID;
		}
	}
	public class _ProxyChatEvents_onConnectProgressEvent
	{
		/// <summary>
		/// The progress number is passed on with no scaling or range check.
		/// </summary>
		public int nProgress;
		public _ProxyChatEvents_onConnectProgressEvent(int nProgress)
		{
			this.nProgress = nProgress;
		}
	}
	public class _ProxyChatEvents_onChatTextToClientEvent
	{
		/// <summary>
		/// The three fields keep the callback's argument order: sender name, sender id, text.
		/// </summary>
		public string bstrChatFromName;
		public string bstrChatFromID;
		public string bstrChatText;
		public _ProxyChatEvents_onChatTextToClientEvent(string bstrChatFromName, string bstrChatFromID, string bstrChatText)
		{
			this.bstrChatFromName = bstrChatFromName;
			this.bstrChatFromID = bstrChatFromID;
			this.bstrChatText = bstrChatText;
		}
	}
	public class _ProxyChatEvents_onChatClientChangedEvent
	{
		/// <summary>
		/// Flags as received from the control; no flag combination is checked here.
		/// </summary>
		public PRXCHATLib.ChatClientProperty eFlags;
		public string bstrClientName;
		public string bstrClientID;
		public _ProxyChatEvents_onChatClientChangedEvent(PRXCHATLib.ChatClientProperty eFlags, string bstrClientName, string bstrClientID)
		{
			this.eFlags = eFlags;
			this.bstrClientName = bstrClientName;
			this.bstrClientID = bstrClientID;
		}
	}
	public class _ProxyChatEvents_onHelpInfoEvent
	{
		/// <summary>
		/// The help id is passed on unchanged.
		/// </summary>
		public int nHelpID;
		public _ProxyChatEvents_onHelpInfoEvent(int nHelpID)
		{
			this.nHelpID = nHelpID;
		}
	}
	/// <summary>
	/// ClassInterfaceType.None means COM sees only the implemented _ProxyChatEvents interface,
	/// which is what the connection point expects.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class AxProxyChatEventMulticaster: PRXCHATLib._ProxyChatEvents
	{
		/// <summary>
		/// Back reference used to reach the internal Raise methods; set once in the constructor.
		/// </summary>
		AxProxyChat parent;
		public AxProxyChatEventMulticaster(AxProxyChat parent)
		{
			this.parent = parent;
		}
		/// <summary>
		/// This callback carries no arguments, so an empty EventArgs is sent to the handlers.
		/// </summary>
		public virtual void onConnectSucceeded()
		{
			System.EventArgs e = new System.EventArgs();
			parent.RaiseOnonConnectSucceeded(parent, e);
		}
		/// <summary>
		/// Wraps the result code and raises onConnectFailed on the parent.
		/// </summary>
		public virtual void onConnectFailed(int hr)
		{
			_ProxyChatEvents_onConnectFailedEvent e = new _ProxyChatEvents_onConnectFailedEvent(hr);
			parent.RaiseOnonConnectFailed(parent, e);
		}
		/// <summary>
		/// Wraps the result code and raises onDisconnect on the parent.
		/// </summary>
		public virtual void onDisconnect(int hrResult)
		{
			_ProxyChatEvents_onDisconnectEvent e = new _ProxyChatEvents_onDisconnectEvent(hrResult);
			parent.RaiseOnonDisconnect(parent, e);
		}
		/// <summary>
		/// Wraps the id string and raises onExchangeIDs on the parent.
		/// </summary>
		public virtual void onExchangeIDs(string bstrControlID)
		{
			_ProxyChatEvents_onExchangeIDsEvent e = new _ProxyChatEvents_onExchangeIDsEvent(bstrControlID);
			parent.RaiseOnonExchangeIDs(parent, e);
		}
		/// <summary>
		/// Wraps the progress value; one event is raised for each callback.
		/// </summary>
		public virtual void onConnectProgress(int nProgress)
		{
			_ProxyChatEvents_onConnectProgressEvent e = new _ProxyChatEvents_onConnectProgressEvent(nProgress);
			parent.RaiseOnonConnectProgress(parent, e);
		}
		/// <summary>
		/// The argument order is kept when the values are copied into the event object.
		/// </summary>
		public virtual void onChatTextToClient(string bstrChatFromName, string bstrChatFromID, string bstrChatText)
		{
			_ProxyChatEvents_onChatTextToClientEvent e = new _ProxyChatEvents_onChatTextToClientEvent(bstrChatFromName, bstrChatFromID, bstrChatText);
			parent.RaiseOnonChatTextToClient(parent, e);
		}
		/// <summary>
		/// Copies flags, name and id into one object before raising onChatClientChanged.
		/// </summary>
		public virtual void onChatClientChanged(PRXCHATLib.ChatClientProperty eFlags, string bstrClientName, string bstrClientID)
		{
			_ProxyChatEvents_onChatClientChangedEvent e = new _ProxyChatEvents_onChatClientChangedEvent(eFlags, bstrClientName, bstrClientID);
			parent.RaiseOnonChatClientChanged(parent, e);
		}
		/// <summary>
		/// Wraps the help id and raises onHelpInfo on the parent.
		/// </summary>
		public virtual void onHelpInfo(int nHelpID)
		{
			_ProxyChatEvents_onHelpInfoEvent e = new _ProxyChatEvents_onHelpInfoEvent(nHelpID);
			parent.RaiseOnonHelpInfo(parent, e);
		}
	}
	/// <summary>
	/// Each delegate takes the sender plus one of the holder classes above; the connect-succeeded
	/// event uses System.EventHandler instead.
	/// </summary>
	public delegate void _ProxyChatEvents_onChatClientChangedEventHandler(object sender, _ProxyChatEvents_onChatClientChangedEvent e);
	public delegate void _ProxyChatEvents_onChatTextToClientEventHandler(object sender, _ProxyChatEvents_onChatTextToClientEvent e);
	public delegate void _ProxyChatEvents_onConnectFailedEventHandler(object sender, _ProxyChatEvents_onConnectFailedEvent e);
	public delegate void _ProxyChatEvents_onConnectProgressEventHandler(object sender, _ProxyChatEvents_onConnectProgressEvent e);
	public delegate void _ProxyChatEvents_onDisconnectEventHandler(object sender, _ProxyChatEvents_onDisconnectEvent e);
	public delegate void _ProxyChatEvents_onExchangeIDsEventHandler(object sender, _ProxyChatEvents_onExchangeIDsEvent e);
	public delegate void _ProxyChatEvents_onHelpInfoEventHandler(object sender, _ProxyChatEvents_onHelpInfoEvent e);
}
