/*
 * Shows a remote session through a custom backing layer and forwards local mouse and keyboard
 * input to an OutboundManager. Mouse events go through CalculateRCPoint, which turns window
 * coordinates into top-left-origin view points. They are then sent as move, button or wheel calls,
 * and moves and drags also move the Display's cursor. Key events are mapped by KeyMapper into
 * Windows key and scan codes, and modifier changes are diffed against the last seen modifier mask.
 * The input handlers forward nothing while view-only mode is on or no OutboundManager is set,
 * while SendKeystroke presses and releases fixed combinations from a table.
 */
using System;
using CoreGraphics;
using Foundation;
using AppKit;
using CoreAnimation;
using System.Collections.Generic;
using System.Diagnostics;
using Proxy.Platform.Mac;
using Proxy.Mono.ClientSDK.PrxRC;
using Proxy.Mono.Utility.SymeVio;

namespace Proxy.Mono.Mac.Master
{
	[Register("RemoteControlConnectionView")]
	public class RemoteControlConnectionView : NSView
	{
		/// <summary>
		/// Named combinations that SendKeystroke can send; each one is looked up in
		/// keyboardShortcuts to get its ordered list of Apple virtual keys.
		/// </summary>
		public enum Keystroke
		{
			CommandTab,
			CommandSpace,
			CommandShift3,
			CommandShift4,
			CommandOptionM,
			F11,
			F12,
			MissionControl,
			Launchpad,
			CtrlAltDel,
			WindowsL,
			PrintScreen,
			AltPrintScreen,
			NumLock,
			PauseBreak,
			ScrollLock
		}
		
		/// <summary>
		/// List order matters: SendKeystroke presses every key in list order and then releases them
		/// in the same order, so CommandShift3 sends down Command, Shift, 3 and then up Command,
		/// Shift, 3.
		/// </summary>
		private Dictionary<Keystroke, List<KeyMapper.AppleVirtualKey>> keyboardShortcuts = new Dictionary<Keystroke, List<KeyMapper.AppleVirtualKey>>() {
			{Keystroke.CommandTab, new List<KeyMapper.AppleVirtualKey>() {KeyMapper.AppleVirtualKey.kVK_Command, KeyMapper.AppleVirtualKey.kVK_Tab}},
			{Keystroke.CommandSpace, new List<KeyMapper.AppleVirtualKey>() {KeyMapper.AppleVirtualKey.kVK_Command, KeyMapper.AppleVirtualKey.kVK_Space}},
			{Keystroke.CommandShift3, new List<KeyMapper.AppleVirtualKey>() {KeyMapper.AppleVirtualKey.kVK_Command, KeyMapper.AppleVirtualKey.kVK_Shift, KeyMapper.AppleVirtualKey.kVK_ANSI_3 }},
			{Keystroke.CommandShift4, new List<KeyMapper.AppleVirtualKey>() {KeyMapper.AppleVirtualKey.kVK_Command, KeyMapper.AppleVirtualKey.kVK_Shift, KeyMapper.AppleVirtualKey.kVK_ANSI_4 }},
			{Keystroke.CommandOptionM, new List<KeyMapper.AppleVirtualKey>() {KeyMapper.AppleVirtualKey.kVK_Command, KeyMapper.AppleVirtualKey.kVK_Option, KeyMapper.AppleVirtualKey.kVK_ANSI_M }},
			{Keystroke.F11, new List<KeyMapper.AppleVirtualKey>() {KeyMapper.AppleVirtualKey.kVK_F11}},
			{Keystroke.F12, new List<KeyMapper.AppleVirtualKey>() {KeyMapper.AppleVirtualKey.kVK_F12}},
			{Keystroke.MissionControl, new List<KeyMapper.AppleVirtualKey>() {KeyMapper.AppleVirtualKey.kVK_Function, KeyMapper.AppleVirtualKey.kVK_F3}},
			{Keystroke.Launchpad, new List<KeyMapper.AppleVirtualKey>() {KeyMapper.AppleVirtualKey.kVK_Function, KeyMapper.AppleVirtualKey.kVK_F4}},
			{Keystroke.CtrlAltDel, new List<KeyMapper.AppleVirtualKey>() {KeyMapper.AppleVirtualKey.kVK_Control, KeyMapper.AppleVirtualKey.kVK_Option, KeyMapper.AppleVirtualKey.kVK_ForwardDelete}},
			{Keystroke.WindowsL, new List<KeyMapper.AppleVirtualKey>() {KeyMapper.AppleVirtualKey.kVK_Command, KeyMapper.AppleVirtualKey.kVK_ANSI_L}},
			{Keystroke.PrintScreen, new List<KeyMapper.AppleVirtualKey>() {KeyMapper.AppleVirtualKey.Prx_PrintScreen}},
			{Keystroke.AltPrintScreen, new List<KeyMapper.AppleVirtualKey>() {KeyMapper.AppleVirtualKey.kVK_Option, KeyMapper.AppleVirtualKey.Prx_PrintScreen}},
			{Keystroke.NumLock, new List<KeyMapper.AppleVirtualKey>() {KeyMapper.AppleVirtualKey.Prx_NumLock}},
			{Keystroke.PauseBreak, new List<KeyMapper.AppleVirtualKey>() {KeyMapper.AppleVirtualKey.Prx_Pause}},
			{Keystroke.ScrollLock, new List<KeyMapper.AppleVirtualKey>() {KeyMapper.AppleVirtualKey.Prx_ScrollLock}},
		};

		
		/// <summary>
		/// Created in Initialize, installed as the view's backing layer and handed to the display
		/// as its surface; disposed and cleared when Display is set to null.
		/// </summary>
		private RCLayer rcLayer;
		private KeyMapper keyMapper;
		/// <summary>
		/// Modifier flags as of the previous FlagsChanged, seeded from the current flags at init so
		/// the first diff starts from the real keyboard state.
		/// </summary>
		private NSEventModifierMask lastModifierMask;
		/// <summary>
		/// When true, every input handler forwards nothing and the cursor over the view becomes the
		/// not-allowed cursor.
		/// </summary>
		private bool viewOnlyMode;

