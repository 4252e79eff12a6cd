/*
 * Hosts one remote-control session in a Windows Forms window that is both 001's screen container
 * and its password storage. 001 sets state through property setters and calls such as
 * UpdateConnectState, each routed through Change or RunOnWindowThread so it runs on the window's
 * thread, after which UpdateUI brings the toolbar and floating bar into line. User commands go
 * back to 001 as Request events, and mouse and key input goes through Send to the OutboundManager
 * only while the session is connected, live and not view-only. Closing is a handshake: a user
 * close of a live session is cancelled and RequestContainerDeactivate raised, and Deactivate then
 * closes the window for good.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Proxy.Mono.ClientSDK.PrxRC;
using Proxy.Mono.Common.PrxClipboard;
using Proxy.Mono.Master.CommonMaster;
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Transport.Security;
using Proxy.Mono.Utility.PrxConfig;
using ProxyClickOnce;
using HostPoint = Proxy.Mono.ClientSDK.PrxRC.Point;

namespace ProxyConnectionWindow
{
    /// <summary>
    /// The viewer's main window, 001's screen container for one remote-control session: it shows
    /// the host's screen (042's display) fitted to the window or 1:1, passes the mouse and keys to
    /// the session's Outbound, and carries the commands of its toolbar, which the full-screen
    /// floating bar calls as well. 001 calls it from its own threads; each call runs on the
    /// window's thread. Closing the window asks 001 to end the session, which then deactivates
    /// (closes) it.
    /// </summary>
    public class MainForm : Form, IRemoteControlScreenContainer, IPasswordStorage
    {
        /// <summary>
        /// Each call builds a new window for the session and keeps it in Created.
        /// </summary>
        public class Factory : RemoteControlScreenContainerFactory
        {
            /// <summary>
            /// The window made last.
            /// </summary>
            public MainForm Created { get; private set; }

            public override IRemoteControlScreenContainer CreateRemoteControlScreenContainer(RemoteControlSessionInfo SessionInfo)
            {
                return Created = new MainForm(SessionInfo);
            }
        }

        /// <summary>
        /// Virtual-key code to scan code, filled once by the static constructor; keys no run lists
        /// keep 0.
        /// </summary>
        private static readonly ushort[] scanCodes = new ushort[256];

        /// <summary>
        /// The host is a Mac: the keystroke menus offer its keys. Read by the floating bar.
        /// </summary>
        public bool platformIsMac;

        internal readonly ScreenDisplay HostScreen;
        internal readonly ScreenView ScreenView;
        internal FullScreenFloatingBar FloatingBar;
        /// <summary>
        /// True: the view fills the panel and the screen is scaled into it; false: 1:1 with
        /// scrolling. Starts from the general settings.
        /// </summary>
        internal bool FitToWindow;
        /// <summary>
        /// Set only by rcFullScreen_Click; PlaceFullScreen does nothing while it is false.
        /// </summary>
        internal bool FullScreen;
        /// <summary>
        /// The dialog shown now, or null; ShowAlert keeps at most one, and the dialog's FormClosed
        /// handler clears this.
        /// </summary>
        internal MessageDialog Alert;

        private readonly Panel screenPanel = new Panel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = Color.DimGray };
        private readonly ToolStrip toolStrip = new ClickableToolStrip();
        private readonly ToolStripLabel status = new ToolStripLabel();
        private readonly ToolStripSplitButtonCheckable rcFullScreen = new ToolStripSplitButtonCheckable { Text = "Full Screen" };
        private readonly ToolStripButton rcFitWindow, rcFit1to1, inputControlButton;
        private readonly ToolStripDropDownButton keystrokes = new ToolStripDropDownButton("Send Keystroke");
        private readonly ToolStripMenuItem rcManageVisualEffects, rcSuppressInput, clipboardAuto, clipboardGet, clipboardSend, rcCopyGraphics;
        private readonly ToolStripMenuItem[] windowsKeystrokes, macKeystrokes;

        private OutboundManager outbound;
        /// <summary>
        /// Starts Idle; OnFormClosing lets a user close go through freely only while the state is
        /// Idle.
        /// </summary>
        private ConnectState connectState = ConnectState.Idle;
        private bool playbackMode, viewOnly, hasInputControl, visualEffectsManaged, suppressHostInput, autoShareClipboard;
        private uint playbackLength, playbackPosition;
        private PlaybackStateEnum playbackState;
        /// <summary>
        /// alertIsReconnect and dismissAlertWhenConnected describe the current Alert and are reset
        /// by every ShowAlert; closeAfterAlert holds a Deactivate until that alert closes;
        /// deactivated lets OnFormClosing proceed.
        /// </summary>
        private bool alertIsReconnect, dismissAlertWhenConnected, closeAfterAlert, deactivated;
        private bool fullScreenEntireDesktop;
        /// <summary>
        /// Index into Screen.AllScreens for full screen on one monitor; PlaceFullScreen clamps it
        /// to the last monitor if fewer are present.
        /// </summary>
        private int currentMonitor;
        /// <summary>
        /// The window's bounds just before entering full screen, restored on leaving it.
        /// </summary>
        private Rectangle windowedBounds;
        /// <summary>
        /// Null when the clipboard service is not the Windows one; every use tests for that.
        /// </summary>
        private readonly ClipboardServicesForWindows clipboardServices = ClipboardServer.Instance.ClipboardServices as ClipboardServicesForWindows;

        static MainForm()
        {
            // Virtual key to scan code (the US layout); extended keys carry E0 in the high byte.
            string[] runs =
            {
                "41 1E 30 2E 20 12 21 22 23 17 24 25 26 32 31 18 19 10 13 1F 14 16 2F 11 2D 15 2C",
                "30 0B 02 03 04 05 06 07 08 09 0A", "70 3B 3C 3D 3E 3F 40 41 42 43 44 57 58",
                "60 52 4F 50 51 4B 4C 4D 47 48 49 37 4E 00 4A 53 E035", "08 0E 0F", "0D 1C", "10 2A 1D 38 45 3A", "1B 01",
                "20 39 E049 E051 E04F E047 E04B E048 E04D E050", "2C E037 E052 E053", "5B E05B E05C E05D", "90 45 46",
                "A0 2A 36 1D E01D 38 E038", "BA 27 0D 33 0C 34 35 29", "DB 1A 2B 1B 28"
            };
            // Each run begins with a virtual key in hex, followed by the scan codes of consecutive
            // keys from there: for a run A B C, scanCodes[A] = B and scanCodes[A+1] = C.
            foreach (string run in runs)
            {
                string[] codes = run.Split(' ');
                int vk = Convert.ToInt32(codes[0], 16);
                for (int i = 1; i < codes.Length; i++)
                {
                    scanCodes[vk + i - 1] = Convert.ToUInt16(codes[i], 16);
                }
            }
        }

        public MainForm(RemoteControlSessionInfo SessionInfo)
        {
            // Made first, because LayoutScreen at the end of the constructor reads both.
            HostScreen = new ScreenDisplay(this);
            ScreenView = new ScreenView(this);
            FitToWindow = GeneralSettings.Instance.FitMode == GeneralSettings.FitModeType.FitToWindow;
            autoShareClipboard = GeneralSettings.Instance.EnableAutoShareClipboard;
            Text = string.Format("{0} - {1}", SessionInfo.Hostname, BrandInfoManaged.Resource1.ProductName);
            Icon = BrandInfoManaged.Class.applicationIcon;
            ClientSize = new Size(1024, 768);

            rcFullScreen.ButtonClick += rcFullScreen_Click;
            // Both entries set the target and then toggle, so picking one while already in full
            // screen leaves full screen.
            rcFullScreen.DropDownItems.Add(Item("Full-Screen on Entire Desktop", (sender, e) => { fullScreenEntireDesktop = true; rcFullScreen_Click(sender, e); }));
            rcFullScreen.DropDownItems.Add(Item("Full-Screen on Current Monitor", (sender, e) => { fullScreenEntireDesktop = false; rcFullScreen_Click(sender, e); }));
            rcFitWindow = Button("Fit to Window", rcFitWindow_Click);
            rcFit1to1 = Button("1:1", rcFit1to1_Click);
            inputControlButton = Button("Input Control", inputControlButton_Click);
            windowsKeystrokes = new[]
            {
                Item("Ctrl+Alt+Del", sendCADKeystroke_Click), Item("Windows+L", sendWinLKeystroke_Click),
                Item("PrintScreen", sendPrtScnKeystroke_Click), Item("Alt+PrintScreen", sendAltPrtScnKeystroke_Click),
                Item("F11", sendF11Keystroke_Click), Item("F12", sendF12Keystroke_Click)
            };
            macKeystrokes = new[]
            {
                Item("Command+Shift+3", sendMacCaptureEntireScreenKeystroke_Click), Item("Command+Shift+4", sendMacCaptureScreenRectangleKeystroke_Click),
                Item("Command+Option+M", sendMacMinimizeWindowsKeystroke_Click), Item("Mission Control", sendMacMissionControlKeystroke_Click),
                Item("Launchpad", sendMacLaunchpadKeystroke_Click), Item("F11 (Show desktop)", sendMacF11ShowDesktopKeystroke_Click),
                Item("F12 (Dashboard)", sendMacDashboardKeystroke_Click)
            };
            keystrokes.DropDownItems.AddRange(windowsKeystrokes);
            keystrokes.DropDownItems.AddRange(macKeystrokes);
            // Both menus sit in the drop-down; which one shows is decided each time it opens,
            // because platformIsMac can change after the window is built.
            keystrokes.DropDownOpening += (sender, e) =>
            {
                Array.ForEach(windowsKeystrokes, item => item.Visible = !platformIsMac);
                Array.ForEach(macKeystrokes, item => item.Visible = platformIsMac);
            };
            var options = new ToolStripDropDownButton("Options");
            options.DropDownItems.AddRange(new ToolStripItem[]
            {
                rcManageVisualEffects = Item("Disable Visual Effects", rcManageVisualEffects_Click),
                rcSuppressInput = Item("Suppress Host Keyboard and Mouse", rcSuppressInput_Click),
                new ToolStripSeparator(),
                clipboardAuto = Item("Auto-Share Clipboard", clipboardAuto_Click),
                clipboardGet = Item("Get Clipboard from Host", clipboardGet_Click),
                clipboardSend = Item("Send Clipboard to Host", clipboardSend_Click),
                new ToolStripSeparator(),
                rcCopyGraphics = Item("Copy Host Screen", rcCopyGraphics_Click)
            });
            toolStrip.Items.AddRange(new ToolStripItem[]
            {
                rcFullScreen, rcFitWindow, rcFit1to1, new ToolStripSeparator(), inputControlButton, keystrokes, options,
                new ToolStripSeparator(), Button("Disconnect", rcDisconnect_Click), status
            });

            screenPanel.Controls.Add(ScreenView);
            // Every resize of the panel lays the view out again, which refits it in fit mode.
            screenPanel.Resize += (sender, e) => LayoutScreen();
            Controls.Add(screenPanel);
            Controls.Add(toolStrip);
            // The handle is made on the thread that runs the window, so 001's calls can be posted
            // to it from the start.
            CreateHandle();
            LayoutScreen();
            UpdateUI();
            // Subscribed here and unsubscribed in OnFormClosed.
            if (clipboardServices != null)
            {
                clipboardServices.ClientClipboardArrived += clipboardArrived;
            }
        }

        #region 001's screen container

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

        public PrxGraphicsDisplay Display { get { return HostScreen; } }
        /// <summary>
        /// Read on each Send, so setting it to null stops input from then on.
        /// </summary>
        public OutboundManager OutboundMgr { set { outbound = value; } }
        public IPasswordStorage PasswordStorage { get { return this; } }

        /// <summary>
        /// Each setter records its value on the window's thread and refreshes the controls through
        /// Change; none of them has a getter.
        /// </summary>
        public bool PlaybackMode { set { Change(() => playbackMode = value); } }
        public uint PlaybackSessionLength { set { Change(() => playbackLength = value); } }
        public uint PlaybackPosition { set { Change(() => playbackPosition = value); } }
        public PlaybackStateEnum PlaybackState { set { Change(() => playbackState = value); } }
        public bool HasInputControl { set { Change(() => hasInputControl = value); } }
        public bool VisualEffectsManaged { set { Change(() => visualEffectsManaged = value); } }
        public bool SuppressHostConsoleInput { set { Change(() => suppressHostInput = value); } }
        public bool ViewOnlyMode { set { Change(() => viewOnly = value); } }
        /// <summary>
        /// Only whether the host is a Mac is kept; it picks which keystroke menu shows.
        /// </summary>
        public HostVersionInfo HostVersion { set { Change(() => platformIsMac = value.IsMac()); } }

        void IRemoteControlScreenContainer.Activate()
        {
            RunOnWindowThread(() =>
            {
                Show();
                // Focus goes to the view once the window is shown.
                ScreenView.Focus();
            });
        }

        /// <summary>
        /// Closes the window, once the message it shows (if any) is answered.
        /// </summary>
        void IRemoteControlScreenContainer.Deactivate()
        {
            RunOnWindowThread(() =>
            {
                // Closing now would drop an unanswered message, so the close waits for the
                // dialog's FormClosed handler, which calls CloseWindow.
                if (Alert != null)
                {
                    closeAfterAlert = true;
                }
                else
                {
                    CloseWindow();
                }
            });
        }

        public ICryptoV6 GenerateCryptography()
        {
            return new CryptoV6((IDiffieHellmanPrxFactory)null);
        }

        public void UpdateConnectState(ConnectState NewState)
        {
            Change(() =>
            {
                connectState = NewState;
                // Reaching Connected clears the toolbar status and closes a host message shown
                // with dismissAlertWhenConnected.
                if (NewState == ConnectState.Connected)
                {
                    status.Text = "";
                    if (Alert != null && dismissAlertWhenConnected)
                    {
                        Alert.Dismiss();
                    }
                }
            });
        }

        public void AskForCredentials(RemoteControlSessionInfo SessionInfo)
        {
            RunOnWindowThread(() =>
            {
                MessageDialog dialog = null;
                // dialog is declared first so the answer callback can read the fields of the same
                // dialog; button 0 is OK.
                dialog = ShowAlert("Log In", string.Format("Enter login credentials for '{0}'.", SessionInfo.GatewayAddress), true, button =>
                {
                    if (CredentialsAcknowledged != null)
                    {
                        CredentialsAcknowledged(button == 0, dialog.Username.Text, dialog.Password.Text, dialog.SavePassword.Checked);
                    }
                }, "OK", "Cancel");
                dialog.Username.Text = SessionInfo.Username;
                // With a known user name, the password box gets the focus.
                if (SessionInfo.Username != "")
                {
                    dialog.ActiveControl = dialog.Password;
                }
            });
        }

        /// <summary>
        /// The gateway's web sign-in needs a browser, which a window of this toolkit can't hold
        /// under Mono: the window says where to sign in.
        /// </summary>
        public void AskForPIMCredentials(Dictionary<string, string> PimSignonInfo)
        {
            string url;
            // TryGetValue leaves url null when the key is missing, and string.Format then shows
            // nothing for it; dismissing this error closes the window.
            PimSignonInfo.TryGetValue("PIMSignonURL", out url);
            ShowError("The gateway asks for a sign-in on its web page, which this window cannot show: {0}", true, url);
        }

        public void CertificateWarning()
        {
            RunOnWindowThread(() => ShowAlert("Certificate", "The certificate presented by the gateway is not trusted.", false, button =>
            {
                if (CertificateWarningAcknowledged != null)
                {
                    // Buttons are numbered in the order given, so 1 is Ignore and counts as
                    // accepting the certificate.
                    CertificateWarningAcknowledged(button == 1);
                }
            }, "Cancel", "Ignore"));
        }

        public void ShowError(string ErrorMessageFmt, bool CloseOnDismiss, params object[] Args)
        {
            string message = string.Format(ErrorMessageFmt, Args);
            RunOnWindowThread(() => ShowAlert("Error", message, false, button =>
            {
                // ErrorMessageDismissed is raised before the optional close.
                Raise(ErrorMessageDismissed);
                if (CloseOnDismiss)
                {
                    CloseWindow();
                }
            }, "OK"));
        }

        public void ShowError(Exception Exc, bool CloseOnDismiss)
        {
            // Passed through a {0} format so braces in the exception text are not read as format
            // items.
            ShowError("{0}", CloseOnDismiss, ErrorText(Exc));
        }

        public void ShowErrorWithReconnect(Exception Exc)
        {
            RunOnWindowThread(() =>
            {
                ShowAlert("Error", ErrorText(Exc), false, button =>
                {
                    // 0 is Quit and 1 Reconnect; any other answer raises nothing, since Raise
                    // ignores a null handler.
                    Raise(button == 0 ? RequestQuitReconnect : button == 1 ? RequestImmediateReconnect : null);
                }, "Quit", "Reconnect");
                // Set after ShowAlert, which clears it, so only this alert takes reconnect
                // progress and DismissErrorWithReconnect.
                alertIsReconnect = true;
            });
        }

        public void UpdateReconnectProgress(string ReconnectProgressFmt, params object[] Args)
        {
            string progress = string.Format(ReconnectProgressFmt, Args);
            RunOnWindowThread(() =>
            {
                // Progress goes only into an alert made by ShowErrorWithReconnect; otherwise it is
                // dropped.
                if (Alert != null && alertIsReconnect)
                {
                    Alert.Detail.Text = progress;
                }
            });
        }

        public void DismissErrorWithReconnect()
        {
            RunOnWindowThread(() =>
            {
                if (Alert != null && alertIsReconnect)
                {
                    Alert.Dismiss();
                }
            });
        }

        /// <summary>
        /// Shown in the toolbar; the Disconnect button cancels.
        /// </summary>
        public void ShowProgress(string Caption, string SubCaption, string ExtraDetail, bool AllowCancel = true)
        {
            // Example: Caption Connecting, SubCaption Gateway and ExtraDetail x show as Gateway
            // Connecting: x.
            RunOnWindowThread(() => status.Text = string.Format("{0} {1}: {2}", SubCaption, Caption, ExtraDetail));
        }

        public void ShowHostMessage(string Caption, bool AllowOk, bool AllowDisconnect, bool WaitForConnection, string MessageFromHost)
        {
            RunOnWindowThread(() =>
            {
                var buttons = new List<string>();
                if (AllowOk)
                {
                    buttons.Add("OK");
                }
                if (AllowDisconnect)
                {
                    buttons.Add("Disconnect");
                }
                ShowAlert(Caption, MessageFromHost, false, button =>
                {
                    // Negative answers are skipped; the label is compared rather than the index
                    // because Disconnect's index depends on whether OK was added.
                    if (button >= 0 && buttons[button] == "Disconnect")
                    {
                        // Goes through OnFormClosing, which hands a live session's close to 001.
                        Close();
                    }
                }, buttons.ToArray());
                // Set after ShowAlert, which clears it, so this message closes once the state
                // becomes Connected.
                dismissAlertWhenConnected = true;
            });
        }

        #endregion

        #region Passwords: in the config store, protected for this user

        public void LoadPassword(string GatewayAddress, string Username, out string Password)
        {
            string stored;
            Global.Handler.GetValue(PasswordKey(GatewayAddress, Username), out stored);
            // A missing or empty value gives an empty password; a stored one is Base64 of the
            // UTF-8 bytes protected for the current user.
            Password = string.IsNullOrEmpty(stored) ? "" :
                Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(stored), null, DataProtectionScope.CurrentUser));
        }

        public void SavePassword(string GatewayAddress, string Username, string Password)
        {
            // DataProtectionScope.CurrentUser means only the same Windows user can unprotect the
            // stored value.
            Global.Handler.SetValue(PasswordKey(GatewayAddress, Username),
                Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(Password), null, DataProtectionScope.CurrentUser)));
        }

        public void RemovePassword(string GatewayAddress, string Username)
        {
            Global.Handler.RemoveValue(PasswordKey(GatewayAddress, Username));
            // The removal is written to the config store straight away.
            Global.Handler.Save();
        }

        private static string PasswordKey(string gatewayAddress, string username)
        {
            // Example: gateway g and user u give Password_g_u.
            return "Password_" + gatewayAddress + "_" + username;
        }

        #endregion

        #region The commands of the toolbar and the floating bar

        public void rcFullScreen_Click(object sender, EventArgs e)
        {
            if (FullScreen)
            {
                FullScreen = false;
                CloseFloatingBar();
                FormBorderStyle = FormBorderStyle.Sizable;
                Bounds = windowedBounds;
                toolStrip.Visible = true;
            }
            else
            {
                // Taken before the toolbar hides, so the floating bar can open with its button on
                // the same spot.
                System.Drawing.Point button = toolStrip.PointToScreen(rcFullScreen.Bounds.Location);
                string monitor = System.Windows.Forms.Screen.FromControl(this).DeviceName;
                // FindIndex gives -1 if no monitor has that name; Math.Max turns that into the
                // first monitor.
                currentMonitor = Math.Max(0, Array.FindIndex(System.Windows.Forms.Screen.AllScreens, s => s.DeviceName == monitor));
                // Restored to Normal first so the saved bounds are the windowed ones rather than a
                // maximized size.
                WindowState = FormWindowState.Normal;
                windowedBounds = Bounds;
                FullScreen = true;
                toolStrip.Visible = false;
                FormBorderStyle = FormBorderStyle.None;
                PlaceFullScreen();
                // The bar opens with its full-screen button where the window's was.
                FloatingBar = new FullScreenFloatingBar(this, fullScreenEntireDesktop);
                // Shown owned by this window, so it stays above the full-screen window.
                FloatingBar.Show(this);
                FloatingBar.PositionByFullScreenButtonLocation(button);
            }
            UpdateUI();
            ScreenView.Focus();
        }

        public void SwitchFullScreenToEntireDesktop()
        {
            fullScreenEntireDesktop = true;
            PlaceFullScreen();
        }

        public void SwitchFullScreenToCurrentMonitor()
        {
            fullScreenEntireDesktop = false;
            PlaceFullScreen();
        }

        public void SetCurrentMonitor(int monitor)
        {
            currentMonitor = monitor;
            // The new index takes effect only while in full screen; UpdateUI passes it to the
            // floating bar's monitor list.
            PlaceFullScreen();
            UpdateUI();
        }

        public void MinimizeFromFullScreen()
        {
            WindowState = FormWindowState.Minimized;
        }

        public void rcFitWindow_Click(object sender, EventArgs e)
        {
            // Applies at once: LayoutScreen refits the view and UpdateUI moves the check marks to
            // this mode.
            FitToWindow = true;
            LayoutScreen();
            UpdateUI();
        }

        public void rcFit1to1_Click(object sender, EventArgs e)
        {
            FitToWindow = false;
            LayoutScreen();
            UpdateUI();
        }

        public void inputControlButton_Click(object sender, EventArgs e)
        {
            // Asks for the opposite of the current state; the button changes only when 001 then
            // sets HasInputControl. The visual-effects and suppress-input commands below work the
            // same way.
            Raise(RequestInputControl, !hasInputControl);
        }

        public void sendCADKeystroke_Click(object sender, EventArgs e) { SendKeystroke(Keys.ControlKey, Keys.Menu, Keys.Delete); }
        public void sendWinLKeystroke_Click(object sender, EventArgs e) { SendKeystroke(Keys.LWin, Keys.L); }
        public void sendPrtScnKeystroke_Click(object sender, EventArgs e) { SendKeystroke(Keys.PrintScreen); }
        public void sendAltPrtScnKeystroke_Click(object sender, EventArgs e) { SendKeystroke(Keys.Menu, Keys.PrintScreen); }
        public void sendF11Keystroke_Click(object sender, EventArgs e) { SendKeystroke(Keys.F11); }
        public void sendF12Keystroke_Click(object sender, EventArgs e) { SendKeystroke(Keys.F12); }

        // A Mac host takes the Windows key for Command and Alt for Option; its F3 and F4 open
        // Mission Control and Launchpad.
        public void sendMacCaptureEntireScreenKeystroke_Click(object sender, EventArgs e) { SendKeystroke(Keys.LWin, Keys.ShiftKey, Keys.D3); }
        public void sendMacCaptureScreenRectangleKeystroke_Click(object sender, EventArgs e) { SendKeystroke(Keys.LWin, Keys.ShiftKey, Keys.D4); }
        public void sendMacMinimizeWindowsKeystroke_Click(object sender, EventArgs e) { SendKeystroke(Keys.LWin, Keys.Menu, Keys.M); }
        public void sendMacMissionControlKeystroke_Click(object sender, EventArgs e) { SendKeystroke(Keys.F3); }
        public void sendMacLaunchpadKeystroke_Click(object sender, EventArgs e) { SendKeystroke(Keys.F4); }
        public void sendMacF11ShowDesktopKeystroke_Click(object sender, EventArgs e) { SendKeystroke(Keys.F11); }
        public void sendMacDashboardKeystroke_Click(object sender, EventArgs e) { SendKeystroke(Keys.F12); }

        public void rcManageVisualEffects_Click(object sender, EventArgs e)
        {
            Raise(RequestVisualEffects, !visualEffectsManaged);
        }

        public void rcSuppressInput_Click(object sender, EventArgs e)
        {
            Raise(RequestSuppressHostConsoleInput, !suppressHostInput);
        }

        /// <summary>
        /// The host's screen, as it is shown, to the clipboard as a picture.
        /// </summary>
        public void rcCopyGraphics_Click(object sender, EventArgs e)
        {
            Bitmap copy;
            // Copied under a lock on HostScreen, so the clipboard gets a snapshot that later
            // changes to the display do not alter.
            lock (HostScreen)
            {
                if (HostScreen.Screen == null)
                {
                    return;
                }
                copy = new Bitmap(HostScreen.Screen);
            }
            Clipboard.SetImage(copy);
        }

        public void clipboardAuto_Click(object sender, EventArgs e)
        {
            // Unlike input control, this is toggled here at once and the new value sent to 001.
            autoShareClipboard = !autoShareClipboard;
            Raise(RequestAutoShareClipboard, autoShareClipboard);
            UpdateUI();
        }

        public void clipboardGet_Click(object sender, EventArgs e)
        {
            Raise(RequestGetClipboard);
        }

        /// <summary>
        /// The text on this machine's clipboard goes to the clipboard service (040's), which the
        /// host then reads.
        /// </summary>
        public void clipboardSend_Click(object sender, EventArgs e)
        {
            var services = ClipboardServer.Instance.ClipboardServices as ClipboardServicesForWindows;
            if (services != null && Clipboard.ContainsText())
            {
                // Only text is sent; RequestPutClipboard is raised even when there is none.
                services.SendClipboardString(Clipboard.GetText());
            }
            Raise(RequestPutClipboard);
        }

        /// <summary>
        /// The host's text, once it has come to the clipboard service (after "Get Clipboard from
        /// Host", or shared by the host), goes on this machine's clipboard.
        /// </summary>
        private void clipboardArrived(object sender, string text)
        {
            RunOnWindowThread(() =>
            {
                // Empty text leaves this machine's clipboard as it was.
                if (!string.IsNullOrEmpty(text))
                {
                    Clipboard.SetText(text);
                }
            });
        }

        public void rcDisconnect_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Keys pressed while the floating bar has the focus. The bar passes on key presses only,
        /// so each goes to the host as a whole keystroke with the modifiers held for it.
        /// </summary>
        public void OnKeyDown(object sender, KeyEventArgs e)
        {
            // A lone modifier press sends nothing. Otherwise the held modifiers come first:
            // Ctrl+Shift+A sends ControlKey, ShiftKey and A down, then the same three up.
            if (e.KeyCode != Keys.ShiftKey && e.KeyCode != Keys.ControlKey && e.KeyCode != Keys.Menu)
            {
                var keys = new List<Keys>();
                if (e.Control)
                {
                    keys.Add(Keys.ControlKey);
                }
                if (e.Alt)
                {
                    keys.Add(Keys.Menu);
                }
                if (e.Shift)
                {
                    keys.Add(Keys.ShiftKey);
                }
                keys.Add(e.KeyCode);
                SendKeystroke(keys.ToArray());
            }
            e.Handled = true;
        }

        #endregion

        #region The screen view's input and layout

        /// <summary>
        /// Where the view shows the host's screen: at 1:1 the whole view (which takes the screen's
        /// size, the window scrolling it), fitted the largest rectangle of the screen's proportions
        /// centred in the view.
        /// </summary>
        internal Rectangle ImageBounds
        {
            get
            {
                Size host = HostScreen.Size;
                // An empty host size, or 1:1 mode, gives the screen's own size at the view's
                // origin.
                if (host.IsEmpty || !FitToWindow)
                {
                    return new Rectangle(System.Drawing.Point.Empty, host);
                }
                Size view = ScreenView.ClientSize;
                // Example: host 1600x900 in an 800x600 view gives scale min(0.5, 0.667) = 0.5,
                // size 800x450, placed at (0, 75).
                double scale = Math.Min((double)view.Width / host.Width, (double)view.Height / host.Height);
                var size = new Size((int)(host.Width * scale), (int)(host.Height * scale));
                return new Rectangle((view.Width - size.Width) / 2, (view.Height - size.Height) / 2, size.Width, size.Height);
            }
        }

        internal void ScreenSizeChanged()
        {
            LayoutScreen();
        }

        internal void SendKey(Keys key, bool up)
        {
            // Only the low byte of the key code is kept, which drops the modifier flags and
            // indexes the 256-entry table directly; the repeat count is always 1.
            byte vk = (byte)(key & Keys.KeyCode);
            Send(o =>
            {
                if (up)
                {
                    o.OnKeyUp(vk, 1, scanCodes[vk]);
                }
                else
                {
                    o.OnKeyDown(vk, 1, scanCodes[vk]);
                }
            });
        }

        /// <summary>
        /// The mouse at a point of the view, in the host's pixels.
        /// </summary>
        internal void SendMouse(MouseEventArgs e, Action<OutboundManager, HostPoint> send)
        {
            Rectangle image = ImageBounds;
            Size host = HostScreen.Size;
            // A zero-sized image means no screen to map to, and the mouse event is dropped.
            if (image.Width > 0 && image.Height > 0)
            {
                // Maps view pixels back through the fitted rectangle and clamps to the screen.
                // Example: image (0, 75, 800, 450), host 1600x900, a point at (400, 300) gives
                // (800, 450); at (400, 10) y becomes -130 and is clamped to 0.
                int x = Math.Max(0, Math.Min(host.Width - 1, (e.X - image.X) * host.Width / image.Width));
                int y = Math.Max(0, Math.Min(host.Height - 1, (e.Y - image.Y) * host.Height / image.Height));
                Send(o => send(o, new HostPoint(x, y)));
            }
        }

        internal void RunOnWindowThread(Action action)
        {
            try
            {
                // From another thread the action is posted and runs later; on the window's thread
                // it runs at once unless the window is disposed. BeginInvoke's
                // InvalidOperationException after the handle is gone is swallowed below.
                if (InvokeRequired)
                {
                    BeginInvoke(action);
                }
                else if (!IsDisposed)
                {
                    action();
                }
            }
            catch (InvalidOperationException)
            {
                // The window is gone.
            }
        }

        private void SendKeystroke(params Keys[] keys)
        {
            // All keys go down in the order given, then all come up in the same order.
            foreach (Keys key in keys)
            {
                SendKey(key, false);
            }
            foreach (Keys key in keys)
            {
                SendKey(key, true);
            }
        }

        /// <summary>
        /// Input goes to the host while a live session shows it and doesn't only watch.
        /// </summary>
        private void Send(Action<OutboundManager> send)
        {
            OutboundManager o = outbound;
            // Input is dropped, not queued, while disconnected, in playback or in view-only mode.
            if (o != null && connectState == ConnectState.Connected && !viewOnly && !playbackMode)
            {
                try
                {
                    // Only IOException is swallowed; exceptions of other types reach the caller.
                    send(o);
                }
                catch (IOException)
                {
                    // The connection is closing; 001 reports it.
                }
            }
        }

        /// <summary>
        /// The view is placed by its bounds, never docked: under Mono, undocking restores the bounds
        /// the view had before without moving its window, and a size set to those same bounds is lost.
        /// </summary>
        private void LayoutScreen()
        {
            screenPanel.AutoScroll = !FitToWindow;
            // Fit mode fills the panel's client area; 1:1 sizes the view to the host screen and
            // places it at the current scroll position, so scrolling stays where it was.
            ScreenView.Bounds = FitToWindow ? screenPanel.ClientRectangle : new Rectangle(screenPanel.AutoScrollPosition, HostScreen.Size);
            ScreenView.Invalidate();
        }

        private void PlaceFullScreen()
        {
            if (FullScreen)
            {
                System.Windows.Forms.Screen[] monitors = System.Windows.Forms.Screen.AllScreens;
                // The entire desktop is the virtual screen spanning all monitors; otherwise the
                // chosen monitor, clamped to the last one.
                Bounds = fullScreenEntireDesktop ? SystemInformation.VirtualScreen : monitors[Math.Min(currentMonitor, monitors.Length - 1)].Bounds;
            }
        }

        #endregion

        #region The window

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The user closes a live session's window: 001 ends the session, then deactivates the
            // window.
            if (!deactivated && connectState != ConnectState.Idle)
            {
                // The window stays open while 001 ends the session; Deactivate then sets
                // deactivated through CloseWindow and closes again.
                e.Cancel = true;
                Raise(RequestContainerDeactivate);
            }
            base.OnFormClosing(e);
            // Runs only for a close that goes ahead: marks the window deactivated and closes the
            // alert and the floating bar.
            if (!e.Cancel)
            {
                deactivated = true;
                if (Alert != null)
                {
                    Alert.Dismiss();
                }
                CloseFloatingBar();
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (clipboardServices != null)
            {
                clipboardServices.ClientClipboardArrived -= clipboardArrived;
            }
            // Tells 001 the window is gone, after the clipboard handler has been removed.
            Raise(ContainerIsDeactivated);
        }

        private void CloseWindow()
        {
            // Set first so OnFormClosing does not cancel this close.
            deactivated = true;
            if (!IsDisposed)
            {
                Close();
            }
        }

        private void CloseFloatingBar()
        {
            if (FloatingBar != null)
            {
                FloatingBar.Close();
                FloatingBar = null;
            }
        }

        /// <summary>
        /// One message at a time, as a dialog over the window; a new one replaces the one shown.
        /// </summary>
        private MessageDialog ShowAlert(string caption, string message, bool credentials, Action<int> answered, params string[] buttons)
        {
            if (Alert != null)
            {
                Alert.Dismiss();
            }
            var dialog = new MessageDialog(caption, message, credentials, answered, buttons);
            dialog.FormClosed += (sender, e) =>
            {
                // The comparison keeps an older dialog that closes late from clearing the current
                // one or closing the window.
                if (Alert == dialog)
                {
                    Alert = null;
                    if (closeAfterAlert)
                    {
                        CloseWindow();
                    }
                }
            };
            Alert = dialog;
            // Both flags belong to the new alert; callers that need them set them after ShowAlert
            // returns.
            alertIsReconnect = dismissAlertWhenConnected = false;
            // Shown modeless with the window as owner, so the screen keeps updating behind it.
            dialog.Show(this);
            return dialog;
        }

        private static string ErrorText(Exception exc)
        {
            // HRESULT errors add their code in 8 hex digits: ErrorCode 5 reads Error code
            // 00000005.
            var hresult = exc as PrxNetClientExceptionHRESULT;
            if (hresult != null)
            {
                return string.Format("{0}\r\nError code {1:x8}", exc.Message, hresult.ErrorCode);
            }
            // Otherwise one level of inner exception is appended in brackets.
            return exc.InnerException == null ? exc.Message : string.Format("{0} [ {1} ]", exc.Message, exc.InnerException.Message);
        }

        /// <summary>
        /// A change of the session's state, applied on the window's thread.
        /// </summary>
        private void Change(Action change)
        {
            RunOnWindowThread(() =>
            {
                change();
                UpdateUI();
            });
        }

        private void UpdateUI()
        {
            // control means a live session not in playback, and input adds not view-only; they
            // gate the menus here and on the floating bar the same way Send gates input.
            bool connected = connectState == ConnectState.Connected;
            bool control = connected && !playbackMode;
            bool input = control && !viewOnly;
            rcFullScreen.Checked = FullScreen;
            rcFitWindow.Checked = FitToWindow;
            rcFit1to1.Checked = !FitToWindow;
            inputControlButton.Enabled = control;
            inputControlButton.Checked = hasInputControl;
            keystrokes.Enabled = input;
            rcManageVisualEffects.Enabled = rcSuppressInput.Enabled = control;
            rcManageVisualEffects.Checked = visualEffectsManaged;
            rcSuppressInput.Checked = suppressHostInput;
            clipboardAuto.Enabled = clipboardGet.Enabled = clipboardSend.Enabled = control;
            clipboardAuto.Checked = autoShareClipboard;
            rcCopyGraphics.Enabled = connected;
            if (playbackMode && connected)
            {
                // In playback this replaces the status text with the state, position and length.
                status.Text = string.Format("{0} {1} / {2} s", playbackState, playbackPosition, playbackLength);
            }
            if (FloatingBar != null)
            {
                System.Windows.Forms.Screen[] monitors = System.Windows.Forms.Screen.AllScreens;
                FloatingBar.SetInputControlUI(control, hasInputControl);
                FloatingBar.SetKeystrokeUI(input);
                FloatingBar.SetManageVisualEffectsUI(control, visualEffectsManaged);
                FloatingBar.SetSuppressHostInputUI(control, suppressHostInput);
                FloatingBar.SetClipboardUI(control, autoShareClipboard, control, control);
                FloatingBar.SetFitWindowUI(true, !FitToWindow, true, FitToWindow);
                FloatingBar.SetSelectMonitorUI(monitors.Length > 1, monitors.Select(m => m.DeviceName).ToList(), currentMonitor);
            }
        }

        private void Raise(EventHandler handler)
        {
            // The null check lets callers pass an event with no subscribers, or a plain null as
            // ShowErrorWithReconnect does.
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void Raise<T>(EventHandler<T> handler, T value)
        {
            if (handler != null)
            {
                handler(this, value);
            }
        }

        private static ToolStripButton Button(string text, EventHandler click)
        {
            var button = new ToolStripButton(text);
            button.Click += click;
            return button;
        }

        private static ToolStripMenuItem Item(string text, EventHandler click)
        {
            var item = new ToolStripMenuItem(text);
            item.Click += click;
            return item;
        }

        #endregion
    }
}
