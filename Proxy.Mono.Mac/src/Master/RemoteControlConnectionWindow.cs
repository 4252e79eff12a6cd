/*
 * Disables all system symbolic hot keys through Carbon while the window is key and holds input
 * control, and tells MainMenu of each change. Losing either condition, or closing, restores them.
 * Focus overrides and HasInputControl all funnel into UpdateKeyCapturingState, and a saved token
 * keeps at most one push outstanding.
 */
using System;

using Foundation;
using AppKit;
using Proxy.Mono.Utility.SymeVio;

namespace Proxy.Mono.Mac.Master
	{
	[Register("RemoteControlConnectionWindow")]
	public class RemoteControlConnectionWindow : NSWindow
		{
		InstanceLogger log;

		public RemoteControlConnectionWindow(IntPtr handle) : base(handle)
			{
			Initialize();
			}

		[Export("initWithCoder:")]
		public RemoteControlConnectionWindow(NSCoder coder) : base(coder)
			{
			Initialize();
			}

		/// <summary>
		/// Non-zero only while this window's push is active, so repeated pushes or pops do nothing
		/// extra.
		/// </summary>
		IntPtr symbolicHotKeyToken;
		bool hasInputControl = false;
		bool hasFocus = false;

		void Initialize()
			{
			log = new InstanceLogger(Debug.Log, this);
			symbolicHotKeyToken = IntPtr.Zero;
			hasInputControl = false;
			hasFocus = false;
			WillClose += RemoteControlConnectionWindow_WillClose;
			}

		#region NSWindow Overrides

		public override void BecomeKeyWindow()
			{
			log.WriteInfo(0x200000ul, "BecomeKeyWindow");
			base.BecomeKeyWindow();
			hasFocus = true;
			UpdateKeyCapturingState();
			}

		public override void ResignKeyWindow()
			{
			log.WriteInfo(0x200000ul, "ResignKeyWindow");
			base.ResignKeyWindow();
			hasFocus = false;
			UpdateKeyCapturingState();
			}

		#endregion

		#region Custom Actions

		public void HasInputControl(bool HasControl)
			{
			hasInputControl = HasControl;
			UpdateKeyCapturingState();
			}

		/// <summary>
		/// Closing pops any active push, so system hot keys are restored even without a focus
		/// change first.
		/// </summary>
		void RemoteControlConnectionWindow_WillClose(object sender, EventArgs e)
			{
			PopSymbolicHotKeyMode();
			}

		#endregion

		void UpdateKeyCapturingState()
			{
			if(hasFocus && hasInputControl)
				{
				PushSymbolicHotKeyMode();
				NotifyRCHasFocusAndInput(true);
				}
			else
				{
				PopSymbolicHotKeyMode();
				NotifyRCHasFocusAndInput(false);
				}
			}

		void PushSymbolicHotKeyMode()
			{
			if(symbolicHotKeyToken == IntPtr.Zero)
				{
				symbolicHotKeyToken = Carbon.PushSymbolicHotKeyMode(Carbon.HIHotKeyMode.HIHotKeyModeAllDisabled);
				}
			}

		void PopSymbolicHotKeyMode()
			{
			if(symbolicHotKeyToken != IntPtr.Zero)
				{
				Carbon.PopSymbolicHotKeyMode(symbolicHotKeyToken);
				symbolicHotKeyToken = IntPtr.Zero;
				}
			}

		void NotifyRCHasFocusAndInput(bool hasFocusAndInput)
			{
			MainMenu.NotifyOneOfRCWindowsHasFocusAndInput(hasFocusAndInput);
			}


		#region Designer Actions

		void ReleaseDesignerOutlets()
			{
			}

		#endregion
		}
	}
