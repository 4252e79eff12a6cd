/*
 * Converts text to and from Windows clipboard format entries kept by the ProxyDataObject base.
 * CacheClipboardString stores one string under two formats, UTF-16 as CF_UNICODETEXT and ASCII as
 * CF_TEXT. Each is zero-terminated, announced through DelayRenderData and then filled through
 * CacheData. FormatName and FormatValue map format numbers to display names and decoded values.
 * RenderToString searches the base's formats_ collection for a text entry that holds data and
 * returns it without trailing terminators.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Proxy;
using Proxy.Mono.Common.PrxClipboard;
using Proxy.Mono.Common.PrxDataObject;
using Proxy.Mono.Utility.SymeVio;

namespace Proxy.Mono.Common.PrxClipboard
{
    public class ProxyDataObjectForWindows : ProxyDataObject
    {
        private InstanceLogger instanceLogger;

        public ProxyDataObjectForWindows()
            : base()
        {
        }

        public void CacheClipboardString(string contentString)
        {
            // Both entries carry the same text, so a reader asking for either Unicode or plain
            // text finds it.
            CacheClipboardUnicodeString(contentString);
            CacheClipboardASCIIString(contentString);
        }

        private void CacheClipboardUnicodeString(string contentString)
        {
            UInt32 format = WindowsClipboardFormat.CF_UNICODETEXT;
            
            // Add NULL bytes for termination characters Unicode uses 2 bytes and ASCII uses 1 byte
            Byte[] tmp1 = Encoding.Unicode.GetBytes(contentString);
            // New byte arrays are zero-filled, so the two extra bytes form the UTF-16 terminator:
            // "Hi" encodes to 4 bytes and padData is 6 bytes ending in two zeros.
            byte[] padData = new byte[tmp1.Length + 2];
            tmp1.CopyTo(padData, 0);

            if (padData != null)
            {
                // The announced size is the padded length, terminator included; formats at or
                // above PRIVATE_FORMAT_END get an empty name instead of the FormatName lookup.
                this.DelayRenderData(format, format >= WindowsClipboardFormat.PRIVATE_FORMAT_END ? "" : FormatName(format), 1/*FormatEtc.DATA_CONTENT*/, 1/*DVASPECT.DVASPECT_CONTENT*/, (UInt32)padData.Count());
                this.CacheData(format, padData);
            }
        }

        private void CacheClipboardASCIIString(string contentString)
        {
            UInt32 format = WindowsClipboardFormat.CF_TEXT;

            // Add NULL bytes for termination characters Unicode uses 2 bytes and ASCII uses 1 byte
            byte[] tmp1 = Encoding.ASCII.GetBytes(contentString);
            // ASCII encoding turns each non-ASCII character into '?', so "é" becomes one byte; the
            // single extra zero byte terminates the text.
            byte[] padData = new byte[tmp1.Length + 1];
            tmp1.CopyTo(padData, 0);

            if (padData != null)
            {
                this.DelayRenderData(format, format >= WindowsClipboardFormat.PRIVATE_FORMAT_END ? "" : FormatName(format), 1/*FormatEtc.DATA_CONTENT*/, 1/*DVASPECT.DVASPECT_CONTENT*/, (UInt32)padData.Count());
                this.CacheData(format, padData);
            }
        }

        public override UInt32 FormatFromName(string format)
        {
            // Only the Unicode text name is recognized; every other name, plain Text included,
            // gives 0.
            if (format == ClipboardFormatNames.UnicodeText)
            {
                return WindowsClipboardFormat.CF_UNICODETEXT;
            }

            return 0;
        }

        public override Byte[] DataFromObject(UInt32 format, Object obj)
        {
            // No object conversion is done here; every format yields null.
            return null;
        }

        public override String FormatName(UInt32 format)
        {
            switch (format)
            {
                case WindowsClipboardFormat.CF_TEXT:
                    return ClipboardFormatNames.Text;

                case WindowsClipboardFormat.CF_OEMTEXT:
                    return ClipboardFormatNames.OemText;

                case WindowsClipboardFormat.CF_UNICODETEXT:
                    return ClipboardFormatNames.UnicodeText;

                case WindowsClipboardFormat.CF_BITMAP:
                    return ClipboardFormatNames.Bitmap;

                case WindowsClipboardFormat.CF_DIB:
                    return ClipboardFormatNames.Dib;

                // These three numeric formats map to the Csv, Rtf and Html names; anything
                // unmatched gets the literal "Invalid Format" rather than null.
                case 49155:
                    return ClipboardFormatNames.Csv;

                case 49153:
                    return ClipboardFormatNames.Rtf;

                case 49154:
                    return ClipboardFormatNames.Html;

                default:
                    return "Invalid Format";
            }
        }

        public override Object FormatValue(UInt32 format, FormatEtc fmtetc)
        {
            // Entries without data give null before any decoding is attempted.
            if (fmtetc.data_ == null)
            {
                return null;
            }

            switch (format)
            {
                // Unlike RenderToString, the decoded text keeps its terminator; bitmap formats
                // give null and unknown formats the "Invalid Format" string.
                case WindowsClipboardFormat.CF_TEXT:
                    return Encoding.ASCII.GetString(fmtetc.data_);

                case WindowsClipboardFormat.CF_OEMTEXT:
                    return Encoding.ASCII.GetString(fmtetc.data_);

                case WindowsClipboardFormat.CF_UNICODETEXT:
                    return Encoding.Unicode.GetString(fmtetc.data_);

                case WindowsClipboardFormat.CF_BITMAP:
                    return null;

                case WindowsClipboardFormat.CF_DIB:
                    return null;

                default:
                    return "Invalid Format";
            }
        }

        public override UInt32 RegisterFormat(string formatName)
        {
            // No registration takes place; any name gets UInt32.MaxValue.
            return UInt32.MaxValue;
        }

        public string RenderToString()
        {
            // Entries whose format is not one of the three text formats are skipped, and null is
            // returned when no entry qualifies.
            foreach (var fmt in formats_)
            {
                if (fmt.Value.data_ != null)
                {
                    switch (fmt.Key)
                    {
                        // The text ends at its terminator (CacheClipboardString adds one).
                        case WindowsClipboardFormat.CF_TEXT:
                            return Encoding.ASCII.GetString(fmt.Value.data_).TrimEnd('\0');

                        case WindowsClipboardFormat.CF_OEMTEXT:
                            return Encoding.ASCII.GetString(fmt.Value.data_).TrimEnd('\0');

                        case WindowsClipboardFormat.CF_UNICODETEXT:
                            // TrimEnd drops every trailing '\0': the 6 bytes cached for "Hi"
                            // decode to "Hi\0", which becomes "Hi".
                            return Encoding.Unicode.GetString(fmt.Value.data_).TrimEnd('\0');
                    }
                }
            }

            return null;
        }

        private InstanceLogger Log
        {
            get
            {
                // Created on first use and reused afterwards, wrapping the shared Debug.Log with
                // this instance.
                if (instanceLogger == null)
                {
                    instanceLogger = new InstanceLogger(Debug.Log, this);
                }

                return instanceLogger;
            }
        }
    }
}
