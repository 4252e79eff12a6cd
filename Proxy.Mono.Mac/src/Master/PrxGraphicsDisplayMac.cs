/*
 * Keeps an offscreen Core Graphics bitmap that mirrors a remote screen. SetGraphicsMode or
 * SetTextMode first creates the bitmap. The JPEG, raw bitmap, rectangle-move and text-screen calls
 * then draw into it, and most of them record each touched rectangle in a shared change list.
 * Render hands that list to the attached remote control surface and empties it, but only while
 * rendering is enabled; DisableRender lets changes queue up, and EnableRender re-sends the cursor.
 * Cursor shapes from DefineCursor are turned into Core Graphics mask and colour images, cached by
 * ID, and pushed to the surface by SetCurrentCursor and MoveCursor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Foundation;
using AppKit;
using CoreText;
using CoreGraphics;

using Proxy.Mono.ClientSDK.PrxRC;
using PrxRC = Proxy.Mono.ClientSDK.PrxRC;
using System.Diagnostics;
using Proxy.Mono.Mac.Master.PRM2007.CommandExecutors;

namespace Proxy.Mono.Mac.Master
	{
	/// <summary>
	/// Provides methods for rendering display RC data
	/// </summary>
	public class PrxGraphicsDisplayMac : PrxGraphicsDisplay, IDisposable
		{
		#region Instance Variables
		/// <summary>
		/// Replaced by every call to SetGraphicsMode or SetTextMode; SetDisplayJPEG,
		/// SetDisplayBitmap and MoveRect return without drawing while it is null.
		/// </summary>
		private CGBitmapContext context;	//Rendering Context
		private IProxyGraphicsContainer container;	//Drawing Surface
		private CGColor backgroundColor = new CGColor(0.5f, 0.5f, 0.5f);	//Color of screen background
		private CGColor clipRegionBorderColor = new CGColor(1.0f, 0.0f, 1.0f);	//Color of the clip region border
		/// <summary>
		/// Gates only Render, SetCurrentCursor and MoveCursor; drawing into the context still
		/// happens while it is false.
		/// </summary>
		private bool renderEnabled;	//Only draw when this is set to true
		private int textRows, textColumns, textWidth, textHeight;	//Text Mode Data
		/// <summary>
		/// SetTextScreenData moves the text baseline down by exactly this amount for each row.
		/// </summary>
		private nfloat textLineHeight;	//Height of each text line (same as NSLayoutManager formula)
		private CTFont textFont;	//Current font
		/// <summary>
		/// Indexed by the low four bits of each character's attribute byte in SetTextScreenData.
		/// </summary>
		private CGColor[] TextModePalette = new CGColor[16] {	//16 color text mode palette
			new CGColor(0, 0, 0), //Black
			new CGColor(0, 0, 170 / 255f), //Blue
			new CGColor(0, 170 / 255f, 0), //Green
			new CGColor(0, 170 / 255f, 170 / 255f), //Cyan
			new CGColor(170 / 255f, 0, 0), //Red
			new CGColor(170 / 255f, 0, 170 / 255f), //Magenta
			new CGColor(170 / 255f, 170 / 255f, 0), //Brown
			new CGColor(170 / 255f, 170 / 255f, 170 / 255f), //Light Gray
			new CGColor(170 / 255f, 170 / 255f, 170 / 255f), //Dark Gray
			new CGColor(0, 0, 255 / 255f), //Light Blue
			new CGColor(0, 255 / 255f, 0), //Light Green
			new CGColor(0, 255 / 255f, 255 / 255f), //Light Cyan
			new CGColor(255 / 255f, 0, 0), //Light Red
			new CGColor(255 / 255f, 0, 255 / 255f), //Light Magenta
			new CGColor(255 / 255f, 255 / 255f, 0), //Yellow
			new CGColor(255 / 255f, 255 / 255f, 255 / 255f) //White
			};
		/// <summary>
		/// Init fills keys 2, 3 and 4 only; 3 and 4 both map to 32-bit raw.
		/// </summary>
		private Dictionary<int, BitmapFormatEnum> bitmapFormatMap;	//Maps Bytes Per Pixel to format enum
		private Dictionary<int, CursorCacheEntry> cursorCache;	//Cursor Cache
		/// <summary>
		/// Holds -1 until a shape ID arrives; SetCurrentCursor(-1) keeps whatever shape is stored
		/// here.
		/// </summary>
		private int currentCursorShape;	//Currently displayed cursor's key
		private CGPoint currentCursorPosition;	//Last position of the cursor
		private IRemoteControlSurface rcSurface = null;		//What's rendering our graphics??
		private IMouseEmulator mouseEmulator = null;
		/// <summary>
		/// Shared by the drawing methods and Render, which lock on the list itself; Render passes
		/// it to the surface and then clears it.
		/// </summary>
		private List<CGRect> changedScreenRegions;	//When render is disabled, these are the queued changes we need to apply later
		#endregion

		#region Constructor / Disposal
		/// <summary>
		/// Initializes a new instance of the <see cref="Proxy.Mono.Mac.Master.PrxGraphicsDisplayMac"/> class.
		/// </summary>
		/// <param name="Container">Container.</param>
		public PrxGraphicsDisplayMac(IProxyGraphicsContainer Container)
			{
			Init(Container);
			}
		/// <summary>
		/// Write-only. Until it is set, Render and the cursor calls send nothing, the mode setters
		/// skip SetOffscreenContext, and CurrentPointerPosition reports (0, 0).
		/// </summary>
		public IRemoteControlSurface RCSurface
			{
			set
				{
				rcSurface = value;
				}
			}
		/// <summary>
		/// Gets the position the master has last moved the mouse.
		/// </summary>
		/// <value>The current position.</value>
		public CGPoint CurrentPointerPosition
			{
			get
				{
				return (rcSurface == null ? new CGPoint(0, 0) : rcSurface.CurrentPointerPosition);
				}
			}
		/// <summary>
		/// Sets the color of the host machine's desktop background.
		/// </summary>
		/// <value>The color of the background.</value>
		public CGColor BackgroundColor
			{
			set
				{
				this.backgroundColor = value;
				}
			}
		/// <summary>
		/// initializes this instance.
		/// </summary>
		/// <param name="Container">Container.</param>
		private void Init(IProxyGraphicsContainer Container)
			{
			// A sentinel far outside any screen, kept until the first MoveCursor stores a real
			// position.
			this.currentCursorPosition = new CGPoint(float.MaxValue, float.MaxValue);
			this.changedScreenRegions = new List<CGRect>();
			this.renderEnabled = true;
			this.context = null;
			this.container = Container;
			this.bitmapFormatMap = new Dictionary<int, BitmapFormatEnum>();
			// Two bytes per pixel maps to 16-bit raw, while 3 and 4 both map to 32-bit raw, the
			// only depth SetDisplayBitmap accepts.
			this.bitmapFormatMap[2] = BitmapFormatEnum.RAW | BitmapFormatEnum.BPP16;
			this.bitmapFormatMap[3] = BitmapFormatEnum.RAW | BitmapFormatEnum.BPP32;
			this.bitmapFormatMap[4] = BitmapFormatEnum.RAW | BitmapFormatEnum.BPP32;

			this.cursorCache = new Dictionary<int, CursorCacheEntry>();
			this.currentCursorShape = -1;
			this.mouseEmulator = null;
			this.rcSurface = null;
			}
		#endregion

		#region Properties
		/// <summary>
		/// The current offscreen graphics context
		/// </summary>
		public CGBitmapContext OffscreenContext
			{
			get
				{
				return this.context;
				}
			}
		#endregion

		#region PrxGraphicsDisplay
		/// <summary>
		/// Any BytesPerPixel other than 2, 3 or 4 makes the dictionary lookup throw
		/// KeyNotFoundException.
		/// </summary>
		public BitmapFormatEnum GetBitmapFormat(int BytesPerPixel)
			{
			return bitmapFormatMap[BytesPerPixel];
			}
		/// <summary>
		/// Draws/SetDisplay a jpeg onto the context
		/// </summary>
		public void SetDisplayJPEG(byte[] JPEGImageData, int x, int y)
			{
			if(context == null)
				return;
			try
				{
				using(CGDataProvider provider = new CGDataProvider(JPEGImageData, 0, JPEGImageData.Length))
					using(CGImage img = CGImage.FromJPEG(provider, null, false, CGColorRenderingIntent.Default))
					{
					// The image is placed at x, y with its own decoded width and height.
					CGRect rect = new CGRect(x, y, img.Width, img.Height);
					// Drawing uses the device-space rectangle, while the untransformed rect is
					// what goes into the change list for Render.
					CGRect devRect = context.ConvertRectToDeviceSpace(rect);
					context.DrawImage(devRect, img);
					context.Flush();

					// Locked on the list itself, as Render does, so an add cannot interleave with
					// the hand-off and Clear.
					lock(changedScreenRegions)
						this.changedScreenRegions.Add(rect);
					}
				}
			catch(Exception e)
				{
				// Decode or draw failures are only logged here, so the caller never sees them,
				// unlike SetDisplayBitmap.
				Debug.Log.WriteInfo(0x200000ul, "SetDisplayJPEG exception: {0}", e.Message);
				}
			}
		/// <summary>
		/// Draws/SetDisplay a bitmap onto the context
		/// </summary>
		public void SetDisplayBitmap(byte[] RawImageData, PrxRC.SSP2007Protocol.RECT Rect, BitmapFormatEnum BitmapFormat)
			{
			if(context == null)
				return;
			try
				{
				int bitsPerComponent = 0;
				int bytesPerRow = 0;
				CGImageAlphaInfo alphaInfo;
				if(!BitmapFormat.HasFlag(BitmapFormatEnum.RAW))
					throw new Exception("Unsupported bitmap format");
				// Masking with 0xFFFF keeps only the low 16 bits of the format, and those are
				// compared with BPP32.
				BitmapFormatEnum rawBitFormat = BitmapFormat & (BitmapFormatEnum)0xFFFF;
				if(rawBitFormat == BitmapFormatEnum.BPP32)
					{
					// Rejects zero or negative sizes, a width whose 4 * Width row length would
					// overflow int, and a buffer shorter than 4 bytes per pixel. The product is
					// taken as long so it cannot overflow; e.g. a 100x50 rect needs at least 20000
					// bytes.
					if(Rect.Width <= 0 || Rect.Height <= 0 || Rect.Width > int.MaxValue / 4 || RawImageData == null || RawImageData.Length < (long)4 * Rect.Width * Rect.Height)
						throw new Exception("Bitmap data does not match its rectangle");
					bitsPerComponent = 8;
					bytesPerRow = 4 * Rect.Width;
					// Four bytes per pixel at 8 bits per component, with the first byte ignored,
					// and rows packed with no padding.
					alphaInfo = CGImageAlphaInfo.NoneSkipFirst;
					}
				else
					{
					throw new Exception("Unsupported bitmap format");
					}
				//Create a bitmap context
				using(CGBitmapContext bContext = new CGBitmapContext(RawImageData, Rect.Width, Rect.Height, bitsPerComponent, bytesPerRow, CGColorSpace.CreateDeviceRGB(), alphaInfo))
					{
					CGRect rect = new CGRect(Rect.Left, Rect.Top, Rect.Width, Rect.Height);
					//Draw it
					CGRect devRect = context.ConvertRectToDeviceSpace(rect);
					context.DrawImage(devRect, bContext.ToImage());
					context.Flush();

					lock(changedScreenRegions)
						this.changedScreenRegions.Add(rect);
					}
				}
			catch(Exception e)
				{
				Debug.Log.WriteInfo(0x200000ul, "SetDisplayBitmap exception: {0}", e.Message);
				// After logging, the exception goes back to the caller, so unsupported formats and
				// size mismatches surface there.
				throw e;
				}
			}
		/// <summary>
		/// Set a clipping region
		/// </summary>
		/// <param name="ScreenBoundsRectangle">Screen bounds rectangle.</param>
		/// <param name="ClipRegionRectangles">Clip region rectangles.</param>
		public void SetDesktopClipRegion(PrxRC.SSP2007Protocol.RECT ScreenBoundsRectangle, List<PrxRC.SSP2007Protocol.RECT> ClipRegionRectangles)
			{
			//Clear the screen
			this.context.SetFillColor(backgroundColor);
			// Fills the whole screen rectangle with the background before any clip is applied.
			this.context.FillRect(this.context.ConvertRectToDeviceSpace(ConvertRect(ScreenBoundsRectangle)));
			//Set the clip region
			CGRect[] rects = new CGRect[ClipRegionRectangles.Count];
			for(int i = 0; i < ClipRegionRectangles.Count; i++)
				{
				var tmp = ConvertRect(ClipRegionRectangles[i]);
				tmp = context.ConvertRectToDeviceSpace(tmp);
				rects[i] = tmp;

				//Draw a magenta border around the clip region rect - makes troubleshooting easier
				tmp.Inflate(4, 4);
				this.context.SetFillColor(clipRegionBorderColor);
				this.context.FillRect(tmp);
				}
			// From here on, every drawing into this context, including other methods' images and
			// text, is limited to these rects.
			this.context.ClipToRects(rects);
			//clear again, so we don't get fringes of magenta when adding regions later
			this.context.SetFillColor(backgroundColor);
			// This fill is clipped, so only the inside of the clip rects returns to background;
			// the magenta rings just outside them stay visible.
			this.context.FillRect(context.ConvertRectToDeviceSpace(ConvertRect(ScreenBoundsRectangle)));
			Render();
			}
		/// <summary>
		/// Adjusts the color data of a cursor shape and stores it in the cursor cache
		/// </summary>
		/// <param name="nID">Ni.</param>
		/// <param name="CursorShape">Cursor shape.</param>
		/// <param name="IsAlphaBlended">If set to true is alpha blended.</param>
		/// <param name="CursorVersion">Cursor version.</param>
		public void DefineCursor(int nID, PrxRC.SSP2007Protocol.CURSORSHAPE16 CursorShape, bool IsAlphaBlended, int CursorVersion)
			{
			// Colour data follows a mask of csHeight * csMaskWidthBytes bytes; e.g. 32 rows of 4
			// mask bytes puts it at byte 128. Only that part is byte-swapped, in place, and before
			// CursorCacheEntry widens 24-bit data.
			if(CursorShape.csBitsPixel > 1)
				{
				short imagePos = (short)(CursorShape.csHeight * CursorShape.csMaskWidthBytes);
				this.AdjustColorCursorData(CursorShape.csBitsPixel, ref CursorShape.csBits, imagePos, CursorShape.csBits.Length - imagePos);
				}
			// A repeated nID replaces the earlier entry.
			this.cursorCache[nID] = new CursorCacheEntry(CursorShape, IsAlphaBlended, CursorVersion);
			}

		/// <summary>
		/// Changes the current mouse cursor displayed
		/// </summary>
		/// <param name="ShapeID">Shape ID</param>
		public void SetCurrentCursor(int ShapeID)
			{
			// Passing -1 re-shows the stored shape; EnableRender relies on this.
			if(ShapeID != -1)
				this.currentCursorShape = ShapeID;
			// An undefined ID, disabled rendering or a missing surface sends nothing, but the ID
			// has already been stored above.
			if(this.cursorCache.ContainsKey(this.currentCursorShape) && renderEnabled && rcSurface != null)
				{
				var cursorData = this.cursorCache[this.currentCursorShape];
				this.rcSurface.SetPointer(this.currentCursorPosition, false, cursorData.MaskImage, cursorData.CursorImage, cursorData.HotX, cursorData.HotY);
				}
			}
		/// <summary>
		/// Moves the cursor and adjusts the position of the mouse accordingly
		/// </summary>
		/// <param name="X">X.</param>
		/// <param name="Y">Y.</param>
		/// <param name="FlagSameAsMaster">If set to true mouse is the same as master.</param>
		public void MoveCursor(int X, int Y, bool FlagSameAsMaster)
			{
			// The position is always stored, even when nothing is sent, so EnableRender can
			// re-send it later.
			this.currentCursorPosition = new CGPoint(X, Y);
			if(this.cursorCache.ContainsKey(currentCursorShape) && renderEnabled && rcSurface != null)
				rcSurface.SetPointer(this.currentCursorPosition, FlagSameAsMaster, null, null, -1, -1);
			}

		public void SetCaretPosition(PrxRC.SSP2007Protocol.RECT caretRect)
			{
			return;
			}

		public void MoveRect(PrxRC.SSP2007Protocol.POINT from, PrxRC.SSP2007Protocol.RECT to)
			{
			if(context == null)
				return;
			// The source block has the destination's size and starts at from; e.g. from (0,0) to
			// (10,20,50,30) copies the 50x30 block at the origin to 10,20.
			CGRect sourceRect = new CGRect(from.X, from.Y, to.Width, to.Height);
			CGRect destRect = ConvertRect(to);
			CGRect dDestRect = context.ConvertRectToDeviceSpace(destRect);
			// The source block is cut from an image of the whole context and then drawn into the
			// destination rectangle.
			using(CGImage sourceImg = context.ToImage())
				using(CGImage sourceRectImg = sourceImg.WithImageInRect(sourceRect))
				{
				context.DrawImage(dDestRect, sourceRectImg);
				context.Flush();
				}

			lock(changedScreenRegions)
				this.changedScreenRegions.Add(destRect);
			}

		/// <summary>
		/// Draws pending changes to the screen in the container
		/// </summary>
		public void Render()
			{
			// While disabled, regions stay queued and go out with the next Render made after
			// rendering is re-enabled.
			if(!this.renderEnabled)
				return;
			try
				{
				if(rcSurface != null)
					{
					lock(this.changedScreenRegions)
						{
						// The surface receives the list itself, which is cleared only after
						// RenderDisplay returns; if it throws, Clear is skipped and the same
						// regions are offered again.
						this.rcSurface.RenderDisplay(this.changedScreenRegions);
						this.changedScreenRegions.Clear();
						}
					}
				}
			catch(Exception e)
				{
				Debug.Log.WriteInfo(0x200000ul, "Render exception: {0}", e.Message);
				}
			}
		/// <summary>
		/// Alters the size of the current remote display to accomodate the specified screen size, at the specified bits/pixel
		/// </summary>
		/// <param name="Width">Width.</param>
		/// <param name="Height">Height.</param>
		/// <param name="BytesPerPixel">Bytes per pixel.</param>
		public void SetGraphicsMode(int Width, int Height, int BytesPerPixel)
			{
			// Always 8 bits per component and 4 bytes per pixel, premultiplied alpha last; e.g. a
			// 1024-wide mode gets 4096-byte rows.
			this.context = new CGBitmapContext(null, Width, Height, 8, 4 * Width, CGColorSpace.CreateDeviceRGB(), CGImageAlphaInfo.PremultipliedLast);
			if(rcSurface != null)
				this.rcSurface.SetOffscreenContext(context);
			this.container.SetContentSize(Width, Height);
			Render();
			}
			/// <summary>
			/// Alter the display to text mode
			/// </summary>
			/// <param name="Rows">Rows.</param>
			/// <param name="Columns">Columns.</param>
		public void SetTextMode(int Rows, int Columns)
			{
			this.textRows = Rows;
			this.textColumns = Columns;
			// Every text screen uses fixed 12-point Courier.
			this.textFont = new CTFont("Courier", 12);
			//Get the width of one column
			string lineString = "";
			// The pixel width comes from measuring a run of Columns 'x' characters in that font.
			for(int i = 0; i < Columns; i++)
				{
				lineString += "x";
				}
			NSMutableAttributedString attrLineString = new NSMutableAttributedString(lineString);
			attrLineString.AddAttributes(new CTStringAttributes() {
				Font = textFont
			}, new NSRange(0, lineString.Length));
			CTLine ctLine = new CTLine(attrLineString);
			// Rounds half up, e.g. a typographic width of 576.4 gives 576 and 576.5 gives 577.
			textWidth = (int)Math.Floor(ctLine.GetTypographicBounds() + 0.5f);//Convert the point width to an integer

			//Get the height of each line
			textLineHeight = textFont.AscentMetric + textFont.DescentMetric + textFont.LeadingMetric;

			//Height in integers
			textHeight = (int)(Math.Floor((textLineHeight + 1) * Rows + 0.5f));

			//Create a rendering context
			context = new CGBitmapContext(null, textWidth, textHeight, 8, textWidth * 4, CGColorSpace.CreateDeviceRGB(), CGImageAlphaInfo.NoneSkipFirst);
			if(rcSurface != null)
				this.rcSurface.SetOffscreenContext(context);
			this.container.SetContentSize(textWidth, textHeight);
			Render();
			}
		/// <summary>
		/// Renders the text-mode screen as it would appear in DOS
		/// </summary>
		/// <param name="ScreenData">Screen data.</param>
		public void SetTextScreenData(PrxRC.DOSProtocol.CHARATTR[] ScreenData)
			{
			//Clear the context - this might have left over crap
			CGRect rect = new CGRect(0, 0, textWidth, textHeight);
			// The whole text area is cleared and marked changed because every row is redrawn
			// below.
			this.context.ClearRect(rect);
			changedScreenRegions.Add(rect);

			// Core Graphics text has its origin at the bottom left, so drawing starts at the top
			// edge, y = textHeight, and each row first steps the baseline down.
			CGPoint pos = new CGPoint(0, textHeight);
			for(int rowIndex = 0; rowIndex < textRows; rowIndex++)
				{
				//Create a string from the line
				byte[] rowData = new byte[textColumns];
				for(int columnIndex = 0; columnIndex < textColumns; columnIndex++)
					{
					// ScreenData is row-major with textColumns cells per row; e.g. row 2, column 5
					// of an 80-column screen is index 165.
					rowData[columnIndex] = ScreenData[rowIndex * textColumns + columnIndex].ch;
					}
				// Characters beyond the first 128 vary by code page, which PRx doesn't support
				// Fortunately the first 128 exist in all known code pages, and are standardized, so we can safely use ASCII here
				string rowString = System.Text.Encoding.ASCII.GetString(rowData);
				NSMutableAttributedString attrRowString = new NSMutableAttributedString(rowString);
				attrRowString.AddAttributes(new CTStringAttributes() {
					Font = textFont
				}, new NSRange(0, rowString.Length));
				attrRowString.BeginEditing();
				//Loop through the characters in the row to set color attributes
				for(int columnIndex = 0; columnIndex < textColumns; columnIndex++)
					{
					CTStringAttributes attrs = new CTStringAttributes();
					// Only the low four attribute bits pick the foreground colour; the upper bits
					// are ignored.
					attrs.ForegroundColor = TextModePalette[ScreenData[rowIndex * textColumns + columnIndex].attr & 0xF];
					attrRowString.AddAttributes(attrs, new NSRange(columnIndex, 1));
					}
				attrRowString.EndEditing();
				//Typeset and render this line
				CTLine ctLine = new CTLine(attrRowString);
				pos.Y -= textLineHeight;
				pos.X = 0;
				context.TextPosition = pos;
				ctLine.Draw(context);
				}
			}
		/// <summary>
		/// Disables the rendering engine
		/// </summary>
		public void DisableRender()
			{
			Debug.Log.WriteInfo(0x200000ul, "DISABLE RENDER");
			this.renderEnabled = false;
			}

		/// <summary>
		/// Reenables rendering
		/// </summary>
		public void EnableRender()
			{
			Debug.Log.WriteInfo(0x200000ul, "ENABLE RENDER");
			this.renderEnabled = true;
			//Force the cursor to reappear
			this.SetCurrentCursor(-1);
			this.MoveCursor((int)currentCursorPosition.X, (int)currentCursorPosition.Y, true);
			}
		#endregion

		#region Internal
		/// <summary>
		/// Converts an RCRect to a CGRect
		/// </summary>
		/// <returns>The rect.</returns>
		/// <param name="RCRect">RC rect.</param>
		private CGRect ConvertRect(PrxRC.SSP2007Protocol.RECT RCRect)
			{
			return new CGRect(RCRect.Left, RCRect.Top, RCRect.Width, RCRect.Height);
			}
		/// <summary>
		/// Fix color ordering of 24- and 32-bit data
		/// </summary>
		/// <param name="BitsPerPixel">Bits per pixel.</param>
		/// <param name="Data">Data.</param>
		/// <param name="Offset">Offset.</param>
		/// <param name="Length">Bytes count.</param>
		private void AdjustColorCursorData(byte BitsPerPixel, ref byte[] Data, int Offset, int Length)
			{
			// Swaps the first and third byte of each pixel in place, e.g. 10,20,30,40 becomes
			// 30,20,10,40. 32-bit data steps by 4 and anything else by 3; the i + 2 bound skips a
			// trailing partial pixel.
			if(BitsPerPixel == 32)
				{
				for(int i = Offset; i + 2 < Offset + Length; i += 4)
					{
					byte tmp = Data[i + 2];
					Data[i + 2] = Data[i];
					Data[i] = tmp;
					}
				return;
				}
			for(int i = Offset; i + 2 < Offset + Length; i += 3)
				{
				byte tmp = Data[i + 2];
				Data[i + 2] = Data[i];
				Data[i] = tmp;
				}
			}
		#endregion

		#region Cursor cache data structure
		/// <summary>
		/// Cursor cache entry.
		/// </summary>
		private class CursorCacheEntry
			{
			#region Instance variables
			private CGImage cursorImageNoMask;
			private CGImage maskImage;
			/// <summary>
			/// Kept alongside the images that read from them.
			/// </summary>
			private CGDataProvider cursorImageProvider, maskImageProvider;

			private PrxRC.SSP2007Protocol.CURSORSHAPE16 CursorShape;
			#endregion

			public CursorCacheEntry(PrxRC.SSP2007Protocol.CURSORSHAPE16 Shape, bool IsAlpha, int Version)
				{
				this.CursorShape = FixShape(Shape);
				this.IsAlphaCursor = IsAlpha;
				this.CursorVersion = Version;
				this.GenerateCursorImage();
				}

			#region Properties
			public bool IsAlphaCursor
				{
				get;
				protected set;
				}
			
			public int CursorVersion
				{
				get;
				protected set;
				}
			
			public int HotX
				{
				get;
				protected set;
				}
			
			public int HotY
				{
				get;
				protected set;
				}

			public CGImage CursorImage
				{
				get
					{
					return this.cursorImageNoMask;
					}
				}

			public CGImage MaskImage
				{
				get
					{
					return this.maskImage;
					}
				}
			#endregion

			#region Internal
			/// <summary>
			/// Generate the cursor images required by the cocoa Cursor class
			/// </summary>
			private void GenerateCursorImage()
				{
				cursorImageNoMask = null;
				maskImage = null;
				HotX = 0;
				HotY = 0;
				// A zero-sized shape leaves both images null and the hot spot at 0,0.
				if(CursorShape.csWidth == 0 || CursorShape.csHeight == 0)
					{
					return;
					}
				short imagePos = (short)(CursorShape.csHeight * CursorShape.csMaskWidthBytes);

				maskImageProvider = new CGDataProvider(CursorShape.csBits, 0, imagePos);
				// One bit per mask pixel, with csMaskWidthBytes bytes per row.
				maskImage = CGImage.CreateMask(CursorShape.csWidth, CursorShape.csHeight, 1, 1, CursorShape.csMaskWidthBytes, maskImageProvider, null, false);

				cursorImageProvider = new CGDataProvider(CursorShape.csBits, imagePos, CursorShape.csBits.Length - imagePos);
				// Monochrome shapes become 1-bit gray images; colour shapes use 8-bit RGB with the
				// last byte skipped. Rows are width * bits / 8 bytes, e.g. 128 for a 32-pixel,
				// 32-bit cursor.
				cursorImageNoMask = new CGImage(CursorShape.csWidth, CursorShape.csHeight, CursorShape.csBitsPixel == 1 ? 1 : 8, CursorShape.csBitsPixel, (CursorShape.csWidth * CursorShape.csBitsPixel) / 8, CursorShape.csBitsPixel == 1 ? CGColorSpace.CreateDeviceGray() : CGColorSpace.CreateDeviceRGB(), CursorShape.csBitsPixel == 1 ? CGBitmapFlags.None : CGBitmapFlags.NoneSkipLast, cursorImageProvider, null, false, CGColorRenderingIntent.Default);
				HotX = CursorShape.csHotX;
				HotY = CursorShape.csHotY;
				}

			/// <summary>
			/// Fixes a cursor shape entry into a format supported by Cocoa.
			/// </summary>
			/// <returns>The shape.</returns>
			/// <param name="Shape">Shape.</param>
			private PrxRC.SSP2007Protocol.CURSORSHAPE16 FixShape(PrxRC.SSP2007Protocol.CURSORSHAPE16 Shape)
				{
				//cocoa thinks a 24-bit cursor is an RGB cursor, not a RGBA cursor
				//so convert the cursor into a cocoa-compatible RGBA format
				if(Shape.csBitsPixel == 24)
					{
					// DefineCursor has already swapped these 24-bit pixels in 3-byte steps before
					// this widening runs.
					int maskSize = Shape.csMaskWidthBytes * Shape.csHeight;
					//Convert for Cocoa
					Shape.csBitsPixel = 32;
					byte[] newBitmap = new byte[maskSize + Shape.csWidth * Shape.csBitsPixel * Shape.csHeight];
					//First is the mask, same size
					Buffer.BlockCopy(Shape.csBits, 0, newBitmap, 0, maskSize);
					//Next is the cursor with the additional alpha
					for(int pixel = 0; pixel < Shape.csHeight * Shape.csWidth; pixel++)
						{
						// Each 3-byte pixel goes to a 4-byte slot, leaving the fourth byte zero;
						// e.g. pixel 2 moves from maskSize + 6 to maskSize + 8.
						Buffer.BlockCopy(Shape.csBits, maskSize + pixel * 3, newBitmap, maskSize + pixel * 4, 3);
						}
					Shape.csBits = newBitmap;
					}
				return Shape;
				}
			#endregion
			}
		#endregion

		#region IDisposable implementation

		public void Dispose()
			{
			// Only the offscreen context is released; once it is null, SetDisplayJPEG,
			// SetDisplayBitmap and MoveRect return early.
			if(this.context != null)
				{
				this.context.Dispose();
				this.context = null;
				}
			}

		#endregion
		}
	}
