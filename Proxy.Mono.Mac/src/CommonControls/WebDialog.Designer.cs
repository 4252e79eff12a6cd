namespace Proxy.Mono.Mac.CommonControls
{
	[global::Foundation.Register ("WebDialog")]
	public class WebDialog : global::AppKit.NSWindow
	{
		#region Constructors

		// Called when created from unmanaged code
		public WebDialog (global::System.IntPtr handle) : base (handle)
		{
		}
		
		// Called when created directly from a XIB file
		[global::Foundation.Export ("initWithCoder:")]
		public WebDialog (global::Foundation.NSCoder coder) : base (coder)
		{
		}

		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
		}
		#endregion
	}
}
