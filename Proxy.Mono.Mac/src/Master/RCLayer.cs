using System;
using System.Collections.Generic;
using CoreAnimation;
using CoreGraphics;
using CoreFoundation;
using Proxy.Mono.Utility;
using ObjCRuntime;
using Foundation;
using AppKit;
using Proxy.Mono.Master.CommonMaster;

namespace Proxy.Mono.Mac.Master
{
	/// <summary>
	/// Handles display updates and pointer position updates on the current context.
	/// </summary>
	public class RCLayer : CALayer, IRemoteControlSurface
	{
		/// <summary>
		/// Solid black image at the cursor's size. Masked by maskImage, it gives the opaque part of
		/// the pointer.
		/// </summary>
		CGImage blackImage;

        // The original offscreen buffer and main cursors
        CGBitmapContext offscreen;
		CGImage cursorImageNoMask;
		CGImage maskImage;

        /// <summary>
        /// The cursor image's hotspot, in image pixels. HotX of -1 from the caller means "keep the
        /// previous hotspot".
        /// </summary>
        CGPoint pointerHotPoint;
        /// <summary>
        /// Pointer rectangle in layer coordinates. CGRect.Empty means no pointer has been placed
        /// yet, and then none is drawn.
        /// </summary>
        CGRect pointerFrame;

		/// <summary>
		/// Prepares the display layer.
		/// </summary>
		public RCLayer ()
		{
			this.cursorImageNoMask = null;
			this.maskImage = null;
			this.blackImage = null;
			this.pointerFrame = CGRect.Empty;
		}

		public bool ViewOnlyMode { get; set; }

		#region IDisposable Implementation

		protected override void Dispose(bool disposing)
		{
			if (this.blackImage != null)
			{
				this.blackImage.Dispose();
				this.blackImage = null;
			}

			base.Dispose(disposing);
		}
		#endregion

		#region METHODS

		/// <summary>
		/// This method is called by CALayer when a draw request is received.
		/// </summary>
		/// <param name="context">Context.</param>
		public override void DrawInContext (CGContext context)
		{
			lock (this)
			{
			if (this.offscreen == null)
			{
				return;
			}                    

			using (CGImage CapturedScreen = this.offscreen.ToImage ())
			{
				if (CapturedScreen == null)
				{
					return;
				}

				// Only the clip region is copied from the offscreen buffer. It is converted to the
				// buffer's user space so the source and destination pixels line up.
				CGRect srcRect = this.offscreen.ConvertRectToUserSpace (context.GetClipBoundingBox ());

				using (CGImage PartialImage = CapturedScreen.WithImageInRect (srcRect))
				{
					if (PartialImage == null)
					{
						return;
					}

					CGRect destRect = context.GetClipBoundingBox ();

					// Draws to the screen or other context
					context.SetBlendMode (CGBlendMode.Copy);
					context.DrawImage (destRect, PartialImage);

					// The pointer is drawn in two passes: first black through the mask, then the
					// cursor image XORed on top. This reproduces the classic AND/XOR cursor, where
					// masked pixels can invert the screen.
					if ((this.cursorImageNoMask != null) && (this.maskImage != null) && (this.blackImage != null) && (this.pointerFrame != CGRect.Empty))
					{
						CGRect PointerRect = this.pointerFrame;
						context.SetBlendMode (CGBlendMode.Normal);
						// This assumes blackImage was built for the current cursor. SetPointer
						// always regenerates it whenever a new cursor image arrives.
						using (CGImage bitmap = this.blackImage.WithMask (this.maskImage))
						{
							context.DrawImage (PointerRect, bitmap);
						}
						context.SetBlendMode (CGBlendMode.Xor);
						context.DrawImage (PointerRect, this.cursorImageNoMask);
					} // if
				}// using
			}
			}
		}

		/// <summary>
		/// Sets the offscreen context.
		/// This method is called on real time.
		/// </summary>
		/// <param name="OffscreenContext">Offscreen context.</param>
		public void SetOffscreenContext (CGBitmapContext OffscreenContext)
		{
            // Locks on the layer, as SetPointer and RenderDisplay do, so the buffer, the pointer
            // fields and DrawInContext's inputs are not swapped halfway through.
            lock (this)
            {
                this.offscreen = OffscreenContext;
                InternalRender (this.Frame);
            }
		}

