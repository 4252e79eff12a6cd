// WARNING
//
// This file has been generated automatically by Xamarin Studio from the outlets and
// actions declared in your storyboard file.
// Manual changes to this file will not be maintained.
//
using System.CodeDom.Compiler;
using Foundation;
using AppKit;

namespace Proxy.Mono.Mac.CommonControls
{
	partial class WebDialogController
	{
		[Outlet]
		AppKit.NSButton cancelBtn { get; set; }

		[Outlet]
		WebKit.WebView webView { get; set; }
		
		void ReleaseDesignerOutlets ()
		{
			if (webView != null) {
				webView.Dispose ();
				webView = null;
			}

			if (cancelBtn != null) {
				cancelBtn.Dispose ();
				cancelBtn = null;
			}
		}
	}
}
