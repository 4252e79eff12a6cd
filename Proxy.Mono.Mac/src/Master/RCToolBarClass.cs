using System;
using Foundation;
using AppKit;
using CoreGraphics;
using ObjCRuntime;
using Proxy.Mono.Master.CommonMaster;
using Proxy.Mono.Utility;

namespace Proxy.Mono.Mac.Master
{
	/// <summary>
	/// Handles toolbar validation.
	/// </summary>
	[Register ("RCToolBarClass")]
	public class RCToolBarClass : NSToolbar
	{
        SymeVio.InstanceLogger log;

		public RCToolBarClass(IntPtr Handle) : base (Handle)
		{
            this.log = new SymeVio.InstanceLogger(Debug.Log, (object)this);
		}

		/// <summary>
		/// Validates the toobar items.
		/// </summary>
		public override void ValidateVisibleItems ()
		{
            //Because we do not use the normal validateToolbarItem method anymore, we support this method.
            //including if the menu is displayed as the overflow button.
            Selector ValidateSelector = new Selector("validateToolbarItem:");
            // All items are checked, not only the visible ones, so the overflow menu also gets the
            // right enabled state.
            foreach (NSToolbarItem item in this.Items)
            {
                if (item.Target != null && item.Target.RespondsToSelector(ValidateSelector))
                {
                    // The target must return a boxed NSNumber; a null result would throw here.
                    NSNumber enabled = (NSNumber)item.Target.PerformSelector(ValidateSelector, item);
                    item.Enabled = enabled.BoolValue;
                    // The menu form is updated as well, because the overflow menu uses that item
                    // rather than the toolbar button.
                    if (item.MenuFormRepresentation != null)
                        item.MenuFormRepresentation.Enabled = enabled.BoolValue;
                }
            }
		} // ValidateVisibleItems
	} // RCToolBarClass : NSToolbar
}
