/*
 * Defines the contract between a remote control session and the screen that shows it. The screen
 * raises the Request events when the user acts and receives session state through set-only
 * properties. Its methods tell it to display connection progress, errors, credential prompts and
 * host messages. Credential and certificate answers come back through events typed by the two
 * delegates, and saved passwords go through IPasswordStorage.
 */
using System;
using System.Collections.Generic;

using Proxy.Mono.Transport.Security;
using Proxy.Mono.ClientSDK.PrxRC;

namespace Proxy.Mono.Master.CommonMaster
{
	public delegate void CredentialsAcknowledgedHandler( bool Continue, string Username, string Password , bool SavePermanently );
	public delegate void CertificateWarningAcknowledgedHandler( bool ContinueAsTrusted  );

	/// <summary>
	/// Keyed by gateway address and username together; LoadPassword hands its result back through
	/// the out parameter.
	/// </summary>
	public interface IPasswordStorage
	{
		void LoadPassword( string GatewayAddress, string Username, out string Password  );
		void SavePassword( string GatewayAddress, string Username, string Password  );
		void RemovePassword( string GatewayAddress, string Username  );
	}


	public interface IRemoteControlScreenContainer
	{
		event EventHandler RequestContainerDeactivate;
		event EventHandler ContainerIsDeactivated;	// only for strict connection-time control of container Switching

		event CredentialsAcknowledgedHandler CredentialsAcknowledged;
		event CertificateWarningAcknowledgedHandler CertificateWarningAcknowledged;

		event EventHandler ErrorMessageDismissed;

		event EventHandler RequestPause;
		event EventHandler RequestPlay;
		event EventHandler RequestSlowSpeed;
		event EventHandler Request1xSpeed;
		event EventHandler Request2xSpeed;
		event EventHandler Request4xSpeed;
		/// <summary>
		/// Carries the seek target as an unsigned value; the bool events below carry the requested
		/// on or off state.
		/// </summary>
		event EventHandler<uint> RequestSeek;
		event EventHandler<bool> RequestInputControl;
		event EventHandler<bool> RequestVisualEffects;
		event EventHandler<bool> RequestSuppressHostConsoleInput;
		event EventHandler RequestQuitReconnect;
		event EventHandler RequestImmediateReconnect;

		event EventHandler RequestGetClipboard;
		event EventHandler RequestPutClipboard;
		event EventHandler<bool> RequestAutoShareClipboard;

		PrxGraphicsDisplay Display { get; }
		/// <summary>
		/// Set-only: the manager is handed to the container and cannot be read back through this
		/// interface.
		/// </summary>
		OutboundManager OutboundMgr { set; }

		IPasswordStorage PasswordStorage { get; }


		/// <summary>
		/// All the state below is pushed in and cannot be read back through this interface.
		/// </summary>
		bool PlaybackMode  { set; }
		uint PlaybackSessionLength { set; }
		uint PlaybackPosition { set; }
		bool HasInputControl { set; }
		bool VisualEffectsManaged { set; }
		bool SuppressHostConsoleInput { set; }
		bool ViewOnlyMode { set; }
		PlaybackStateEnum PlaybackState { set; }

		HostVersionInfo HostVersion { set; }


		void Activate();
		void Deactivate();


		ICryptoV6 GenerateCryptography();

		void UpdateConnectState( ConnectState NewState );

		void AskForCredentials( RemoteControlSessionInfo SessionInfo );
		void AskForPIMCredentials( Dictionary<string, string> PimSignonInfo  );

		void CertificateWarning();

		void ShowError( string ErrorMessageFmt, bool CloseOnDismiss, params object[] Args );
		void ShowError( System.Exception Exc, bool CloseOnDismiss );
		void ShowErrorWithReconnect( Exception Exc );
		void UpdateReconnectProgress( string ReconnectProgressFmt, params object[] Args  );
		void DismissErrorWithReconnect();
		/// <summary>
		/// Callers that omit AllowCancel get a cancellable progress display.
		/// </summary>
		void ShowProgress( string Caption, string SubCaption, string ExtraDetail, bool AllowCancel  = true );
		void ShowHostMessage( string Caption, bool AllowOk, bool AllowDisconnect, bool WaitForConnection, string MessageFromHost  );
	}

	/// <summary>
	/// Values run from 0 to 3 in the listed order, starting with Idle.
	/// </summary>
	public enum ConnectState { Idle, Connecting, Connected, Disconnecting };
}