		private PrxGraphicsDisplayMac display;

		private InstanceLogger log;

		/// <summary>
		/// Supplies the MouseMoved events this view forwards; removed again in Cleanup.
		/// </summary>
		private NSTrackingArea trackingArea;

		/// <summary>
		/// All three constructors run the same Initialize, so the view is set up the same way
		/// whether it is built in code, wrapped from a native handle or unarchived.
		/// </summary>
		public RemoteControlConnectionView (CGRect FrameRect) : base (FrameRect)
		{
			Initialize ();

		}

		public RemoteControlConnectionView (IntPtr handle) : base (handle)
		{
			Initialize ();

		}

		[Export("initWithCoder:")]
		public RemoteControlConnectionView (NSCoder coder) : base (coder)
		{
			Initialize ();

		}

		protected override void Dispose (bool disposing)
		{
			base.Dispose(disposing);
		}

		/// <summary>
		/// Assigning a display passes it the current layer as RCSurface. Assigning null disposes
		/// the layer and clears it, and the layer is not recreated here.
		/// </summary>
		public PrxGraphicsDisplayMac Display {
			get
			{
				return display;
			}
			set {
				display = value;
				if (display == null) {
					if (rcLayer != null) {
						rcLayer.Dispose ();
						rcLayer = null;
					}
				} else {
					display.RCSurface = rcLayer;
				}
			}
		}

		public float ZoomScale {
			set {
			}
		}

		/// <summary>
		/// True sizes the view to the window frame, converted into this view's coordinates, and
		/// requests layout. False restores the frame from the layer's frame.
		/// </summary>
		public bool FitToWindow {
			set {
				if (value) {
					Frame = ConvertRectFromView (Window.Frame, null);
					NeedsLayout = true;
				} else {
					Frame = rcLayer.Frame;
				}
			}
		}

