using System;
using System.Threading;
using System.Threading.Tasks;
using Proxy.Mono.Utility.PrxCom;
#if !SILVERLIGHT
using Proxy.Mono.Transport.PrxNetClient.NetMgrAuthAsf;
#endif
using Proxy.Mono.ClientSDK.PrxRC;
using Proxy.Mono.Transport.PrxNetClient.Asf;
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Common.Host;
using Proxy.Mono.Common.PrxClipboard;

namespace Proxy.Mono.Master.CommonMaster
{
    public class RemoteControlSessionController
    {
        public delegate void ConnectionClosedHandler (RemoteControlSessionInfo SessionInfo);
        public event ConnectionClosedHandler ConnectionClosed;

        private PrxCriticalSection criticalSection;

        RemoteControlSessionInfo sessionInfo = null;
        RemoteControlApplication _rcSession = null;
        IRemoteControlScreenContainer _rcScreen = null;

        bool allowUntrustedCertificate = false;
        bool containerActive = false;

        PlaybackStateEnum lastPlaybackState = PlaybackStateEnum.NoConnection;

        bool resumeAfterSeek = false;
        bool shouldAutoReconnect = false;
        bool autoReconnectOnDisconnect = false;
        bool reconnectImmediately = false;

        bool saveCredentialsOnConnect = false;

        uint lastReceivedErrorCode = 0;

        Exception reconnectException = null;

        Task autoReconnectTask = null;
        CancellationTokenSource autoReconnectTaskCancellationTokenSource = null;

        private ClipboardMessageServer clipboardMsgServer = null;

        /// <summary>
        /// Creates a new RemoteControlSessionController
        /// </summary>
        public RemoteControlSessionController (RemoteControlSessionInfo SessionInfo)
        {
            criticalSection = new PrxCriticalSection();

            sessionInfo = SessionInfo;

            _rcSession = null;
            _rcScreen = null;
            allowUntrustedCertificate = false;
            containerActive = false;
            lastPlaybackState = PlaybackStateEnum.NoConnection;
            shouldAutoReconnect = false;
            autoReconnectOnDisconnect = false;

            reconnectException = null;

            autoReconnectTaskCancellationTokenSource = null;

            reconnectImmediately = false;

            saveCredentialsOnConnect = false;

            lastReceivedErrorCode = 0;
        }

        /// <summary>
        /// If credentials are available, connect to the remote control session.  If not, show credentials dialog.
        /// </summary>
        public void Connect()
        {
            try
            {
                saveCredentialsOnConnect = false;

                sessionInfo.Status = RemoteControlSessionInfo.RemoteControlSessionStatus.Active;

                CreateUIContainer();

                ExecIfValidScreen((rcScreen) =>
                    {
                        if (sessionInfo.RequiresTokenauth || sessionInfo.Token != "" || sessionInfo.HadToken)
                        {
                            if (sessionInfo.Token != "")
                            {
                                ConnectRemoteControlApplication();
                            }
                            else
                            {
                                if (sessionInfo.PimSignonInfo != null && sessionInfo.PimSignonInfo.Count > 0)
                                {
                                    rcScreen.AskForPIMCredentials(sessionInfo.PimSignonInfo);
                                }
                                else
                                {
                                    sessionInfo.Token = "notanactualvalue";
                                    ConnectRemoteControlApplication();
                                }
                            }
                        }
                        else
                        {
                            if (sessionInfo.Username != "" && sessionInfo.Password == "")
                            {
                                string Password;
                                rcScreen.PasswordStorage.LoadPassword(sessionInfo.GatewayAddress, sessionInfo.Username, out Password);

                                sessionInfo.Password = Password;
                            }

                            if (sessionInfo.Username == "" || sessionInfo.Password == "")
                            {
                                rcScreen.AskForCredentials(sessionInfo);
                            }
                            else
                            {
                                ConnectRemoteControlApplication();
                            }
                        }
                    });
            }
            catch (Exception Exc)
            {
                _rcScreen.ShowErrorWithReconnect(Exc);
            }
        }

