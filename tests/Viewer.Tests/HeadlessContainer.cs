/*
 * Lets viewer sessions run with no window on screen. The nested Factory creates one container per
 * session and files it under the session's item key, so a test can look it up right after asking
 * for the session. The session then drives the container through its interface. Connect states
 * pile up in States, and the first Connected state completes Connected. A credentials prompt
 * completes CredentialsAsked and is answered on the spot. Any error completes Error. Close stands
 * in for the user shutting the window.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Proxy.Mono.ClientSDK.PrxRC;
using Proxy.Mono.Master.CommonMaster;
using Proxy.Mono.Transport.Security;

namespace Viewer.Tests
{
    /// <summary>
    /// A viewer window without a window: answers the credentials prompt with "u"/"p", draws into
    /// a TestDisplay and records the connection states and errors 001 shows.
    /// </summary>
    public class HeadlessContainer : IRemoteControlScreenContainer, IPasswordStorage
    {
        /// <summary>
        /// Registered as the process-wide factory, so every session the manager opens gets a
        /// HeadlessContainer instead of a real window.
        /// </summary>
        public class Factory : RemoteControlScreenContainerFactory
        {
            /// <summary>
            /// Keyed by RemoteControlSessionInfo.ItemKey; a second session with the same key
            /// replaces the earlier container, because the indexer assignment overwrites.
            /// </summary>
            public readonly Dictionary<string, HeadlessContainer> Created = new Dictionary<string, HeadlessContainer>();

            public override IRemoteControlScreenContainer CreateRemoteControlScreenContainer(RemoteControlSessionInfo SessionInfo)
            {
                // The lock guards against sessions being created from different threads while a
                // test reads the dictionary.
                lock (Created)
                {
                    return Created[SessionInfo.ItemKey] = new HeadlessContainer();
                }
            }
        }

        public readonly TestDisplay Screen = new TestDisplay();
        public readonly List<ConnectState> States = new List<ConnectState>();
        /// <summary>
        /// The three sources are completed with TrySetResult, so only the first prompt, connection
        /// or error counts and later ones are ignored.
        /// </summary>
        public readonly TaskCompletionSource<RemoteControlSessionInfo> CredentialsAsked = New<RemoteControlSessionInfo>();
        public readonly TaskCompletionSource<bool> Connected = New<bool>();
        public readonly TaskCompletionSource<Exception> Error = New<Exception>();

        /// <summary>
        /// RunContinuationsAsynchronously keeps a test's await from resuming inline on the SDK
        /// thread that called into the container, which could otherwise block or reenter that
        /// thread.
        /// </summary>
        static TaskCompletionSource<T> New<T>()
        {
            return new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        }

        /// <summary>
        /// Only RequestContainerDeactivate, ContainerIsDeactivated and CredentialsAcknowledged are
        /// raised here; the other events exist to satisfy the interface.
        /// </summary>
        public event EventHandler RequestContainerDeactivate;
        public event EventHandler ContainerIsDeactivated;
        public event CredentialsAcknowledgedHandler CredentialsAcknowledged;
        public event CertificateWarningAcknowledgedHandler CertificateWarningAcknowledged;
        public event EventHandler ErrorMessageDismissed;
        public event EventHandler RequestPause;
        public event EventHandler RequestPlay;
        public event EventHandler RequestSlowSpeed;
        public event EventHandler Request1xSpeed;
        public event EventHandler Request2xSpeed;
        public event EventHandler Request4xSpeed;
        public event EventHandler<uint> RequestSeek;
        public event EventHandler<bool> RequestInputControl;
        public event EventHandler<bool> RequestVisualEffects;
        public event EventHandler<bool> RequestSuppressHostConsoleInput;
        public event EventHandler RequestQuitReconnect;
        public event EventHandler RequestImmediateReconnect;
        public event EventHandler RequestGetClipboard;
        public event EventHandler RequestPutClipboard;
        public event EventHandler<bool> RequestAutoShareClipboard;

        /// <summary>
        /// The user closes the window.
        /// </summary>
        public void Close()
        {
            // Raises the same request a closing window would; the tests then wait for the session
            // to drop its RCSession and go idle.
            RequestContainerDeactivate?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Everything the decoder draws lands in Screen, where tests wait for pixels.
        /// </summary>
        public PrxGraphicsDisplay Display { get { return Screen; } }
        /// <summary>
        /// These setters discard what the session pushes, because nothing here displays playback or
        /// input state.
        /// </summary>
        public OutboundManager OutboundMgr { set { } }
        public IPasswordStorage PasswordStorage { get { return this; } }
        public bool PlaybackMode { set { } }
        public uint PlaybackSessionLength { set { } }
        public uint PlaybackPosition { set { } }
        public bool HasInputControl { set { } }
        public bool VisualEffectsManaged { set { } }
        public bool SuppressHostConsoleInput { set { } }
        public bool ViewOnlyMode { set { } }
        public PlaybackStateEnum PlaybackState { set { } }
        public HostVersionInfo HostVersion { set { } }

        public void Activate() { }

        public void Deactivate()
        {
            ContainerIsDeactivated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The cast picks the CryptoV6 constructor that takes a Diffie-Hellman factory, passing
        /// none.
        /// </summary>
        public ICryptoV6 GenerateCryptography()
        {
            return new CryptoV6((IDiffieHellmanPrxFactory)null);
        }

        public void UpdateConnectState(ConnectState NewState)
        {
            lock (States)
            {
                // Appended under the lock because state changes arrive on SDK threads while a test
                // may read the list.
                States.Add(NewState);
            }
            if (NewState == ConnectState.Connected)
            {
                Connected.TrySetResult(true);
            }
        }

        public void AskForCredentials(RemoteControlSessionInfo SessionInfo)
        {
            CredentialsAsked.TrySetResult(SessionInfo);
            // Completes CredentialsAsked first, so a waiting test sees the prompt, then answers
            // with "u"/"p", which the host side later reports as the user name.
            CredentialsAcknowledged(true, "u", "p", false);
        }

        public void ShowError(string ErrorMessageFmt, bool CloseOnDismiss, params object[] Args)
        {
            // The format and its arguments are combined into one exception so every error path
            // leaves an Exception in Error.
            Error.TrySetResult(new Exception(string.Format(ErrorMessageFmt, Args)));
        }

        public void ShowError(Exception Exc, bool CloseOnDismiss) { Error.TrySetResult(Exc); }
        public void ShowErrorWithReconnect(Exception Exc) { Error.TrySetResult(Exc); }
        public void AskForPIMCredentials(Dictionary<string, string> PimSignonInfo) { }
        public void CertificateWarning() { }
        public void UpdateReconnectProgress(string ReconnectProgressFmt, params object[] Args) { }
        public void DismissErrorWithReconnect() { }
        public void ShowProgress(string Caption, string SubCaption, string ExtraDetail, bool AllowCancel = true) { }
        public void ShowHostMessage(string Caption, bool AllowOk, bool AllowDisconnect, bool WaitForConnection, string MessageFromHost) { }

        /// <summary>
        /// Always hands back an empty password, so no saved password is ever supplied.
        /// </summary>
        public void LoadPassword(string GatewayAddress, string Username, out string Password) { Password = ""; }
        public void SavePassword(string GatewayAddress, string Username, string Password) { }
        public void RemovePassword(string GatewayAddress, string Username) { }
    }
}
