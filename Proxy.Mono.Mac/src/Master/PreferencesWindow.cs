using System;
using System.Linq;
using Foundation;
using AppKit;
using Proxy.Mono.Utility;
using Proxy.Mono.Data;
using Proxy.Mono.Master.CommonMaster;

namespace Proxy.Mono.Mac.Master
{
    /// <summary>
    /// Plain window subclass, registered so the XIB can create it. All the logic lives in
    /// PreferencesWindowController.
    /// </summary>
    [Register("PreferencesWindow")]
	public class PreferencesWindow : NSWindow
	{
		#region Constructors

		// Called when created from unmanaged code
		public PreferencesWindow (IntPtr handle) : base (handle)
		{
			// Both constructors lead to Initialize, so the setup runs however the window is
			// created.
			Initialize ();
		}
		
		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public PreferencesWindow (NSCoder coder) : base (coder)
		{
			Initialize ();
		}
		
		// Shared initialization code
		void Initialize ()
		{
			
		}
		
		#endregion

		void ReleaseDesignerOutlets ()
		{
		}
	}
}