        /// <summary>
        /// Creates the UI elements used to interact with the session.
        /// </summary>
        private void CreateUIContainer()
        {
            // Create our container, hook events to connect UI controls to the session.
            _rcScreen = RemoteControlScreenContainerFactory.Instance.CreateRemoteControlScreenContainer(sessionInfo);

            _rcScreen.ContainerIsDeactivated += OnRemoteControlScreenContainerIsDeactivated;
            _rcScreen.RequestContainerDeactivate += OnRemoteControlScreenContainerRequestContainerDeactivate;

            _rcScreen.CredentialsAcknowledged += OnRemoteControlScreenContainerCredentialsAcknowledged;
            _rcScreen.CertificateWarningAcknowledged += OnRemoteControlScreenContainerCertificateWarningAcknowledged;

            _rcScreen.ErrorMessageDismissed += OnRemoteControlScreenContainerErrorMessageDismissed;

            _rcScreen.RequestPlay += OnRemoteControlScreenContainerRequestPlay;
            _rcScreen.RequestPause += OnRemoteControlScreenContainerRequestPause;
            _rcScreen.RequestSlowSpeed += OnRemoteControlScreenContainerRequestSlowSpeed;
            _rcScreen.Request1xSpeed += OnRemoteControlScreenContainerRequest1xSpeed;
            _rcScreen.Request2xSpeed += OnRemoteControlScreenContainerRequest2xSpeed;
            _rcScreen.Request4xSpeed += OnRemoteControlScreenContainerRequest4xSpeed;
            _rcScreen.RequestSeek += OnRemoteControlScreenContainerRequestSeek;

            _rcScreen.RequestInputControl += OnRemoteControlScreenContainerRequestInputControl;

            _rcScreen.RequestVisualEffects += OnRemoteControlScreenContainerRequestVisualEffects;
            _rcScreen.RequestSuppressHostConsoleInput += OnRemoteControlScreenRequestSuppressHostConsoleInput;

            _rcScreen.RequestImmediateReconnect += OnRemoteControlScreenRequestImmediateReconnect;
            _rcScreen.RequestQuitReconnect += OnRemoteControlScreenRequestQuitReconnect;

            _rcScreen.RequestGetClipboard += OnRemoteControlScreenRequestGetClipboard;
            _rcScreen.RequestPutClipboard += OnRemoteControlScreenRequestPutClipboard;
            _rcScreen.RequestAutoShareClipboard += OnRemoteControlScreenRequestAutoShareClipboard;

            _rcScreen.PlaybackMode = false;
            if (sessionInfo.ItemType == RemoteControlSessionInfo.ItemTypeEnum.Recording)
            {
                _rcScreen.PlaybackMode = true;
            }

            containerActive = true;

            _rcScreen.Activate();
        }

        private void OnRemoteControlScreenRequestSuppressHostConsoleInput (object sender, bool e)
        {
            ExecIfValidSession((session) =>
                {
                    session.RequestSuppressHostConsoleInput(e);
                });
        }

        private void OnRemoteControlScreenContainerRequestVisualEffects (object sender, bool e)
        {
            ExecIfValidSession((session) =>
                {
                    VisualEffectsFlags Flags = VisualEffectsFlags.veNone;

                    if (e)
                    {
                        Flags = VisualEffectsFlags.veAllEffects;
                    }

                    session.RequestDisableVisualEffects(Flags, false);
                });
        }

        private void OnRemoteControlScreenContainerRequestInputControl (object sender, bool e)
        {
            ExecIfValidSession((session) =>
                {
                    if (e)
                    {
                        session.TakeInputControl(true);
                    }
                    else
                    {
                        session.ReleaseInputControl();
                    }
                });
        }

        private void OnRemoteControlScreenRequestQuitReconnect (object sender, EventArgs e)
        {
            if (autoReconnectTaskCancellationTokenSource == null)
            {
                ExecIfValidScreen((rcScreen) =>
                    {
                        rcScreen.Deactivate();
                    });
            }
            else
            {
                autoReconnectTaskCancellationTokenSource.Cancel();
            }
        }

        private void OnRemoteControlScreenRequestImmediateReconnect (object sender, EventArgs e)
        {
            if (autoReconnectTaskCancellationTokenSource == null)
            {
                ExecIfValidScreen((rcScreen) =>
                    {
                        rcScreen.DismissErrorWithReconnect();
                    });

                ConnectRemoteControlApplication();
            }
            else
            {
                reconnectImmediately = true;
            }
        }

        private void OnRemoteControlScreenRequestGetClipboard (object sender, EventArgs e)
        {
            if (clipboardMsgServer != null)
            {
                clipboardMsgServer.GetClipboard();
            }
        }

        private void OnRemoteControlScreenRequestPutClipboard (object sender, EventArgs e)
        {
            if (clipboardMsgServer != null)
            {
                clipboardMsgServer.PutClipboard();
            }
        }

        private void OnRemoteControlScreenRequestAutoShareClipboard (object sender, bool e)
        {
            if (clipboardMsgServer != null)
            {
                clipboardMsgServer.AutoShareClipboard = e;
            }
        }

