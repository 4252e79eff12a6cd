/*
 * A window that keeps its menu's Recent Items state in step with its own visibility. Each show or
 * hide override calls the base method and then sends ShowRecentItemsMenuState: to its menu with
 * true or false. It also reports that it does not implement validateMenuItem:, while
 * MainWindowController exports that selector.
 */
using System;
using System.Linq;
using Foundation;
using AppKit;
using ObjCRuntime;
using CoreGraphics;

namespace Proxy.Mono.Mac.Master
{
    [Register("MainWindow")]
    public class MainWindow : NSWindow
    {
        #region Constructors

        // Called when created from unmanaged code
        public MainWindow(IntPtr handle)
            : base(handle)
        {
            Initialize();
        }

        // Called when created directly from a XIB file
        [Export("initWithCoder:")]
        public MainWindow(NSCoder coder)
            : base(coder)
        {
            Initialize();
        }

        void Initialize()
        {

        }

        #endregion

        // overriding so we can toggle the "Recent Items" menu state, to let the user know if the window is visible or not
        public override void OrderOut(NSObject sender)
        {
            // hide the window
            base.OrderOut(sender);

            // set the "Recent Items" state of the dock menu to off
            SetRecentItemsMenuState(false);
        }

        // overriding so we can toggle the "Recent Items" menu state, to let the user know if the window is visible or not
        public override void OrderFront(NSObject sender)
        {
            // bring the window forward
            base.OrderFront(sender);

            // set the "Recent Items" state of the dock menu to on
            SetRecentItemsMenuState(true);
        }

        // overriding so we can toggle the "Recent Items" menu state, to let the user know if the window is visible or not
        public override void MakeKeyAndOrderFront(NSObject sender)
        {
            // bring the window forward and make it key
            base.MakeKeyAndOrderFront(sender);

            // set the "Recent Items" state of the dock menu to on
            SetRecentItemsMenuState(true);
        }

        /// <summary>
        /// Called after the base show or hide, so the menu is updated only once the visibility
        /// change has been requested.
        /// </summary>
        void SetRecentItemsMenuState(bool OnOrOff)
        {
            Selector sel = new Selector("ShowRecentItemsMenuState:");

            // Menus that do not implement the selector are left untouched, so the call is a no-op
            // for them; the flag is boxed as an NSNumber because PerformSelector passes an object.
            if (Menu.RespondsToSelector(sel))
            {
                NSNumber arg = NSNumber.FromBoolean(OnOrOff);
                Menu.PerformSelector(sel, arg);
            }
        }

        // overriding so we can disable the "validateMenuItems:" method of the window controller which will not update menu items for Recent Items
        public override bool RespondsToSelector(Selector sel)
        {
            // Matched by exact selector name; every other selector keeps the base NSWindow answer.
            if (sel.Name == "validateMenuItem:")
            {
                return false;   // we are going to handle this directly for the window controller
            }

            return base.RespondsToSelector(sel);
        }

        void ReleaseDesignerOutlets()
        {
        }
    }
}
