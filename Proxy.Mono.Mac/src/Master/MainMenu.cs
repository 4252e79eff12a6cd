/*
 * Main menu that can ignore its key equivalents while a remote-control window reports focus and
 * input, and that swaps the send-keystroke submenu between a Mac set and a Windows set. The
 * suppression flag is static, so NotifyOneOfRCWindowsHasFocusAndInput affects every instance, and
 * PerformKeyEquivalent reads it on each keystroke. The about box goes through the standard AppKit
 * about panel, given a custom name and version.
 */
using System;
using CoreGraphics;
using Foundation;
using AppKit;
using ObjCRuntime;

namespace Proxy.Mono.Mac.Master
{
	/// <summary>
	/// Handles the main application menu.
	/// </summary>
	[Register ("MainMenu")]
	public class MainMenu : NSMenu
	{
		// Define if one of the RC windows is open or in focus
		static bool oneOfRCWindowsHasFocusAndInput;

		public MainMenu (IntPtr Handle) : base (Handle)
		{
		}

		#region static methods 
		/// <summary>
		/// The flag stays set until this is called again with false, and while it is true every
		/// menu key equivalent is ignored.
		/// </summary>
		public static void NotifyOneOfRCWindowsHasFocusAndInput (bool RCWindowHasFocusAndInput)
		{
			oneOfRCWindowsHasFocusAndInput = RCWindowHasFocusAndInput;
		}
		#endregion

		#region OVERRIDEs
		public override bool PerformKeyEquivalent (NSEvent theEvent)
		{
			// Since we are overriding the PerformKeyEquivalent, we need to dismiss the keystroke command if any RC windows are open.
			if (oneOfRCWindowsHasFocusAndInput == true) {
				// Reporting the key equivalent as unhandled means no menu item fires for this
				// keystroke.
				return false;
			}

			// If we are in one of the main windows.
			return base.PerformKeyEquivalent (theEvent);
		}

		public override void AwakeFromNib ()
		{
			// Let the menu load first
			base.AwakeFromNib ();
		}
		#endregion

        #region Action Methods
		[Export ("ShowRecentItemsMenuState:")]
		public NSObject ShowRecentItemsMenuState (NSNumber On)
		{
			// A null number would throw here; any non-zero value shows the checkmark.
			this.ShowRecentItemsMenu.State = On.BoolValue ? NSCellStateValue.On : NSCellStateValue.Off;
			return null;
		}

        [Export ("SetShortcutMenuWindows")]
        public NSObject SetShortcutMenuWindows() 
        {
            // Replaces the submenu of the send-keystroke item with the Windows shortcut set;
            // SetShortcutMenuMac is the counterpart, and whichever runs last decides the submenu.
            this.SendKeystrokeMenuItem.Submenu = this.ShortcutMenuWindows;
            return null;
        }

        [Export ("SetShortcutMenuMac")]
        public NSObject SetShortcutMenuMac() 
        {
            this.SendKeystrokeMenuItem.Submenu = this.ShortcutMenuMac;
            return null;
        }
        #endregion

		#region Menu Sub-menu Outlet
		[Outlet] NSMenuItem SendKeystrokeMenuItem { get; set; }
		[Outlet] NSMenu ShortcutMenuMac { get; set; }
		[Outlet] NSMenu ShortcutMenuWindows { get; set; }
        [Outlet] NSMenuItem ShowRecentItemsMenu { get; set; }
		#endregion

		#region ACTIONS
		[Action ("DisplayCustomAboutBox:")] void DisplayCustomAboutBox (NSObject sender)
		{
			NSString OptionNameKey 					= new NSString ("ApplicationName");
            NSString OptionNameKeyValue             = new NSString (string.Format ("{0} {1}", strings.BrandName, strings.ProgramName));

			NSString OptionVersionKey				= new NSString ("ApplicationVersion");
			NSString OptionVersionKeyValue  		= new NSString (string.Format ("Version {0}", AppDelegate.GetAppVersion_Mac ()));

			NSString OptionVersionKey2				= new NSString ("Version");
			NSString OptionVersionKeyValue2			= new NSString ("");
	
			object[] objects						= {OptionNameKey, OptionVersionKey, OptionVersionKey2};

			// FromObjectsAndKeys pairs values and keys by position, so the value array and the key
			// array must stay in the same order.
			NSDictionary options					= NSDictionary.FromObjectsAndKeys (new object[] {OptionNameKeyValue, OptionVersionKeyValue, OptionVersionKeyValue2}, objects);

			Selector selDelegateMethod = new Selector ("orderFrontStandardAboutPanelWithOptions:");
			// The panel is requested with a delay of 0.1 seconds, so it opens on a later run loop
			// pass instead of inside the menu action.
			NSApplication.SharedApplication.PerformSelector (selDelegateMethod, options, .1);
		}

        [Action ("ToggleRecentItemsViewAction:")] void ToggleRecentItemsViewAction (NSObject sender)
        {
			Selector selDelegateMethod = new Selector ("toggleMainWindow");
			NSObject appDelegate = (NSObject)NSApplication.SharedApplication.Delegate;

			// The message is sent only if the application delegate responds to toggleMainWindow,
			// so a delegate without it makes this item do nothing.
			if (appDelegate.RespondsToSelector (selDelegateMethod)) {
				// Note, the active value is inverted from normal since the toggle is not updated until after the click action is completed.
				NSNumber response = (NSNumber)appDelegate.PerformSelector (selDelegateMethod);
			} // if
        }
        #endregion

		/// <summary>
		/// Disposes each outlet and clears it; the null checks let this run more than once.
		/// </summary>
		private void ReleaseDesignerOutlets()
		{
			if (SendKeystrokeMenuItem != null) {
				SendKeystrokeMenuItem.Dispose ();
				SendKeystrokeMenuItem = null;
			}
			if (ShortcutMenuMac != null) {
				ShortcutMenuMac.Dispose ();
				ShortcutMenuMac = null;
			}
			if (ShortcutMenuWindows != null) {
				ShortcutMenuWindows.Dispose ();
				ShortcutMenuWindows = null;
			}
			if (ShowRecentItemsMenu != null) {
				ShowRecentItemsMenu.Dispose ();
				ShowRecentItemsMenu = null;
			}
		}
	}
}
