/*
 * Defines the clipboard formats this proxy handles, both as string names and as numeric
 * identifiers that serve as table keys elsewhere.
 */
using Proxy.Mono.Transport.MsgServer;
using Proxy.Mono.Utility.PrxCom;

namespace Proxy.Mono.Common.PrxDataObject
{
    public class ClipboardFormatNames
    {
        public static string Text = "Text";
        public static string Bitmap = "Bitmap";
        public static string Csv = "Csv";
        public static string Dib = "DeviceIndependentBitmap";
        public static string Html = "HTML Format";
        public static string Rtf = "Rich Text Format";
        public static string UnicodeText = "UnicodeText";
        public static string OemText = "OEMText";

        public ClipboardFormatNames()
        {

        }
    }

    public enum ClipboardFormat : int
    {
        CF_TEXT = 1,
        CF_BITMAP = 2,
        CF_OEMTEXT = 7,
        CF_DIB = 8,
        CF_UNICODETEXT = 13,

        /// <summary>
        /// RTF, HTML and CSV get fixed numbers just above CF_REGISTERED, so they never collide with
        /// the standard low-numbered formats.
        /// </summary>
        CF_REGISTERED = 0xC000,
        CF_RTF = 0xC001,
        CF_HTML = 0xC002,
        CF_CSV = 0xC003
    }
}