        /// <summary>
        /// Connects to the PRX Gateway server.
        /// </summary>
        private void ConnectRemoteControlApplication()
        {
            _rcSession = new RemoteControlApplication(_rcScreen.GenerateCryptography());

            _rcSession.Display = _rcScreen.Display;

            _rcSession.ConnectSucceeded += OnSessionConnectSucceeded;

            _rcSession.ConnectFailed += OnSessionConnectFailed;
            _rcSession.GeneralFailureError += OnSessionGeneralFailureError;

            _rcSession.ConnectionProgress += OnSessionConnectProgress;
            _rcSession.Disconnected += OnSessionDisconnected;

            _rcSession.InputControlChanged += OnSessionInputControlChanged;

            _rcSession.HostMessage += OnSessionHostMessage;

            _rcSession.PlaybackProgress += OnSessionPlaybackProgress;
            _rcSession.PlaybackStateChanged += OnSessionPlaybackStateChanged;
            _rcSession.SeekComplete += OnSessionSeekComplete;

            _rcSession.TrialLicenseInformation += OnSessionTrialLicenseInformation;

            _rcSession.ManagedVisualEffectsChanged += OnSessionManagedVisualEffectsChanged;
            _rcSession.SuppressHostConsoleInputChanged += OnSessionSuppressHostConsoleInputChanged;

            _rcSession.HostVersionAvailable += OnSessionHostVersionAvailable;

            _rcSession.AllowUntrustedCertificate = allowUntrustedCertificate;

            _rcScreen.OutboundMgr = _rcSession.Outbound;

            _rcScreen.HasInputControl = false;
            _rcScreen.SuppressHostConsoleInput = false;

            string Username = sessionInfo.Username;
            string Password = sessionInfo.Password;

            if (sessionInfo.Token != "")
            {
                Username = "[<Token>]";
                Password = sessionInfo.Token;
            }

            lastReceivedErrorCode = 0;

            if (sessionInfo.ItemType == RemoteControlSessionInfo.ItemTypeEnum.Host)
            {
                _rcSession.ViewOnly = sessionInfo.ViewOnly;

                _rcScreen.PlaybackMode = false;

                _rcSession.InitialVisualEffects = VisualEffectsFlags.veNone;
                if (GeneralSettings.Instance.ManageVisualEffects)
                {
                    _rcSession.InitialVisualEffects = VisualEffectsFlags.veAllEffects;
                }

                _rcScreen.SuppressHostConsoleInput = GeneralSettings.Instance.SuppressHostConsoleInput;
                _rcSession.InitialSuppressHostControlInput = GeneralSettings.Instance.SuppressHostConsoleInput;

                _rcScreen.VisualEffectsManaged = GeneralSettings.Instance.ManageVisualEffects;

                _rcSession.ConnectToHostViaGateway(sessionInfo.GatewayProtocol, sessionInfo.GatewayAddress, sessionInfo.GatewayPort, sessionInfo.ItemKey,
                        Username, Password);
            }
            else if (sessionInfo.ItemType == RemoteControlSessionInfo.ItemTypeEnum.Recording)
            {
                _rcScreen.PlaybackMode = true;
                _rcScreen.ViewOnlyMode = true;

                _rcSession.ConnectToRecordingSessionViaGateway(sessionInfo.GatewayProtocol, sessionInfo.GatewayAddress, sessionInfo.GatewayPort, sessionInfo.ItemKey,
                        Username, Password);
            }
        }

        /// <summary>
        /// Handles connection succeed messages.
        /// </summary>
        private void OnSessionConnectSucceeded (object sender, RemoteControlApplication.ConnectedEventArgs e)
        {
            ExecIfValidScreen((rcScreen) =>
                {
                    try
                    {
                        if (saveCredentialsOnConnect) // Save password
                        {
                            if (sessionInfo.Token == "")
                            {
                                // Allow password save to proceed if this session is not running from a Smart Card credential (Token is empty.  Otherwise, there is no password to save.
                                rcScreen.PasswordStorage.SavePassword(sessionInfo.GatewayAddress, sessionInfo.Username, sessionInfo.Password);
                            }
                        }

                        rcScreen.UpdateConnectState(ConnectState.Connected);

                        shouldAutoReconnect = true;

                        if (sessionInfo.ItemType == RemoteControlSessionInfo.ItemTypeEnum.Recording)
                        {
                            rcScreen.PlaybackSessionLength = _rcSession.RecordingSessionLength / 1000;
                        }
                        else
                        {
                            ConnectClipboard();
                        }
                    }
                    catch (Exception Exc)
                    {
                        rcScreen.ShowError(Exc, false);
                    }
                });
        }