		/// <summary>
		/// Sets the pointer.
		/// This method is called on real time.
		/// </summary>
		/// <param name="NewPointerPosition">New pointer position.</param>
		/// <param name="FlagSameAsMaster">If set to <c>true</c> flag same as master.</param>
		/// <param name="MaskImage">Mask image.</param>
		/// <param name="CursorImage">Cursor image.</param>
		/// <param name="HotX">Hot x.</param>
		/// <param name="HotY">Hot y.</param>
		public void SetPointer (CGPoint NewPointerPosition, bool FlagSameAsMaster, CGImage MaskImage, CGImage CursorImage, Int32 HotX, Int32 HotY)
		{
            // Flips Y from a top-left origin to the layer's bottom-left origin. For example, with
            // a frame height of 800, y = 100 becomes 700.
            NewPointerPosition = new CGPoint (NewPointerPosition.X, this.Frame.Height - NewPointerPosition.Y);
            lock (this)
            {
                // only process the image on an image change
                if (CursorImage != null)
                {
                    // A null CursorImage means "same image, move only". The mask is replaced only
                    // when a new image comes with it.
                    this.cursorImageNoMask = CursorImage;
                    this.maskImage = MaskImage;
                    GenerateBlackImage ();
                }

                if ((this.cursorImageNoMask != null) && (this.maskImage != null))
                {
                    // Both the old and the new pointer rectangles must be invalidated; otherwise a
                    // trail of the old pointer stays on screen.
                    CGRect OldPointerFrame = this.pointerFrame;

                    // Disable implicit animations. Since this function is called in real time, we should not have the system generate pointer animation frames.
                    CATransaction.Begin();
                    CATransaction.DisableActions = true;

                    UpdatePosition(NewPointerPosition, FlagSameAsMaster, HotX, HotY);

                    // Capture before frame and after frame        
                    // Redraw the region of the screen where the old pointer was.
                    InternalRender(OldPointerFrame);

                    // Redraw the region where the new pointer is
                    InternalRender(this.pointerFrame);

                    CATransaction.Commit();
                    // Flush pushes the transaction out at once, because these calls come from
                    // network threads where no run loop commits it.
                    CATransaction.Flush();
                } 
            }
		}

        // This method is called from the platform UI
        public void RenderDisplay (List<CGRect> ChangedRegions)
        {
            lock (this)
            {
                // Just display the regions
                CATransaction.Begin ();
                CATransaction.DisableActions = true;

                foreach (CGRect rect in ChangedRegions)
                {
                    // Changed regions arrive in the offscreen buffer's user space and are
                    // invalidated in device space. RenderDisplay needs a buffer set first, or this
                    // line throws.
                    CGRect destinationRect = offscreen.ConvertRectToDeviceSpace (rect);
                    SetNeedsDisplayInRect (destinationRect);
                }

                CATransaction.Commit ();
                CATransaction.Flush ();
            }
        } // RenderDisplay

        // This method is called from the platform UI
        public CGPoint CurrentPointerPosition
        {
            get
            {
                CGPoint pointerLoc;
                lock (this)
                {
                    // The rectangle's origin is returned flipped back to top-left coordinates. It
                    // is the frame corner, not the hotspot.
                    pointerLoc = this.pointerFrame.Location;
                    pointerLoc = new CGPoint (pointerLoc.X, this.Frame.Height - pointerLoc.Y);
                }
                return pointerLoc;
            } // get
        } // CurrentPointerPosition

		#endregion

		#region INTERNAL METHODS

        // This method is called in real time from the various client/server messages
		void InternalRender (CGRect RectInDeviceSpace)
		{
			SetNeedsDisplayInRect (RectInDeviceSpace);
		} // InternalRender

