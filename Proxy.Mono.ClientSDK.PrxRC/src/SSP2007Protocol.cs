/*
 * Holds the numeric codes and message layouts of the SSP2007 protocol: opcodes for enabling, clip
 * regions, full, partial and cached screen images, moved rectangles, pointer position and shape,
 * and metadata such as the caret. A partial image starts with a header carrying the rectangle and
 * the size of its first part, and continue headers follow that give only the size of each next
 * part. Both pointer shape messages share a position header, then carry either full shape data or
 * a cached shape id. Only three structs set byte packing explicitly; the others keep the runtime's
 * default alignment.
 */
using System;
using System.Runtime.InteropServices;

namespace Proxy.Mono.ClientSDK.PrxRC
{
    public class SSP2007Protocol
    {
        //Maximum number of cached cursor shapes
        public const int SSP2007_MAXIMUM_CACHED_POINTERS = 128;

        //SSP2007 Opcodes
        public enum Opcode
        {
            /// <summary>
            /// These explicit values are the protocol's numeric codes; any conversion between raw
            /// opcodes and this enum depends on them staying as written.
            /// </summary>
            OPC_SSP2007_ENABLE = 32,
            OPC_SSP2007_SETDESKTOPCLIPRGN = 33,
            OPC_SSP2007_SCREENCOMPLETE = 34,
            OPC_SSP2007_SCREENDATA = 48,
            OPC_SSP2007_START_PARTIAL_SCREENDATA = 49,
            OPC_SSP2007_CONTINUE_PARTIAL_SCREENDATA = 50,
            OPC_SSP2007_SCREENDATA_CACHED = 51,
            OPC_SSP2007_START_PATTERN_PARTIAL_SCREENDATA = 52,
            OPC_SSP2007_CONTINUE_PATTERN_PARTIAL_SCREENDATA = 53,
            OPC_SSP2007_POINTER_POSITION = 64,
            OPC_SSP2007_POINTER_SHAPE = 65,
            OPC_SSP2007_POINTER_SHAPE_CACHED = 66,
            OPC_SSP2007_METADATA = 67,
            OPC_SSP2007_MOVE_RECT = 68,
        }

        //SSP2007 Metadata Opcodes
        public enum MetadataOpcode
        {
            METAOPC_SSP2007_CARET_POSITION = 32,
        }

        //Spec defines 32 bit unsigned for pixel type
        [Flags]
        public enum PICTURE_TYPE : uint
        {
            /// <summary>
            /// The top four bits are independent flags that can be OR-ed onto a picture format,
            /// e.g. PICTURETYPE_JPEG | PICTURETYPE_CLEAR_SCREEN is 0x20000003; the uint base type
            /// is what lets 0x80000000 fit.
            /// </summary>
            PICTURETYPE_CLEAR_BUFF = 0x10000000,
            PICTURETYPE_CLEAR_SCREEN = 0x20000000,
            PICTURETYPE_PUT_THROUGH_BUFF = 0x40000000,
            SCREEN_SEND_COMPLETED = 0x80000000,

            /// <summary>
            /// The low values form a single format number, not bit flags: 3 equals 1 | 2, so a
            /// format must be compared only after the top flag bits are masked off.
            /// </summary>
            PICTURETYPE_BMP = 1,
            PICTURETYPE_BMP_XOR = 2,
            PICTURETYPE_JPEG = 3,
            PICTURETYPE_HDPHOTO = 4,
            PICTURETYPE_HEXTILE = 5,
            PICTURETYPE_JPEG2000 = 6,
        }

        //SSP2007 Structures

        [Flags]
        public enum MOUSE_CONTROL_FLAGS : uint
        {
            MOUSE_CONTROL_SAME_AS_MASTER = 1
        }

        //---------------------------------------------------------------------
        //  Desktop Clipping Region Structures
        //---------------------------------------------------------------------

        public struct RECT
        {
            public RECT(int L, int T, int R, int B)
            {
                Left = L;
                Top = T;
                Right = R;
                Bottom = B;
            }

            /// <summary>
            /// Width is Right minus Left, e.g. Left 10 and Right 110 give 100; it is negative when
            /// Right is below Left, and Height works the same way.
            /// </summary>
            public Int32 Width { get { return Right - Left; } }
            public Int32 Height { get { return Bottom - Top; } }

            public Int32 Left, Top, Right, Bottom;
        }

        public struct POINT
        {
            public POINT(Int32 x, Int32 y)
            {
                X = x;
                Y = y;
            }