        private void ConnectClipboard()
        {
            clipboardMsgServer = new ClipboardMessageServer();
            clipboardMsgServer.AutoStart = false;

            clipboardMsgServer.AutoShareClipboard = GeneralSettings.Instance.EnableAutoShareClipboard;

            clipboardMsgServer.ConnectSucceeded += OnClipboardConnectSucceeded;

            string Username = sessionInfo.Username;
            string Password = sessionInfo.Password;

            if (sessionInfo.Token != "")
            {
                Username = "[<Token>]";
                Password = sessionInfo.Token;
            }

            clipboardMsgServer.Connect(sessionInfo.GatewayProtocol, sessionInfo.GatewayPort, "cCL", sessionInfo.GatewayAddress, ItemNameType.Name, sessionInfo.ItemKey, Username, Password,
                MediumType.ClipboardMaster, MediumType.ClipboardHost, 4);
        }

        private void DisconnectClipboard()
        {
            if (clipboardMsgServer != null)
            {
                clipboardMsgServer.ConnectSucceeded -= OnClipboardConnectSucceeded;
                clipboardMsgServer.Disconnect();
            }

            clipboardMsgServer = null;
        }

        private void OnClipboardConnectSucceeded (object sender, Proxy.Mono.Transport.PrxNetClient.ConnectedEventArgs e)
        {
            if (_rcSession.HasInputControl)
            {
                clipboardMsgServer.EnableClipboard(true);
            }
        }

        /// <summary>
        /// Handles connect failure messages.
        /// </summary>
        private void OnSessionConnectFailed (object sender, RemoteControlApplication.ErrorEventArgs e)
        {
            ExecIfValidScreen((rcScreen) =>
                {
                    rcScreen.UpdateConnectState(ConnectState.Idle);
                });

            criticalSection.Lock(() =>
                {
                    UnregisterSessionEvents();
                    _rcSession = null;
                });

            try
            {
                throw e.Exception;
            }
            catch (CredentialsDeniedException)
            {
                ExecIfValidScreen((rcScreen) =>
                    {
                        sessionInfo.Token = "";
                        sessionInfo.Password = "";

                        sessionInfo.SupportedAuthMethods = e.SupportedAuthMethods;
                        sessionInfo.PimSignonInfo = e.PimSignonInfo;

                        if (e.RequiresTokenauth && sessionInfo.PimSignonInfo != null)
                        {
                            rcScreen.AskForPIMCredentials(e.PimSignonInfo);
                        }
                        else
                        {
                            rcScreen.AskForCredentials(sessionInfo);
                        }
                    });
            }
            catch (UntrustedCertificateException)
            {
                ExecIfValidScreen((rcScreen) =>
                    {
                        rcScreen.CertificateWarning();
                    });
            }
            catch (PrxNetClientExceptionHRESULT Exc)
            {
                if (ErrorCancelsAutoreconnect((int)Exc.ErrorCode))
                {
                    shouldAutoReconnect = false;
                }

                sessionInfo.Status = RemoteControlSessionInfo.RemoteControlSessionStatus.Idle;

                if (!shouldAutoReconnect || (shouldAutoReconnect && !ErrorRequiresReconnect((int)Exc.ErrorCode)))
                {
                    ExecIfValidScreen((rcScreen) =>
                        {
                            rcScreen.ShowErrorWithReconnect(Exc);
                        });
                }
                else
                {
                    BeginAutoReconnect(Exc);
                }
            }
            catch (PrxNetClientException Exc)
            {
                if (ErrorCancelsAutoreconnect(Exc.HResult))
                {
                    shouldAutoReconnect = false;
                }

                sessionInfo.Status = RemoteControlSessionInfo.RemoteControlSessionStatus.Idle;

                if (!shouldAutoReconnect || (shouldAutoReconnect && !ErrorRequiresReconnect(Exc.HResult)))
                {
                    ExecIfValidScreen((rcScreen) =>
                        {
                            rcScreen.ShowErrorWithReconnect(Exc);
                        });
                }
                else
                {
                    BeginAutoReconnect(Exc);
                }
            }
            catch (Exception Exc)
            {
                sessionInfo.Status = RemoteControlSessionInfo.RemoteControlSessionStatus.Idle;

                if (_rcScreen != null)
                {
                    _rcScreen.ShowErrorWithReconnect(Exc);
                }
            }
        }

