/*
 * Runs a web sign-on inside a sheet and captures a named cookie once the browser reaches a
 * completion URL. A caller builds WebDialogController with a parent window and a
 * PIMAuthDialogProperties, subscribes to DialogDismissed and calls ShowModalDialog; loading the
 * window starts the sign-on request. Each finished load is compared with the completion URL, and a
 * match reads the cookie from shared storage and ends the sheet. The dismissal callback unhooks
 * the web view, hides the sheet and raises DialogDismissed, after which AuthResult holds the
 * outcome.
 */
using System;
using System.Linq;
using Foundation;
using WebKit;
using AppKit;

namespace Proxy.Mono.Mac.CommonControls
{
	public class PIMAuthDialogProperties
	{
		public PIMAuthDialogProperties (NSUrl signonURL, NSUrl signonCompleteURL, string signonCookieName)
		{
			PIMSignonURL = signonURL;
			PIMSignonCompleteURL = signonCompleteURL;
			PIMSignonCookieName = signonCookieName;
		}

		public NSUrl PIMSignonURL { get; set; }
		public NSUrl PIMSignonCompleteURL { get; set; }
		public string PIMSignonCookieName { get; set; } 
	}

	public class PIMAuthDialogResult
	{
		public PIMAuthDialogResult ()
		{
			Success = false;
		}

		public bool Success { get; set; }
		public string PIMSignonCookieValue { get; set; }
	}

	[Register ("WebDialogController")]
	public partial class WebDialogController : NSWindowController
	{
		NSWindow parentWindow;
		PIMAuthDialogProperties authProperties;
		/// <summary>
		/// Assigned only when the cookie is found, so AuthResult stays null after a cancel or when
		/// the completion page is reached without the cookie.
		/// </summary>
		PIMAuthDialogResult authResult;
		/// <summary>
		/// Reported through DialogDismissed; starts as Cancel and becomes Continue once the
		/// completion URL loads, whether or not the cookie was present.
		/// </summary>
		CredentialsDialogController.NSModalResponse returnCode;

		public event EventHandler<CredentialsDialogController.NSModalResponse> DialogDismissed;

		// Called when created from unmanaged code
		public WebDialogController (IntPtr handle) : base (handle)
		{
			Initialize ();
		}
		
		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public WebDialogController (NSCoder coder) : base (coder)
		{
			Initialize ();
		}
		
		public WebDialogController (NSWindow ParentWindow, PIMAuthDialogProperties AuthProperties) : base ("WebDialog")
		{
			Initialize ();
			// Assigned after Initialize, which clears parentWindow; swapping the order would drop
			// the parent passed in.
			parentWindow = ParentWindow;
			authProperties = AuthProperties;
		}

		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
		}
		
		//strongly typed window accessor
		public new WebDialog Window {
			get {
				return (WebDialog)base.Window;
			}
		}
		
		void Initialize ()
		{
			returnCode = CredentialsDialogController.NSModalResponse.NSModalResponseCancel;
			parentWindow = null;
		}

		public override void WindowDidLoad ()
		{
			base.WindowDidLoad ();

			cancelBtn.Activated += CancelBtn_Activated;
			// Needs authProperties, which only the two-argument constructor sets.
			webView.MainFrame.LoadRequest (new NSUrlRequest (authProperties.PIMSignonURL));

			//
			// Listen to web view navigation events
			//
			webView.OnFinishedLoading += WebView_OnFinishedLoading;
			webView.FinishedLoad += WebView_FinishedLoad;
		}

		private void WebView_OnFinishedLoading (object sender, WebResourceCompletedEventArgs e)
		{
			if (SameUrl (e.DataSource.Request.Url, authProperties.PIMSignonCompleteURL)) {
				ExtractPIMCookieAndFinish ();
			}
		}

		private void WebView_FinishedLoad (object sender, WebFrameEventArgs e)
		{
			if (SameUrl (e.ForFrame.DataSource.Request.Url, authProperties.PIMSignonCompleteURL)) {
				ExtractPIMCookieAndFinish ();
			}
		}

		private void ExtractPIMCookieAndFinish ()
		{
			string cookieValue = null;

			//
			// Find the PIM cookie
			//
			foreach (NSHttpCookie cookie in NSHttpCookieStorage.SharedStorage.Cookies) {
				// Takes the first cookie whose name matches exactly, from any domain in the shared
				// store.
				if (cookie.Name == authProperties.PIMSignonCookieName) {
					cookieValue = cookie.Value;
					break;
				}
			}
				
			if (!String.IsNullOrEmpty (cookieValue)) {
				authResult = new PIMAuthDialogResult { Success = true, PIMSignonCookieValue = cookieValue };
			}

			returnCode = CredentialsDialogController.NSModalResponse.NSModalResponseContinue;
			NSApplication.SharedApplication.EndSheet (Window, (nint)1);
		}

		private bool SameUrl (NSUrl url1, NSUrl url2)
		{
			Uri uri1 = new Uri (url1.AbsoluteUrl.ToString ().TrimEnd ('/'));
			Uri uri2 = new Uri (url2.AbsoluteUrl.ToString ().TrimEnd ('/'));

			return (0 == Uri.Compare (uri1, uri2, UriComponents.HostAndPort | UriComponents.PathAndQuery, UriFormat.SafeUnescaped, StringComparison.OrdinalIgnoreCase));
		}

		public void ShowModalDialog ()
		{
			// Reading Window loads the nib first, so WindowDidLoad has started the sign-on request
			// before the sheet appears.
			NSApplication.SharedApplication.BeginSheet (Window, parentWindow, this, new ObjCRuntime.Selector ("OnDialogDismissed:returnCode:contextInfo:"), System.IntPtr.Zero);
		}

		[Export ("OnDialogDismissed:returnCode:contextInfo:")]
		void OnDialogDismissed (NSWindow Sheet, int ReturnCode, IntPtr ContextInfo)
		{
			webView.OnFinishedLoading -= WebView_OnFinishedLoading;
			webView.FinishedLoad -= WebView_FinishedLoad;

			Window.OrderOut (this);

			if (DialogDismissed != null) {
				DialogDismissed (this, returnCode);
			}
		}

		void CancelBtn_Activated (object sender, EventArgs e)
		{
			returnCode = CredentialsDialogController.NSModalResponse.NSModalResponseCancel;
			NSApplication.SharedApplication.EndSheet (Window, (nint)0);
		}

		public PIMAuthDialogResult AuthResult {
			get {
				return authResult;
			}
		}
	}
}
