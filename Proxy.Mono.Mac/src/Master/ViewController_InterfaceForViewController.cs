/*
 * Contracts between the view controller and the views that show a remote screen. One emulates the
 * mouse pointer, one draws an offscreen bitmap and the pointer, and one is told the size of the
 * content it holds.
 */
using ObjCRuntime;
using Foundation;
using AppKit;
using CoreGraphics;
using System.Collections.Generic;

using Proxy.Mono.Master.CommonMaster;

namespace Proxy.Mono.Mac.Master
{
    public interface IMouseEmulator
    {
        void SetPointerImage(CGImage NewPointerImage, int HotX, int HotY);

        void SetPointerPosition(CGPoint NewPointerPosition, bool FlagSameAsMaster);
    }

    public interface IRemoteControlSurface
    {
        void SetOffscreenContext(CGBitmapContext OffscreenContext);
        void SetPointer(CGPoint NewPointerPosition, bool FlagSameAsMaster, CGImage CursorImage, CGImage MaskImage, int HotX, int HotY);
        /// <summary>
        /// Receives only the rectangles that changed, so just those areas need redrawing.
        /// </summary>
        void RenderDisplay(List<CGRect> ChangedRegions);

        CGPoint CurrentPointerPosition { get; }
    }

    public interface IProxyGraphicsContainer
    {
        void SetContentSize(int Width, int Height);
    }
}