        /// <summary>
        /// Handles general failure messages.
        /// </summary>
        private void OnSessionGeneralFailureError (object sender, RemoteControlApplication.ErrorEventArgs e)
        {
            Debug.Log.WriteError("OnSessionGeneralFailureError: {0}", e.Exception.Message);

            try
            {
                throw e.Exception;
            }
            catch (PrxNetClientExceptionHRESULT Exc)
            {
                if (ErrorCancelsAutoreconnect((int)Exc.ErrorCode))
                {
                    shouldAutoReconnect = false;
                }

                lastReceivedErrorCode = Exc.ErrorCode;

                if (!shouldAutoReconnect || (shouldAutoReconnect && !ErrorRequiresReconnect((int)Exc.ErrorCode)))
                {
                    ExecIfValidScreen((rcScreen) =>
                        {
                            rcScreen.ShowErrorWithReconnect(Exc);
                        });
                }
                else
                {
                    autoReconnectOnDisconnect = true;
                    reconnectException = Exc;
                }
            }
            catch (UnsupportedRecordingFormatError exc)
            {
                ExecIfValidScreen((rcScreen) =>
                    {
                        rcScreen.ShowError(exc, true);
                    });
            }
            catch (PrxNetClientException Exc)
            {
                // Stop trying to reconnect if we got one of these errors
                if (ErrorCancelsAutoreconnect(Exc.HResult))
                {
                    shouldAutoReconnect = false;
                }

                lastReceivedErrorCode = (uint)Exc.HResult;

                if (!shouldAutoReconnect || (shouldAutoReconnect && !ErrorRequiresReconnect(Exc.HResult)))
                {
                    ExecIfValidScreen((rcScreen) =>
                        {
                            rcScreen.ShowErrorWithReconnect(Exc);
                        });
                }
                else
                {
                    autoReconnectOnDisconnect = true;
                    reconnectException = Exc;
                }
            }
            catch (Exception exc)
            {
                ExecIfValidScreen((rcScreen) =>
                    {
                        rcScreen.ShowErrorWithReconnect(exc);
                    });
            }
        }

        /// <summary>
        /// Handles connection progress messages.
        /// </summary>
        private void OnSessionConnectProgress (object sender, RemoteControlApplication.ConnectionProgressEventArgs e)
        {
            Debug.Log.WriteInfo("OnSessionConnectProgress: {0}", e.Progress.ToString());

            ExecIfValidScreen((rcScreen) =>
                {
                    rcScreen.ShowProgress(sessionInfo.GatewayDisplayString, "Connecting", NetSessionMgrDef.ProgressStateStrings.ToString(e.Progress), true);
                });
        }

        /// <summary>
        /// Handles disconnect messages.
        /// </summary>
        private void OnSessionDisconnected (object sender, RemoteControlApplication.DisconnectedEventArgs e)
        {
            ExecIfValidScreen((rcScreen) =>
                {
                    if (e.ErrorCode != 0 && lastReceivedErrorCode == 0)
                    {
                        if (ErrorRequiresReconnect(e.ErrorCode))
                        {
                            autoReconnectOnDisconnect = true;
                            reconnectException = new PrxNetClientExceptionHRESULT(e.ErrorCode, "");
                        }
                        else
                        {
                            _rcScreen.ShowError(new PrxNetClientExceptionHRESULT(e.ErrorCode, ""), true);
                        }
                    }

                    rcScreen.UpdateConnectState(ConnectState.Idle);
                });

            criticalSection.Lock(() =>
                {
                    Debug.Log.WriteInfo("OnSessionDisconnected");

                    UnregisterSessionEvents();

                    Debug.Log.WriteInfo("OnSessionDisconnected - events unregistered");

                    _rcSession = null;
                    sessionInfo.Status = RemoteControlSessionInfo.RemoteControlSessionStatus.Idle;
                });

            if (containerActive)
            {
                if (autoReconnectOnDisconnect)
                {
                    autoReconnectOnDisconnect = false;
                    BeginAutoReconnect(reconnectException);
                    reconnectException = null;
                }
                else
                {
                    if (e.ErrorCode == 0)
                    {
                        ExecIfValidScreen((rcScreen) =>
                            {
                                rcScreen.Deactivate();
                            });
                    }
                }
            }
            else
            {
                NotifyConnectionDone();
            }

            DisconnectClipboard();
        }

        /// <summary>
        /// Handles input control messages.
        /// </summary>
        private void OnSessionInputControlChanged (object sender, EventArgs e)
        {
            if (sessionInfo.ItemType != RemoteControlSessionInfo.ItemTypeEnum.Recording)
            {
                ExecIfValidScreen((rcScreen) =>
                    {
                        rcScreen.HasInputControl = _rcSession.HasInputControl;
                        rcScreen.ViewOnlyMode = !_rcSession.HasInputControl;

                        if (clipboardMsgServer != null)
                        {
                            clipboardMsgServer.EnableClipboard(_rcSession.HasInputControl);
                        }
                    });
            }
        }

