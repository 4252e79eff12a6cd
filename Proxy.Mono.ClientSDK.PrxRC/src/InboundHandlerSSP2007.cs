/*
 * Decodes the SSP2007 screen protocol from an incoming byte stream and applies each command to a
 * PrxGraphicsDisplay. InterpretNextCommand reads an opcode and a length, then hands off to a Do
 * method that reads its own payload as fixed-size structures through ReadIntoStruct, so the stream
 * position depends on each structure's marshalled size. A screen image may arrive split across one
 * start command and any number of continue commands. The partialRect and receiveBuffer fields
 * carry that state between calls until the whole rectangle is assembled and drawn as JPEG or
 * hextile. A short read anywhere raises EndOfStreamException.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Proxy.Mono.Transport.PrxNetClient.Asf;

namespace Proxy.Mono.ClientSDK.PrxRC
{
   public class InboundHandlerSSP2007 : InboundHandler
   {
      /// <summary>
      /// Filled by the enable command. RenderScreenRectangle reads its bits-per-pixel value again
      /// to choose the hextile pixel size. Until an enable command arrives it holds default field
      /// values.
      /// </summary>
      private SSP2007Protocol.SSP2007_DISPLAY_CONFIG displayConfig;
      /// <summary>
      /// Tracks the rectangle being assembled: RectSize is the total payload and PartSize is the
      /// number of bytes received so far. It is reset to a default value once the rectangle has
      /// been rendered.
      /// </summary>
      private SSP2007Protocol.SSP2007_SCREEN_PARTIAL_RECT_START partialRect;
      /// <summary>
      /// Holds the rectangle bytes being assembled. The start command sizes it to RectSize, and the
      /// continue command checks it against RectSize before copying into it.
      /// </summary>
      private Byte[] receiveBuffer;

      private BinaryReader reader;
      private PrxGraphicsDisplay display;
      private HextileDecoder hextileDecoder;

      /// <summary>
      /// One BinaryReader over the stream serves every read in this class. The hextile decoder is
      /// given the display formats for 2, 3 and 4, the same bytes-per-pixel kind of value that
      /// RenderScreenRectangle later passes to GetBitmapFormat.
      /// </summary>
      public InboundHandlerSSP2007 (Stream InStream, PrxGraphicsDisplay Display)
      {
         Debug.Log.WriteInfo (0x800000UL, "InboundHandlerSSP2007 construct");
         reader = new BinaryReader (InStream);
         receiveBuffer = null;
         display = Display;
         hextileDecoder = new HextileDecoder (Display.GetBitmapFormat (2), Display.GetBitmapFormat (3), Display.GetBitmapFormat (4));
      }

      /// <summary>
      /// Reads and applies exactly one command. The return value is always UMSC, which
      /// InboundManager compares with its current mode, so this handler never asks for a mode
      /// switch itself.
      /// </summary>
      public ScreenProtocol InterpretNextCommand ()
      {
         ScreenProtocol retValue = ScreenProtocol.UMSC;

         // Every command starts with a one-byte opcode followed by a 32-bit length. Both are
         // consumed here before dispatch, so each Do method begins reading at its own payload.
         SSP2007Protocol.Opcode opc = (SSP2007Protocol.Opcode)reader.ReadByte ();

         uint count = reader.ReadUInt32 ();

         Debug.Log.WriteInfo (0x800000UL, "InboundHandlerSSP2007.InterpretNextCommand opc = {0} (0x{1:x}) len={2}", opc.ToString (), opc, count);

         switch (opc) {
            case SSP2007Protocol.Opcode.OPC_SSP2007_ENABLE:
               DoEnable (count);
               break;
            case SSP2007Protocol.Opcode.OPC_SSP2007_START_PARTIAL_SCREENDATA:
               DoStartPartialScreenData (count);
               break;
            case SSP2007Protocol.Opcode.OPC_SSP2007_CONTINUE_PARTIAL_SCREENDATA:
               DoContinuePartialScreenData (count);
               break;
            case SSP2007Protocol.Opcode.OPC_SSP2007_SETDESKTOPCLIPRGN:
               DoSetDesktopClipRgn (count);
               break;
            case SSP2007Protocol.Opcode.OPC_SSP2007_POINTER_POSITION:
               DoPointerPosition (count);
               break;
            case SSP2007Protocol.Opcode.OPC_SSP2007_POINTER_SHAPE:
               DoPointerShape (count);
               break;
            case SSP2007Protocol.Opcode.OPC_SSP2007_POINTER_SHAPE_CACHED:
               DoPointerShapeCached (count);
               break;
            case SSP2007Protocol.Opcode.OPC_SSP2007_SCREENCOMPLETE:
               DoScreenComplete (count);
               break;
            case SSP2007Protocol.Opcode.OPC_SSP2007_METADATA:
               DoMetadata (count);
               break;
            case SSP2007Protocol.Opcode.OPC_SSP2007_MOVE_RECT:
               DoMoverect (count);
               break;
            // The length is not used to skip an unknown command, so any opcode without a case
            // stops interpretation with StreamCorruptException instead of reading from a
            // misaligned position.
            default:
               throw new StreamCorruptException (String.Format ("Unsupported opcode {0}", opc.ToString ()));
         }

         return retValue;
      }

      private void DoEnable (UInt32 count)
      {
         ReadIntoStruct (out displayConfig);

         // Allocates a full-screen buffer of height times width times whole bytes per pixel, for
         // example 768 * (1024 * (32 / 8)) = 3,145,728 bytes. The bits-per-pixel division
         // truncates, so 24 bits gives 3 bytes.
         receiveBuffer = new Byte[displayConfig.dpVertRes * (displayConfig.dpHorzRes * (displayConfig.nBitsPerPixel / 8))];

         // Switches the display to the same resolution and bytes per pixel; later JPEG and hextile
         // rectangles are drawn into this mode.
         display.SetGraphicsMode ((int)displayConfig.dpHorzRes, (int)displayConfig.dpVertRes, (int)(displayConfig.nBitsPerPixel / 8));
      }

      private void DoSetDesktopClipRgn (UInt32 count)
      {
         UInt32 nRects = 0;
         // The payload is a 32-bit rectangle count followed by that many RECT structures. All of
         // them are read before the empty check, so the stream stays aligned even when the count
         // is zero.
         nRects = reader.ReadUInt32 ();
         List<SSP2007Protocol.RECT> tmpList = new List<SSP2007Protocol.RECT> ();
         for (int i = 0; i < nRects; i++) {
            SSP2007Protocol.RECT r;
            ReadIntoStruct (out r);
            tmpList.Add (r);
         }
         if (nRects < 1) {
            return;
         }
         List<SSP2007Protocol.RECT> rects = new List<SSP2007Protocol.RECT> ();
         // Convert the rects to host/viewer readable format. They come as top|left {0,0} and length|width.
         //   Also do min/max to determine full window size.
         var rt = new SSP2007Protocol.RECT ();
         // The bounds start from the first rectangle's raw fields. Only rectangles from index 1
         // onward are converted to right/bottom coordinates and added to the list given to the
         // display.
         int fromLeft = tmpList [0].Left;
         int fromRight = tmpList [0].Right;
         int fromTop = tmpList [0].Top;
         int fromBottom = tmpList [0].Bottom;
         for (int i = 1; i < nRects; i++) {
            // Example: Left 1024, Top 0, Right 1280, Bottom 1024 becomes Right 2304 and Bottom
            // 1024 once the origin is added.
            rt.Left = tmpList [i].Left;
            rt.Top = tmpList [i].Top;
            rt.Right = tmpList [i].Right + rt.Left; // Convert from length|width
            rt.Bottom = tmpList [i].Bottom + rt.Top;
            rects.Add (rt);
            // Extend limits if needed
            if (rt.Left < fromLeft) fromLeft = rt.Left;
            if (rt.Right > fromRight) fromRight = rt.Right;
            if (rt.Top < fromTop) fromTop = rt.Top;
            if (rt.Bottom > fromBottom) fromBottom = rt.Bottom;
         }

         // Provide info that the new ClipRgn does not fit in the current window anymore
         if (fromLeft != tmpList [0].Left || fromRight != tmpList [0].Right || fromTop != tmpList [0].Top || fromBottom != tmpList [0].Bottom) {
            // The mismatch is only logged; the region below is still applied.
            Debug.Log.WriteInfo (0x800000UL, "ID_ONHOSTMULTIMONWARNING");
         }
         // The outer bounds passed here are always the full display size from the enable command,
         // not the min/max values computed above.
         display.SetDesktopClipRegion (new SSP2007Protocol.RECT (0, 0, (int)displayConfig.dpHorzRes, (int)displayConfig.dpVertRes), rects);
      }

      private void DoPointerShape (UInt32 count)
      {
         SSP2007Protocol.SSP2007_POINTER_SHAPE shape;
         Byte[] mouseShapeData = null;

         ReadIntoStruct (out shape);

         // The shape header is followed by csDataSize bytes of image data. They are read in one
         // call and checked, so a truncated stream ends the loop with EndOfStreamException.
         mouseShapeData = reader.ReadBytes ((int)shape.data.csDataSize);
         ValidateReadCount (mouseShapeData, shape.data.csDataSize);

         // The shape is stored under its ID before it is selected, which lets later cached-shape
         // commands select it by ID alone.
         CachePointerShape ((int)shape.data.shapeID, shape.data, mouseShapeData);
         display.SetCurrentCursor ((int)shape.data.shapeID);
         // The last argument is true only when every bit of MOUSE_CONTROL_SAME_AS_MASTER is set in
         // the header flags.
         display.MoveCursor ((int)shape.hdr.PosX, (int)shape.hdr.PosY, (shape.hdr.Flags & SSP2007Protocol.MOUSE_CONTROL_FLAGS.MOUSE_CONTROL_SAME_AS_MASTER) == SSP2007Protocol.MOUSE_CONTROL_FLAGS.MOUSE_CONTROL_SAME_AS_MASTER);
      }

      private void DoStartPartialScreenData (UInt32 count)
      {
         Byte[] part = null;

         ReadIntoStruct (out partialRect);

         // A first part larger than the whole rectangle is rejected before any allocation or copy
         // takes place.
         if (partialRect.PartSize > partialRect.RectSize) {
            throw new StreamCorruptException (String.Format ("Partial screen data size {0} exceeds rectangle size {1}", partialRect.PartSize, partialRect.RectSize));
         }

         // A fresh buffer replaces any earlier one, so an unfinished previous rectangle is
         // dropped.
         receiveBuffer = new Byte[partialRect.RectSize];

         // A zero-length first part leaves the buffer empty and waits for continue commands to
         // fill it.
         if (partialRect.PartSize > 0) {
            part = reader.ReadBytes ((int)partialRect.PartSize);
            ValidateReadCount (part, partialRect.PartSize);

            Buffer.BlockCopy (part, 0, receiveBuffer, 0, part.Length);

            // If the whole rectangle came in one part, it is rendered at once. Otherwise
            // partialRect keeps PartSize as the offset where the next continue command writes.
            if (partialRect.PartSize == partialRect.RectSize) {
               SSP2007Protocol.SSP2007_SCREEN_RECT rect = new SSP2007Protocol.SSP2007_SCREEN_RECT ();
               rect.RectSize = partialRect.RectSize;
               rect.RectInfo = partialRect.RectInfo;
               rect.PictureType = partialRect.PictureType;
               rect.ulBitmapID = partialRect.ulBitmapID;
               RenderScreenRectangle (receiveBuffer, rect);

               partialRect = new SSP2007Protocol.SSP2007_SCREEN_PARTIAL_RECT_START ();
            }
         }
      }

      private void DoContinuePartialScreenData (UInt32 count)
      {
         SSP2007Protocol.SSP2007_SCREEN_PARTIAL_RECT_CONTINUE continueData;
         Byte[] part;

         ReadIntoStruct (out continueData);
         if (continueData.PartSize > 0) {
            // These checks keep the copy inside the buffer: a start command must have allocated
            // it, and the new part must fit in what remains. Example: with RectSize 1000 and 400
            // bytes already received, at most 600 more are allowed, so a part of 700 throws.
            if (receiveBuffer == null
                || partialRect.PartSize > partialRect.RectSize
                || continueData.PartSize > partialRect.RectSize - partialRect.PartSize
                || partialRect.RectSize > (UInt32)receiveBuffer.Length) {
               throw new StreamCorruptException (String.Format ("Partial screen data size {0} exceeds remaining rectangle size", continueData.PartSize));
            }

            part = reader.ReadBytes ((int)continueData.PartSize);
            ValidateReadCount (part, continueData.PartSize);

            // Bytes are appended at the current PartSize offset, which then advances. For example,
            // 400 + 600 reaches 1000, matches RectSize and triggers rendering.
            Buffer.BlockCopy (part, 0, receiveBuffer, (int)partialRect.PartSize, (int)continueData.PartSize);
            partialRect.PartSize += continueData.PartSize;

            if (partialRect.PartSize == partialRect.RectSize) {
               SSP2007Protocol.SSP2007_SCREEN_RECT rect = new SSP2007Protocol.SSP2007_SCREEN_RECT ();
               rect.RectSize = partialRect.RectSize;
               rect.RectInfo = partialRect.RectInfo;
               rect.PictureType = partialRect.PictureType;
               rect.ulBitmapID = partialRect.ulBitmapID;
               RenderScreenRectangle (receiveBuffer, rect);
               // After the buffer is released and partialRect reset, a further continue command
               // without a new start fails the null check above.
               receiveBuffer = null;
               partialRect = new SSP2007Protocol.SSP2007_SCREEN_PARTIAL_RECT_START ();
            }
         }
      }

      public void DoPointerPosition (UInt32 count)
      {
         SSP2007Protocol.SSP2007_POINTER_POSITION position;

         ReadIntoStruct (out position);

         // Moves the cursor without changing its shape; the flags are tested the same way as in
         // DoPointerShape.
         display.MoveCursor ((int)position.PosX, (int)position.PosY, ((position.Flags & SSP2007Protocol.MOUSE_CONTROL_FLAGS.MOUSE_CONTROL_SAME_AS_MASTER) == SSP2007Protocol.MOUSE_CONTROL_FLAGS.MOUSE_CONTROL_SAME_AS_MASTER));
         Debug.Log.WriteInfo (0x800000UL, "MOVE MOUSE: {0} {1}", position.PosX, position.PosY);
      }


      private void DoPointerShapeCached (UInt32 count)
      {
         SSP2007Protocol.SSP2007_POINTER_SHAPE_CACHED shapeCached;

         ReadIntoStruct (out shapeCached);

         // Only selects a shape ID defined earlier by DoPointerShape; no image data follows this
         // structure.
         display.SetCurrentCursor ((int)shapeCached.shapeID);
         display.MoveCursor ((int)shapeCached.hdr.PosX, (int)shapeCached.hdr.PosY, ((shapeCached.hdr.Flags & SSP2007Protocol.MOUSE_CONTROL_FLAGS.MOUSE_CONTROL_SAME_AS_MASTER) == SSP2007Protocol.MOUSE_CONTROL_FLAGS.MOUSE_CONTROL_SAME_AS_MASTER));
         Debug.Log.WriteInfo (0x800000UL, "MOVE MOUSE: {0} {1}", (int)shapeCached.hdr.PosX, (int)shapeCached.hdr.PosY);
      }

      private void DoScreenComplete (UInt32 count)
      {
         // Nothing beyond the opcode and length is read here; the command only asks the display to
         // present what earlier rectangles drew.
         display.Render ();
      }

      private void DoMetadata (UInt32 count)
      {
         SSP2007Protocol.SSP2007_METADATA metaData;

         ReadIntoStruct (out metaData);

         Debug.Log.WriteInfo (0x800000UL, "METADATA: Opcode({0}), Size({1} bytes)", metaData.MetadaOpcode, metaData.DataSize);
         // Only the caret-position subtype is parsed, by reading its structure. For every other
         // subtype, DataSize bytes are read and discarded so the next opcode is read from the
         // right place.
         if ((SSP2007Protocol.MetadataOpcode)metaData.MetadaOpcode == SSP2007Protocol.MetadataOpcode.METAOPC_SSP2007_CARET_POSITION) {
            SSP2007Protocol.SSP2007_CARET_POSITION caretPos;

            ReadIntoStruct (out caretPos);
            Debug.Log.WriteInfo (0x800000UL, "METADATA Caret Position: {0}x{1} - {2}x{3}", caretPos.CaretRect.Left, caretPos.CaretRect.Top, caretPos.CaretRect.Right, caretPos.CaretRect.Bottom);
            display.SetCaretPosition (caretPos.CaretRect);
         } else if (metaData.DataSize > 0) {
            Byte[] skipped = reader.ReadBytes ((int)metaData.DataSize);
            ValidateReadCount (skipped, (UInt32)metaData.DataSize);
         }
      }

      private void DoMoverect (UInt32 count)
      {
         SSP2007Protocol.SSP2007_MOVE_RECT moveRect;

         ReadIntoStruct (out moveRect);
         Debug.Log.WriteInfo (0x800000UL, "MOVERECT: {0}x{1} to {2}x{3} - {4}x{5}", moveRect.from.X, moveRect.from.Y, moveRect.to.Left, moveRect.to.Top, moveRect.to.Right, moveRect.to.Bottom);
         // Passes both positions to the display and renders at once, without waiting for a
         // screen-complete command.
         display.MoveRect (moveRect.from, moveRect.to);
         display.Render ();
      }

      private void RenderScreenRectangle (Byte[] Buf, SSP2007Protocol.SSP2007_SCREEN_RECT Rect)
      {
         // The high four bits are flags; the picture type is the value below them.
         SSP2007Protocol.PICTURE_TYPE pictureType = Rect.PictureType & (SSP2007Protocol.PICTURE_TYPE)0x0FFFFFFF;

         // Types other than JPEG and hextile are logged and skipped, so their bytes are consumed
         // but never drawn.
         if (pictureType != SSP2007Protocol.PICTURE_TYPE.PICTURETYPE_JPEG
             && pictureType != SSP2007Protocol.PICTURE_TYPE.PICTURETYPE_HEXTILE) {
            Debug.Log.WriteInfo (0x800000UL, "UNKNOWN/UNSUPPORTED PICTURE TYPE: {0}", Rect.PictureType);
            return;
         }

         // Width and height come from the rectangle's edges; for example, Left 100 and Right 164
         // give a width of 64.
         int width = (Rect.RectInfo.Right - Rect.RectInfo.Left);
         int height = (Rect.RectInfo.Bottom - Rect.RectInfo.Top);

         // currently, hextile pixel format is dependent upon display pixel format
         int pf = (int)(displayConfig.nBitsPerPixel / 8);
         // Bytes per destination row: a width of 64 at 4 bytes per pixel gives 256.
         long scanWidth = width * pf;

         if (pictureType == SSP2007Protocol.PICTURE_TYPE.PICTURETYPE_JPEG) {
            // Only the top-left corner goes with the JPEG bytes; the width and height computed
            // above are not used for this type.
            display.SetDisplayJPEG (Buf, (int)Rect.RectInfo.Left, (int)Rect.RectInfo.Top);
         } else if (pictureType == SSP2007Protocol.PICTURE_TYPE.PICTURETYPE_HEXTILE) {
            // Hextile data is decoded into a separate width-by-height buffer in the display's
            // pixel size. It is then placed at the rectangle's position using the matching bitmap
            // format.
            Byte[] dstBuf = hextileDecoder.GenerateDestinationBuffer (width, height, pf);

            using (MemoryStream s = new MemoryStream (Buf))
               using (BinaryReader r = new BinaryReader (s)) {
                  hextileDecoder.DecodeHextiles (pf, r, dstBuf, dstBuf.Length, (int)scanWidth, new SSP2007Protocol.RECT (0, 0, width, height), false);

                  display.SetDisplayBitmap (dstBuf, Rect.RectInfo, display.GetBitmapFormat (pf));
               }
         }

         // Every drawn rectangle triggers a render, in addition to the render from the
         // screen-complete command.
         display.Render ();
      }

      private void CachePointerShape (Int32 ShapeID, SSP2007Protocol.SSP2007_POINTER_SHAPE_DATA Shape, Byte[] MouseShapeData)
      {

         SSP2007Protocol.CURSORSHAPE16 sData;
         int stride = 6;
         bool bMono = (Shape.isColorCursor == 0);

         // Mono cursors hold two stacked masks, so their mask size doubles. With 32 rows of 4
         // bytes, a mono cursor gives 256 bytes and a color cursor gives 128.
         int mSize = bMono ? (Shape.csHeight * 2 * Shape.csMonoWidthBytes) : (Shape.csHeight * Shape.csMonoWidthBytes);

         int cSize = (Shape.csHeight * Shape.csColorWidthBytes);

         // A negative size leaves the cursor undefined and returns early.
         if ((mSize < 0) || (cSize < 0)) {
            return;
         }

         sData.csHotX = (short)Shape.csHotX;
         sData.csHotY = (short)Shape.csHotY;
         sData.csWidth = (short)Shape.csWidth;
         sData.csHeight = (short)Shape.csHeight;
         // Mono and color cursors differ only in their plane and bit-depth fields; both take the
         // mask row width from csMonoWidthBytes.
         if (bMono) {
            sData.csPlanes = (byte)Shape.csMonoPlanes;
            sData.csBitsPixel = (byte)Shape.csMonoBitsPixel;
            sData.csMaskWidthBytes = (short)Shape.csMonoWidthBytes;
         } else {
            sData.csPlanes = Shape.csColorPlanes;
            sData.csBitsPixel = Shape.csColorBitsPixel;
            sData.csMaskWidthBytes = (short)Shape.csMonoWidthBytes;
         }

         // The image bytes are passed exactly as read from the stream, without mSize or cSize
         // being used to split them.
         sData.csBits = MouseShapeData;
         display.DefineCursor (ShapeID, sData, false, stride);
      }

      /// <summary>
      /// Reads exactly the marshalled size of T and converts it with Util.BufferToStruct. Each
      /// structure's layout therefore decides how many stream bytes a command consumes.
      /// </summary>
      private void ReadIntoStruct<T> (out T StructureObj)
      {
         int dataSize = Marshal.SizeOf (typeof (T));
         Byte[] data = reader.ReadBytes (dataSize);

         ValidateReadCount (data, dataSize);

         StructureObj = Util.BufferToStruct<T> (data);
      }

      private void ValidateReadCount (Byte[] Buffer, Int32 ExpectedSize)
      {
         ValidateReadCount (Buffer, (UInt32)ExpectedSize);
      }

      private void ValidateReadCount (Byte[] Buffer, UInt32 ExpectedSize)
      {
         // BinaryReader.ReadBytes returns fewer bytes at the end of the stream. The
         // EndOfStreamException thrown here is what InboundManager treats as the normal way out of
         // its loop.
         if (Buffer.Length != ExpectedSize) {
            throw new EndOfStreamException ();
         }
      }

   }
}
