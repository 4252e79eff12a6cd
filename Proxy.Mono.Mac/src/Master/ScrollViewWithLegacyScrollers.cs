/*
 * A scroll view locked to legacy scrollers. The constructor sets the style through the base class,
 * and the overridden setter discards every later assignment.
 */
using ObjCRuntime;
using Foundation;
using AppKit;
using CoreGraphics;

namespace Proxy.Mono.Mac.Master
{
    public class ScrollViewWithLegacyScrollers : NSScrollView
    {
        public ScrollViewWithLegacyScrollers (CGRect FrameRect)
            : base(FrameRect)
        {
            base.ScrollerStyle = NSScrollerStyle.Legacy;
        }

        public override NSScrollerStyle ScrollerStyle {
            get {
                return base.ScrollerStyle;
            }
            set {
            }
        }
    }
}
