/*
 * Drives the macOS window for a live remote-control session or a recorded playback. A scroll view
 * hosts a RemoteControlConnectionView, which draws through a PrxGraphicsDisplayMac, and two
 * toolbars offer input control, keystrokes, clipboard, fit mode and playback controls. The session
 * side calls the public methods and property setters; most of them queue their work onto the main
 * thread and do nothing until Activate has set the active flag. User actions go back out as events
 * such as RequestInputControl, RequestSeek or RequestContainerDeactivate. The current alert sheet
 * and busy window are each kept in one field, and their dismissal handlers turn the chosen button
 * into events. Closing runs from RequestContainerDeactivate through Deactivate to Close, and
 * OnWindowWillClose then tears down the views and raises ContainerIsDeactivated.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Foundation;
using AppKit;
using CoreGraphics;
using CoreFoundation;
using ObjCRuntime;

using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Master.CommonMaster;
using Proxy.Mono.ClientSDK.PrxRC;
using Proxy.Mono.Utility.SymeVio;

namespace Proxy.Mono.Mac.Master
{
	/// <summary>
	/// Alerts are Window Modal Sheet Panels.
	/// </summary>
	[Foundation.Register ("RemoteControlConnectionWindowController")]
	public class RemoteControlConnectionWindowController : AppKit.NSWindowController, IRemoteControlScreenContainer, IProxyGraphicsContainer
	{
		#region - Initialise - //

		/// <summary>
		/// Passed as the category argument to the InstanceLogger writes below; Close logs through
		/// Debug.Log without it.
		/// </summary>
		private const	UInt64												LogCategory = 0x200000;		// Log category of this window

		/// <summary>
		/// Created by the first BusyMessage call that finds it null, and cleared only in
		/// OnBusyDialogDismissed, so later BusyMessage calls reuse the same window and only change
		/// its text.
		/// </summary>
		private		Proxy.Mono.Mac.CommonControls.BusyMessageWindowController	busyWindow;

		/// <summary>
		/// Taken from the BusyMessage call that created busyWindow. Later calls that only update
		/// the text do not replace it. It is cleared together with busyWindow.
		/// </summary>
		private	Action													 	busyWindowCancelHandler;			// Action() to be invoked on operation cancel

		/// <summary>
		/// Built in AwakeFromNib and set to null in OnWindowWillClose. The OutboundMgr,
		/// ViewOnlyMode and HasInputControl setters and every Send...Action forward to it.
		/// </summary>
		private	RemoteControlConnectionView									rcView;				// RC screen display view

		/// <summary>
		/// Non-null exactly while an alert sheet created here is open. OnAlertMessageEnded disposes
		/// it and nulls it. ShowHostMessage and CertificateWarning show nothing while it is set.
		/// </summary>
		private	NSAlert														alertMessage;				// Alert message form
		/// <summary>
		/// Read by OnAlertMessageEnded to decide which event the pressed button turns into.
		/// </summary>
		private	AlertMessageType											alertMessageType;			// Alert message type

		/// <summary>
		/// Set by ShowError, or by Deactivate when a sheet is still open. OnAlertMessageEnded reads
		/// it to call Close and then resets it to false.
		/// </summary>
		private	bool														closeWindowAfterAlertMessageDismissed;	// Close() when alert message is dismissed
		/// <summary>
		/// When true, moving to ConnectState.Connected closes the open alert. Only ShowHostMessage
		/// sets it.
		/// </summary>
		private	bool														dismissAlertWhenConnected;				// Dismiss alert when connected

		/// <summary>
		/// Drives all enabling in ValidateMenuItem and ValidateToolbarItem. It keeps the enum
		/// default until the first UpdateConnectState arrives while active.
		/// </summary>
		private	ConnectState												currentState;				// Connection state
		/// <summary>
		/// Created in AwakeFromNib with this controller as its container and returned by Display.
		/// It is disposed and nulled when the window closes.
		/// </summary>
		private	PrxGraphicsDisplayMac										displayMac;				// MAC display implementation

		/// <summary>
		/// Chooses PlaybackToolbar in Activate and the word "Playback" in the caption, and disables
		/// the input-related items during validation.
		/// </summary>
		private	bool														playbackMode;				// Playback mode
		/// <summary>
		/// Set by the HostVersion setter when the host reports whether it is a Mac.
		/// </summary>
		private	bool														hostIsMac = false;				// Host operating system type
		/// <summary>
		/// True between the slider's StartedTracking and StoppedTracking events. While it is true,
		/// incoming PlaybackPosition values do not move the slider or its label.
		/// </summary>
		private	bool														playbackPositionSliderTracking;		// Is the slider being dragged?

		/// <summary>
		/// The toggle actions below request the inverse of these last reported states. The fields
		/// themselves change only when the session side calls the matching setters back.
		/// </summary>
		private	bool														lastInputControlState = false;		// Do we have input control over host?
		private	bool														lastVisualEffectsState = false;		// Manage Visual Effects on Host?
		private	bool														lastSuppressHostInputControlState = false;	// Suppress host console input?
	
		/// <summary>
		/// Source of the host and gateway names in the window caption.
		/// </summary>
		private	RemoteControlSessionInfo									sessionInfo;				// Connection parms

		private	InstanceLogger												log;					// Logger

		/// <summary>
		/// Set by SetContentSize. It stays zero until then, and in fit-to-window mode
		/// UpdateContentSize leaves the view alone while either side is zero.
		/// </summary>
		private	CoreGraphics.CGSize											rcSize;				// The current content size in display points

		private	bool														fitToWindowMode;			// Whether to fit to window or not

		private	CenteredClipView											scrollViewCenteredClipView;		// To allow for centered content

		/// <summary>
		/// Used as the total shown after the slash by FormatPosition, and as the slider maximum.
		/// </summary>
		private	uint														playbackSessionLength = 0;		// Playback length

		/// <summary>
		/// Set by the HasInputControl setter. It gates the keystroke, visual-effects,
		/// suppress-input and clipboard items during validation.
		/// </summary>
		private	bool														hasInputControl = false;		// Last notified about input control

		/// <summary>
		/// Decides which of the play, pause, speed and slider items ValidateToolbarItem enables in
		/// playback mode.
		/// </summary>
		private	PlaybackStateEnum											lastPlaybackState;			// Last notified playback state

		private Proxy.Mono.Mac.CommonControls.CredentialsDialogController		credentialsDlg = null;			// Credentials dialog
		private Proxy.Mono.Mac.CommonControls.WebDialogController				webCredentialsDialog = null;		// Web PIM Credentials dialog

		/// <summary>
		/// Starts from GeneralSettings in AwakeFromNib and is flipped by AutoShareClipboardAction.
		/// While it is true, the manual get and put clipboard buttons stay disabled.
		/// </summary>
		private	bool														autoShareClipboardEnabled = false;	// Is auto clipboard sharing enabled and selected

		/// <summary>
		/// Assumed true in Initialize, then replaced in AwakeFromNib by a runtime check for
		/// setMagnification:. When false, the fit-mode items are disabled and no magnification is
		/// set.
		/// </summary>
		private	bool														scrollViewSupportsMagnification;	// Does the scrollview support NSView.Magnification

		/// <summary>
		/// Set in Activate and cleared in Deactivate. Most queued UI work returns early while it is
		/// false.
		/// </summary>
		private	bool														active;					// Active yet?

		private PasswordStorageAppleKeyChain									passwordStorage;			// Apple key chain password storage helper

		/// <summary>
		/// Token from NSProcessInfo.BeginActivity. It is held from Activate until Deactivate ends
		/// it.
		/// </summary>
		private NSObject														processActivityToken = null;		// Process activity token to maintain running performance

		private HostVersionInfo													hostVersion = null;			// Host version info. Set when the host sends its version.
		
		/// <summary>
		/// The base constructor is given the window nib name; the session info is stored by
		/// Initialize.
		/// </summary>
		public RemoteControlConnectionWindowController (RemoteControlSessionInfo SessionInfoParam) : 
			base ("RemoteControlConnectionWindow")
		{
			Initialize (SessionInfoParam);
		}

		/// <summary>
		/// Resets every flag to its idle state and reads the fit mode from GeneralSettings before
		/// anything touches the window.
		/// </summary>
		private void Initialize (RemoteControlSessionInfo SessionInfo)
		{
			active						= false;
			log						= new InstanceLogger (Debug.Log, this);
			alertMessage					= null;
			closeWindowAfterAlertMessageDismissed		= false;
			playbackPositionSliderTracking			= false;
			dismissAlertWhenConnected			= false;
			sessionInfo					= SessionInfo;
			busyWindowCancelHandler				= null;
			fitToWindowMode					= (GeneralSettings.Instance.FitMode == GeneralSettings.FitModeType.FitModeToWindow);
			scrollViewSupportsMagnification			= true;
			// fitToWindowMode is assigned before this first read of Window. In NSWindowController,
			// reading Window loads the nib, and AwakeFromNib reads that field to set up the fit
			// mode.
			Window.WindowShouldClose			= new NSObjectPredicate (WindowShouldClose);

			passwordStorage					= new PasswordStorageAppleKeyChain ();
			processActivityToken				= null;
			hostVersion					= null;
			hostIsMac					= false;
		}
		#endregion

		#region - Public events - //

		/// <summary>
		/// RequestContainerDeactivate asks the owner to end the session, which leads to Deactivate.
		/// ContainerIsDeactivated is raised once the window has finished closing.
		/// </summary>
		public event EventHandler												RequestContainerDeactivate;
		public event EventHandler												ContainerIsDeactivated;

		/// <summary>
		/// Raised from both the plain and the web credentials dialogs. The flag is false when the
		/// user did not continue.
		/// </summary>
		public event CredentialsAcknowledgedHandler						CredentialsAcknowledged;

		public event CertificateWarningAcknowledgedHandler						CertificateWarningAcknowledged;

		public event EventHandler												ErrorMessageDismissed;

		public event EventHandler												RequestPause;
		public event EventHandler												RequestPlay;
		public event EventHandler												RequestSlowSpeed;
		public event EventHandler												Request1xSpeed;
		public event EventHandler												Request2xSpeed;
		public event EventHandler												Request4xSpeed;
		/// <summary>
		/// Carries the slider value on release, in the same units that FormatPosition treats as
		/// seconds.
		/// </summary>
		public event EventHandler<uint>											RequestSeek;

		#endregion

		#region - Public methods |IRemoteControl(ScreenContainer) - //

		/// <summary>
		/// Queues the state change onto the main thread. It is dropped entirely while inactive, so
		/// currentState keeps its old value until Activate has run.
		/// </summary>
		public void UpdateConnectState (ConnectState NewState)
		{
			BeginInvokeOnMainThread (() =>
			{
				if (!active)
				{
					return;
				}
				
				currentState	= NewState;

				switch (currentState)
				{				
				case ConnectState.Connecting:
					{
						// Any open busy window is ended on both Connecting and Connected.
						HideBusyIndicator ();
						
						// These two buttons are switched off directly, besides the later toolbar
						// validation, so Close cannot be pressed while the connection is being set
						// up.
						CloseButton.Enabled		= false;
						ClosePlaybackButton.Enabled	= false;
					}
					break;

				case ConnectState.Connected:
					{
						this.log.WriteInfo (LogCategory, "UpdateConnectState: SUPPRESS {0}", this.SuppressHostConsoleInputToggleButton.Enabled);
	
						HideBusyIndicator ();

						// Only host-message alerts set dismissAlertWhenConnected. Closing the
						// sheet window and ending the sheet lets the normal end handler clean up
						// alertMessage.
						if (alertMessage != null && dismissAlertWhenConnected)
						{
							alertMessage.Window.Close ();
							NSApplication.SharedApplication.EndSheet (alertMessage.Window);
						}

						this.log.WriteInfo (LogCategory, "UpdateConnectState: SUPPRESS {0}", this.SuppressHostConsoleInputToggleButton.Enabled);
					}
					break;

				case ConnectState.Disconnected:
					break;
				}
				
				// Revalidates the toolbar so that item enabling follows the new currentState.
				UpdateUI ();
			});
		}

		/// <summary>
		/// A busy window whose cancel path asks the owner to deactivate, the same as pressing
		/// Close.
		/// </summary>
		public void ShowProgress (string Caption, string SubCaption, string ExtraDetail, bool AllowCancel)
		{
			BusyMessage (Caption, SubCaption, ExtraDetail, AllowCancel, () => { RequestDeactivation(); });
		}

		/// <summary>
		/// Shows a host message only when no alert is open; while another sheet is up, the message
		/// is dropped.
		/// </summary>
		public void ShowHostMessage (string Caption, bool AllowOk, bool AllowDisconnect, bool WaitForConnection, string MessageFromHost)
		{
			this.BeginInvokeOnMainThread (() =>
			{
				if (!active)
				{
					return;
				}
				
				if (alertMessage == null)
				{
					HideBusyIndicator ();
					CloseExistingAlert ();
			
					alertMessage					= new NSAlert ();
					alertMessage.AlertStyle				= NSAlertStyle.Informational;
					alertMessage.InformativeText			= MessageFromHost;
					alertMessage.MessageText			= Caption;

					// The button order sets the response codes. When AllowOk is true, OK is the
					// first button, otherwise Disconnect is. OnAlertMessageEnded requests
					// deactivation for whichever button comes first.
					if (AllowOk)
					{
						alertMessage.AddButton ("OK");
					}

					if (AllowDisconnect)
					{
						alertMessage.AddButton ("Disconnect");
					}

					// Makes a later Connected state close this alert on its own.
					dismissAlertWhenConnected			= true;
					alertMessageType				= AlertMessageType.HostMessage;
	
					alertMessage.BeginSheetForResponse (Window, OnAlertMessageEnded);
				}
			});
		}

		/// <summary>
		/// Each call builds a new dialog filled with the stored user name and password. The result
		/// comes back through OnCredentialsDialogDismissed as CredentialsAcknowledged.
		/// </summary>
		public void AskForCredentials (RemoteControlSessionInfo SessionInfo)
		{
			this.BeginInvokeOnMainThread (() =>
			{
				if (!active)
				{
					return;
				}
			
				credentialsDlg					= new Proxy.Mono.Mac.CommonControls.CredentialsDialogController (this.Window);
				credentialsDlg.Username				= SessionInfo.Username;
				credentialsDlg.Password				= SessionInfo.Password;
				credentialsDlg.Message				= string.Format ("Enter login credentials for '{0}'.", SessionInfo.GatewayAddress);
				credentialsDlg.DialogDismissed			+= OnCredentialsDialogDismissed;

				credentialsDlg.ShowModalDialog ();
			});
		}

		/// <summary>
		/// Opens a web sign-on dialog from three values in the dictionary.
		/// </summary>
		public void AskForPIMCredentials (Dictionary<string, string> PimSignonInfo)
		{
			this.BeginInvokeOnMainThread (() =>
			{
				if (!active)
				{
					return;
				}
			
				string				s_pimSignonUrl;
				string				s_pimSignonCompleteUrl;
				string				s_pimSignonCookie;

				// If any of the three keys is missing, the request is logged and dropped: no
				// dialog opens and CredentialsAcknowledged is not raised.
				if (!PimSignonInfo.TryGetValue ("PIMSignonURL", out s_pimSignonUrl))
				{
					this.log.WriteError (LogCategory, "AskForPIMCredentials Error: PimSignonInfo is missing PIMSignonURL.");
					return;
				}
				
				if (!PimSignonInfo.TryGetValue ("PIMSignonCompleteURL", out s_pimSignonCompleteUrl))
				{
					this.log.WriteError (LogCategory, "AskForPIMCredentials Error: PimSignonInfo is missing PIMSignonCompleteURL.");
					return;
				}
				
				if (!PimSignonInfo.TryGetValue ("PIMSignonCookie", out s_pimSignonCookie))
				{
					this.log.WriteError (LogCategory, "AskForPIMCredentials Error: PimSignonInfo is missing PIMSignonCookie.");
					return;
				}
				
				// The sign-on URL is the page to open and the completion URL is handed to the
				// dialog properties together with the cookie name.
				var onc = new NSUrl (s_pimSignonUrl);
				var ocu = new NSUrl (s_pimSignonCompleteUrl);
				
				webCredentialsDialog = new Proxy.Mono.Mac.CommonControls.WebDialogController (this.Window, new Proxy.Mono.Mac.CommonControls.PIMAuthDialogProperties (onc, ocu, s_pimSignonCookie));

				webCredentialsDialog.DialogDismissed += OnWebCredentialsDialogDismissed;

				webCredentialsDialog.ShowModalDialog ();
			});
		}
		
		/// <summary>
		/// Two main-thread hops are used: the outer one checks that no alert is open, and the inner
		/// one checks active before building the sheet.
		/// </summary>
		public void CertificateWarning ()
		{
			this.BeginInvokeOnMainThread (() =>
			{
				if (alertMessage == null)
				{
					this.BeginInvokeOnMainThread (() =>
					{
						if (!active)
						{
							return;
						}

						HideBusyIndicator ();
						CloseExistingAlert ();

						alertMessage					= new NSAlert ();
						alertMessage.AlertStyle				= NSAlertStyle.Warning;
						alertMessage.MessageText			= "The certificate presented by the gateway is not trusted.";
						// Cancel is the first button and Ignore the second. OnAlertMessageEnded
						// treats only the second button's response as ignore, that is continue as
						// trusted.
						alertMessage.AddButton ("Cancel");
						alertMessage.AddButton ("Ignore");
						alertMessageType				= AlertMessageType.CertificateWarning;
						
						alertMessage.BeginSheetForResponse (Window, OnAlertMessageEnded);
					});
				}
			});
		}

		/// <summary>
		/// The message text is string.Format(ErrorMessageFmt, Args). CloseOnDismiss is stored so
		/// that OnAlertMessageEnded closes the window after OK.
		/// </summary>
		public void ShowError (string ErrorMessageFmt, bool CloseOnDismiss, params object [] Args)
		{
			this.BeginInvokeOnMainThread (() =>
			{
				if (!active)
				{
					return;
				}
			
				HideBusyIndicator ();
				CloseExistingAlert ();

				alertMessage						= new NSAlert ();
				alertMessage.AlertStyle					= NSAlertStyle.Warning;
				// A format string whose placeholders do not match Args throws here, on the main
				// thread, inside the queued action.
				alertMessage.MessageText				= string.Format (ErrorMessageFmt, Args);
				alertMessage.AddButton ("OK");

				closeWindowAfterAlertMessageDismissed			= CloseOnDismiss;
				alertMessageType					= AlertMessageType.Error;

				alertMessage.BeginSheetForResponse (Window, OnAlertMessageEnded);
			});
		}

		/// <summary>
		/// Same sheet as the format overload, with its text built from the exception by
		/// GenerateErrorMessageFromException.
		/// </summary>
		public void ShowError (Exception Exc, bool CloseOnDismiss)
		{
			this.BeginInvokeOnMainThread (() =>
			{
				if (!active)
				{
					return;
				}
			
				HideBusyIndicator ();
				CloseExistingAlert ();

				alertMessage						= new NSAlert ();
				alertMessage.AlertStyle					= NSAlertStyle.Warning;
				alertMessage.MessageText				= GenerateErrorMessageFromException (Exc);
				alertMessage.AddButton ("OK");

				alertMessageType					= AlertMessageType.Error;
				closeWindowAfterAlertMessageDismissed			= CloseOnDismiss;

				alertMessage.BeginSheetForResponse (Window, OnAlertMessageEnded);
			});
		}

		/// <summary>
		/// Quit and Reconnect become the first and second buttons, mapped in OnAlertMessageEnded to
		/// RequestQuitReconnect and RequestImmediateReconnect. The window is not closed afterwards.
		/// </summary>
		public void ShowErrorWithReconnect (Exception Exc)
		{
			this.BeginInvokeOnMainThread (() =>
			{
				if (!active)
				{
					return;
				}
			
				HideBusyIndicator ();
				CloseExistingAlert ();

				alertMessage						= new NSAlert ();
				alertMessage.AlertStyle					= NSAlertStyle.Warning;
				alertMessage.MessageText				= GenerateErrorMessageFromException (Exc);
				// Starts empty; UpdateReconnectProgress fills it in while the sheet is open.
				alertMessage.InformativeText				= "";
				alertMessage.AddButton ("Quit");
				alertMessage.AddButton ("Reconnect");

				closeWindowAfterAlertMessageDismissed			= false;
				alertMessageType					= AlertMessageType.ErrorWithReconnect;

				alertMessage.BeginSheetForResponse (Window, OnAlertMessageEnded);
			});
		}


		/// <summary>
		/// Runs synchronously on the main thread. It only changes text when the open alert is the
		/// reconnect kind; otherwise it does nothing.
		/// </summary>
		public void UpdateReconnectProgress (string ReconnectProgressFmt, params object [] Args)
		{
			this.InvokeOnMainThread (() =>
			{
				if (!active)
				{
					return;
				}
			
				if (alertMessage != null && alertMessageType == AlertMessageType.ErrorWithReconnect)
				{
					alertMessage.InformativeText			= string.Format (ReconnectProgressFmt, Args);
				}
			});
		}

		/// <summary>
		/// Ends the reconnect sheet from code, for example once reconnection succeeds. Other alert
		/// kinds are left open.
		/// </summary>
		public void DismissErrorWithReconnect ()
		{
			this.InvokeOnMainThread (() =>
			{
				if (!active)
				{
					return;
				}
			
				if (alertMessage != null && alertMessageType == AlertMessageType.ErrorWithReconnect)
				{
					NSApplication.SharedApplication.EndSheet (alertMessage.Window);
				}
			});
		}

		/// <summary>
		/// Must run before the session expects UI: until it sets active, queued updates such as
		/// alerts, busy messages and connect states are discarded.
		/// </summary>
		public void Activate ()
		{
			this.InvokeOnMainThread (() =>
			{
				// BeginActivity is only called on systems whose NSProcessInfo answers this
				// selector. The token stops the process from being throttled while a connection
				// window is up, but still lets the system sleep when idle.
				if (NSProcessInfo.ProcessInfo.RespondsToSelector (new ObjCRuntime.Selector ("beginActivityWithOptions:reason:")))
				{
					processActivityToken = NSProcessInfo.ProcessInfo.BeginActivity (
						NSActivityOptions.UserInitiatedAllowingIdleSystemSleep,
						"Connection window");
				}

				active							= true;

				// Loads the window if it is not loaded yet, then swaps the toolbar for playback
				// sessions and sets the caption that names the mode.
				LoadWindow ();

				if (playbackMode)
				{
					Window.Toolbar					= PlaybackToolbar;
				}

				SetWindowCaption ();
			});
		}
		
		/// <summary>
		/// Ends the process activity and clears active, so queued work arriving afterwards is
		/// ignored.
		/// </summary>
		public void Deactivate ()
		{
			this.InvokeOnMainThread (() =>
			{
				if (processActivityToken != null)
				{
					NSProcessInfo.ProcessInfo.EndActivity (processActivityToken);
					processActivityToken = null;
				}

				active							= false;
				HideBusyIndicator ();

				// With a sheet still open, closing is deferred: the flag makes OnAlertMessageEnded
				// call Close once the user dismisses the alert.
				if (alertMessage != null)
				{
					closeWindowAfterAlertMessageDismissed		= true;
					return;
				}
			
				Close ();
			});
		}
		#endregion

		#region - Validate functions - //

		/// <summary>
		/// Called by AppKit for menu items targeting this controller. It returns whether the item
		/// is enabled and, as a side effect, updates its check mark.
		/// </summary>
		[Export ("validateMenuItem:")]
		public bool ValidateMenuItem (NSMenuItem Item)
		{
			bool						enabled	= true;

			// Menu items built by SetupToolbarMenuFormRepresentation carry their toolbar item, so
			// they share its enabling. For example, the "Fit 1-to-1" submenu item is enabled
			// exactly when the fit-mode toolbar item is.
			if (Item.RepresentedObject != null && (Item.RepresentedObject is NSToolbarItem))
			{
				enabled						= ValidateToolbarItem ((NSToolbarItem) Item.RepresentedObject).BoolValue;
			}
			else if (Item.Action.Name == "Fit1To1Action:" || Item.Action.Name == "FitToWindowAction:")
			{
				// Fit modes need a live connection and a scroll view that supports magnification.
				enabled						= (currentState == ConnectState.Connected &&
				                                  scrollViewSupportsMagnification);
			}
			else if (Item.Action.Name == "InputControlToggleAction:")
			{
				enabled						= (currentState == ConnectState.Connected &&
				                                  !playbackMode);
			}
			else if (Item.Action.Name == "SendF11Action:"		||
				 Item.Action.Name == "SendF12Action:"		||
				 Item.Action.Name == "SendCtrlAltDelAction:"	||
				 Item.Action.Name == "SendCommandTabAction:"	||
				 Item.Action.Name == "SendCommandSpaceAction:"	||
				 Item.Action.Name == "SendNumLockAction:"	||
				 Item.Action.Name == "SendPauseBreakAction:"	||
				 Item.Action.Name == "SendPrintScreenAction:"	||
				 Item.Action.Name == "SendScrollLockAction:"	||
				 Item.Action.Name == "SuppressHostConsoleInputToggleAction:"	||
				 Item.Action.Name == "ManageVisualEffectsToggleAction:"	||
				 Item.Action.Name == "SendCommandShift3Action:"	||
				 Item.Action.Name == "SendCommandShift4Action:"	||
				 Item.Action.Name == "SendCommandOptionMAction:"	||
				 Item.Action.Name == "SendMissionControlAction:"	||
				 Item.Action.Name == "SendLaunchPadAction:"	||
				 Item.Action.Name == "SendWindowsLAction:"	||
				 Item.Action.Name == "SendAltPrintScreenAction:")
			{
				// Keystroke and host-setting commands need a live, non-playback connection in
				// which this viewer holds input control.
				enabled						= (currentState == ConnectState.Connected &&
				                                  !playbackMode &&
				                                  hasInputControl);
			}
			else if (Item.Action.Name == "CloseAction:")
			{
				// Close stays usable while disconnecting so the window can still be dismissed.
				enabled						= (currentState == ConnectState.Connected ||
				                                  currentState == ConnectState.Disconnecting);
			}

			// update the item state

			if (Item.Action.Name == "Fit1To1Action:")
			{
				// The check marks are set independently of enabling. Fit items reflect
				// fitToWindowMode, toggles reflect the last reported states, and speed items
				// mirror the selected speed segment.
				if (currentState == ConnectState.Connected &&
				    scrollViewSupportsMagnification)
				{
					Item.State			= (fitToWindowMode ? NSCellStateValue.Off : NSCellStateValue.On);
				}
			}
			else if (Item.Action.Name == "FitToWindowAction:")
			{
				if (currentState == ConnectState.Connected &&
				    scrollViewSupportsMagnification)
				{
					Item.State			= (fitToWindowMode ? NSCellStateValue.On : NSCellStateValue.Off);
				}
			}
			else if (Item.Action.Name == "InputControlToggleAction:")
			{
				if (currentState == ConnectState.Connected &&
				    !playbackMode)
				{
					Item.State			= this.InputControlToggleButton.State;
				}
			}
			else if (Item.Action.Name == "ManageVisualEffectsToggleAction:")
			{
				if (currentState == ConnectState.Connected &&
				    !playbackMode)
				{
					Item.State			= (lastVisualEffectsState ? NSCellStateValue.On : NSCellStateValue.Off);
				}
			}
			else if (Item.Action.Name == "SuppressHostConsoleInputToggleAction:")
			{
				if (currentState == ConnectState.Connected &&
				    !playbackMode)
				{
					Item.State			= (lastSuppressHostInputControlState ? NSCellStateValue.On : NSCellStateValue.Off);
				}
			}
			else if (Item.Action.Name == "NotifyRequestSlowSpeed:")
			{
				// The speed check marks are set in every connection state, from the segmented
				// control's current selection.
				Item.State				= (PlaybackSpeedSelectorControl.SelectedSegment == (int) SpeedSelectorSegID.SlowSpeedCellId ? NSCellStateValue.On : NSCellStateValue.Off);
			}
			else if (Item.Action.Name == "NotifyRequest1xSpeed:")
			{
				Item.State				= (PlaybackSpeedSelectorControl.SelectedSegment == (int) SpeedSelectorSegID.Normal1XSpeedCellId ? NSCellStateValue.On : NSCellStateValue.Off);
			}
			else if (Item.Action.Name == "NotifyRequest2xSpeed:")
			{
				Item.State				= (PlaybackSpeedSelectorControl.SelectedSegment == (int) SpeedSelectorSegID.Double2XSpeedCellId ? NSCellStateValue.On : NSCellStateValue.Off);
			}
			else if (Item.Action.Name == "NotifyRequest4xSpeed:")
			{
				Item.State				= (PlaybackSpeedSelectorControl.SelectedSegment == (int) SpeedSelectorSegID.Quadruple4XSpeedCellId ? NSCellStateValue.On : NSCellStateValue.Off);
			}

			return enabled;
		}

		/// <summary>
		/// Every item starts disabled, and only the branches below turn it on, so an item not named
		/// for the current state stays off. In Connecting and Disconnected nothing is enabled.
		/// </summary>
		[Export ("validateToolbarItem:")]
		public NSNumber ValidateToolbarItem (NSToolbarItem Item)
		{
			bool											enabled = false;

			switch (currentState)
			{
			case ConnectState.Connecting:
				{
					if (Item.View == CloseButton				||
					    Item.View == ClosePlaybackButton			||
					    Item.View == InputControlToggleButton		||
					    Item.View == ManageVisualEffectsToggleButton	||
					    Item.View == SuppressHostConsoleInputToggleButton	||
				       	    Item.View == FitModeControl			||
				       	    Item.View == FitModePlaybackControl		||
				       	    Item.View == SendCtrlAltDelButton		||
				       	    Item.View == SendKeystrokeButton		||
				       	    Item.View == PlayButton			||
				       	    Item.View == PauseButton			||
				       	    Item.View == PlaybackSpeedSelectorControl	||
				       	    Item.View == PlaybackPositionSlider)
					{
						enabled = false;
					}
				}
				break;

			// In the Connected state, the close buttons are always enabled and the fit controls
			// follow magnification support; the rest depends on playback mode.
			case ConnectState.Connected:
				{
					if (Item.View == CloseButton		||
					    Item.View == ClosePlaybackButton)
					{
						enabled	= true;
					}

					if (Item.View == FitModeControl ||
					    Item.View == FitModePlaybackControl)
					{
						enabled = scrollViewSupportsMagnification;
					}

					if (playbackMode)
					{
						if (Item.View == InputControlToggleButton		||
						    Item.View == ManageVisualEffectsToggleButton	||
						    Item.View == SuppressHostConsoleInputToggleButton	||
						    Item.View == SendCtrlAltDelButton			||
						    Item.View == SendKeystrokeButton)
						{
							enabled = false;
						}
						else if (Item.View == PlayButton)
						{
							// Play is offered when stopped or paused, Pause only while playing.
							// Speed and position need any of paused, stopped or playing, so they
							// stay off while seeking or unknown.
							enabled = (lastPlaybackState == PlaybackStateEnum.Nigel_Stopped ||
					                           lastPlaybackState == PlaybackStateEnum.Nigel_Paused);
						}
						else if (Item.View == PauseButton)
						{
							enabled = (lastPlaybackState == PlaybackStateEnum.Nigel_Playing);
						}
						else if (Item.View == PlaybackSpeedSelectorControl)
						{
							enabled	= (lastPlaybackState == PlaybackStateEnum.Nigel_Paused ||
					                           lastPlaybackState == PlaybackStateEnum.Nigel_Stopped ||
					                           lastPlaybackState == PlaybackStateEnum.Nigel_Playing);
						}
						else if (Item.View == PlaybackPositionSlider)
						{
							enabled	= (lastPlaybackState == PlaybackStateEnum.Nigel_Paused ||
					                           lastPlaybackState == PlaybackStateEnum.Nigel_Playing ||
					                           lastPlaybackState == PlaybackStateEnum.Nigel_Stopped);
						}
						else
						{
							// Other playback-toolbar items, such as the playback fit control
							// already handled above, are reset to enabled here.
							enabled = true;
						}
					}
					else
					{
						if (Item.View == InputControlToggleButton)
						{
							enabled = true;
						}
						
						if (Item.View == ManageVisualEffectsToggleButton		||
						    Item.View == SuppressHostConsoleInputToggleButton	||
						    Item.View == SendCtrlAltDelButton			||
						    Item.View == SendKeystrokeButton			||
						    Item.View == AutoShareClipboardButton)
						{
							// These need input control. For example, hasInputControl false leaves
							// Ctrl-Alt-Del and auto-share disabled even while connected.
							enabled = hasInputControl;						    
						}
							
						if (Item.View == GetClipboardButton		||
						    Item.View == PutClipboardButton)
						{
							// Manual clipboard transfer is offered only while holding input
							// control and while auto-sharing is off.
							enabled = hasInputControl && !autoShareClipboardEnabled;
						}
						
						if (Item.View == PlayButton				||
						    Item.View == PauseButton				||
						    Item.View == PlaybackSpeedSelectorControl		||
						    Item.View == PlaybackPositionSlider)
						
						{
							enabled = false;
						}
					}
				}
				break;

			case ConnectState.Disconnecting:
				{
					// While disconnecting, only the close buttons and the suppress-input toggle
					// remain enabled.
					if (Item.View == CloseButton				||
					    Item.View == ClosePlaybackButton			||
					    Item.View == SuppressHostConsoleInputToggleButton)
					{
						enabled = true;
					}
					else if (Item.View == InputControlToggleButton		||
					         Item.View == ManageVisualEffectsToggleButton	||
					    	 Item.View == FitModeControl		||
					    	 Item.View == FitModePlaybackControl	||
					    	 Item.View == SendCtrlAltDelButton	||
					    	 Item.View == SendKeystrokeButton	||
					         Item.View == PlayButton			||
					         Item.View == PauseButton			||
					         Item.View == PlaybackSpeedSelectorControl	||
					    	 Item.View == PlaybackPositionSlider)
					{
						enabled = false;
					}
				}
				break;

			case ConnectState.Disconnected:
				{
					if (Item.View == CloseButton				||
					    Item.View == ClosePlaybackButton			||
					    Item.View == InputControlToggleButton		||
					    Item.View == ManageVisualEffectsToggleButton	||
					    Item.View == SuppressHostConsoleInputToggleButton	||
				            Item.View == FitModeControl				||
					    Item.View == FitModePlaybackControl		||
					    Item.View == SendCtrlAltDelButton		||
					    Item.View == SendKeystrokeButton		||
					    Item.View == PlayButton				||
					    Item.View == PauseButton				||
					    Item.View == PlaybackSpeedSelectorControl		||
					    Item.View == PlaybackPositionSlider)
					{
						enabled = false;
					}
				}
				break;
			}

			// Every validation pass also re-syncs both fit segmented controls with
			// fitToWindowMode, in case a menu item changed the mode.
			if (FitModeControl != null)
			{
				FitModeControl.SelectedSegment			= (fitToWindowMode ? (int) FitModeSegID.FitModeToWindowCellId : (int) FitModeSegID.FitModeToScreenCellId);
			}

			if (FitModePlaybackControl != null)
			{
				FitModePlaybackControl.SelectedSegment		= (fitToWindowMode ? (int) FitModeSegID.FitModeToWindowCellId : (int) FitModeSegID.FitModeToScreenCellId);
			}

			return NSNumber.FromBoolean (enabled);
		}

		#endregion

		#region - Public methods |IProxyGraphicsContainer - //

		/// <summary>
		/// Builds the CryptoV6 instance that the session asks its graphics container for. The cast
		/// decides which constructor overload receives the null argument.
		/// </summary>
		public Proxy.Mono.Transport.Security.ICryptoV6	GenerateCryptography ()
		{
			return new Proxy.Mono.Transport.Security.CryptoV6 ((Proxy.Mono.Transport.Security.IDiffieHellmanPrxFactory) null);
		}
		#endregion

		#region - Public properties |IRemoteControlScreenContainer - //

		/// <summary>
		/// Null before AwakeFromNib and after the window has closed.
		/// </summary>
		public PrxGraphicsDisplay	Display
		{
			get
			{
				return this.displayMac;
			}
		}
		
		/// <summary>
		/// Assignments are dropped while rcView does not exist, for example before the nib loads.
		/// </summary>
		public OutboundManager		OutboundMgr
		{
			set
			{
				if (rcView != null)
				{
					rcView.OutboundManager		= value;
				}
			}
		}

		public IPasswordStorage		PasswordStorage
		{
			get
			{
				return passwordStorage;
			}
		}
		
		/// <summary>
		/// Written synchronously, so that an Activate queued after this setter already sees the
		/// mode when it chooses the toolbar.
		/// </summary>
		public bool		   	PlaybackMode
		{
			set
			{
				this.InvokeOnMainThread (() =>
				{
					this.log.WriteInfo (LogCategory, "PlaybackMode={0}", value);
					this.playbackMode	= value;
				});
			}
		}

		/// <summary>
		/// Sets the slider range and the total shown by FormatPosition. Both are in seconds as far
		/// as FormatPosition is concerned.
		/// </summary>
		public uint			PlaybackSessionLength
		{
			set
			{
				this.BeginInvokeOnMainThread (() =>
				{
					this.log.WriteInfo (LogCategory, "PlaybackSessionLength={0}", value);

					this.PlaybackPositionSlider.MaxValue	= value;
					this.playbackSessionLength		= value;
				});
			}
		}

		/// <summary>
		/// Updates the label and slider from the session. Updates arriving while the user drags the
		/// slider are skipped, so the knob does not jump under the pointer.
		/// </summary>
		public uint										PlaybackPosition
		{
			set
			{
				this.BeginInvokeOnMainThread (() =>
				{
					if (!active)
					{
						return;
					}
				
					this.log.WriteInfo (LogCategory, "PlaybackPosition={0}", value);
				
					if (!playbackPositionSliderTracking)
					{
						this.PlaybackPositionDisplay.StringValue= FormatPosition(value);
						this.PlaybackPositionSlider.DoubleValue	= value;
					}
				});
			}
		}

		/// <summary>
		/// Records input control, mirrors it on the toggle button outside playback, and puts the
		/// view in view-only mode when control is lost.
		/// </summary>
		public bool		HasInputControl
		{
			set
			{
				this.BeginInvokeOnMainThread (() =>
				{
					this.log.WriteInfo (LogCategory, "HasInputControl={0}", value);

					this.hasInputControl		= value;

					if (!this.playbackMode)
					{
						bool	v_inputControl		= value;
						this.InputControlToggleButton.State = v_inputControl ? NSCellStateValue.On : NSCellStateValue.Off;
					}

					lastInputControlState			= value;
					// Input control false means view-only true: local mouse and keyboard are not
					// forwarded.
					this.rcView.ViewOnly			= !value;

					Window.HasInputControl (value);

					UpdateUI ();
				});
			}
		}

		/// <summary>
		/// Mirrors the host's visual-effects state; the toggle button is only updated outside
		/// playback.
		/// </summary>
		public bool		VisualEffectsManaged
		{
			set
			{
				this.BeginInvokeOnMainThread (() =>
				{
					this.log.WriteInfo (LogCategory, "VisualEffectsManaged={0}", value);

					if (!this.playbackMode)
					{
						this.ManageVisualEffectsToggleButton.State	= value ? NSCellStateValue.On : NSCellStateValue.Off;
					}
					
					lastVisualEffectsState	= value;

					UpdateUI ();
				});
			}
		}

		/// <summary>
		/// Mirrors the host's suppress-console-input state on both the stored flag and the toggle
		/// button.
		/// </summary>
		public bool SuppressHostConsoleInput
		{
			set
			{
				this.BeginInvokeOnMainThread (() =>
				{
					lastSuppressHostInputControlState = value;
					this.SuppressHostConsoleInputToggleButton.State	= value ? NSCellStateValue.On : NSCellStateValue.Off;

					UpdateUI ();
				});
			}
		}

		public bool		ViewOnlyMode
		{
			set
			{
				this.BeginInvokeOnMainThread (() =>
				{
					this.log.WriteInfo (LogCategory, "ViewOnlyMode={0}", value);
					
					this.rcView.ViewOnly = value;

					UpdateUI ();
				});
			}
		}

		/// <summary>
		/// Chooses the shortcut menu for the host's operating system and rebuilds the toolbar menu
		/// forms, because the keystroke button's menu has just changed.
		/// </summary>
		public HostVersionInfo		HostVersion
		{
			set
			{
				this.BeginInvokeOnMainThread (() =>
				{
					this.hostVersion			= value;

					Selector s;
					// A Mac host gets the Mac shortcut menu, and any other host gets the Windows
					// one.
					if (hostVersion.IsMac())
					{
						s				= new ObjCRuntime.Selector ("SetShortcutMenuMac");
						this.SendKeystrokeButton.Menu	= this.ShortcutMenuMac;
						this.hostIsMac			= true;
					}
					else
					{
						s				= new ObjCRuntime.Selector ("SetShortcutMenuWindows");
						this.SendKeystrokeButton.Menu	= this.ShortcutMenuWindows;
						this.hostIsMac			= false;
					}

					// The main menu is asked to switch shortcut sets only if it answers the chosen
					// selector; otherwise this step is skipped.
					if (NSApplication.SharedApplication.MainMenu.RespondsToSelector (s))
					{
						NSApplication.SharedApplication.MainMenu.PerformSelector (s);
					}

					// Must follow the menu swap: the keystroke item's menu form is copied from
					// SendKeystrokeButton.Menu.
					SetupToolbarMenuFormRepresentation (RCToolbar);
					SetupToolbarMenuFormRepresentation (PlaybackToolbar);
				});
			}
		}

		/// <summary>
		/// Shows the playback state on the play and pause buttons and then revalidates the toolbar.
		/// </summary>
		public PlaybackStateEnum	PlaybackState
		{
			set
			{
				this.BeginInvokeOnMainThread (() =>
				{
					this.lastPlaybackState	= value;

					switch (value)
					{
					case PlaybackStateEnum.Nigel_Unknown:
						this.PlayButton.State	= NSCellStateValue.Off;
						this.PauseButton.State	= NSCellStateValue.Off;
						this.HideBusyIndicator ();
					break;

					case PlaybackStateEnum.Nigel_Paused:
						this.PlayButton.State	= NSCellStateValue.Off;
						this.PauseButton.State	= NSCellStateValue.On;
						this.HideBusyIndicator ();
					break;

					case PlaybackStateEnum.Nigel_Playing:
						this.PlayButton.State	= NSCellStateValue.On;
						this.PauseButton.State	= NSCellStateValue.Off;
						this.HideBusyIndicator ();
					break;

					// Seeking keeps the buttons as they are and shows a busy window with no cancel
					// button. The next non-seeking state hides it.
					case PlaybackStateEnum.Nigel_Seeking:
						this.BusyMessage ("Seeking");
					break;

					// Stopped displays like Paused, with Pause shown on.
					case PlaybackStateEnum.Nigel_Stopped:
						this.PlayButton.State	= NSCellStateValue.Off;
						this.PauseButton.State	= NSCellStateValue.On;
						this.HideBusyIndicator ();
					break;				
					}

					UpdateUI ();
				});
			}
		}

		/// <summary>
		/// Runs synchronously. It sets the remote screen size, caps the window to fit the screen,
		/// and pulls the window back onto the screen.
		/// </summary>
		public void		SetContentSize (int Width, int Height)
		{
			this.InvokeOnMainThread (() =>
			{
				rcSize					= new CGSize (Width, Height);
		
				// The window can never grow beyond the remote screen size.
				Window.ContentMaxSize			= rcSize;

				CGSize	v_wndSize			= rcSize;
				// For example, a 1920x1080 remote screen on a 1440x900 screen gives a 1440x900
				// content area, with scroll bars or fit scaling covering the rest.
				v_wndSize.Width				= (nfloat) Math.Min ((double) rcSize.Width, (double) Window.Screen.Frame.Width);
				v_wndSize.Height			= (nfloat) Math.Min ((double) rcSize.Height, (double) Window.Screen.Frame.Height);
				Window.SetContentSize (v_wndSize);		

				CGPoint	v_wndPos			= Window.Frame.Location;
				// If the resized window sticks out past the screen's right edge, it moves left by
				// the overflow. For example, a right edge at 1500 on a screen ending at 1440 moves
				// it 60 points.
				if (Window.Frame.Right > Window.Screen.Frame.X + Window.Screen.Frame.Width)
				{
					v_wndPos.X			-= Window.Frame.Right - (Window.Screen.Frame.X + Window.Screen.Frame.Width);
				}

				if (Window.Frame.Bottom > Window.Screen.Frame.Y + Window.Screen.Frame.Height)
				{
					v_wndPos.Y			-= Window.Frame.Bottom - (Window.Screen.Frame.Y + Window.Screen.Frame.Height);
				}

				Window.SetFrameOrigin (v_wndPos);
				
				UpdateContentSize ();
	
				// Scrolls to y equal to the content height, which in an unflipped view is the top
				// edge of the remote screen.
				ScrollView.ContentView.ScrollPoint (new CGPoint (0, Height));
			});
		}
		#endregion

		#region - Private utilities - //

		/// <summary>
		/// The end handler for every sheet started here, also called directly with -1 by
		/// CloseExistingAlert. It frees the alert, then maps the response to an event by alert
		/// type.
		/// </summary>
		private void		OnAlertMessageEnded (nint Response)
		{
			if (alertMessage != null)
			{
				// Cleared first, so code run by the events below can open a new alert.
				alertMessage.Dispose ();
				alertMessage					= null;

				if (alertMessageType == AlertMessageType.Error)
				{
					NotifyErrorMessageDismissed ();
				}
				else if (alertMessageType == AlertMessageType.CertificateWarning)
				{
					// The second button returns First + 1. With Cancel first and Ignore second,
					// only Ignore gives true, and a forced close with -1 gives false.
					bool	v_ignore			= (((int) NSAlertButtonReturn.First + 1) == (int) Response);

					NotifyCertificateWarningAcknowledged (v_ignore);
				}
				else if (alertMessageType == AlertMessageType.HostMessage)
				{
					// Only the first button requests deactivation. A forced close with -1 leaves
					// the session running.
					if ((int) Response == (int) NSAlertButtonReturn.First)
					{
						RequestDeactivation ();
					}
				}
				else if (alertMessageType == AlertMessageType.ErrorWithReconnect)
				{
					// Quit is the first button and Reconnect the second. A -1 from
					// CloseExistingAlert raises neither event.
					if ((int) Response == (int) NSAlertButtonReturn.First)
					{
						NotifyRequestQuitReconnect ();
					}
					else if ((int) Response == (int) NSAlertButtonReturn.First + 1)
					{
						NotifyRequestImmediateReconnect ();
					}
				}

				// Closes the window after error alerts shown with CloseOnDismiss, or when
				// Deactivate arrived while the sheet was open.
				if (closeWindowAfterAlertMessageDismissed)
				{
					Close ();
				}
				
				this.closeWindowAfterAlertMessageDismissed	= false;
			}
		}

		/// <summary>
		/// Builds the view hierarchy in code after the nib loads: a scroll view with a centering
		/// clip view holds rcView. It also sets the starting control states from GeneralSettings.
		/// </summary>
		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();

			this.Window.WillClose				+= this.OnWindowWillClose;
			this.Window.DidResize				+= this.OnWindowDidResize;

			// Created with a zero frame. UpdateContentSize later gives it the remote screen size.
			rcView						= new RemoteControlConnectionView (new CGRect (0, 0, 0, 0));
			displayMac					= new PrxGraphicsDisplayMac (this);
			rcView.Display					= displayMac;
			rcView.LayerContentsPlacement				= NSViewLayerContentsPlacement.TopLeft;

			// Replaces the ScrollView outlet from the nib with one built here. This must come
			// before the magnification check, which probes this instance.
			this.ScrollView					= new ScrollViewWithLegacyScrollers (new CGRect (0, 0, 0, 0));
			scrollViewSupportsMagnification			= ScrollView.RespondsToSelector (new ObjCRuntime.Selector ("setMagnification:"));

			// CenteredClipView lets fit-to-window mode center content that is smaller than the
			// visible area.
			scrollViewCenteredClipView			= new CenteredClipView ();
			ScrollView.ContentView				= scrollViewCenteredClipView;
			
			// Connect widgets

			this.Window.ContentView				= this.ScrollView;
			this.Window.Toolbar				= this.RCToolbar;

			this.ScrollView.HasVerticalScroller		= true;
			this.ScrollView.AutoresizingMask		= NSViewResizingMask.WidthSizable | NSViewResizingMask.HeightSizable;
			this.ScrollView.HasHorizontalScroller		= true;
			this.ScrollView.DocumentView			= rcView;
			this.ScrollView.AutohidesScrollers		= true;
			this.ScrollView.WantsLayer			= true;
			this.ScrollView.BackgroundColor			= NSColor.Gray;

			if (scrollViewSupportsMagnification)
			{
				this.ScrollView.AllowsMagnification		= true;
				// Zero minimum magnification lets the fit ratio in UpdateContentSize shrink a
				// large remote screen as far as needed.
				this.ScrollView.MinMagnification		= 0F;
			}

			// The tracking events hold back incoming positions during a drag and send RequestSeek
			// on release.
			this.PlaybackPositionSlider.StartedTracking	+= this.OnPlaybackPositionSliderStartedTracking;
			this.PlaybackPositionSlider.StoppedTracking	+= this.OnPlaybackPositionSliderStoppedTracking;

			this.Window.BecomeFirstResponder ();
			
			// Initial control states
			
			this.lastInputControlState			= false;
			// The visual-effects and suppress-input states start from the saved settings. Input
			// control starts false until the session reports otherwise.
			this.lastVisualEffectsState			= GeneralSettings.Instance.ManageVisualEffects;
			this.ManageVisualEffectsToggleButton.State	= this.lastVisualEffectsState ? NSCellStateValue.On : NSCellStateValue.Off;
			
			this.lastSuppressHostInputControlState		= GeneralSettings.Instance.SuppressHostConsoleInput;
			
			// Applies the fit mode read in Initialize to the scroll view, and selects the matching
			// segment on both toolbars.
			SwitchFitMode (fitToWindowMode);
			this.FitModeControl.SelectedSegment		= (fitToWindowMode ? (int) FitModeSegID.FitModeToWindowCellId : (int) FitModeSegID.FitModeToScreenCellId);
			this.FitModePlaybackControl.SelectedSegment	= (fitToWindowMode ? (int) FitModeSegID.FitModeToWindowCellId : (int) FitModeSegID.FitModeToScreenCellId);
			
			// These toggles start disabled; toolbar validation enables them once the connection
			// state allows it.
			this.InputControlToggleButton.Enabled		= false;
			this.ManageVisualEffectsToggleButton.Enabled	= false;
			this.SuppressHostConsoleInputToggleButton.Enabled = false;
			
			this.SendKeystrokeButton.Target			= this;

			IntPtr	v_dummyHandleCausingWndClosureBug	= this.Handle;
			IntPtr	v_dummyWndDelegateHandleCausingWndClosureBug = this.Window.Delegate.Handle;

			// Cocoa releases the window on close. OnWindowWillClose also disposes it from the
			// managed side.
			this.Window.ReleasedWhenClosed			= true;

			// The auto-share state and its button start from the saved setting.
			this.autoShareClipboardEnabled			= GeneralSettings.Instance.EnableAutoShareClipboard;
			this.AutoShareClipboardButton.State		= (this.autoShareClipboardEnabled ? NSCellStateValue.On : NSCellStateValue.Off);
		}


		/// <summary>
		/// Gives every view-based toolbar item a menu form, used when the toolbar shows text only
		/// or items overflow. Each menu item points back at its toolbar item so ValidateMenuItem
		/// can reuse toolbar enabling.
		/// </summary>
		private void SetupToolbarMenuFormRepresentation (NSToolbar tb)
		{
			foreach (NSToolbarItem v_item in tb.Items)
			{
				if (v_item.View != null)
				{
					if (v_item.Action?.Name == "FitModeChangeAction:")
					{
						NSMenu		v_submenu		= new NSMenu ();
						
						// Title and selector pairs: even indexes are titles, and the next entry is
						// the action name.
						string[]	v_subItemValues		= new string[]
						{
							"Fit 1-to-1", "Fit1To1Action:",
							"Fit To Window", "FitToWindowAction:"
						};
						
						// Steps two at a time and stops before the last index, so each title
						// always has its selector. For example, with four entries the loop runs
						// for indexes 0 and 2.
						for (int v_subItemIndex = 0; v_subItemIndex < v_subItemValues.Length - 1; v_subItemIndex += 2)
						{
							NSMenuItem	v_subItemMenuItem		= new NSMenuItem (v_subItemValues [v_subItemIndex]);
							v_subItemMenuItem.Target			= this;
							v_subItemMenuItem.Action			= new Selector (v_subItemValues [v_subItemIndex + 1]);
							v_subItemMenuItem.RepresentedObject		= v_item;

							v_submenu.AddItem (v_subItemMenuItem);
						}
						
						NSMenuItem		v_foru			= new NSMenuItem (v_item.Label);
						v_foru.Submenu					= v_submenu;

						v_item.MenuFormRepresentation			= v_foru;
					}
					else if (v_item.Action?.Name == "PlaybackSpeedSelectorAction:")
					{
						NSMenu		v_submenu		= new NSMenu ();
						
						string[]	v_subItemValues		= new string[]
						{
							"Slow Speed", "NotifyRequestSlowSpeed:",
							"Normal Speed", "NotifyRequest1xSpeed:",
							"2x Speed", "NotifyRequest2xSpeed:",
							"4x Speed", "NotifyRequest4xSpeed:"
						};

						for (int v_subItemIndex = 0; v_subItemIndex < v_subItemValues.Length - 1; v_subItemIndex += 2)
						{
							NSMenuItem	v_subItemMenuItem		= new NSMenuItem (v_subItemValues [v_subItemIndex]);
							v_subItemMenuItem.Target			= this;
							v_subItemMenuItem.Action			= new Selector (v_subItemValues [v_subItemIndex + 1]);
							v_subItemMenuItem.RepresentedObject		= v_item;
	
							v_submenu.AddItem (v_subItemMenuItem);
						}
						
						NSMenuItem		v_foru			= new NSMenuItem (v_item.Label);
						v_foru.Submenu					= v_submenu;

						v_item.MenuFormRepresentation			= v_foru;
					}
					else if (v_item.View == SendKeystrokeButton)
					{
						NSMenu		v_submenu		= new NSMenu ();

						// The keystroke submenu copies titles and actions from the button's
						// current pop-up menu; the copied items have no represented object, so
						// they are validated by action name.
						foreach (NSMenuItem v_subItemMenuItem in SendKeystrokeButton.Menu.ItemArray ())
						{
							NSMenuItem	v_copyItem		= new NSMenuItem (v_subItemMenuItem.Title);
							v_copyItem.Target			= this;
							v_copyItem.Action			= v_subItemMenuItem.Action;

							v_submenu.AddItem (v_copyItem);
						}
						
						// remove first item because we don't need it for this representation.
						if (v_submenu.Count > 1)
						{
							v_submenu.RemoveItem (v_submenu.ItemAt(0));
						}
	
						NSMenuItem		v_foru			= new NSMenuItem (v_item.Label);
						v_foru.Submenu					= v_submenu;
						v_foru.RepresentedObject		= v_item;

						v_item.MenuFormRepresentation			= v_foru;
					}
					else
					{
						// Any other item gets a single menu item with the same label and action as
						// the toolbar item.
						NSMenuItem		v_subItemMenuItem	= new NSMenuItem (v_item.Label);
						v_subItemMenuItem.Target			= this;
						v_subItemMenuItem.Action			= v_item.Action;
						v_subItemMenuItem.RepresentedObject		= v_item;

						v_item.MenuFormRepresentation			= v_subItemMenuItem;
					}
				}
			}
		}

		/// <summary>
		/// Every user path to ending the session, such as Close, the red close button or busy
		/// cancel, goes through this request to the owner instead of closing directly.
		/// </summary>
		private void		RequestDeactivation ()
		{
			NotifyRequestContainerDeactivate ();
		}

		public override void		Close ()
		{
			Debug.Log.WriteInfo ("RemoteControlConnectionWindowController Close()");

			base.Close ();
		}

		private void		OnPlaybackPositionSliderStartedTracking (object sender, EventArgs e)
		{
			playbackPositionSliderTracking		= true;
		}

		/// <summary>
		/// Only on release is the slider value sent as a seek, so dragging does not flood the
		/// session with seek requests.
		/// </summary>
		private void		OnPlaybackPositionSliderStoppedTracking (object sender, EventArgs e)
		{
			playbackPositionSliderTracking		= false;

			NotifyRequestSeek ((uint) this.PlaybackPositionSlider.IntValue);
		}

		/// <summary>
		/// Unhooks the handlers and frees the view, display, toolbar items and outlets. An
		/// exception in the teardown is logged, and the finally block always raises
		/// ContainerIsDeactivated.
		/// </summary>
		private void		OnWindowWillClose (object sender, EventArgs e)
		{
			try
			{
				if (Window != null)
				{
					Window.WillClose			-= this.OnWindowWillClose;
					Window.DidResize			-= this.OnWindowDidResize;
					Window.WindowShouldClose		= null;
				}

				if (PlaybackPositionSlider != null)
				{
					PlaybackPositionSlider.StartedTracking	-= this.OnPlaybackPositionSliderStartedTracking;
					PlaybackPositionSlider.StoppedTracking	-= this.OnPlaybackPositionSliderStoppedTracking;
				}

				// The view loses its display before the display is disposed, so no drawing reaches
				// a disposed object.
				rcView.Display				= null;
				rcView.Cleanup ();
				rcView.RemoveFromSuperview ();
				rcView						= null;
				displayMac.Dispose ();
				displayMac					= null;
	
				foreach (NSToolbarItem v_item in this.RCToolbar.Items)
				{
					v_item.Dispose ();
				}

				foreach (NSToolbarItem v_item in this.PlaybackToolbar.Items)
				{
					v_item.Dispose ();
				}

				// Must come after the toolbar loops above, which still read RCToolbar and
				// PlaybackToolbar through the outlets.
				ReleaseDesignerOutlets ();
				Window.Dispose ();
			}
			catch (Exception exc)
			{
				Debug.Log.WriteException (exc);
			}
			finally
			{
				NotifyContainerIsDeactivated ();
			}
		}

		/// <summary>
		/// Recomputes the fit ratio whenever the window size changes.
		/// </summary>
		private void		OnWindowDidResize (object sender, EventArgs e)
		{
			UpdateContentSize ();
		}

		/// <summary>
		/// Hides the base property so callers get the custom window type and can use members such
		/// as HasInputControl.
		/// </summary>
		new public RemoteControlConnectionWindow Window
		{
			get { return (RemoteControlConnectionWindow) base.Window; }
		}

		/// <summary>
		/// Continue passes the entered user name, password and save choice; any other response
		/// sends a refusal with nulls. The dialog is then unhooked, disposed and cleared.
		/// </summary>
		private void						OnCredentialsDialogDismissed (object sender, Proxy.Mono.Mac.CommonControls.CredentialsDialogController.NSModalResponse e)
		{
			if (e == Proxy.Mono.Mac.CommonControls.CredentialsDialogController.NSModalResponse.NSModalResponseContinue)
			{
				NotifyCredentialsAcknowledged (true, credentialsDlg.Username, credentialsDlg.Password, credentialsDlg.SavePermanently);
			}
			else
			{
				NotifyCredentialsAcknowledged (false, null, null, false);
			}

			credentialsDlg.DialogDismissed				-= OnCredentialsDialogDismissed;
			credentialsDlg.Dispose ();
			credentialsDlg						= null;
		}

		/// <summary>
		/// Counts as success only if the user continued and the web sign-on reports success.
		/// </summary>
		private void						OnWebCredentialsDialogDismissed (object sender, Proxy.Mono.Mac.CommonControls.CredentialsDialogController.NSModalResponse e)
		{
			if (e == Proxy.Mono.Mac.CommonControls.CredentialsDialogController.NSModalResponse.NSModalResponseContinue && webCredentialsDialog.AuthResult.Success)
			{
				// The fixed user name marks a token login, the cookie value takes the password
				// slot, and the credentials are never saved permanently.
				NotifyCredentialsAcknowledged (true, "[<Token>]", webCredentialsDialog.AuthResult.PIMSignonCookieValue, false);
			}
			else
			{
				NotifyCredentialsAcknowledged (false, null, null, false);
			}

			webCredentialsDialog.DialogDismissed			-= OnWebCredentialsDialogDismissed;
			webCredentialsDialog.Dispose ();
			webCredentialsDialog					= null;
		}
		#endregion

		#region - Private utility functions - //

		/// <summary>
		/// Ends the busy window's modal session if one exists. busyWindow itself is released in
		/// OnBusyDialogDismissed.
		/// </summary>
		private void		HideBusyIndicator ()
		{
			if (busyWindow != null)
			{
				busyWindow.EndModalDialog ();
			}
		}

		/// <summary>
		/// Ends the open sheet and runs the end handler with -1, a response that matches no button,
		/// so the old alert raises no button-specific event before a new one replaces it.
		/// </summary>
		private void		CloseExistingAlert ()
		{
			if (alertMessage != null)
			{
				NSApplication.SharedApplication.EndSheet (alertMessage.Window);
				OnAlertMessageEnded (-1);
			}
		}

		private void		NotifyRequestContainerDeactivate ()
		{
			if (RequestContainerDeactivate != null)
			{
				RequestContainerDeactivate (this, new EventArgs());
			}
		}
		
		private void		NotifyContainerIsDeactivated ()
		{
			if (ContainerIsDeactivated != null)
			{
				ContainerIsDeactivated (this, new EventArgs());
			}
		}
		
		private void				NotifyCredentialsAcknowledged (bool Continue, string Username, string Password, bool SavePermanently)
		{
			if (CredentialsAcknowledged != null)
			{
				CredentialsAcknowledged (Continue, Username, Password, SavePermanently);
			}
		}

		private void				NotifyCertificateWarningAcknowledged (bool ContinueAsTrusted)
		{
			if (CertificateWarningAcknowledged != null)
			{
				CertificateWarningAcknowledged (ContinueAsTrusted);
			}
		}

		private void		NotifyErrorMessageDismissed ()
		{
			if (ErrorMessageDismissed != null)
			{
				ErrorMessageDismissed (this, new EventArgs());
			}
		}

		/// <summary>
		/// Builds the alert text from an exception. HRESULT exceptions get their code appended,
		/// other exceptions their inner message.
		/// </summary>
		private string		GenerateErrorMessageFromException (Exception Exc)
		{
			string	v_s	= string.Format ("{0}", Exc.Message);

			if (typeof (PrxNetClientExceptionHRESULT).IsInstanceOfType (Exc))
			{
				PrxNetClientExceptionHRESULT	v_excHRESULT	= (PrxNetClientExceptionHRESULT) Exc;

				// The code is printed as eight hex digits on a new line. For example, ErrorCode
				// 0x80004005 gives the message, a line break, the localized label and 80004005.
				v_s					+= string.Format ("\r\n{0} {1:x8}", strings.Message_ErrorCode, v_excHRESULT.ErrorCode);
			}
			else if (Exc.InnerException != null)
			{
				// Only one level of inner exception is shown. For example, "Connect failed" with
				// inner "Timeout" gives "Connect failed [ Timeout ]".
				v_s					= string.Format("{0} [ {1} ]", v_s, Exc.InnerException.Message);
			}

			return v_s;
		}

		/// <summary>
		/// Makes sure that the busy window doesn't hang around if the cancel handler gets invoked.
		/// </summary>
		private void		BusyMessage (string Caption, string SubCaption = "", string ExtraDetail = "", bool AllowCancel = false, Action CancelHandler = null)
		{
			this.BeginInvokeOnMainThread (() =>
			{
				if (!active)
				{
					return;
				}
			
				// A new window is opened only on the first call; later calls while it is up just
				// change its text and cancel flag.
				bool v_openWindow				= false;
				
				if (busyWindow == null)
				{
					busyWindow				= new Proxy.Mono.Mac.CommonControls.BusyMessageWindowController (Window);
					busyWindow.DialogDismissed		+= OnBusyDialogDismissed;
					busyWindowCancelHandler			= CancelHandler;
					v_openWindow				= true;
				}

				// An empty ExtraDetail shows only SubCaption. Otherwise, for example "Connecting"
				// and "step 2" give "Connecting: step 2".
				busyWindow.InformativeText			= ExtraDetail == "" ? SubCaption : string.Format ("{0}: {1}", SubCaption, ExtraDetail);
				busyWindow.MessageText				= Caption;
				busyWindow.AllowCancel				= AllowCancel;

				if (v_openWindow)
				{
					busyWindow.ShowModalDialog ();
				}
			});
		}
		
		/// <summary>
		/// Runs the cancel handler only when the dismissal response is Continue. It then closes,
		/// unhooks and frees the window so the next BusyMessage creates a fresh one.
		/// </summary>
		private void		OnBusyDialogDismissed (object sender, Proxy.Mono.Mac.CommonControls.BusyMessageWindowController.NSModalResponse e)
		{
			if (e == Proxy.Mono.Mac.CommonControls.BusyMessageWindowController.NSModalResponse.NSModalResponseContinue && busyWindowCancelHandler != null)
			{
				busyWindowCancelHandler ();
			}

			busyWindow.Close ();
			busyWindow.DialogDismissed			-= OnBusyDialogDismissed;
			busyWindow.Dispose ();
			busyWindow					= null;
			busyWindowCancelHandler				= null;
		}

		/// <summary>
		/// Fit mode scales the view by magnification; otherwise magnification is 1 and the scroll
		/// view scrolls over a full-size view.
		/// </summary>
		private void		UpdateContentSize ()
		{
			if (fitToWindowMode)
			{
				if (rcSize.Width > 0 && rcSize.Height > 0)
				{
					// The smaller of the two axis ratios keeps the whole screen visible. For
					// example, an 800x600 scroll view and a 1600x900 remote screen give min(0.5,
					// 0.667) = 0.5.
					float	v_fitRatio		= (float) Math.Min (ScrollView.Frame.Width / rcSize.Width, ScrollView.Frame.Height / rcSize.Height);
					if (scrollViewSupportsMagnification)
					{
						ScrollView.Magnification= v_fitRatio;
					}

					// The frame stays at the remote screen size in both modes; only magnification
					// differs.
					rcView.Frame			= new CoreGraphics.CGRect (rcView.Frame.X, rcView.Frame.Y, rcSize.Width, rcSize.Height);
				}
			}
			else
			{
				if (scrollViewSupportsMagnification)
				{
					ScrollView.Magnification	= 1.0F;
				}

				rcView.Frame				= new CoreGraphics.CGRect (rcView.Frame.X, rcView.Frame.Y, rcSize.Width, rcSize.Height);
			}
		}
		
		/// <summary>
		/// Sets the mode, toggles centering and scroll bars, and rescales. An exception shows an
		/// error without closing the window.
		/// </summary>
		private void		SwitchFitMode (bool FitToWindowMode)
		{
			try
			{
				fitToWindowMode				= FitToWindowMode;
			
				if (fitToWindowMode)
				{
					// In fit mode the whole screen is visible, so the scroll bars are removed and
					// smaller content is centered.
					scrollViewCenteredClipView.CenterContents = true;
					ScrollView.HasVerticalScroller			= false;
					ScrollView.HasHorizontalScroller		= false;

					UpdateContentSize ();
					ScrollView.NeedsDisplay = true;
				}
				else
				{
					scrollViewCenteredClipView.CenterContents = false;
					ScrollView.HasVerticalScroller			= true;
					ScrollView.HasHorizontalScroller		= true;

					UpdateContentSize ();
					ScrollView.NeedsDisplay = true;
				}
			}
			catch (Exception exc)
			{
				ShowError (exc, false);
			}
		}
		
		/// <summary>
		/// Formats position and total as "hh:mm:ss / hh:mm:ss". For example, 65 and 3600 give
		/// "00:01:05 / 01:00:00".
		/// </summary>
		private string		FormatPosition (uint Position)
		{
			TimeSpan	v_pos		= TimeSpan.FromSeconds (Position);
			TimeSpan	v_len		= TimeSpan.FromSeconds (playbackSessionLength);

			return string.Format ("{0} / {1}", FormatTimeSpan (v_pos), FormatTimeSpan (v_len));
		}
		
		private string		FormatTimeSpan (TimeSpan Span)
		{
			// Days are folded into hours, so 90000 seconds shows as "25:00:00" rather than
			// wrapping to zero.
			return string.Format ("{0:d2}:{1:d2}:{2:d2}", Span.Days * 24 + Span.Hours, Span.Minutes, Span.Seconds);
		}
		
		private void		NotifyRequestPause ()
		{
			if (RequestPause != null)
			{
				RequestPause (this, new EventArgs ());
			}
		}
		
		private void		NotifyRequestPlay ()
		{
			if (RequestPlay != null)
			{
				RequestPlay (this, new EventArgs ());
			}
		}
		
		/// <summary>
		/// Shared by the speed segmented control and the toolbar menu form. Setting the segment
		/// keeps the control in step when the menu form is used.
		/// </summary>
		[Action("NotifyRequestSlowSpeed:")]
		private void		NotifyRequestSlowSpeed (NSObject sender)
		{
			// might be coming from the toolbar menu item

			this.PlaybackSpeedSelectorControl.SelectedSegment	= (int) SpeedSelectorSegID.SlowSpeedCellId;

			if (RequestSlowSpeed != null)
			{
				RequestSlowSpeed (this, new EventArgs ());
			}
		}
		
		[Action("NotifyRequest1xSpeed:")]
		private void		NotifyRequest1xSpeed (NSObject sender)
		{
			// might be coming from the toolbar menu item

			this.PlaybackSpeedSelectorControl.SelectedSegment	= (int) SpeedSelectorSegID.Normal1XSpeedCellId;

			if (Request1xSpeed != null)
			{
				Request1xSpeed (this, new EventArgs ());
			}
		}
		
		[Action("NotifyRequest2xSpeed:")]
		private void		NotifyRequest2xSpeed (NSObject sender)
		{
			// might be coming from the toolbar menu item

			this.PlaybackSpeedSelectorControl.SelectedSegment	= (int) SpeedSelectorSegID.Double2XSpeedCellId;

			if (Request2xSpeed != null)
			{
				Request2xSpeed (this, new EventArgs ());
			}
		}
		
		[Action("NotifyRequest4xSpeed:")]
		private void		NotifyRequest4xSpeed (NSObject sender)
		{
			// might be coming from the toolbar menu item

			this.PlaybackSpeedSelectorControl.SelectedSegment	= (int) SpeedSelectorSegID.Quadruple4XSpeedCellId;

			if (Request4xSpeed != null)
			{
				Request4xSpeed (this, new EventArgs ());
			}
		}
		
		/// <summary>
		/// The position comes from the slider's integer value when the drag ends.
		/// </summary>
		private void		NotifyRequestSeek (uint Position)
		{
			if (RequestSeek != null)
			{
				RequestSeek (this, Position);
			}
		}
		
		/// <summary>
		/// Requests raised by the toolbar actions. The bool carries the requested new state,
		/// usually the inverse of the last reported one.
		/// </summary>
		public event EventHandler<bool>			RequestInputControl;
		public event EventHandler<bool>			RequestVisualEffects;
        public event EventHandler<bool>         RequestSuppressHostConsoleInput;
		public event EventHandler			RequestQuitReconnect;
		public event EventHandler			RequestImmediateReconnect;
		public event EventHandler			RequestGetClipboard;
		public event EventHandler			RequestPutClipboard;
		public event EventHandler<bool>		RequestAutoShareClipboard;

		private void		NotifyRequestInputControl (bool Take)
		{
			if (RequestInputControl != null)
			{
				RequestInputControl (this, Take);
			}
		}
		
		private void		NotifyRequestVisualEffects (bool Enabled)
		{
			if (RequestVisualEffects != null)
			{
				RequestVisualEffects (this, Enabled);
			}
		}

		private void        NotifyRequestSuppressHostControlInputs(bool Suppress)
		{
			if (RequestSuppressHostConsoleInput != null)
			{
				RequestSuppressHostConsoleInput (this, Suppress);
			}
		}
		
		private void		NotifyRequestQuitReconnect ()
		{
			if (RequestQuitReconnect != null)
			{
				RequestQuitReconnect (this, new EventArgs());
			}
		}
		
		private void		NotifyRequestImmediateReconnect ()
		{
			if (RequestImmediateReconnect != null)
			{
				RequestImmediateReconnect (this, new EventArgs());
			}
		}

		private void		NotifyRequestGetClipboard ()
		{
			if (RequestGetClipboard != null)
			{
				RequestGetClipboard (this, new EventArgs ());
			}
		}

		private void		NotifyRequestPutClipboard ()
		{
			if (RequestPutClipboard != null)
			{
				RequestPutClipboard (this, new EventArgs ());
			}
		}
		
		private void		NotifyRequestAutoShareClipboard (bool Enable)
		{
			if (RequestAutoShareClipboard != null)
			{
				RequestAutoShareClipboard (this, Enable);
			}
		}

		/// <summary>
		/// Revalidates the RC toolbar's visible items and does nothing while inactive.
		/// </summary>
		private void		UpdateUI ()
		{
			if (!active)
			{
				return;
			}
			
			RCToolbar.ValidateVisibleItems ();
		}

		/// <summary>
		/// For example, the host name, gateway, brand and program name, then "Playback" or
		/// "Connection" according to playbackMode.
		/// </summary>
		private void		SetWindowCaption ()
		{
			Window.Title	= string.Format ("{0} via {1} - {2} {3} {4}", new object[] {sessionInfo.Hostname, sessionInfo.GatewayDisplayString, strings.BrandName, strings.ProgramName, playbackMode ? "Playback" : "Connection"});
		}
		
		/// <summary>
		/// Chooses how OnAlertMessageEnded handles the response of the current sheet.
		/// </summary>
		private enum AlertMessageType
		{
			Error = 0, ErrorWithReconnect, CertificateWarning, HostMessage
		}
		#endregion

		#region - Toolbar actions - //

		/// <summary>
		/// The window shouldn't close if the user hits the window's red button.
		/// Instead, send a notification to the UI entity and take down the window.
		/// </summary>
		public bool	WindowShouldClose (NSObject Sender)
		{
			// Returning false keeps AppKit from closing the window. The owner's reaction leads to
			// Deactivate, which calls Close.
			NotifyRequestContainerDeactivate ();
			return false;
		}

		/// <summary>
		/// Outlets wired by the nib and released in ReleaseDesignerOutlets. ScrollView is replaced
		/// in AwakeFromNib by a scroll view built in code.
		/// </summary>
		[Outlet]
		NSButton AutoShareClipboardButton { get; set; }

		[Outlet]
		NSButton CloseButton { get; set; }

		[Outlet]
		NSButton ClosePlaybackButton { get; set; }

		[Outlet]
		NSSegmentedControl FitModeControl { get; set; }

		[Outlet]
		NSSegmentedControl FitModePlaybackControl { get; set; }

		[Outlet]
		NSButton GetClipboardButton { get; set; }

		[Outlet]
		NSButton InputControlToggleButton { get; set; }

		[Outlet]
		NSButton ManageVisualEffectsToggleButton { get; set; }

		[Outlet]
		NSButton PauseButton { get; set; }

		[Outlet]
		NSView PlaybackControls { get; set; }

		[Outlet]
		NSWindow PlaybackControlsPanel { get; set; }

		[Outlet]
		NSTextField PlaybackPositionDisplay { get; set; }

		[Outlet]
		TrackableNSSlider PlaybackPositionSlider { get; set; }

		[Outlet]
		NSSegmentedControl PlaybackSpeedSelectorControl { get; set; }

		[Outlet]
		RCToolBarClass PlaybackToolbar { get; set; }

		[Outlet]
		NSButton PlayButton { get; set; }

		[Outlet]
		NSButton PutClipboardButton { get; set; }

		[Outlet]
		RCToolBarClass RCToolbar { get; set; }

		[Outlet]
		NSScrollView ScrollView { get; set; }

		[Outlet]
		NSButton SendCtrlAltDelButton { get; set; }

		[Outlet]
		NSButton SendKeystrokeButton { get; set; }

		[Outlet]
		NSMenu ShortcutMenuMac { get; set; }

		[Outlet]
		NSMenu ShortcutMenuWindows { get; set; }

		[Outlet]
		NSButton SuppressHostConsoleInputToggleButton { get; set; }

		[Action("AutoShareClipboardAction:")]
		void AutoShareClipboardAction (NSObject sender)
		{
			// The flag is flipped locally and announced, and the host is not asked first. The next
			// validation then disables the manual clipboard buttons.
			autoShareClipboardEnabled		= !autoShareClipboardEnabled;
			AutoShareClipboardButton.Cell.State	= (autoShareClipboardEnabled ? NSCellStateValue.On : NSCellStateValue.Off);

			NotifyRequestAutoShareClipboard (autoShareClipboardEnabled);
		}

		/// <summary>
		/// Same deactivation path as the window's red close button. If raising the request throws,
		/// the error sheet closes the window when dismissed.
		/// </summary>
		[Action("CloseAction:")]
		void CloseAction (Foundation.NSObject sender)
		{
			try
			{
				RequestDeactivation ();
			}
			catch (Exception exc)
			{
				ShowError (exc, true);
			}
		}

		[Action("Fit1To1Action:")]
		void Fit1To1Action (Foundation.NSObject sender)
		{
			try
			{
				SwitchFitMode (false);
			}
			catch (Exception exc)
			{
				ShowError (exc, false); // don't close.
			}
		}

		[Action("FitModeChangeAction:")]
		void FitModeChangeAction (Foundation.NSObject sender)
		{
			try
			{
				// The window segment selects fit-to-window, and any other segment means 1-to-1.
				if (((NSSegmentedControl) sender).SelectedSegment == (int) FitModeSegID.FitModeToWindowCellId)
				{
					SwitchFitMode (true);
				}
				else
				{
					SwitchFitMode (false);
				}
			}
			catch (Exception exc)
			{
				ShowError (exc, false); // don't close.
			}
		}

		[Action("FitToWindowAction:")]
		void FitToWindowAction (Foundation.NSObject sender)
		{
			try
			{
				SwitchFitMode (true);
			}
			catch (Exception exc)
			{
				ShowError (exc, false); // don't close.
			}
		}

		[Action("GetClipboardAction:")]
		void GetClipboardAction (Foundation.NSObject sender)
		{
			this.NotifyRequestGetClipboard ();
		}

		[Action("InputControlToggleAction:")]
		void InputControlToggleAction (Foundation.NSObject sender)
		{
			try
			{
				// Asks for the opposite of the last reported state; the button state is updated
				// only when HasInputControl is set in reply.
				this.NotifyRequestInputControl (!lastInputControlState);
			}
			catch (Exception exc)
			{
				ShowError (exc, false); // don't close.
			}
		}

		[Action("ManageVisualEffectsToggleAction:")]
		void ManageVisualEffectsToggleAction (Foundation.NSObject sender)
		{
			try
			{
				NotifyRequestVisualEffects (!lastVisualEffectsState);
			}
			catch (Exception exc)
			{
				ShowError (exc, false);	// don't close.
			}
		}

		[Action("PauseAction:")]
		void PauseAction (Foundation.NSObject sender)
		{
			try
			{
				NotifyRequestPause ();
			}
			catch (Exception exc)
			{
				ShowError (exc, false);	// don't close.
			}
		}

		[Action("PlayAction:")]
		void PlayAction (Foundation.NSObject sender)
		{
			try
			{
				NotifyRequestPlay ();
			}
			catch (Exception exc)
			{
				ShowError (exc, false);	// don't close.
			}
		}

		[Action("PlaybackPositionSliderChanged:")]
		void PlaybackPositionSliderChanged (Foundation.NSObject sender)
		{
			try
			{
				if (playbackPositionSliderTracking)
				{
					// While dragging, the label shows only the prospective position in TimeSpan's
					// constant format. For example, 65 gives "00:01:05", without the total.
					this.PlaybackPositionDisplay.StringValue	= TimeSpan.FromSeconds (this.PlaybackPositionSlider.IntValue).ToString ("c");
				}
			}
			catch (Exception exc)
			{
				ShowError (exc, false);	// don't close
			}
		}

		[Action("PlaybackSpeedSelectorAction:")]
		void PlaybackSpeedSelectorAction (Foundation.NSObject sender)
		{
			try
			{
				// Maps the selected segment to one of the speed requests. A segment outside the
				// four known IDs raises nothing.
				switch ((SpeedSelectorSegID) (int) PlaybackSpeedSelectorControl.SelectedSegment)
				{
				case SpeedSelectorSegID.SlowSpeedCellId:
					NotifyRequestSlowSpeed (sender);
				break;

				case SpeedSelectorSegID.Normal1XSpeedCellId:
					NotifyRequest1xSpeed (sender);
				break;

				case SpeedSelectorSegID.Double2XSpeedCellId:
					NotifyRequest2xSpeed (sender);
				break;

				case SpeedSelectorSegID.Quadruple4XSpeedCellId:
					NotifyRequest4xSpeed (sender);
				break;
				}
			}
			catch (Exception exc)
			{
				ShowError (exc, false);	// don't close
			}
		}

		[Action("PutClipboardAction:")]
		void PutClipboardAction (Foundation.NSObject sender)
		{
			this.NotifyRequestPutClipboard ();
		}

		[Action("SendAltPrintScreenAction:")]
		void SendAltPrintScreenAction (Foundation.NSObject sender)
		{
			try
			{
				// Each Send...Action forwards one named key combination to the view; errors show a
				// sheet without closing the window.
				rcView.SendKeystroke (RemoteControlConnectionView.Keystroke.AltPrintScreen);
			}
			catch (Exception exc)
			{
				ShowError (exc, false);	// don't close.
			}
		}

		[Action("SendCommandOptionMAction:")]
		void SendCommandOptionMAction (Foundation.NSObject sender)
		{
			try
			{
				rcView.SendKeystroke (RemoteControlConnectionView.Keystroke.CommandOptionM);
			}
			catch (Exception exc)
			{
				ShowError (exc, false);	// don't close.
			}
		}

		[Action("SendCommandShift3Action:")]
		void SendCommandShift3Action (Foundation.NSObject sender)
		{
			try
			{
				rcView.SendKeystroke (RemoteControlConnectionView.Keystroke.CommandShift3);
			}
			catch (Exception exc)
			{
				ShowError (exc, false);	// don't close.
			}
		}

		[Action("SendCommandShift4Action:")]
		void SendCommandShift4Action (Foundation.NSObject sender)
		{
			try
			{
				rcView.SendKeystroke (RemoteControlConnectionView.Keystroke.CommandShift4);
			}
			catch (Exception exc)
			{
				ShowError (exc, false);	// don't close.
			}
		}

		[Action("SendCommandSpaceAction:")]
		void SendCommandSpaceAction (Foundation.NSObject sender)
		{
			try
			{
				rcView.SendKeystroke (RemoteControlConnectionView.Keystroke.CommandSpace);
			}
			catch (Exception exc)
			{
				ShowError (exc, false);	// don't close.
			}
		}

		[Action("SendCommandTabAction:")]
		void SendCommandTabAction (Foundation.NSObject sender)
		{
			try
			{
				rcView.SendKeystroke (RemoteControlConnectionView.Keystroke.CommandTab);
			}
			catch (Exception exc)
			{
				ShowError (exc, false);	// don't close.
			}
		}

		[Action("SendCtrlAltDelAction:")]
		void SendCtrlAltDelAction (Foundation.NSObject sender)
		{
			try
			{
				rcView.SendKeystroke (RemoteControlConnectionView.Keystroke.CtrlAltDel);
			}
			catch (Exception exc)
			{
				ShowError (exc, false);	// don't close.
			}
		}

		[Action("SendF11Action:")]
		void SendF11Action (Foundation.NSObject sender)
		{
			try
			{
				rcView.SendKeystroke (RemoteControlConnectionView.Keystroke.F11);
			}
			catch (Exception exc)
			{
				ShowError (exc, false);	// don't close.
			}
		}

		[Action("SendF12Action:")]
		void SendF12Action (Foundation.NSObject sender)
		{
			try
			{
				rcView.SendKeystroke (RemoteControlConnectionView.Keystroke.F12);
			}
			catch (Exception exc)
			{
				ShowError (exc, false);	// don't close.
			}
		}

		[Action("SendKeystrokeAction:")]
		void SendKeystrokeAction (Foundation.NSObject sender)
		{
			// do nothing
		}

		[Action("SendLaunchPadAction:")]
		void SendLaunchpadAction (Foundation.NSObject sender)
		{
			try
			{
				rcView.SendKeystroke (RemoteControlConnectionView.Keystroke.Launchpad);
			}
			catch (Exception exc)
			{
				ShowError (exc, false);	// don't close.
			}
		}

		[Action("SendMissionControlAction:")]
		void SendMissionControlAction (Foundation.NSObject sender)
		{
			try
			{
				rcView.SendKeystroke (RemoteControlConnectionView.Keystroke.MissionControl);
			}
			catch (Exception exc)
			{
				ShowError (exc, false);	// don't close.
			}
		}

		[Action("SendNumLockAction:")]
		void SendNumLockAction (Foundation.NSObject sender)
		{
			try
			{
				rcView.SendKeystroke (RemoteControlConnectionView.Keystroke.NumLock);
			}
			catch (Exception exc)
			{
				ShowError (exc, false);	// don't close.
			}
		}

		[Action("SendPauseBreakAction:")]
		void SendPauseBreakAction (Foundation.NSObject sender)
		{
			try
			{
				rcView.SendKeystroke (RemoteControlConnectionView.Keystroke.PauseBreak);
			}
			catch (Exception exc)
			{
				ShowError (exc, false);	// don't close.
			}
		}

		[Action("SendPrintScreenAction:")]
		void SendPrintScreenAction (Foundation.NSObject sender)
		{
			try
			{
				rcView.SendKeystroke (RemoteControlConnectionView.Keystroke.PrintScreen);
			}
			catch (Exception exc)
			{
				ShowError (exc, false);	// don't close.
			}
		}

		[Action("SendScrollLockAction:")]
		void SendScrollLockAction (Foundation.NSObject sender)
		{
			try
			{
				rcView.SendKeystroke (RemoteControlConnectionView.Keystroke.ScrollLock);
			}
			catch (Exception exc)
			{
				ShowError (exc, false);	// don't close.
			}
		}

		[Action("SendWindowsLAction:")]
		void SendWindowsLAction (Foundation.NSObject sender)
		{
			try
			{
				rcView.SendKeystroke (RemoteControlConnectionView.Keystroke.WindowsL);
			}
			catch (Exception exc)
			{
				ShowError (exc, false);	// don't close.
			}
		}

		[Action("SuppressHostConsoleInputToggleAction:")]
		void SuppressHostConsoleInputToggleAction (Foundation.NSObject sender)
		{
			try
			{
				// Requests the inverse of the last reported suppress state; the toggle follows
				// once SuppressHostConsoleInput is set in reply.
				NotifyRequestSuppressHostControlInputs(!lastSuppressHostInputControlState);
			}
			catch (Exception exc)
			{
				ShowError (exc, false); // don't close.
			}
		}

		/// <summary>
		/// Disposes each outlet and nulls it, so later access to a released control finds null
		/// instead of a disposed object.
		/// </summary>
		void ReleaseDesignerOutlets ()
		{
			if (AutoShareClipboardButton != null) {
				AutoShareClipboardButton.Dispose ();
				AutoShareClipboardButton = null;
			}

			if (CloseButton != null) {
				CloseButton.Dispose ();
				CloseButton = null;
			}

			if (ClosePlaybackButton != null) {
				ClosePlaybackButton.Dispose ();
				ClosePlaybackButton = null;
			}

			if (FitModeControl != null) {
				FitModeControl.Dispose ();
				FitModeControl = null;
			}

			if (FitModePlaybackControl != null) {
				FitModePlaybackControl.Dispose ();
				FitModePlaybackControl = null;
			}

			if (GetClipboardButton != null) {
				GetClipboardButton.Dispose ();
				GetClipboardButton = null;
			}

			if (InputControlToggleButton != null) {
				InputControlToggleButton.Dispose ();
				InputControlToggleButton = null;
			}

			if (ManageVisualEffectsToggleButton != null) {
				ManageVisualEffectsToggleButton.Dispose ();
				ManageVisualEffectsToggleButton = null;
			}

			if (PauseButton != null) {
				PauseButton.Dispose ();
				PauseButton = null;
			}

			if (PlaybackControls != null) {
				PlaybackControls.Dispose ();
				PlaybackControls = null;
			}

			if (PlaybackControlsPanel != null) {
				PlaybackControlsPanel.Dispose ();
				PlaybackControlsPanel = null;
			}

			if (PlaybackPositionDisplay != null) {
				PlaybackPositionDisplay.Dispose ();
				PlaybackPositionDisplay = null;
			}

			if (PlaybackPositionSlider != null) {
				PlaybackPositionSlider.Dispose ();
				PlaybackPositionSlider = null;
			}

			if (PlaybackSpeedSelectorControl != null) {
				PlaybackSpeedSelectorControl.Dispose ();
				PlaybackSpeedSelectorControl = null;
			}

			if (PlaybackToolbar != null) {
				PlaybackToolbar.Dispose ();
				PlaybackToolbar = null;
			}

			if (PlayButton != null) {
				PlayButton.Dispose ();
				PlayButton = null;
			}

			if (PutClipboardButton != null) {
				PutClipboardButton.Dispose ();
				PutClipboardButton = null;
			}

			if (RCToolbar != null) {
				RCToolbar.Dispose ();
				RCToolbar = null;
			}

			if (ScrollView != null) {
				ScrollView.Dispose ();
				ScrollView = null;
			}

			if (SendCtrlAltDelButton != null) {
				SendCtrlAltDelButton.Dispose ();
				SendCtrlAltDelButton = null;
			}

			if (SendKeystrokeButton != null) {
				SendKeystrokeButton.Dispose ();
				SendKeystrokeButton = null;
			}

			if (ShortcutMenuMac != null) {
				ShortcutMenuMac.Dispose ();
				ShortcutMenuMac = null;
			}

			if (ShortcutMenuWindows != null) {
				ShortcutMenuWindows.Dispose ();
				ShortcutMenuWindows = null;
			}

			if (SuppressHostConsoleInputToggleButton != null) {
				SuppressHostConsoleInputToggleButton.Dispose ();
				SuppressHostConsoleInputToggleButton = null;
			}
		}

		#endregion
	}

}