        /// <summary>
        /// Handles HostMessage messages.
        /// </summary>
        private void OnSessionHostMessage (object sender, RemoteControlApplication.HostMessageEventArgs e)
        {
            ExecIfValidScreen((rcScreen) =>
                {
                    rcScreen.ShowHostMessage("Message From Host", e.AllowOk, e.AllowDisconnect, e.WaitForConnection, e.Message);
                });
        }

        /// <summary>
        /// Handles playback progress messages.
        /// </summary>
        private void OnSessionPlaybackProgress (object sender, RemoteControlApplication.PlaybackProgressEventArgs e)
        {
            ExecIfValidScreen((rcScreen) =>
                 {
                     Debug.Log.WriteInfo("OnSessionPlaybackProgress");

                     rcScreen.PlaybackPosition = (uint)Math.Round(e.Position);
                 });
        }

        /// <summary>
        /// Handles playback state change messages.
        /// </summary>
        private void OnSessionPlaybackStateChanged (object sender, RemoteControlApplication.PlaybackStateChangeEventArgs e)
        {
            ExecIfValidScreen((rcScreen) =>
                {
                    rcScreen.PlaybackState = e.PlaybackState;
                });

            lastPlaybackState = e.PlaybackState;
        }

        private void OnSessionSeekComplete (object sender, EventArgs e)
        {
            if (resumeAfterSeek)
            {
                resumeAfterSeek = false;
                _rcSession.Resume();
            }
        }

        private void OnSessionTrialLicenseInformation (object sender, RemoteControlApplication.TrialLicenseInformationEventArgs e)
        {
        }

        private void OnSessionSuppressHostConsoleInputChanged (object sender, RemoteControlApplication.SuppressHostConsoleInputChangedEventArgs e)
        {
            ExecIfValidScreen((rcScreen) =>
                {
                    rcScreen.SuppressHostConsoleInput = e.Suppress;
                });
        }

        private void OnSessionManagedVisualEffectsChanged (object sender, RemoteControlApplication.ManagedVisualEffectsChangedEventArgs e)
        {
            ExecIfValidScreen((rcScreen) =>
                {
                    rcScreen.VisualEffectsManaged = ((int)e.Flags == 255);
                });
        }

        private void OnSessionHostVersionAvailable (object sender, RemoteControlApplication.HostVersionAvailableEventArgs e)
        {
            ExecIfValidScreen((rcScreen) =>
                {
                    rcScreen.HostVersion = e.Version;
                });
        }

        /// <summary>
        /// Handles container certificate warning acknowledge message.
        /// </summary>
        private void OnRemoteControlScreenContainerCertificateWarningAcknowledged (bool ContinueAsTrusted)
        {
            if (ContinueAsTrusted)
            {
                allowUntrustedCertificate = true;
                ConnectRemoteControlApplication();
            }
            else
            {
                sessionInfo.Status = RemoteControlSessionInfo.RemoteControlSessionStatus.Idle;
                _rcScreen.Deactivate();
            }
        }

        /// <summary>
        /// Handles container credentials acknowledge message.
        /// </summary>
        private void OnRemoteControlScreenContainerCredentialsAcknowledged (bool Continue, string Username, string Password, bool SavePermanently)
        {
            if (Continue)
            {
                if (Username == "[<Token>]")
                {
                    sessionInfo.Token = Password;
                    saveCredentialsOnConnect = SavePermanently;
                }
                else
                {
                    sessionInfo.Username = Username;
                    sessionInfo.Password = Password;
                    sessionInfo.Token = "";

                    saveCredentialsOnConnect = SavePermanently;

                    if (!saveCredentialsOnConnect)
                    {
                        try
                        {
                            _rcScreen.PasswordStorage.RemovePassword(sessionInfo.GatewayAddress, sessionInfo.Username);
                        }
                        catch (Exception Exc)
                        {
                            Debug.Log.WriteException(2097152UL, Exc);
                        }
                    }
                }

                ConnectRemoteControlApplication();
            }
            else
            {
                sessionInfo.Status = RemoteControlSessionInfo.RemoteControlSessionStatus.Idle;
                _rcScreen.Deactivate();
            }
        }