            public Int32 X, Y;
        }

        public struct CURSORSHAPE16
        {
            public Int16 csHotX;
            public Int16 csHotY;
            public Int16 csWidth;
            public Int16 csHeight;
            public Int16 csMaskWidthBytes;
            public byte csPlanes;
            public byte csBitsPixel;
            /// <summary>
            /// This field holds a reference to the bitmap array, so the struct's own size does not
            /// include the bitmap bytes.
            /// </summary>
            public byte[] csBits;
        }

        //---------------------------------------------------------------------
        //  Display Configuration Structures
        //---------------------------------------------------------------------
        public struct SSP2007_DISPLAY_CONFIG
        {
            public UInt32 nProtocolVersion;
            public UInt32 dpHorzRes;        //Number of pixels per horizontal line
            public UInt32 dpVertRes;        //Number of horizontal lines
            public UInt32 nBitsPerPixel;
            public UInt32 nCacheElements;
            public UInt32 nCursorCacheElements;
            public UInt32 reserved_one;
            public UInt32 reserved_two;
        }

        //---------------------------------------------------------------------
        //  Desktop Image Structures
        //---------------------------------------------------------------------
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SSP2007_SCREEN_RECT
        {
            /// <summary>
            /// With Pack = 1 there is no padding: 4 + 4 + 16 + 4 gives 28 bytes.
            /// </summary>
            public UInt32 RectSize;
            public PICTURE_TYPE PictureType;
            public RECT RectInfo;
            public UInt32 ulBitmapID;
        }

        public struct SSP2007_SCREEN_PARTIAL_RECT_START
        {
            /// <summary>
            /// It has the same leading fields as SSP2007_SCREEN_RECT, plus the size of the first
            /// part.
            /// </summary>
            public UInt32 RectSize;
            public PICTURE_TYPE PictureType;
            public RECT RectInfo;
            public UInt32 ulBitmapID;
            public UInt32 PartSize;       /* Size of initial data part following this header */
        }

        public struct SSP2007_SCREEN_PARTIAL_RECT_CONTINUE
        {
            public UInt32 PartSize;       /*  Size of data following this command */
        }

        public struct SSP2007_MOVE_RECT
        {
            public POINT from;
            public RECT to;
        }
 
        //---------------------------------------------------------------------
        //  Mouse Pointer Structures
        //---------------------------------------------------------------------
        public struct SSP2007_POINTER_POSITION
        {
            public UInt32 PosX;
            public UInt32 PosY;
            /// <summary>
            /// Holds MOUSE_CONTROL_FLAGS bits, of which only MOUSE_CONTROL_SAME_AS_MASTER is
            /// defined.
            /// </summary>
            public MOUSE_CONTROL_FLAGS Flags;
        }

        public struct SSP2007_POINTER_SHAPE_DATA
        {
            public Int32 shapeID;
            public UInt16 isColorCursor;
            public UInt16 csHotX;
            public UInt16 csHotY;
            public UInt16 csWidth;
            public UInt16 csHeight;
            public UInt16 csMonoWidthBytes;
            public byte csMonoPlanes;
            public byte csMonoBitsPixel;
            public UInt16 csColorWidthBytes;
            public byte csColorPlanes;
            public byte csColorBitsPixel;
            public UInt16 csDataSize;
        }
        public struct SSP2007_POINTER_SHAPE
        {
            /// <summary>
            /// It has the same position header as SSP2007_POINTER_SHAPE_CACHED; the two differ only
            /// in carrying full shape data or just a shape id.
            /// </summary>
            public SSP2007_POINTER_POSITION hdr;
            public SSP2007_POINTER_SHAPE_DATA data;
        }
        
        public struct SSP2007_POINTER_SHAPE_CACHED
        {
            public SSP2007_POINTER_POSITION hdr;
            public Int32 shapeID;
        }

        //---------------------------------------------------------------------
        //  Caret/Metadata Structures
        //---------------------------------------------------------------------
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SSP2007_METADATA
        {
            /// <summary>
            /// This field is a raw UInt16 rather than MetadataOpcode, so
            /// METAOPC_SSP2007_CARET_POSITION needs a cast. With Pack = 1 the struct is 2 + 4 = 6
            /// bytes, where default alignment would pad it to 8.
            /// </summary>
            public UInt16 MetadaOpcode;
            public UInt32 DataSize;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SSP2007_CARET_POSITION
        {
            public RECT CaretRect;
        }
    }
}
