/*
 * A tool-window toolbar form for full-screen mode that holds no session logic of its own: nearly
 * every button and menu click is passed to the MainForm given to the constructor. The host sends
 * state back through the Set...UI methods, which only change Enabled, Checked or the monitor list.
 * On Load the bar checks the full-screen mode item that matches EntireDesktop, sizes itself to fit
 * its tool strip, and turns on key preview so key presses go to the host. The keystroke menu is
 * trimmed once, on its first opening, to either the Mac or the non-Mac entries, depending on
 * HostForm.platformIsMac.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Security.Permissions;
using System.ComponentModel.Design;
using ProxyClickOnce;

namespace ProxyConnectionWindow
{
    /// <summary>
    /// Most handlers read HostForm without a null check, so a null hostForm would throw on the
    /// first click, key press or menu opening.
    /// </summary>
    public class FullScreenFloatingBar : System.Windows.Forms.Form
    {
        /// <summary>
        /// Set only after the keystroke menu has been trimmed, so later openings skip the work;
        /// removed items are never added back.
        /// </summary>
        private bool platformUIIsConfigured = false;

        #region Designer generated code

        /// <summary>
        /// Receives the forwarded clicks and key presses; used for platformIsMac and for the
        /// full-screen mode switches.
        /// </summary>
        private MainForm HostForm { get; set; }
        /// <summary>
        /// Set by the constructor and by the two mode menu items. Load reads it to choose which
        /// mode item is checked.
        /// </summary>
        public bool EntireDesktop { get; private set; }

        public FullScreenFloatingBar(MainForm hostForm, bool entireDesktop)
            : base()
        {
            HostForm = hostForm;
            EntireDesktop = entireDesktop;

            InitializeComponent();
            // Hooked here rather than in InitializeComponent. Trimming waits until the menu first
            // opens, so platformIsMac is read then and not at construction.
            toolStripDropDownKeystroke.DropDownOpening += new System.EventHandler(this.toolStripDropDownKeystroke_DropDownOpening);
        }

        //Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.


        [System.Diagnostics.DebuggerStepThrough()]private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FullScreenFloatingBar));
            this.toolStripViewer = new ClickableToolStrip();
            this.rcFullScreen = new ProxyClickOnce.ToolStripSplitButtonCheckable();
            this.rcFullScreenEntireDesktop = new System.Windows.Forms.ToolStripMenuItem();
            this.rcFullScreenCurrentMonitor = new System.Windows.Forms.ToolStripMenuItem();
            this.rcFitWindow = new System.Windows.Forms.ToolStripButton();
            this.rcFit1to1 = new System.Windows.Forms.ToolStripButton();
            this.rcMinimize = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.inputControlButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripDropDownKeystroke = new System.Windows.Forms.ToolStripDropDownButton();
            this.sendCADKeystroke = new System.Windows.Forms.ToolStripMenuItem();
            this.sendWinLKeystroke = new System.Windows.Forms.ToolStripMenuItem();
            this.sendPrtScnKeystroke = new System.Windows.Forms.ToolStripMenuItem();
            this.sendAltPrtScnKeystroke = new System.Windows.Forms.ToolStripMenuItem();
            this.sendF11Keystroke = new System.Windows.Forms.ToolStripMenuItem();
            this.sendF12Keystroke = new System.Windows.Forms.ToolStripMenuItem();
            this.sendMacCaptureEntireScreenKeystroke = new System.Windows.Forms.ToolStripMenuItem();
            this.sendMacCaptureScreenRectangleKeystroke = new System.Windows.Forms.ToolStripMenuItem();
            this.sendMacMinimizeWindowsKeystroke = new System.Windows.Forms.ToolStripMenuItem();
            this.sendMacMissionControlKeystroke = new System.Windows.Forms.ToolStripMenuItem();
            this.sendMacLaunchpadKeystroke = new System.Windows.Forms.ToolStripMenuItem();
            this.sendMacF11ShowDesktopKeystroke = new System.Windows.Forms.ToolStripMenuItem();
            this.sendMacDashboardKeystroke = new System.Windows.Forms.ToolStripMenuItem();
            this.rcDropMenu = new System.Windows.Forms.ToolStripDropDownButton();
            this.rcSelectMonitor = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.rcManageVisualEffects = new System.Windows.Forms.ToolStripMenuItem();
            this.rcSuppressInput = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.clipboardAuto = new System.Windows.Forms.ToolStripMenuItem();
            this.clipboardGet = new System.Windows.Forms.ToolStripMenuItem();
            this.clipboardSend = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.rcCopyGraphics = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.rcDisconnect = new System.Windows.Forms.ToolStripButton();
            this.sendMacF11ShowDesktopKeystroke = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripViewer.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripViewer
            // 
            this.toolStripViewer.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.rcFullScreen,
            this.rcFitWindow,
            this.rcFit1to1,
            this.rcMinimize,
            this.toolStripSeparator9,
            this.inputControlButton,
            this.toolStripDropDownKeystroke,
            this.rcDropMenu,
            this.toolStripSeparator8,
            this.rcDisconnect});
            this.toolStripViewer.Location = new System.Drawing.Point(0, 0);
            this.toolStripViewer.Name = "toolStripViewer";
            this.toolStripViewer.Size = new System.Drawing.Size(229, 25);
            this.toolStripViewer.TabIndex = 34;
            // 
            // rcFullScreen
            // 
            this.rcFullScreen.Checked = false;
            this.rcFullScreen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.rcFullScreen.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.rcFullScreenEntireDesktop,
            this.rcFullScreenCurrentMonitor});
            this.rcFullScreen.Image = ((System.Drawing.Image)(resources.GetObject("rcFullScreen.Image")));
            this.rcFullScreen.ImageTransparentColor = System.Drawing.Color.Silver;
            this.rcFullScreen.Name = "rcFullScreen";
            this.rcFullScreen.Size = new System.Drawing.Size(32, 22);
            this.rcFullScreen.ToolTipText = "Full-Screen";
            this.rcFullScreen.ButtonClick += new System.EventHandler(this.rcFullScreen_ButtonClick);
            // 
            // rcFullScreenEntireDesktop
            // 
            this.rcFullScreenEntireDesktop.Name = "rcFullScreenEntireDesktop";
            this.rcFullScreenEntireDesktop.Size = new System.Drawing.Size(239, 22);
            this.rcFullScreenEntireDesktop.Text = "Full-Screen on Entire Desktop";
            this.rcFullScreenEntireDesktop.Click += new System.EventHandler(this.rcFullScreenEntireDesktop_Click);
            // 
            // rcFullScreenCurrentMonitor
            // 
            this.rcFullScreenCurrentMonitor.Name = "rcFullScreenCurrentMonitor";
            this.rcFullScreenCurrentMonitor.Size = new System.Drawing.Size(239, 22);
            this.rcFullScreenCurrentMonitor.Text = "Full-Screen on Current Monitor";
            this.rcFullScreenCurrentMonitor.Click += new System.EventHandler(this.rcFullScreenCurrentMonitor_Click);
            // 
            // rcFitWindow
            // 
            this.rcFitWindow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.rcFitWindow.Image = ((System.Drawing.Image)(resources.GetObject("rcFitWindow.Image")));
            this.rcFitWindow.ImageTransparentColor = System.Drawing.Color.Silver;
            this.rcFitWindow.Name = "rcFitWindow";
            this.rcFitWindow.Size = new System.Drawing.Size(23, 22);
            this.rcFitWindow.ToolTipText = "Fit to window";
            this.rcFitWindow.Click += new System.EventHandler(this.rcFitWindow_Click);
            // 
            // rcFit1to1
            // 
            this.rcFit1to1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.rcFit1to1.Image = ((System.Drawing.Image)(resources.GetObject("rcFit1to1.Image")));
            this.rcFit1to1.ImageTransparentColor = System.Drawing.Color.Silver;
            this.rcFit1to1.Name = "rcFit1to1";
            this.rcFit1to1.Size = new System.Drawing.Size(23, 22);
            this.rcFit1to1.ToolTipText = "Fit 1-to-1";
            this.rcFit1to1.Click += new System.EventHandler(this.rcFit1to1_Click);
            // 
            // rcMinimize
            // 
            this.rcMinimize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.rcMinimize.Image = ((System.Drawing.Image)(resources.GetObject("rcMinimize.Image")));
            this.rcMinimize.ImageTransparentColor = System.Drawing.Color.Silver;
            this.rcMinimize.Name = "rcMinimize";
            this.rcMinimize.Size = new System.Drawing.Size(23, 22);
            this.rcMinimize.ToolTipText = "Minimize";
            this.rcMinimize.Click += new System.EventHandler(this.rcMinimize_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(6, 25);
            // 
            // inputControlButton
            // 
            this.inputControlButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.inputControlButton.Image = ((System.Drawing.Image)(resources.GetObject("inputControlButton.Image")));
            this.inputControlButton.ImageTransparentColor = System.Drawing.Color.Silver;
            this.inputControlButton.Name = "inputControlButton";
            this.inputControlButton.Size = new System.Drawing.Size(23, 22);
            this.inputControlButton.Text = "inputControlButton";
            this.inputControlButton.ToolTipText = "Request/release input control";
            this.inputControlButton.Click += new System.EventHandler(this.inputControlButton_Click);
            // 
            // toolStripDropDownKeystroke
            // 
            this.toolStripDropDownKeystroke.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownKeystroke.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sendCADKeystroke,
            this.sendWinLKeystroke,
            this.sendPrtScnKeystroke,
            this.sendAltPrtScnKeystroke,
            this.sendF11Keystroke,
            this.sendF12Keystroke,
            this.sendMacCaptureEntireScreenKeystroke,
            this.sendMacCaptureScreenRectangleKeystroke,
            this.sendMacMinimizeWindowsKeystroke,
            this.sendMacF11ShowDesktopKeystroke,
            this.sendMacDashboardKeystroke,
            this.sendMacMissionControlKeystroke,
            this.sendMacLaunchpadKeystroke});
            this.toolStripDropDownKeystroke.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownKeystroke.Image")));
            this.toolStripDropDownKeystroke.ImageTransparentColor = System.Drawing.Color.Silver;
            this.toolStripDropDownKeystroke.Name = "toolStripDropDownKeystroke";
            this.toolStripDropDownKeystroke.Size = new System.Drawing.Size(29, 22);
            this.toolStripDropDownKeystroke.ToolTipText = "Send Keystroke";
            // 
            // sendCADKeystroke
            // 
            this.sendCADKeystroke.Name = "sendCADKeystroke";
            this.sendCADKeystroke.Size = new System.Drawing.Size(319, 22);
            this.sendCADKeystroke.Text = "Ctrl+Alt+Del";
            this.sendCADKeystroke.Click += new System.EventHandler(this.sendCADKeystroke_Click);
            // 
            // sendWinLKeystroke
            // 
            this.sendWinLKeystroke.Name = "sendWinLKeystroke";
            this.sendWinLKeystroke.Size = new System.Drawing.Size(319, 22);
            this.sendWinLKeystroke.Text = "Windows+L (Lock workstation)";
            this.sendWinLKeystroke.Click += new System.EventHandler(this.sendWinLKeystroke_Click);
            // 
            // sendPrtScnKeystroke
            // 
            this.sendPrtScnKeystroke.Name = "sendPrtScnKeystroke";
            this.sendPrtScnKeystroke.Size = new System.Drawing.Size(319, 22);
            this.sendPrtScnKeystroke.Text = "PrintScreen (Capture entire screen)";
            this.sendPrtScnKeystroke.Click += new System.EventHandler(this.sendPrtScnKeystroke_Click);
            // 
            // sendAltPrtScnKeystroke
            // 
            this.sendAltPrtScnKeystroke.Name = "sendAltPrtScnKeystroke";
            this.sendAltPrtScnKeystroke.Size = new System.Drawing.Size(319, 22);
            this.sendAltPrtScnKeystroke.Text = "Alt+PrintScreen (Capture active window)";
            this.sendAltPrtScnKeystroke.Click += new System.EventHandler(this.sendAltPrtScnKeystroke_Click);
            // 
            // sendF11Keystroke
            // 
            this.sendF11Keystroke.Name = "sendF11Keystroke";
            this.sendF11Keystroke.Size = new System.Drawing.Size(319, 22);
            this.sendF11Keystroke.Text = "F11";
            this.sendF11Keystroke.Click += new System.EventHandler(this.sendF11Keystroke_Click);
            // 
            // sendF12Keystroke
            // 
            this.sendF12Keystroke.Name = "sendF12Keystroke";
            this.sendF12Keystroke.Size = new System.Drawing.Size(319, 22);
            this.sendF12Keystroke.Text = "F12";
            this.sendF12Keystroke.Click += new System.EventHandler(this.sendF12Keystroke_Click);
            // 
            // sendMacCaptureEntireScreenKeystroke
            // 
            this.sendMacCaptureEntireScreenKeystroke.Name = "sendMacCaptureEntireScreenKeystroke";
            this.sendMacCaptureEntireScreenKeystroke.Size = new System.Drawing.Size(319, 22);
            this.sendMacCaptureEntireScreenKeystroke.Text = "Command+Shift+3 (Capture entire screen)";
            this.sendMacCaptureEntireScreenKeystroke.Click += new System.EventHandler(this.sendMacCaptureEntireScreenKeystroke_Click);
            // 
            // sendMacCaptureScreenRectangleKeystroke
            // 
            this.sendMacCaptureScreenRectangleKeystroke.Name = "sendMacCaptureScreenRectangleKeystroke";
            this.sendMacCaptureScreenRectangleKeystroke.Size = new System.Drawing.Size(319, 22);
            this.sendMacCaptureScreenRectangleKeystroke.Text = "Command+Shift+4 (Capture screen rectangle)";
            this.sendMacCaptureScreenRectangleKeystroke.Click += new System.EventHandler(this.sendMacCaptureScreenRectangleKeystroke_Click);
            // 
            // sendMacMinimizeWindowsKeystroke
            // 
            this.sendMacMinimizeWindowsKeystroke.Name = "sendMacMinimizeWindowsKeystroke";
            this.sendMacMinimizeWindowsKeystroke.Size = new System.Drawing.Size(319, 22);
            this.sendMacMinimizeWindowsKeystroke.Text = "Command+Option+M (Minimize windows)";
            this.sendMacMinimizeWindowsKeystroke.Click += new System.EventHandler(this.sendMacMinimizeWindowsKeystroke_Click);
            // 
            // sendMacMissionControlKeystroke
            // 
            this.sendMacMissionControlKeystroke.Name = "sendMacMissionControlKeystroke";
            this.sendMacMissionControlKeystroke.Size = new System.Drawing.Size(319, 22);
            this.sendMacMissionControlKeystroke.Text = "Mission Control";
            this.sendMacMissionControlKeystroke.Click += new System.EventHandler(this.sendMacMissionControlKeystroke_Click);
            // 
            // sendMacLaunchpadKeystroke
            // 
            this.sendMacLaunchpadKeystroke.Name = "sendMacLaunchpadKeystroke";
            this.sendMacLaunchpadKeystroke.Size = new System.Drawing.Size(319, 22);
            this.sendMacLaunchpadKeystroke.Text = "Launchpad";
            this.sendMacLaunchpadKeystroke.Click += new System.EventHandler(this.sendMacLaunchpadKeystroke_Click);
            // 
            // sendMacF11ShowDesktopKeystroke
            // 
            this.sendMacF11ShowDesktopKeystroke.Name = "sendMacF11ShowDesktopKeystroke";
            this.sendMacF11ShowDesktopKeystroke.Size = new System.Drawing.Size(319, 22);
            this.sendMacF11ShowDesktopKeystroke.Text = "F11 (Show desktop)";
            this.sendMacF11ShowDesktopKeystroke.Click += new System.EventHandler(this.sendMacF11ShowDesktopKeystroke_Click);
            // 
            // sendMacDashboardKeystroke
            // 
            this.sendMacDashboardKeystroke.Name = "sendMacDashboardKeystroke";
            this.sendMacDashboardKeystroke.Size = new System.Drawing.Size(319, 22);
            this.sendMacDashboardKeystroke.Text = "F12 (Dashboard)";
            this.sendMacDashboardKeystroke.Click += new System.EventHandler(this.sendMacDashboardKeystroke_Click);
            // 
            // rcDropMenu
            // 
            this.rcDropMenu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.rcDropMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.rcSelectMonitor,
            this.toolStripSeparator1,
            this.rcManageVisualEffects,
            this.rcSuppressInput,
            this.toolStripSeparator2,
            this.clipboardAuto,
            this.clipboardGet,
            this.clipboardSend,
            this.toolStripSeparator3,
            this.rcCopyGraphics});
            this.rcDropMenu.Image = ((System.Drawing.Image)(resources.GetObject("rcDropMenu.Image")));
            this.rcDropMenu.ImageTransparentColor = System.Drawing.Color.Silver;
            this.rcDropMenu.Name = "rcDropMenu";
            this.rcDropMenu.Size = new System.Drawing.Size(29, 22);
            this.rcDropMenu.ToolTipText = "Options";
            // 
            // rcSelectMonitor
            // 
            this.rcSelectMonitor.Name = "rcSelectMonitor";
            this.rcSelectMonitor.Size = new System.Drawing.Size(264, 22);
            this.rcSelectMonitor.Text = "Select Monitor";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(261, 6);
            // 
            // rcManageVisualEffects
            // 
            this.rcManageVisualEffects.Name = "rcManageVisualEffects";
            this.rcManageVisualEffects.Size = new System.Drawing.Size(264, 22);
            this.rcManageVisualEffects.Text = "Disable Visual Effects";
            this.rcManageVisualEffects.Click += new System.EventHandler(this.rcManageVisualEffects_Click);
            // 
            // rcSuppressInput
            // 
            this.rcSuppressInput.Name = "rcSuppressInput";
            this.rcSuppressInput.Size = new System.Drawing.Size(264, 22);
            this.rcSuppressInput.Text = "Suppress Host Keyboard and Mouse";
            this.rcSuppressInput.Click += new System.EventHandler(this.rcSuppressInput_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(261, 6);
            // 
            // clipboardAuto
            // 
            this.clipboardAuto.Name = "clipboardAuto";
            this.clipboardAuto.Size = new System.Drawing.Size(264, 22);
            this.clipboardAuto.Text = "Auto-Share Clipboard";
            this.clipboardAuto.Click += new System.EventHandler(this.clipboardAuto_Click);
            // 
            // clipboardGet
            // 
            this.clipboardGet.Name = "clipboardGet";
            this.clipboardGet.Size = new System.Drawing.Size(264, 22);
            this.clipboardGet.Text = "Get Clipboard from Host";
            this.clipboardGet.Click += new System.EventHandler(this.clipboardGet_Click);
            // 
            // clipboardSend
            // 
            this.clipboardSend.Name = "clipboardSend";
            this.clipboardSend.Size = new System.Drawing.Size(264, 22);
            this.clipboardSend.Text = "Send Clipboard to Host";
            this.clipboardSend.Click += new System.EventHandler(this.clipboardSend_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(261, 6);
            // 
            // rcCopyGraphics
            // 
            this.rcCopyGraphics.Name = "rcCopyGraphics";
            this.rcCopyGraphics.Size = new System.Drawing.Size(264, 22);
            this.rcCopyGraphics.Text = "Copy Host Screen...";
            this.rcCopyGraphics.Click += new System.EventHandler(this.rcCopyGraphics_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(6, 25);
            // 
            // rcDisconnect
            // 
            this.rcDisconnect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.rcDisconnect.Image = ((System.Drawing.Image)(resources.GetObject("rcDisconnect.Image")));
            this.rcDisconnect.ImageTransparentColor = System.Drawing.Color.Silver;
            this.rcDisconnect.Name = "rcDisconnect";
            this.rcDisconnect.Size = new System.Drawing.Size(23, 20);
            this.rcDisconnect.ToolTipText = "Disconnect";
            this.rcDisconnect.Click += new System.EventHandler(this.rcDisconnect_Click);
            // 
            // FullScreenFloatingBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(229, 26);
            this.ControlBox = false;
            this.Controls.Add(this.toolStripViewer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "FullScreenFloatingBar";
            this.Text = "Full Screen";
            this.Load += new System.EventHandler(this.FullScreenFloatingBar_Load);
            this.toolStripViewer.ResumeLayout(false);
            this.toolStripViewer.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// This is the form's only control. The widths of its items set the window width on Load.
        /// </summary>
        private ClickableToolStrip toolStripViewer;
        /// <summary>
        /// The button part toggles full screen through the host, and the drop-down picks entire
        /// desktop or current monitor.
        /// </summary>
        private ProxyClickOnce.ToolStripSplitButtonCheckable rcFullScreen;
        private System.Windows.Forms.ToolStripMenuItem rcFullScreenEntireDesktop;
        private System.Windows.Forms.ToolStripMenuItem rcFullScreenCurrentMonitor;
        private System.Windows.Forms.ToolStripButton rcFit1to1;
        private System.Windows.Forms.ToolStripButton rcFitWindow;
        private System.Windows.Forms.ToolStripButton rcMinimize;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripButton inputControlButton;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownKeystroke;
        private System.Windows.Forms.ToolStripMenuItem sendCADKeystroke;
        private System.Windows.Forms.ToolStripMenuItem sendWinLKeystroke;
        private System.Windows.Forms.ToolStripMenuItem sendPrtScnKeystroke;
        private System.Windows.Forms.ToolStripMenuItem sendAltPrtScnKeystroke;
        private System.Windows.Forms.ToolStripMenuItem sendF11Keystroke;
        private System.Windows.Forms.ToolStripMenuItem sendF12Keystroke;
        private System.Windows.Forms.ToolStripDropDownButton rcDropMenu;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripButton rcDisconnect;
        private System.Windows.Forms.ToolStripMenuItem rcSelectMonitor;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem rcManageVisualEffects;
        private System.Windows.Forms.ToolStripMenuItem rcCopyGraphics;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem clipboardAuto;
        private System.Windows.Forms.ToolStripMenuItem clipboardGet;
        private System.Windows.Forms.ToolStripMenuItem clipboardSend;
        private System.Windows.Forms.ToolStripMenuItem rcSuppressInput;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem sendMacCaptureEntireScreenKeystroke;
        private System.Windows.Forms.ToolStripMenuItem sendMacCaptureScreenRectangleKeystroke;
        private System.Windows.Forms.ToolStripMenuItem sendMacMinimizeWindowsKeystroke;
        private System.Windows.Forms.ToolStripMenuItem sendMacMissionControlKeystroke;
        private System.Windows.Forms.ToolStripMenuItem sendMacLaunchpadKeystroke;
        private System.Windows.Forms.ToolStripMenuItem sendMacDashboardKeystroke;
        private System.Windows.Forms.ToolStripMenuItem sendMacF11ShowDesktopKeystroke;
        #endregion

        /// <summary>
        /// The main button starts checked, because the bar exists only while full screen is active.
        /// </summary>
        private void FullScreenFloatingBar_Load(object sender, System.EventArgs e)
        {
            // Put the window in the correct full-screen state.
            rcFullScreen.Checked = true;

            // Exactly one of the two mode items is checked; the click handlers below keep it that
            // way.
            rcFullScreenEntireDesktop.Checked = EntireDesktop;
            rcFullScreenCurrentMonitor.Checked = !EntireDesktop;

            // Calculate the width of the buttons so we can resize our window
            int buttonWidth = 0;
            // Separators are counted too. With the designer sizes, 32+23+23+23+6+23+29+29+6+23 =
            // 217, so the strip needs 227 wide once 10 is added.
            foreach (ToolStripItem tsi in toolStripViewer.Items)
            {
                buttonWidth += tsi.Width;
            }

            // Start with the button strip size.  We'll adjust the height
            // of the form.
            Size buttonSize = new Size(buttonWidth + 10, toolStripViewer.Height);

            // Use this information to figure out how big to make this window.
            int extraWidth = this.Width - this.ClientSize.Width;
            // Border and caption thickness. Adding them turns the wanted client size into an outer
            // size; if Width is 240 and ClientSize.Width is 229, then 11 is added to 227.
            int extraHeight = this.Height - this.ClientSize.Height;

            this.Size = new Size(buttonSize.Width + extraWidth, buttonSize.Height + extraHeight);

            // Forward key presses to the host form.
            this.KeyPreview = true;
            // KeyPreview lets this form see keys before the focused tool strip does, so the host
            // gets them even while the bar has focus.
            this.KeyDown += new KeyEventHandler(FullScreenFloatingBar_KeyDown);
        }

        /// <summary>
        /// This runs on every opening, and the flag inside makes the trimming happen only once.
        /// </summary>
        private void toolStripDropDownKeystroke_DropDownOpening(object sender, EventArgs e)
        {
            ConfigurePlatformDependentUI();
        }

        private void ConfigurePlatformDependentUI()
        {
            if (platformUIIsConfigured)
                return;

            // On Mac, the Windows keys (Ctrl+Alt+Del, Win+L, PrintScreen, F11, F12) are removed.
            // Otherwise the Mac entries are removed, so each platform keeps only its own set.
            if(HostForm.platformIsMac)
            {
                toolStripDropDownKeystroke.DropDownItems.Remove(sendCADKeystroke);
                toolStripDropDownKeystroke.DropDownItems.Remove(sendWinLKeystroke);
                toolStripDropDownKeystroke.DropDownItems.Remove(sendPrtScnKeystroke);
                toolStripDropDownKeystroke.DropDownItems.Remove(sendAltPrtScnKeystroke);
                toolStripDropDownKeystroke.DropDownItems.Remove(sendF11Keystroke);
                toolStripDropDownKeystroke.DropDownItems.Remove(sendF12Keystroke);
            }
            else
            {
                toolStripDropDownKeystroke.DropDownItems.Remove(sendMacCaptureEntireScreenKeystroke);
                toolStripDropDownKeystroke.DropDownItems.Remove(sendMacCaptureScreenRectangleKeystroke);
                toolStripDropDownKeystroke.DropDownItems.Remove(sendMacMinimizeWindowsKeystroke);
                toolStripDropDownKeystroke.DropDownItems.Remove(sendMacF11ShowDesktopKeystroke);
                toolStripDropDownKeystroke.DropDownItems.Remove(sendMacDashboardKeystroke);
                toolStripDropDownKeystroke.DropDownItems.Remove(sendMacMissionControlKeystroke);
                toolStripDropDownKeystroke.DropDownItems.Remove(sendMacLaunchpadKeystroke);
            }


            // If platformIsMac changes after this point, the menu does not follow.
            platformUIIsConfigured = true;
        }

        /// <summary>
        /// loc is a screen point, and the window moves so that the top-left of rcFullScreen lands
        /// on it. With the form at (100,50) and the button on screen at (108,75), the offset is
        /// (8,25), so loc (400,0) puts the form at (392,-25).
        /// </summary>
        public void PositionByFullScreenButtonLocation(Point loc)
        {
            // Get the position of the mouse button in the tool-strip
            Point btnLoc = toolStripViewer.PointToScreen(rcFullScreen.Bounds.Location);

            // Now, we figure out where it is relative to the window.
            int deltaX = btnLoc.X - this.Location.X;
            int deltaY = btnLoc.Y - this.Location.Y;

            // And use that to reposition the window so that the button
            // in the mouse-over lines up
            this.Location = new Point(loc.X - deltaX, loc.Y - deltaY);
        }

        /// <summary>
        /// Setting Checked here does not raise Click, so the host is not called back while it
        /// pushes state.
        /// </summary>
        public void SetInputControlUI(bool btnEnabled, bool btnChecked)
        {
            inputControlButton.Enabled = btnEnabled;
            inputControlButton.Checked = btnChecked;
        }

        public void SetSuppressHostInputUI(bool btnEnabled, bool btnChecked)
        {
            rcSuppressInput.Enabled = btnEnabled;
            rcSuppressInput.Checked = btnChecked;
        }

        public void SetManageVisualEffectsUI(bool btnEnabled, bool btnChecked)
        {
            rcManageVisualEffects.Enabled = btnEnabled;
            rcManageVisualEffects.Checked = btnChecked;
        }

        /// <summary>
        /// The argument is ignored.
        /// </summary>
        public void SetChatUI(bool bntEnabled)
        {
            // NO-OP - chat is not supported
        }

        /// <summary>
        /// Get and Send are one-shot actions, so only their Enabled state is set; only Auto-Share
        /// also gets a check mark.
        /// </summary>
        public void SetClipboardUI(bool btnAutoEnabled, bool btnAutoChecked, bool btnGetEnabled, bool btnSendEnabled)
        {
            clipboardAuto.Enabled = btnAutoEnabled;
            clipboardAuto.Checked = btnAutoChecked;
            clipboardGet.Enabled = btnGetEnabled;
            clipboardSend.Enabled = btnSendEnabled;
        }

        public void SetKeystrokeUI(bool btnToolStripDropDownKeystrokeEnabled)
        {
            toolStripDropDownKeystroke.Enabled = btnToolStripDropDownKeystrokeEnabled;
        }

        public void SetFitWindowUI(bool btnFit1to1Enabled, bool btnFit1to1Checked, bool btnFitWindowEnabled, bool btnFitWindowChecked)
        {
            rcFit1to1.Enabled = btnFit1to1Enabled;
            rcFit1to1.Checked = btnFit1to1Checked;

            rcFitWindow.Enabled = btnFitWindowEnabled;
            rcFitWindow.Checked = btnFitWindowChecked;
        }

        /// <summary>
        /// Changes only Enabled and leaves the existing monitor entries in place, unlike
        /// SetSelectMonitorUI.
        /// </summary>
        public void SetSelectMonitorButtonUI(bool btnSelectMonitorEnabled)
        {
            rcSelectMonitor.Enabled = btnSelectMonitorEnabled;
        }

        /// <summary>
        /// Rebuilds the monitor submenu from items in list order. Each entry's Tag is its index,
        /// and only the entry at currentMonitor is checked. With ["A","B","C"] and 1, B is checked
        /// and the tags are 0,1,2; an index outside the list checks none.
        /// </summary>
        public void SetSelectMonitorUI(bool btnSelectMonitorEnabled, List<String> items, int currentMonitor)
        {
            rcSelectMonitor.Enabled = btnSelectMonitorEnabled;
            // Clearing happens before the enabled test, so a disabled menu is left empty and items
            // is not read.
            rcSelectMonitor.DropDownItems.Clear();
            if (btnSelectMonitorEnabled)
            {
                // Time to build the monitor drop down.
                int idx = 0;
                foreach (String name in items)
                {
                    ToolStripMenuItem monitorMenu = new ToolStripMenuItem();

                    monitorMenu.Text = name;

                    if (currentMonitor == idx)
                    {
                        monitorMenu.Checked = true;
                    }
                    monitorMenu.Click += new System.EventHandler(this.monitorMenu_Click);

                    // The boxed index that monitorMenu_Click unboxes to tell the host which
                    // monitor to use.
                    monitorMenu.Tag = idx;
                    rcSelectMonitor.DropDownItems.Add(monitorMenu);
                    idx++;
                }
            }
        }

        /// <summary>
        /// Passes this form as sender, not the host.
        /// </summary>
        private void FullScreenFloatingBar_KeyDown(object sender, KeyEventArgs e)
        {
            HostForm.OnKeyDown(sender, e);
        }

        /// <summary>
        /// The cast on each entry holds only because SetSelectMonitorUI adds nothing but
        /// ToolStripMenuItems to this submenu.
        /// </summary>
        private void monitorMenu_Click(object sender, System.EventArgs e)
        {
            ToolStripMenuItem sendMenu = (ToolStripMenuItem)sender;
            int nextMonitor = (int)sendMenu.Tag;
            foreach (ToolStripMenuItem mi in rcSelectMonitor.DropDownItems)
            {
                // The Tag is unboxed only for checked entries, because && stops at the first false
                // test.
                if (mi.Checked && (int)(mi.Tag) != nextMonitor)
                {
                    mi.Checked = false;
                }
            }
            // Check marks are updated before the host is told, so the menu shows the new choice
            // even if the host call throws.
            sendMenu.Checked = true;

            HostForm.SetCurrentMonitor(nextMonitor);
        }

        /// <summary>
        /// Also called by the two mode items when the user picks the mode already checked.
        /// </summary>
        private void rcFullScreen_ButtonClick(object sender, EventArgs e)
        {
            HostForm.rcFullScreen_Click(sender, e);
        }

        private void rcFullScreenEntireDesktop_Click(object sender, System.EventArgs e)
        {
            // Choosing the checked mode again leaves full screen through the host instead of
            // leaving both items unchecked; the mode state is not changed here.
            if (rcFullScreenEntireDesktop.Checked)
            {
                // You can't uncheck the entire desktop without going out of
                // full-screen mode.
                rcFullScreen_ButtonClick((object)sender, e);
                return;
            }

            // State and check marks change first, then the host is asked to switch.
            EntireDesktop = true;
            rcFullScreenEntireDesktop.Checked = true;
            rcFullScreenCurrentMonitor.Checked = false;

            HostForm.SwitchFullScreenToEntireDesktop();
        }

        private void rcFullScreenCurrentMonitor_Click(object sender, System.EventArgs e)
        {
            if (rcFullScreenCurrentMonitor.Checked)
            {
                // You can't uncheck the current monitor without going out of
                // full-screen mode.
                rcFullScreen_ButtonClick((object)sender, e);
                return;
            }

            // Mirror of the entire-desktop case: exactly one item is left checked before the host
            // switches.
            EntireDesktop = false;
            rcFullScreenEntireDesktop.Checked = false;
            rcFullScreenCurrentMonitor.Checked = true;

            HostForm.SwitchFullScreenToCurrentMonitor();
        }

        /// <summary>
        /// This and the handlers after it pass sender and e unchanged to the host method of the
        /// same name; the host also does the work for these clicks when they come from its own
        /// controls.
        /// </summary>
        private void rcFit1to1_Click(object sender, System.EventArgs e)
        {
            HostForm.rcFit1to1_Click(sender, e);
        }

        private void rcFitWindow_Click(object sender, System.EventArgs e)
        {
            HostForm.rcFitWindow_Click(sender, e);
        }

        /// <summary>
        /// Unlike the rest, this calls a host method built for minimizing from full screen and
        /// passes no event arguments.
        /// </summary>
        private void rcMinimize_Click(object sender, EventArgs e)
        {
            HostForm.MinimizeFromFullScreen();
        }

        /// <summary>
        /// Clicking does not set Checked here; the host shows the result later through
        /// SetInputControlUI.
        /// </summary>
        private void inputControlButton_Click(object sender, EventArgs e)
        {
            HostForm.inputControlButton_Click(sender, e);
        }

        private void sendCADKeystroke_Click(object sender, EventArgs e)
        {
            HostForm.sendCADKeystroke_Click(sender, e);
        }

        private void sendWinLKeystroke_Click(object sender, EventArgs e)
        {
            HostForm.sendWinLKeystroke_Click(sender, e);
        }

        private void sendPrtScnKeystroke_Click(object sender, EventArgs e)
        {
            HostForm.sendPrtScnKeystroke_Click(sender, e);
        }

        private void sendAltPrtScnKeystroke_Click(object sender, EventArgs e)
        {
            HostForm.sendAltPrtScnKeystroke_Click(sender, e);
        }

        private void sendF11Keystroke_Click(object sender, EventArgs e)
        {
            HostForm.sendF11Keystroke_Click(sender, e);
        }

        private void sendF12Keystroke_Click(object sender, EventArgs e)
        {
            HostForm.sendF12Keystroke_Click(sender, e);
        }

        private void sendMacCaptureEntireScreenKeystroke_Click(object sender, EventArgs e)
        {
            HostForm.sendMacCaptureEntireScreenKeystroke_Click(sender, e);
        }

        private void sendMacCaptureScreenRectangleKeystroke_Click(object sender, EventArgs e)
        {
            HostForm.sendMacCaptureScreenRectangleKeystroke_Click(sender, e);
        }

        private void sendMacMinimizeWindowsKeystroke_Click(object sender, EventArgs e)
        {
            HostForm.sendMacMinimizeWindowsKeystroke_Click(sender, e);
        }

        private void sendMacMissionControlKeystroke_Click(object sender, EventArgs e)
        {
            HostForm.sendMacMissionControlKeystroke_Click(sender, e);
        }

        private void sendMacLaunchpadKeystroke_Click(object sender, EventArgs e)
        {
            HostForm.sendMacLaunchpadKeystroke_Click(sender, e);
        }

        private void sendMacF11ShowDesktopKeystroke_Click(object sender, EventArgs e)
        {
            HostForm.sendMacF11ShowDesktopKeystroke_Click(sender, e);
        }

        private void sendMacDashboardKeystroke_Click(object sender, EventArgs e)
        {
            HostForm.sendMacDashboardKeystroke_Click(sender, e);
        }

        private void rcManageVisualEffects_Click(object sender, EventArgs e)
        {
            HostForm.rcManageVisualEffects_Click(sender, e);
        }

        private void rcCopyGraphics_Click(object sender, EventArgs e)
        {
            HostForm.rcCopyGraphics_Click(sender, e);
        }

        /// <summary>
        /// The check mark for auto-share also comes back only through SetClipboardUI.
        /// </summary>
        private void clipboardAuto_Click(object sender, EventArgs e)
        {
            HostForm.clipboardAuto_Click(sender, e);
        }

        private void clipboardGet_Click(object sender, EventArgs e)
        {
            HostForm.clipboardGet_Click(sender, e);
        }

        private void clipboardSend_Click(object sender, EventArgs e)
        {
            HostForm.clipboardSend_Click(sender, e);
        }

        private void rcDisconnect_Click(object sender, EventArgs e)
        {
            HostForm.rcDisconnect_Click(sender, e);
        }

        /// <summary>
        /// The check mark is set by the host through SetSuppressHostInputUI, not by this click.
        /// </summary>
        private void rcSuppressInput_Click(object sender, EventArgs e)
        {
            HostForm.rcSuppressInput_Click(sender, e);
        }
    }
}
