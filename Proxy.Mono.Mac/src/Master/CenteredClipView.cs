using ObjCRuntime;
using CoreGraphics;
using Foundation;
using AppKit;

namespace Proxy.Mono.Mac.Master
{
	public class CenteredClipView : NSClipView
	{
		private bool supportsConstrainBoundsRect;

		public CenteredClipView ()
		{
			// Up to Mountain Lion, ConstrainBoundsRect is not reliably called for us,
			// so we work around it in ConstrainScrollPoint.
			var OSversion = Proxy.Mono.Utility.PrxPlatformInfo.Global.Handler.PlatformVersion;
			this.supportsConstrainBoundsRect = true;
			// On 10.8 and earlier, centering is done in ConstrainScrollPoint instead of
			// ConstrainBoundsRect.
			if(OSversion.Major == 10 && OSversion.Minor <= 8)
			{
				this.supportsConstrainBoundsRect = false;
			}

			Debug.Log.WriteInfo(DebugLogSetting.DebugMessageKeys.CoreGraphics, "CenteredClipView: supportsConstrainBoundsRect={0}",
			                    this.supportsConstrainBoundsRect);
		}

		#region Properties
		public bool CenterContents { get; set; }
		#endregion

		#region OVERRIDES
		public override CGPoint ConstrainScrollPoint (CGPoint newOrigin)
		{
			if (supportsConstrainBoundsRect) {
				return base.ConstrainScrollPoint (newOrigin);
			} else {
				// Up to Mountain Lion - the clip view doesn't call constrainBoundsRect but we can work around
				// that overriding constrainScrollPoint
				CGRect rect = this.Bounds;
				rect.Location = base.ConstrainScrollPoint (newOrigin);

				if (this.DocumentView != null) {
					if (this.CenterContents) {
						AdjustRectOrigin (ref rect);
						// Scrolls straight to the centered origin, because on those systems the
						// constrained point alone does not re-center the view.
						this.ScrollToPoint (rect.Location);
					}

					Debug.Log.WriteInfo(DebugLogSetting.DebugMessageKeys.CoreGraphics, "ConstrainScrollPoint: proposed={0}, document={1}, returned={2}",
					                     newOrigin,
					                     this.DocumentView.Frame,
					                     rect.Location);
				}

				return rect.Location;
			} // else
		}

		public override CGRect ConstrainBoundsRect (CGRect proposedBounds)
		{
			// The standard behaviour is to ensure that we offset that part of the view that
			// is displayed if the document is smaller than the content view.  We need to
			// keep the document centered, so we override here
			CGRect originalConstrained = base.ConstrainBoundsRect (proposedBounds);

			if (this.DocumentView != null) {
				if (this.CenterContents) {
					AdjustRectOrigin (ref originalConstrained);
				}

				Debug.Log.WriteInfo(DebugLogSetting.DebugMessageKeys.CoreGraphics, "ConstrainBoundsRect: proposed={0}, document={1}, returned={2}",
				                     proposedBounds,
				                     this.DocumentView.Frame,
				                     originalConstrained);
			}

			return originalConstrained;
		}

		private void AdjustRectOrigin (ref CGRect Rect)
		{
			// Ensure that with small documents, we are fully centered
			if (Rect.Width > this.DocumentView.Frame.Width) {
				// A negative origin shifts the document to the middle. For example, with bounds
				// 1000 wide and a document 600 wide, X = -200.
				Rect.X = (Rect.Width - this.DocumentView.Frame.Width) / -2.0f;
			}

			if (Rect.Height > this.DocumentView.Frame.Height) {
				Rect.Y = (Rect.Height - this.DocumentView.Frame.Height) / -2.0f;
			}
		}

		/// <summary>
		/// Empty on purpose, so trackpad pinch gestures do not zoom the remote screen.
		/// </summary>
		public override void MagnifyWithEvent (NSEvent theEvent)
		{
		}
		#endregion
	}
}