		/// <summary>
		/// Updates the position.
		/// This method is called on real time.
		/// </summary>
		/// <param name="NewPointerPosition">New pointer position. (Comes from the platform)</param>
		/// <param name="FlagSameAsMaster">If set to <c>true</c> flag same as master means that the pointer position is taken from the master.</param>
		/// <param name="HotX">Hot x.</param>
		/// <param name="HotY">Hot y.</param>
		void UpdatePosition (CGPoint NewPointerPosition, bool FlagSameAsMaster, Int32 HotX, Int32 HotY)
		{
			// Synchronize position

			// The native image size is used, to avoid view stretching and redundant calculations.

			if ((FlagSameAsMaster == false) || (ViewOnlyMode == true) || (this.pointerFrame == CGRect.Empty))
			{                      
				if (HotX != -1)
				{
					this.pointerHotPoint = new CGPoint (HotX, HotY);
				}

				// Update the position of the view
				if (NewPointerPosition.X != float.MaxValue) 
				{
					// Offsets the frame so the hotspot sits on the position. Y is measured from
					// the bottom. For example, at (100, 500) with a 32x32 cursor and a hotspot at
					// (4, 2), the frame origin is (96, 470).
					this.pointerFrame = new CGRect (NewPointerPosition.X - this.pointerHotPoint.X,
													NewPointerPosition.Y - (this.cursorImageNoMask.Height - this.pointerHotPoint.Y), 
				                                    (int)this.cursorImageNoMask.Width, (int)this.cursorImageNoMask.Height);
				} // if

				Debug.Log.WriteDebug (DebugLogSetting.DebugMessageKeys.CoreGraphics, "UpdatePosition: NewPointerPosition: {0},{1} (view frame moved to: {2},{3}) hot={4},{5}", NewPointerPosition.X, NewPointerPosition.Y, this.pointerFrame.X, this.pointerFrame.Y, this.pointerHotPoint.X, this.pointerHotPoint.Y);
			}
			else 
			{
				// Update the position of the image only
				CGPoint OldPointerHotPoint = this.pointerHotPoint;

				if (HotX != -1)
				{
					this.pointerHotPoint = new CGPoint (HotX, HotY);
				}

				// Update the position of the view
				if (pointerFrame.X != float.MaxValue)
				{
					// Moves the frame by the change in hotspot so the hotspot stays at the same
					// screen point. X and Y have opposite signs because Y is flipped.
					this.pointerFrame = new CGRect (new CGPoint (pointerFrame.X + (OldPointerHotPoint.X - this.pointerHotPoint.X), pointerFrame.Y - (OldPointerHotPoint.Y - this.pointerHotPoint.Y)),
					                                new CGSize (this.cursorImageNoMask.Width, this.cursorImageNoMask.Height));
				}

				Debug.Log.WriteDebug (DebugLogSetting.DebugMessageKeys.CoreGraphics, "UpdatePosition: Image update only [ NewPointerPosition: {0},{1} (view frame: {2},{3})", NewPointerPosition.X, NewPointerPosition.Y, this.pointerFrame.X, this.pointerFrame.Y);
			}
		} // UpdatePosition

		/// <summary>
		/// Generates the black image
		/// and stores it in the field blackImage.
		/// </summary>
		void GenerateBlackImage ()
		{
			if (this.blackImage != null)
			{
				this.blackImage.Dispose ();
				this.blackImage = null;
			}

			using (CGColorSpace rgb = CGColorSpace.CreateDeviceRGB ())
			{
				// Passing 0 as bytes-per-row lets Core Graphics choose the row stride.
				using (CGBitmapContext cgBlackContext = new CGBitmapContext (null, this.cursorImageNoMask.Width, this.cursorImageNoMask.Height, 8, 0, rgb, CGImageAlphaInfo.PremultipliedLast))
				{
					cgBlackContext.SetFillColor (0.0f, 0.0f, 0.0f, 1.0f);
					cgBlackContext.FillRect (new CGRect (0.0f, 0.0f, cursorImageNoMask.Width, cursorImageNoMask.Height));
					this.blackImage = cgBlackContext.ToImage ();
				} // using cgBlackContext
			} // using rgb
		} // GenerateBlackImage

		#endregion
	} // RCLayer
}