		private void Initialize()
		{
			log = new InstanceLogger (Debug.Log, this);

			// The layer is assigned before WantsLayer is set, so AppKit hosts this custom layer
			// instead of creating its own backing layer.
			rcLayer = new RCLayer ();
			rcLayer.Frame = new CGRect (0, 0, 100, 100);

			Layer = rcLayer;
			WantsLayer = true;
			viewOnlyMode = false;

			// An empty rect is enough because InVisibleRect makes the area follow the view's
			// visible rect as it resizes.
			trackingArea = new NSTrackingArea (new CGRect(0, 0, 0, 0), NSTrackingAreaOptions.InVisibleRect | NSTrackingAreaOptions.ActiveInActiveApp | NSTrackingAreaOptions.MouseMoved, this, null);
			AddTrackingArea(trackingArea);

			keyMapper = new KeyMapper ();

			lastModifierMask = NSEvent.CurrentModifierFlags;
		}

		/// <summary>
		/// In control mode the cursor over the view is a blank 1x1 image, so only the cursor drawn
		/// through Display.MoveCursor is visible.
		/// </summary>
		public override void ResetCursorRects ()
		{
			if (viewOnlyMode) {
				AddCursorRect (VisibleRect (), NSCursor.OperationNotAllowedCursor);
			} else {
				AddCursorRect (VisibleRect (), new NSCursor (new NSImage(new CGSize(1, 1)), new CGPoint (0, 0)));
			}
		}
		
		/// <summary>
		/// Returning true lets the view become first responder and so receive KeyDown, KeyUp and
		/// FlagsChanged.
		/// </summary>
		public override bool AcceptsFirstResponder ()
		{
			return true;
		}

		public OutboundManager OutboundManager { get; set; }

		/// <summary>
		/// Sets both the view's flag and the layer's flag, then rebuilds the cursor rects so the
		/// cursor changes at once; needs Window to be non-null.
		/// </summary>
		public bool ViewOnly {
			set {
				viewOnlyMode = value;
				rcLayer.ViewOnlyMode = value;

				Window.InvalidateCursorRectsForView(this);
				ResetCursorRects ();
			}
		}

		/// <summary>
		/// Also needs a Display, because the drawn cursor is moved along with the remote pointer;
		/// otherwise the event passes on to the base class.
		/// </summary>
		public override void MouseMoved(NSEvent theEvent)
		{
			if (!viewOnlyMode && OutboundManager != null && Display != null) {
				Point ScaledPoint = CalculateRCPoint (theEvent.LocationInWindow);
				OutboundManager.OnMouseMove(MouseKeyState.None, ScaledPoint);
				Display.MoveCursor(ScaledPoint.X, ScaledPoint.Y, false);
			} else {
				base.MouseMoved(theEvent);
			}
		}
		
		/// <summary>
		/// Precise deltas, as from a trackpad, pass through as they are, and line-based deltas are
		/// scaled by 1200: a delta of 1.0 sends 1200 and 0.5 sends 600. The int cast truncates, so
		/// a precise 2.7 sends 2.
		/// </summary>
		public override void ScrollWheel(NSEvent theEvent)
		{
			if (viewOnlyMode || OutboundManager == null) {
				return;
			}

			Point ScaledPoint = CalculateRCPoint (theEvent.LocationInWindow);

			int delta = 0;
			if (theEvent.HasPreciseScrollingDeltas) {
				delta = (int)theEvent.ScrollingDeltaY;
			} else {
				delta = (int)(theEvent.ScrollingDeltaY * 1200);
			}
		
			OutboundManager.OnMouseWheel(MouseKeyState.None, ScaledPoint, delta);

		}

		/// <summary>
		/// Held buttons are not flagged in the move; only the earlier down and up calls carry the
		/// button.
		/// </summary>
		public override void MouseDragged (NSEvent theEvent)
		{
			if (!viewOnlyMode && OutboundManager != null && Display != null) {
				Point ScaledPoint = CalculateRCPoint (theEvent.LocationInWindow);
				OutboundManager.OnMouseMove (MouseKeyState.None, ScaledPoint);
				Display.MoveCursor (ScaledPoint.X, ScaledPoint.Y, false);
			}
		}

		/// <summary>
		/// Button presses need only an OutboundManager, not a Display.
		/// </summary>
		public override void MouseDown (NSEvent theEvent)
		{
			if (!viewOnlyMode && OutboundManager != null) {
				Point ScaledPoint = CalculateRCPoint (theEvent.LocationInWindow);
				OutboundManager.OnLButtonDown (MouseKeyState.None, ScaledPoint);
			}
		}

