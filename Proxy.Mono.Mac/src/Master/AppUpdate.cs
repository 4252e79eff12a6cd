using System;
using Foundation;
using AppKit;
using CoreGraphics;
using Proxy.Mono.Utility;
using Proxy.Mono.Data;
using Proxy.Mono.Master.CommonMaster;

namespace Proxy.Mono.Mac.Master
{
    /// <summary>
    /// Handles the update notification dialog.
    /// Does not interact with the remote server.
    /// </summary>
	[Register ("AppUpdate")]
	public class AppUpdate : NSWindow
	{
		public AppUpdate (IntPtr handle) : base (handle)
		{
		}
		
		[Export ("initWithCoder:")]
		public AppUpdate (NSCoder coder) : base (coder)
		{
		}

        #region OVERRIDES
        public override void AwakeFromNib ()
        {
			base.AwakeFromNib ();
        }
        #endregion
    }
}
