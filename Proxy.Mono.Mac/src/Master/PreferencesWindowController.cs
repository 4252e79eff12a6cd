/*
 * Preferences window controller that copies GeneralSettings.Instance into its controls and writes
 * each change straight back, with no separate save step. AwakeFromNib redirects the window's close
 * button to WindowCloseViaButton and fills the controls. RunModal seeds MaxRecentItems and blocks
 * in an application modal loop until that close button calls StopModal. The settings singleton is
 * the only shared state, and each action handler reads one control and assigns one setting.
 */
using System;
using Foundation;
using AppKit;

using Proxy.Mono.Utility;
using Proxy.Mono.Master.CommonMaster;

namespace Proxy.Mono.Mac.Master
{
    [Register("PreferencesWindowController")]
    public class PreferencesWindowController : NSWindowController
	{
		#region Constructors

		// Called when created from unmanaged code
		public PreferencesWindowController (IntPtr handle) : base (handle)
		{
			Initialize ();
		}
		
		// Called when created directly from a controlXIB file
		[Export ("initWithCoder:")]
		public PreferencesWindowController (NSCoder coder) : base (coder)
		{
			Initialize ();
		}
		
		// Called when created programatically	from a XIB file
		public PreferencesWindowController () : base ("PreferencesWindow")
		{
			// Loads the nib named PreferencesWindow, whose window the Window accessor casts to
			// PreferencesWindow.
			Initialize ();
		}

		// Shared initialization code
		void Initialize ()
		{
		}
		
		#endregion

		#region Public Methods

		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();

			// Runs after base.AwakeFromNib so the window and outlets are connected; the close
			// button's own action is replaced, so closing goes through WindowCloseViaButton and
			// ends the modal session.
			windowCloseButton = Window.StandardWindowButton( NSWindowButton.CloseButton);

			windowCloseButton.Action = new ObjCRuntime.Selector("WindowCloseViaButton");
			windowCloseButton.Target = this;

			PopulateControls ();
		}

		void PopulateControls ()
		{						
			this.SuppressHostInputEntry.State 					= GeneralSettings.Instance.SuppressHostConsoleInput ? NSCellStateValue.On : NSCellStateValue.Off;
			this.RequestManageEffectsEntry.State 				= GeneralSettings.Instance.ManageVisualEffects ? NSCellStateValue.On : NSCellStateValue.Off;
			// Segment 1 means Fit and segment 0 means every other mode, so a fit mode other than
			// Fit shows as segment 0; WindowFitModeEntryChanged reverses this mapping.
			this.WindowFitModeEntry.SelectedSegment				= GeneralSettings.Instance.FitMode == GeneralSettings.FitModeType.Fit ? 1 : 0;
			this.EnableAutoShareClipboardEntry.State			= GeneralSettings.Instance.EnableAutoShareClipboard ? NSCellStateValue.On : NSCellStateValue.Off;
		}
		
		public void RunModal ()
		{
			// Refreshed from settings each time before the modal loop starts, since
			// RunModalForWindow does not return until StopModal is called.
			this.MaxRecentItems = GeneralSettings.Instance.MaximumListSize;
			
			NSApplication.SharedApplication.RunModalForWindow (this.Window);			
		}


		[Export ("WindowCloseViaButton")]
		public void WindowCloseViaButton ()
		{
			// StopModal ends the loop begun in RunModal and lets that call return; the window is
			// closed afterwards.
			NSApplication.SharedApplication.StopModal ();
			
			this.Close ();
		}

		#endregion
		
		//strongly typed window accessor
		public new PreferencesWindow Window {
			get {
				// This is an explicit cast, so a nib whose window is not a PreferencesWindow makes
				// this getter throw InvalidCastException.
				return (PreferencesWindow)base.Window;
			}
		}

		#region Accessors
		NSButton windowCloseButton;

		[Outlet] NSButton EnableAutoShareClipboardEntry { get; set; }
		[Outlet] NSTextField MaxItemsEntry { get; set; }
		[Outlet] NSButton RequestManageEffectsEntry { get; set; }
		[Outlet] NSButton SuppressHostInputEntry { get; set; }
		[Outlet] NSSegmentedControl WindowFitModeEntry { get; set; }
		#endregion
		
		#region Actions
		/// <summary>
		/// Exported to Objective-C under this key so it can be read and written by key-value
		/// coding; both max-items actions copy its current value into MaximumListSize unchanged.
		/// </summary>
		[Export ("MaxRecentItems")] int MaxRecentItems { get; set; }

		[Action ("EnableAutoShareClipboardChanged:")] void EnableAutoShareClipboardChanged (NSObject sender)
		{
			// Any state other than On, including a mixed state, stores false.
			GeneralSettings.Instance.EnableAutoShareClipboard = this.EnableAutoShareClipboardEntry.State == NSCellStateValue.On ? true : false;
		}

		[Action ("MaxItemsEntryChanged:")] void MaxItemsEntryChanged (NSObject sender)
        {
			GeneralSettings.Instance.MaximumListSize = this.MaxRecentItems;
        }

		[Action ("MaxItemsStepperChanged:")] void MaxItemsStepperChanged (NSObject sender)
        {
			GeneralSettings.Instance.MaximumListSize = this.MaxRecentItems;
        }

		[Action ("RequestManageEffectsEntryChanged:")] void RequestManageEffectsEntryChanged (NSObject sender)
		{
			GeneralSettings.Instance.ManageVisualEffects = this.RequestManageEffectsEntry.State == NSCellStateValue.On ? true : false;
		}

		[Action ("SuppressHostInputEntryChanged:")] void SuppressHostInputEntryChanged (NSObject sender)
		{
			GeneralSettings.Instance.SuppressHostConsoleInput = this.SuppressHostInputEntry.State == NSCellStateValue.On ? true : false;
		}

		[Action ("WindowFitModeEntryChanged:")] void WindowFitModeEntryChanged (NSObject sender)
        {
			// Segment 0 selects Actual and any other segment selects Fit; for example, segment 1
			// stores Fit.
			GeneralSettings.Instance.FitMode = this.WindowFitModeEntry.SelectedSegment == 0 ? GeneralSettings.FitModeType.Actual : GeneralSettings.FitModeType.Fit;
        }
		#endregion

        /// <summary>
        /// Disposes and clears each outlet; the null checks make a second call harmless.
        /// </summary>
        void ReleaseDesignerOutlets ()
        {
            if (MaxItemsEntry != null) {
                MaxItemsEntry.Dispose ();
                MaxItemsEntry = null;
            }
            if (RequestManageEffectsEntry != null) {
                RequestManageEffectsEntry.Dispose ();
                RequestManageEffectsEntry = null;
            }
            if (SuppressHostInputEntry != null) {
                SuppressHostInputEntry.Dispose ();
                SuppressHostInputEntry = null;
            }
            if (WindowFitModeEntry != null) {
                WindowFitModeEntry.Dispose ();
                WindowFitModeEntry = null;
            }
			if (EnableAutoShareClipboardEntry != null) {
				EnableAutoShareClipboardEntry.Dispose ();
				EnableAutoShareClipboardEntry = null;
			}
        }
	}
}