		public override void MouseUp (NSEvent theEvent)
		{
			if (!viewOnlyMode && OutboundManager != null) {
				Point ScaledPoint = CalculateRCPoint (theEvent.LocationInWindow);
				OutboundManager.OnLButtonUp (MouseKeyState.None, ScaledPoint);
			}
		}

		public override void RightMouseDragged (NSEvent theEvent)
		{
			if (!viewOnlyMode && OutboundManager != null && Display != null) {
				Point ScaledPoint = CalculateRCPoint (theEvent.LocationInWindow);
				OutboundManager.OnMouseMove (MouseKeyState.None, ScaledPoint);
				Display.MoveCursor (ScaledPoint.X, ScaledPoint.Y, false);
			}
		}

		public override void RightMouseDown (NSEvent theEvent)
		{
			if (!viewOnlyMode && OutboundManager != null) {
				Point ScaledPoint = CalculateRCPoint (theEvent.LocationInWindow);
				OutboundManager.OnRButtonDown (MouseKeyState.None, ScaledPoint);
			}
		}

		public override void RightMouseUp (NSEvent theEvent)
		{
			if (!viewOnlyMode && OutboundManager != null) {
				Point ScaledPoint = CalculateRCPoint (theEvent.LocationInWindow);
				OutboundManager.OnRButtonUp (MouseKeyState.None, ScaledPoint);
			}
		}

		public override void OtherMouseDragged (NSEvent theEvent)
		{
			// Only ButtonNumber 2 among the other buttons is forwarded, as the middle button.
			// Other buttons are ignored.
			if (!viewOnlyMode && OutboundManager != null && Display != null && theEvent.ButtonNumber == 2) {
				Point ScaledPoint = CalculateRCPoint (theEvent.LocationInWindow);
				OutboundManager.OnMouseMove (MouseKeyState.None, ScaledPoint);
				Display.MoveCursor (ScaledPoint.X, ScaledPoint.Y, false);
			}		
		}

		/// <summary>
		/// AppKit numbers left as 0, right as 1 and middle as 2, so only the middle button is sent.
		/// </summary>
		public override void OtherMouseDown (NSEvent theEvent)
		{
			if (!viewOnlyMode && OutboundManager != null && theEvent.ButtonNumber == 2) {
				Point ScaledPoint = CalculateRCPoint (theEvent.LocationInWindow);
				OutboundManager.OnMButtonDown (MouseKeyState.None, ScaledPoint);
			}
		}

		public override void OtherMouseUp (NSEvent theEvent)
		{
			if (!viewOnlyMode && OutboundManager != null && theEvent.ButtonNumber == 2) {
				Point ScaledPoint = CalculateRCPoint (theEvent.LocationInWindow);
				OutboundManager.OnMButtonUp (MouseKeyState.None, ScaledPoint);
			}
		}

		/// <summary>
		/// A key whose scan code and Windows code are both -1 has no mapping and is dropped. Each
		/// auto-repeat KeyDown sends another down with a repeat count of 1.
		/// </summary>
		public override void KeyDown (NSEvent theEvent)
		{
			if (!viewOnlyMode && OutboundManager != null) {
				log.WriteInfo (DebugLogLevel.CoreDetail, "KEY DOWN: {0} {1:x}", theEvent.Characters, theEvent.KeyCode);

				var info = keyMapper.GetKeyInfoForAppleKeyCode (theEvent.KeyCode);
				if (info.ScanCode != -1 || info.WinKeyCode != -1) {
					OutboundManager.OnKeyDown ((byte)info.WinKeyCode, 1, (ushort)info.ScanCode);
				}
			}
		}

		/// <summary>
		/// When the process is not accessibility-trusted, key code 114 gets a down sent just before
		/// its up, so the remote side still sees a complete press.
		/// </summary>
		public override void KeyUp (NSEvent theEvent)
		{
			if (!viewOnlyMode && OutboundManager != null) {
				log.WriteInfo (DebugLogLevel.CoreDetail, "KEY UP: {0} {1:x}", theEvent.Characters, theEvent.KeyCode);

				var info = keyMapper.GetKeyInfoForAppleKeyCode (theEvent.KeyCode);
				if (info.ScanCode != -1 || info.WinKeyCode != -1) {
					if (theEvent.KeyCode == 114 && !ApplicationServices.IsProcessTrusted ()) {
						// Explicitly send key down event first for scan code 0 because it sends key up
						// if function is pressed.
						OutboundManager.OnKeyDown ((byte)info.WinKeyCode, 1, (ushort)info.ScanCode);
					}

					OutboundManager.OnKeyUp ((byte)info.WinKeyCode, 1, (ushort)info.ScanCode);
				}
			}
		}