        /// <summary>
        /// Handles container error message dismissed message.
        /// </summary>
        private void OnRemoteControlScreenContainerErrorMessageDismissed (object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handles request container deactivate message.
        /// </summary>
        private void OnRemoteControlScreenContainerRequestContainerDeactivate (object sender, EventArgs e)
        {
            autoReconnectOnDisconnect = false;

            CancelAutoReconnect();

            RemoteControlApplication session = _rcSession;

            if (session == null)
            {
                NotifyConnectionDone();
            }
            else
            {
                _rcScreen.ShowProgress("Closing", "Closing Connection", "", false);
                session.Close(false);
            }
        }

        /// <summary>
        /// Handles deactivated messages.
        /// </summary>
        private void OnRemoteControlScreenContainerIsDeactivated (object sender, EventArgs e)
        {
            criticalSection.Lock(() =>
                {
                    containerActive = false;

                    _rcScreen.ContainerIsDeactivated -= OnRemoteControlScreenContainerIsDeactivated;
                    _rcScreen.RequestContainerDeactivate -= OnRemoteControlScreenContainerRequestContainerDeactivate;

                    _rcScreen.CredentialsAcknowledged -= OnRemoteControlScreenContainerCredentialsAcknowledged;
                    _rcScreen.CertificateWarningAcknowledged -= OnRemoteControlScreenContainerCertificateWarningAcknowledged;

                    _rcScreen.ErrorMessageDismissed -= OnRemoteControlScreenContainerErrorMessageDismissed;

                    _rcScreen.RequestPlay -= OnRemoteControlScreenContainerRequestPlay;
                    _rcScreen.RequestPause -= OnRemoteControlScreenContainerRequestPause;
                    _rcScreen.RequestSlowSpeed -= OnRemoteControlScreenContainerRequestSlowSpeed;
                    _rcScreen.Request1xSpeed -= OnRemoteControlScreenContainerRequest1xSpeed;
                    _rcScreen.Request2xSpeed -= OnRemoteControlScreenContainerRequest2xSpeed;
                    _rcScreen.Request4xSpeed -= OnRemoteControlScreenContainerRequest4xSpeed;
                    _rcScreen.RequestSeek -= OnRemoteControlScreenContainerRequestSeek;

                    _rcScreen.RequestInputControl -= OnRemoteControlScreenContainerRequestInputControl;

                    _rcScreen.RequestVisualEffects -= OnRemoteControlScreenContainerRequestVisualEffects;
                    _rcScreen.RequestSuppressHostConsoleInput -= OnRemoteControlScreenRequestSuppressHostConsoleInput;

                    _rcScreen.RequestImmediateReconnect -= OnRemoteControlScreenRequestImmediateReconnect;
                    _rcScreen.RequestQuitReconnect -= OnRemoteControlScreenRequestQuitReconnect;

                    _rcScreen = null;

                    CancelAutoReconnect();

                    NotifyConnectionDone();
                });
        }

        /// <summary>
        /// Handles container request play message.
        /// </summary>
        private void OnRemoteControlScreenContainerRequestPlay (object sender, EventArgs e)
        {
            ExecIfValidSession((session) =>
                {
                    session.Resume();
                });
        }

        /// <summary>
        /// Handles container request pause message.
        /// </summary>
        private void OnRemoteControlScreenContainerRequestPause (object sender, EventArgs e)
        {
            ExecIfValidSession((session) =>
                {
                    session.Pause();
                });
        }

        /// <summary>
        /// Handles container request slow speed message.
        /// </summary>
        private void OnRemoteControlScreenContainerRequestSlowSpeed (object sender, EventArgs e)
        {
            ExecIfValidSession((session) =>
                {
                    session.ChangePlaybackSpeed(0.5);
                });
        }

        /// <summary>
        /// Handles container request 1x speed message.
        /// </summary>
        private void OnRemoteControlScreenContainerRequest1xSpeed (object sender, EventArgs e)
        {
            ExecIfValidSession((session) =>
                {
                    session.ChangePlaybackSpeed(1.0);
                });
        }

        /// <summary>
        /// Handles container request 2x speed message.
        /// </summary>
        private void OnRemoteControlScreenContainerRequest2xSpeed (object sender, EventArgs e)
        {
            ExecIfValidSession((session) =>
                {
                    session.ChangePlaybackSpeed(2.0);
                });
        }

        /// <summary>
        /// Handles container request 4x speed message.
        /// </summary>
        private void OnRemoteControlScreenContainerRequest4xSpeed (object sender, EventArgs e)
        {
            ExecIfValidSession((session) =>
                {
                    session.ChangePlaybackSpeed(4.0);
                });
        }

        /// <summary>
        /// Handles container request seek message.
        /// </summary>
        private void OnRemoteControlScreenContainerRequestSeek (object sender, uint Position)
        {
            ExecIfValidSession((session) =>
                {
                    resumeAfterSeek = false;
                    if (lastPlaybackState == PlaybackStateEnum.Playing)
                    {
                        resumeAfterSeek = true;
                    }
                    session.Pause();
                    session.Seek(Position);
                });
        }

        // Helpers

        private void BeginAutoReconnect (Exception Exc)
        {
            _rcScreen.ShowErrorWithReconnect(Exc);

            reconnectImmediately = false;
            autoReconnectTaskCancellationTokenSource = new CancellationTokenSource();

            autoReconnectTask = new Task(() =>
                {
                    for (int i = 15; i > 0 && !autoReconnectTaskCancellationTokenSource.IsCancellationRequested && !reconnectImmediately; i--)
                    {
                        ExecIfValidScreen((rcScreen) => rcScreen.UpdateReconnectProgress("Reconnecting in {0} seconds", i));

                        autoReconnectTaskCancellationTokenSource.Token.WaitHandle.WaitOne(1000);
                    }

                    ExecIfValidScreen((rcScreen) => rcScreen.DismissErrorWithReconnect());

                    if (autoReconnectTaskCancellationTokenSource.IsCancellationRequested)
                    {
                        autoReconnectTaskCancellationTokenSource.Token.ThrowIfCancellationRequested();
                    }
                    else
                    {
                        ConnectRemoteControlApplication();
                    }
                }, autoReconnectTaskCancellationTokenSource.Token);

            autoReconnectTask.ContinueWith(async (obj) =>
                {
                    if (obj.IsCanceled)
                    {
                        ExecIfValidScreen((rcScreen) => rcScreen.Deactivate());
                    }

                    autoReconnectTaskCancellationTokenSource = null;
                    autoReconnectTask = null;
                });

            autoReconnectTask.Start();
        }

        /// <summary>
        /// Cancels a running auto-reconnect countdown, if any. The field is read once, because the
        /// countdown's continuation sets it to null.
        /// </summary>
        private void CancelAutoReconnect()
        {
            CancellationTokenSource reconnectCts = autoReconnectTaskCancellationTokenSource;
            if (reconnectCts != null)
            {
                reconnectCts.Cancel();
            }
        }

        /// <summary>
        /// Notifies event consumer that the connection is closed and this controller is finished.
        /// </summary>
        private void NotifyConnectionDone()
        {
            if (ConnectionClosed != null)
            {
                ConnectionClosed(sessionInfo);
            }
        }

        /// <summary>
        /// Unregisters all session event callbacks.
        /// </summary>
        private void UnregisterSessionEvents()
        {
            if (_rcSession != null)
            {
                _rcSession.ConnectSucceeded -= OnSessionConnectSucceeded;

                _rcSession.ConnectFailed -= OnSessionConnectFailed;
                _rcSession.GeneralFailureError -= OnSessionGeneralFailureError;

                _rcSession.ConnectionProgress -= OnSessionConnectProgress;
                _rcSession.Disconnected -= OnSessionDisconnected;

                _rcSession.InputControlChanged -= OnSessionInputControlChanged;

                _rcSession.HostMessage -= OnSessionHostMessage;

                _rcSession.PlaybackProgress -= OnSessionPlaybackProgress;
                _rcSession.PlaybackStateChanged -= OnSessionPlaybackStateChanged;
                _rcSession.SeekComplete -= OnSessionSeekComplete;

                _rcSession.TrialLicenseInformation -= OnSessionTrialLicenseInformation;

                _rcSession.ManagedVisualEffectsChanged -= OnSessionManagedVisualEffectsChanged;
                _rcSession.SuppressHostConsoleInputChanged -= OnSessionSuppressHostConsoleInputChanged;
            }
        }

        private delegate void ValidSessionDelegate (RemoteControlApplication session);

        private void ExecIfValidSession (ValidSessionDelegate DelegateIfValid)
        {
            RemoteControlApplication session = _rcSession;

            if (session != null)
            {
                DelegateIfValid(session);
            }
        }

        private delegate void ValidScreenDelegate (IRemoteControlScreenContainer rcScreen);

        private void ExecIfValidScreen (ValidScreenDelegate DelegateIfValid)
        {
            IRemoteControlScreenContainer rcScreen = _rcScreen;

            if (rcScreen != null)
            {
                DelegateIfValid(rcScreen);
            }
        }

        private bool ErrorRequiresReconnect (int ErrorCode)
        {
            if (ErrorCode == -1073430499 ||
                ErrorCode == -1073430452 ||
                ErrorCode == -1978858746 ||
                ErrorCode == -1978858748 ||
                ErrorCode == -1978924748)
            {
                return false;
            }
            return true;
        }

        private bool ErrorCancelsAutoreconnect (int ErrorCode)
        {
            if (ErrorCode == -1073430496 ||
                ErrorCode == -1073430525 ||
                ErrorCode == -1073430518 ||
                ErrorCode == -1073430500)
            {
                return true;
            }
            return false;
        }
    }
}
