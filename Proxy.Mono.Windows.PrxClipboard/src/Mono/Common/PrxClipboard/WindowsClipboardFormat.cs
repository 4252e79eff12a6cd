using System;

using Proxy.Mono.Common.PrxDataObject;

namespace Proxy.Mono.Common.PrxClipboard
{
    /// <summary>
    /// The Windows standard clipboard format numbers; formats from PRIVATE_FORMAT_END up are
    /// registered by name.
    /// </summary>
    public static class WindowsClipboardFormat
    {
        public const UInt32 CF_TEXT = (UInt32)ClipboardFormat.CF_TEXT;
        public const UInt32 CF_BITMAP = (UInt32)ClipboardFormat.CF_BITMAP;
        public const UInt32 CF_OEMTEXT = (UInt32)ClipboardFormat.CF_OEMTEXT;
        public const UInt32 CF_DIB = (UInt32)ClipboardFormat.CF_DIB;
        public const UInt32 CF_UNICODETEXT = (UInt32)ClipboardFormat.CF_UNICODETEXT;
        public const UInt32 PRIVATE_FORMAT_END = (UInt32)ClipboardFormat.CF_REGISTERED;
    }
}
