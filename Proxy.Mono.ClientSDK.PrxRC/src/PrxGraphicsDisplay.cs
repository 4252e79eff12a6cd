using System.Collections.Generic;
using Proxy.Mono.ClientSDK.PrxRC.DOSProtocol;
using static Proxy.Mono.ClientSDK.PrxRC.SSP2007Protocol;

namespace Proxy.Mono.ClientSDK.PrxRC
	{

	/// <summary>
	/// Display surface that the protocol handlers draw into.
	/// </summary>
	public interface PrxGraphicsDisplay
		{

		/// <summary>
		/// Set a portion of the display to display a JPEG image
		/// </summary>
		/// <param name="JPEGImageData">JPEG image data - an array of bytes</param>
		/// <param name="x">starting x-cordinantes into the display for the JPEG
		///   positioning</param>
		/// <param name="y">starting y-cordinantes into the display for the JPEG
		///   positioning</param>
		void SetDisplayJPEG(byte[] JPEGImageData, int x, int y);

		/// <summary>
		/// Set a portion of the display to display raw image data
		/// </summary>
		/// <param name="RawImageData">Data of raw image</param>
		/// <param name="Rect">example: new RECT(0,0,640,480)</param>
		/// <param name="BitmapFormat">format of the raw image data</param>
		void SetDisplayBitmap(byte[] RawImageData, RECT Rect, BitmapFormatEnum BitmapFormat);

		/// <summary>
		/// Sets the desktop clip region; pixels outside of the region are not drawn
		/// </summary>
		/// <param name="ScreenBoundsRectangle">bounding area of the screen</param>
		/// <param name="ClipRegionRectangles">rectangles making up the clip region</param>
		void SetDesktopClipRegion(RECT ScreenBoundsRectangle, List<RECT> ClipRegionRectangles);

		/// <summary>
		/// Define mouse cursor.
		/// </summary>
		/// <param name="nID">ID to be referenced by SetCurrentCursor</param>
		/// <param name="CursorShape">The cursor shape</param>
		void DefineCursor(int nID, CURSORSHAPE16 CursorShape, bool IsAlphaBlended, int CursorVersion);



		/// <summary>
		/// Set the currently active cursor
		/// </summary>
		/// <param name="ShapeID">Cursor ID to be used for future updates</param>
		void SetCurrentCursor(int ShapeID);

		/// <summary>
		/// Move mouse cursor
		/// </summary>
		void MoveCursor(int X, int Y, bool FlagSameAsMaster);



		/// <summary>
		/// Set the position of the caret
		/// </summary>
		/// <param name="caretRect">caret rectangle</param>
		void SetCaretPosition(RECT caretRect);




		/// <summary>
		/// Do a scroll type move - copy an area of the current display to an area on the current display
		/// </summary>
		/// <param name="from"></param>
		/// <param name="to"></param>
		void MoveRect(POINT from, RECT to);



		/// <summary>
		/// Change the graphics display mode
		/// </summary>
		void SetGraphicsMode(int Width, int Height, int BytesPerPixel);

		/// <summary>
		/// Chooses the bitmap format used for a given bytes-per-pixel value.
		/// </summary>
		BitmapFormatEnum GetBitmapFormat(int BytesPerPixel);

		
		/// <summary>
		/// Change the display mode to text mode with a specified number of rows and columns
		/// </summary>
		/// <param name="Rows">Number of text rows</param>
		/// <param name="Columns">Number of text columns</param>
		void SetTextMode(int Rows, int Columns);

		/// <summary>
		/// Used to display a screen of text given the characters to display.
		/// </summary>
		/// <param name="ScreenData">Characters and their attributes to display</param>
		void SetTextScreenData(CHARATTR[] ScreenData);






		/// <summary>
		/// Draws pending changes to the display.
		/// </summary>
		void Render();



		/// <summary>
		/// suspends rendering to speed up screen character dumps
		/// (draw everything to screen in one shot when EnableRender() is called again)
		/// </summary>
		void DisableRender();

		/// <summary>
		/// Restarts rendering after DisableRender and shows everything drawn in the meantime.
		/// </summary>
		void EnableRender();
		}

	}
