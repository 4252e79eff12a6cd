using System;
using Foundation;
using AppKit;
using ObjCRuntime;
using CoreGraphics;

namespace Proxy.Mono.Mac.Master
{
	/// <summary>
	/// Handles toolbar buttons that have two images: one for the
	/// normal state and another for the pressed (toggled) state.
	/// </summary>
	[Register ("DualStateButtonToolbarItem")]
	public class DualStateButtonToolbarItem : NSToolbarItem
	{
		/// <summary>
		/// Pressed-state image, shown while State is true. Both images start as whatever Image was
		/// last set to.
		/// </summary>
		NSImage selectedStateImage;
		NSImage unselectedStateImage;

		/// <summary>
		/// Caller's action and target are kept here because the base Action/Target always point at
		/// InternalAction on this item.
		/// </summary>
		Selector externalAction;
		NSObject externalTarget;

		bool currentState;

		public DualStateButtonToolbarItem (IntPtr Handle) : base (Handle)
		{
			// Since NSToolbarItem does not have a Target object, we cannot assign it one via the IB like a NSButton. Since this view will
			// be created via the IBOutlet, we will instead assign it via code below:
			base.Action = new Selector ("DualStateButtonToolbarItemInternalAction");
			base.Target = this;
		}

		#region OVERRIDES
		/// <summary>
		/// Hides the caller's action from the base class, so clicks keep going through
		/// InternalAction first and the state flips before the caller hears of it.
		/// </summary>
		public override Selector Action {
			get {
				return this.externalAction;
			}
			set {
				// The Action method is what will be called when the item is clicked.
				// When a new action is assigned, we override it's value here so we can notify the external action via this internal action.
				this.externalAction = value;
			}
		}

		// Assign the target object given the external action
		public override NSObject Target {
			get {
				return this.externalTarget;
			}
			set {
				this.externalTarget = value;
			}
		}
		#endregion

		#region PROPERTIES
		/// <summary>
		/// Setting Image resets both state images, so any SetImageForState calls must come after it
		/// or they are lost.
		/// </summary>
		public override NSImage Image {
			get {
				return base.Image;
			}
			set {
				// Because the buttons are toggle, we will assign them both to the specified image for now.
				// A separate image for either state may be assigned later via SetImageForState.
				base.Image = value;
				this.selectedStateImage = value;
				this.unselectedStateImage = value;
			}
		}

		// Gets or sets the current state of the button
		// When set true, the image will be swapped to the "pressed" image.
		// When false, sets the "unpressed image" image.
		public bool State {
			get {
				return currentState;
			}
			// A null state image is passed straight to the base, which leaves the item showing no
			// image.
			set {
				if (value) {
					base.Image = selectedStateImage;
				} else {
					base.Image = unselectedStateImage;
				}
				this.currentState = value;
			}
		}
		#endregion

		#region METHODS

		// This method is used to assign a new image to the toggle state
		public void SetImageForState (bool SelectedState, NSImage Image)
		{
			// If we are modifying the pressed state image, assign it.
			if (SelectedState) {
				this.selectedStateImage = Image;
			} else {
				// We are modifying the unpressed state image, assign it.
				this.unselectedStateImage = Image;
			}

			// Since we just changed one of the images, assign the visible image again, based on the current state.
			if (currentState) {
				// Re-applies the image for the current state, so a swap takes effect at once
				// without waiting for a toggle.
				base.Image = selectedStateImage;
				return;
			}

			base.Image = unselectedStateImage;
			return;
		}

		// Validation is done by the toolbar itself, so nothing is done here.
		public override void Validate ()
		{
		}
		#endregion

		// This is the method we need to implement to allow the state switching.
		// Our object is the target of the Action which is to call, since we internalize it in this object.
		[Export ("DualStateButtonToolbarItemInternalAction")] 
		public void InternalAction ()
		{
			// A disabled item ignores the click entirely: the state does not flip and the external
			// target is not told.
			if (this.Enabled) {
				State = !State;

				// The state flips before the target is called, so the target reads the new State.
				// With no target or action set, only the image changes.
				if (externalTarget != null && externalAction != null) {
					// We notify the real target that something happened.
					externalTarget.PerformSelector (externalAction, null, 0);
				}
			}
		}
	}
}