		public override void FlagsChanged (NSEvent theEvent)
		{
			if (!viewOnlyMode && OutboundManager != null) {
				Debug.Log.WriteInfo (DebugLogLevel.CoreDetail, "FLAGS {0:x8}", (uint)theEvent.ModifierFlags);

				// Key code 57 is sent as a full down-and-up pair on each flags change instead of
				// being diffed like the other modifiers.
				if (theEvent.KeyCode == 57) {
					var info = keyMapper.GetKeyInfoForAppleKeyCode (theEvent.KeyCode);
					if (info.ScanCode != -1 || info.WinKeyCode != -1) {
						OutboundManager.OnKeyDown ((byte)info.WinKeyCode, 1, (ushort)info.ScanCode);
						OutboundManager.OnKeyUp ((byte)info.WinKeyCode, 1, (ushort)info.ScanCode);
					}

				} else {
					List<KeyInfo> upKeyInfoList;
					List<KeyInfo> downKeyInfoList;

					// KeyMapper compares the old and new masks. Releases go out before presses, so
					// swapping one modifier for another never shows both held at once.
					keyMapper.GetModifierKeys (lastModifierMask, theEvent.ModifierFlags, out upKeyInfoList, out downKeyInfoList);

					foreach (var info in upKeyInfoList)
					{
						OutboundManager.OnKeyUp((byte)info.WinKeyCode, 1, (ushort)info.ScanCode);
					}

					foreach (var info in downKeyInfoList)
					{
						OutboundManager.OnKeyDown((byte)info.WinKeyCode, 1, (ushort)info.ScanCode);
					}
				}
			}

			// Updated even when nothing is forwarded, so leaving view-only mode later diffs
			// against the current flags and not a stale mask.
			lastModifierMask = theEvent.ModifierFlags;
		}

		/// <summary>
		/// An unknown key sends nothing. Unlike the event handlers, this method does not check
		/// view-only mode or a null OutboundManager, so callers must make sure OutboundManager is
		/// set.
		/// </summary>
		public void SendKeystroke (Keystroke Key)
		{
			List<KeyMapper.AppleVirtualKey> keyList = null;

			if (keyboardShortcuts.ContainsKey (Key)) {
				keyList = keyboardShortcuts [Key];
			}

			if (keyList != null) {
				foreach (var keyCode in keyList) {
					var info = keyMapper.GetKeyInfoForAppleKeyCode (keyCode);
					if (info.ScanCode != -1 || info.WinKeyCode != -1) {
						OutboundManager.OnKeyDown((byte)info.WinKeyCode, 1, (ushort)info.ScanCode);
					}
				}

				// Keys are released in press order, not in reverse.
				foreach (var keyCode in keyList) {
					var info = keyMapper.GetKeyInfoForAppleKeyCode (keyCode);
					if (info.ScanCode != -1 || info.WinKeyCode != -1) {
						OutboundManager.OnKeyUp((byte)info.WinKeyCode, 1, (ushort)info.ScanCode);
					}
				}
			}
		}

		/// <summary>
		/// Converts from window coordinates (null means the window) and flips Y, because AppKit's
		/// origin is bottom-left. With Frame.Height 800, local (10.5, 100) becomes (10, 700), since
		/// Math.Round rounds halves to even.
		/// </summary>
		private Point CalculateRCPoint(CGPoint Point)
		{
			var localPoint = this.ConvertPointFromView(Point, null);
			return new Point ((int)Math.Round (localPoint.X), (int)Math.Round (Frame.Height - localPoint.Y));
		}

		/// <summary>
		/// Window must still be set, so this has to run before the view leaves its window.
		/// </summary>
		public void Cleanup()
		{
			if (trackingArea != null) {
				RemoveTrackingArea(trackingArea);
			}

			Window.InvalidateCursorRectsForView(this);
		}
	}
}
