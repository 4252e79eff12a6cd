/*
 * Moves clipboard data between the macOS general pasteboard and a dataset keyed by numeric format,
 * and drives two sheet dialogs. Reading goes from a pasteboard item through FormatFromName and
 * DataFromObject, which produce bytes with Windows line endings and a trailing zero, into the
 * cache. Writing goes from cached bytes through NameFromFormat to a type name, then DeclareTypes,
 * then SetDataForType strings with Mac line endings. CacheClipboard, RenderToClipboard and
 * GetChangeCount run their pasteboard work on the main thread with InvokeOnMainThread.
 * ClipboardServicesForMac polls the change count every 500 ms to raise ContentsChanged, and it
 * mutes polling while it writes a dataset fetched from the message server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AppKit;
using Foundation;
using PROXY_Pro.Common;
using Proxy;
using Proxy.Mono.Transport.MsgServer;
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Utility;
using Proxy.Mono.Utility.PrxCom;

namespace Proxy
{
	/// <summary>
	/// Root logger for this file; the Log properties below wrap it in per-instance loggers.
	/// </summary>
	public static class Debug
	{
		public static SymeVio.Logger Log = new SymeVio.Logger ("Master");
	}
}

namespace Proxy.Mono.Common.PrxClipboard
{
	/// <summary>
	/// Holds one clipboard dataset in the inherited formats_ table, keyed by format number, and
	/// converts it to and from pasteboard strings. Text formats carry content; Bitmap and Dib yield
	/// no data in either direction.
	/// </summary>
	public class ProxyDataObjectForMac : PrxDataObject.ProxyDataObject
	{
		SymeVio.InstanceLogger instanceLogger;

		public ProxyDataObjectForMac ()
		{
		}

		/// <summary>
		/// InvokeOnMainThread waits for the delegate to finish, so ret holds the count when it is
		/// returned. The polling service compares successive values of this count to detect
		/// clipboard changes.
		/// </summary>
		public static nint GetChangeCount() {
			nint ret = 0;
			NSApplication.SharedApplication.InvokeOnMainThread (() => {
				ret = NSPasteboard.GeneralPasteboard.ChangeCount;
			});
			return ret;
		}

		public void FinishedWithDataProvider (NSPasteboard pasteboard) {
			// don't clear the cache
		}

		/// <summary>
		/// Serves a type requested lazily by the pasteboard. The type name is mapped back to a
		/// format number, its entry is looked up in formats_, and FormatValue decodes the cached
		/// bytes into the string that is handed over. Only Text, OemText and UnicodeText decode to
		/// their content.
		/// </summary>
		public void ProvideDataForType (NSPasteboard pasteboard, NSPasteboardItem item, string type)
		{
			var fmt = FormatFromName (type); 
			PrxDataObject.FormatEtc fmtetc = formats_ [fmt];
			string val = (string)FormatValue (fmt, fmtetc);
			pasteboard.SetStringForType (val, type);
		}

		/// <summary>
		/// Builds a bitmask with one bit per recognized format the item offers. For example, format
		/// number 13 sets bit 13 (value 8192). Numbers of 32 and above cannot fit in a uint mask,
		/// so later redundancy checks never see them.
		/// </summary>
		uint MapFormats(NSPasteboardItem item) {
			uint formats = 0;
			foreach (var type in item.Types) {
				uint fmt = FormatFromName (type);
				// We can only map between 0 and 31
				if (fmt > 0 && fmt < 32)
					formats |= (1u << (int)fmt);
			}
			return formats;
		}

		/// <summary>
		/// Formats of 32 or more have no bit, so they are never reported as duplicates.
		/// </summary>
		bool IsDuplicateFormat(uint fmt,uint formats) {
			// already seen
			if (fmt < 32 && ((1 << (int)fmt) & formats) != 0)
				return true;
			return false;
		}

		/// <summary>
		/// formats is the item's full mask from MapFormats, so a Dib listed after a Bitmap still
		/// suppresses the earlier Bitmap.
		/// </summary>
		bool IsRedundantFormat (uint fmt, uint formats) {
			// a bitmap is redundant when a dib is present
			if ((fmt == (uint)PrxDataObject.StandardClipboardFormat.Bitmap) &&
			    ((formats & (1u << (int)PrxDataObject.StandardClipboardFormat.Dib)) != 0))
				return true;
			return false;
		}

		/// <summary>
		/// Runs on the main thread, as CacheClipboard arranges, and reads only the first pasteboard
		/// item. prefmts is fixed up front for the Bitmap/Dib check, while immfmts grows as formats
		/// are cached. An item listing public.text, public.plain-text and public.utf8-plain-text
		/// maps all three to UnicodeText, so only the first one listed is read.
		/// </summary>
		void CacheClipboardImpl() {
			var pb = NSPasteboard.GeneralPasteboard;
			foreach (var item in pb.PasteboardItems) {
				// mac apps often advertise different type sets per pasteboard item
				// so more typical is one type per item.  But this implementation
				// cheerfully colates all of the items into one dataset if it sees
				// repeated formats.  It prefers the first instance of a format set.
				uint prefmts = MapFormats (item);
				uint immfmts = 0;
				foreach (var pbtype in item.Types) {
					uint fmt = FormatFromName (pbtype);
					if (fmt > 0 &&
					    !IsDuplicateFormat (fmt, immfmts) &&
					    !IsRedundantFormat (fmt, prefmts)) {

						// we recognize the name
						var data = DataFromObject (fmt, pbtype, item);
						if (data != null) {
							// Registers the format with its byte count before the bytes are
							// cached. Formats at or above RegisteredFormatStart carry their name;
							// standard formats get an empty string.
							DelayRenderData (fmt,
							                 (fmt >= (uint)PrxDataObject.StandardClipboardFormat.RegisteredFormatStart) ?
							                 FormatName (fmt) : "",
							                 1, 1, (uint)data.Count ());
							CacheData (fmt, data);
							// The bit is set only after a successful read, so a later type with
							// the same format still gets its turn if an earlier read returned
							// null.
							if (fmt < 32)
								immfmts |= 1u << (int)fmt;
						}
					}
				}
				// sloppy, but break once we've seen 1 item
				break;
			}
		}

		/// <summary>
		/// Returns only after the main thread has finished caching, so the object is already filled
		/// when CaptureLocalClipboard hands it out.
		/// </summary>
		public void CacheClipboard() {
			NSApplication.SharedApplication.InvokeOnMainThread (() => {
				CacheClipboardImpl();
			});
		}

		/// <summary>
		/// Strips a leading "public." so UTI names and bare names both match. For example,
		/// "public.utf8-plain-text" becomes "utf8-plain-text" and maps to UnicodeText.
		/// "com.apple.traditional-mac-plain-text" has no such prefix and is matched as given; any
		/// other name yields Invalid.
		/// </summary>
		public override uint FormatFromName (string format)
		{
			if (format.StartsWith ("public."))
				format = format.Substring (7);
			switch (format) {
			case "html":
				return (uint)PrxDataObject.StandardClipboardFormat.ExtendedHtml;
			case "rtf":
				return (uint)PrxDataObject.StandardClipboardFormat.ExtendedRtf;
			case "com.apple.traditional-mac-plain-text":
				return (uint)PrxDataObject.StandardClipboardFormat.Text;
			case "text":
			case "plain-text":
			case "utf8-plain-text":
				return (uint)PrxDataObject.StandardClipboardFormat.UnicodeText;
			case "utf16-external-plain-text":
				return (uint)PrxDataObject.StandardClipboardFormat.UnicodeText;
			}
			return (uint)PrxDataObject.StandardClipboardFormat.Invalid;
		}

		/// <summary>
		/// Returns the pasteboard type name for a format, and through remap the format whose
		/// converter SetDataForType should use. Text and UnicodeText share public.utf8-plain-text,
		/// and Bitmap and Dib share public.tiff. A registered format is recognized only by its
		/// FormatEtc name; for example, the Html name becomes public.html with remap ExtendedHtml.
		/// For any other format it returns false, and the caller skips that format.
		/// </summary>
		bool NameFromFormat (uint format, 
                             PrxDataObject.FormatEtc fmtetc, 
		                  out string name, out uint remap)
		{
			var ret = true;
			name = "";
			remap = format;
			switch (format) {
			case (uint)PrxDataObject.StandardClipboardFormat.ExtendedHtml:
				name = "public.html";
				break;
			case (uint)PrxDataObject.StandardClipboardFormat.ExtendedRtf:
				name = "public.rtf";
				break;
			case (uint)PrxDataObject.StandardClipboardFormat.Text:
				name = "public.utf8-plain-text";
				break;
			case (uint)PrxDataObject.StandardClipboardFormat.UnicodeText:
				name = "public.utf8-plain-text";
				break;
			case (uint)PrxDataObject.StandardClipboardFormat.Bitmap:
				name = "public.tiff";
				break;
			case (uint)PrxDataObject.StandardClipboardFormat.Dib:
				name = "public.tiff";
				break;
			default:
			// does it have a registered name?
			// convert it
				if ((format > (uint)PrxDataObject.StandardClipboardFormat.RegisteredFormatStart) &&
				    fmtetc.name_ != "") {
					// name must exist for registered formats
					if (fmtetc.name_ == PrxDataObject.ClipboardFormatNames.Csv) {
						name = "com.microsoft.excel.xls";
						remap = (uint)PrxDataObject.StandardClipboardFormat.Csv;
					} else if (fmtetc.name_ == PrxDataObject.ClipboardFormatNames.Html) {
						name = "public.html";
						remap = (uint)PrxDataObject.StandardClipboardFormat.ExtendedHtml;
					} else if (fmtetc.name_ == PrxDataObject.ClipboardFormatNames.Rtf) {
						name = "public.rtf";
						remap = (uint)PrxDataObject.StandardClipboardFormat.ExtendedRtf;
					} else {
						ret = false;
					}
				} else {
					ret = false;
				}
				break;
			}
			return ret;
		}

		/// <summary>
		/// This generic object overload produces nothing; pasteboard reads go through the
		/// NSPasteboardItem overload below.
		/// </summary>
		public override byte[] DataFromObject (uint format, object obj)
		{
			return null;
		}

		/// <summary>
		/// Reads one type from a pasteboard item as Windows-style bytes with a zero terminator: one
		/// zero byte for the 8-bit encodings and two for UTF-16. For example, "hi" as UnicodeText
		/// encodes to 4 bytes and comes back as a 6-byte array whose last two bytes are zero. A
		/// missing string, Bitmap and Dib all give null. Any other format returns the ASCII text
		/// "&lt;name&gt; not supported" as its data.
		/// </summary>
		public byte[] DataFromObject (uint format, string name, NSPasteboardItem item)
		{
			if (item == null)
				return null;
			
			byte[] ret = null;
			string str;
			switch (format) {
			case (uint)PrxDataObject.StandardClipboardFormat.Text:
				str = item.GetStringForType(name);
				if (str != null) {
					str = FormatWindowsLineEndings(str);
					var data = System.Text.Encoding.ASCII.GetBytes(str);
					ret = new byte[data.Length + 1];
					data.CopyTo(ret,0);
				}
				return ret;
			case (uint)PrxDataObject.StandardClipboardFormat.ExtendedRtf:
				str = item.GetStringForType(name);
				if (str != null) {
					str = FormatWindowsLineEndings(str);
					var data = System.Text.Encoding.ASCII.GetBytes(str);
					ret = new byte[data.Length + 1];
					data.CopyTo(ret,0);
				}
				return ret;
			case (uint)PrxDataObject.StandardClipboardFormat.ExtendedHtml:
				str = item.GetStringForType(name);
				if (str != null) {
					str = FormatWindowsLineEndings(str);
					// HTML is the only 8-bit format read as UTF-8, and SetDataForType decodes it
					// as UTF-8 on the way back.
					var data = System.Text.Encoding.UTF8.GetBytes(str);
					ret = new byte[data.Length + 1];
					data.CopyTo(ret,0);
				}
				return ret;
			case (uint)PrxDataObject.StandardClipboardFormat.UnicodeText:
				str = item.GetStringForType(name);
				if (str != null) {
					str = FormatWindowsLineEndings(str);
					var data = System.Text.Encoding.Unicode.GetBytes(str);
					ret = new byte[data.Length + 2];
					data.CopyTo(ret,0);
				}
				return ret;
			case (uint)PrxDataObject.StandardClipboardFormat.Bitmap:
				return null;
			case (uint)PrxDataObject.StandardClipboardFormat.Dib:
				return null;
			}
			var errstr = string.Format("{0} not supported", name);
			var errdata = System.Text.Encoding.ASCII.GetBytes(errstr);
			ret = new byte[errdata.Length + 1];
			errdata.CopyTo(ret,0);
			return ret;

		}

		/// <summary>
		/// Maps standard format numbers to the shared ClipboardFormatNames strings.
		/// CacheClipboardImpl uses it to name registered formats when it announces them. Unknown
		/// numbers give "Invalid Format".
		/// </summary>
		public override string FormatName (uint format)
		{
			switch (format) {
			case (uint)PrxDataObject.StandardClipboardFormat.Text:
				return PrxDataObject.ClipboardFormatNames.Text;
			case (uint)PrxDataObject.StandardClipboardFormat.OemText:
				return PrxDataObject.ClipboardFormatNames.OemText;
			case (uint)PrxDataObject.StandardClipboardFormat.UnicodeText:
				return PrxDataObject.ClipboardFormatNames.UnicodeText;
			case (uint)PrxDataObject.StandardClipboardFormat.Bitmap:
				return PrxDataObject.ClipboardFormatNames.Bitmap;
			case (uint)PrxDataObject.StandardClipboardFormat.Dib:
				return PrxDataObject.ClipboardFormatNames.Dib;
			case (uint)PrxDataObject.StandardClipboardFormat.Csv:
				return PrxDataObject.ClipboardFormatNames.Csv;
			case (uint)PrxDataObject.StandardClipboardFormat.ExtendedRtf:
				return PrxDataObject.ClipboardFormatNames.Rtf;
			case (uint)PrxDataObject.StandardClipboardFormat.ExtendedHtml:
				return PrxDataObject.ClipboardFormatNames.Html;
			default:
				return "Invalid Format";
			}
		}

		/// <summary>
		/// Decodes cached bytes into the string that ProvideDataForType hands out: ASCII for Text
		/// and OemText, UTF-16 for UnicodeText. It returns null when no bytes are cached and for
		/// bitmap formats, and the text "Invalid Format" for every other format. Zero terminators
		/// are not trimmed here.
		/// </summary>
		public override object FormatValue (uint format, PrxDataObject.FormatEtc fmtetc)
		{
			if (fmtetc.data_ == null) {
				return null;
			}

			switch (format) {
			case (uint)PrxDataObject.StandardClipboardFormat.Text:
				return System.Text.Encoding.ASCII.GetString (fmtetc.data_);
			case (uint)PrxDataObject.StandardClipboardFormat.OemText:
				return System.Text.Encoding.ASCII.GetString (fmtetc.data_);
			case (uint)PrxDataObject.StandardClipboardFormat.UnicodeText:
				return System.Text.Encoding.Unicode.GetString(fmtetc.data_);
			case (uint)PrxDataObject.StandardClipboardFormat.Bitmap:
				return null;
			case (uint)PrxDataObject.StandardClipboardFormat.Dib:
				return null;
			}
			return "Invalid Format";
		}

		/// <summary>
		/// Replacement order matters. "\r\n" is replaced before "\n\r" and lone "\r", so a Windows
		/// pair becomes one "\n" rather than two.
		/// </summary>
		string FormatMacLineEndings (string str) {
			return str.Replace ("\r\n", "\n").Replace ("\n\r", "\n").Replace ("\r", "\n");
		}

		/// <summary>
		/// Normalizes to "\n" first so an existing "\r\n" is not doubled. For example, "a\n\rb\rc"
		/// becomes "a\nb\nc" and then "a\r\nb\r\nc".
		/// </summary>
		string FormatWindowsLineEndings (string str) {
			// Windows dialog wants \r\n, otherwise there are no line breaks
			// Mac wants \n, otherwise it chokes on \n\r
			return FormatMacLineEndings (str).Replace("\n", "\r\n");
		}

		/// <summary>
		/// Writes one format to the general pasteboard under typeName. It decodes with the same
		/// encoding DataFromObject used for that format, trims trailing zero terminators and
		/// converts to Mac line endings. The type must already be declared by
		/// RenderToClipboardImpl. Bitmap, Dib and unlisted formats write nothing, and the result is
		/// only logged.
		/// </summary>
		void SetDataForType (uint format, PrxDataObject.FormatEtc fmtetc, string typeName) {
			string str = "";
			bool ok = false;
			switch (format) {
			case (uint)PrxDataObject.StandardClipboardFormat.ExtendedHtml:
				str = System.Text.Encoding.UTF8.GetString(fmtetc.data_).TrimEnd ('\0');
				str = FormatMacLineEndings (str);
				ok = NSPasteboard.GeneralPasteboard.SetStringForType (str, typeName);
				break;
			case (uint)PrxDataObject.StandardClipboardFormat.ExtendedRtf:
				str = System.Text.Encoding.ASCII.GetString(fmtetc.data_).TrimEnd ('\0');
				str = FormatMacLineEndings (str);
				ok = NSPasteboard.GeneralPasteboard.SetStringForType (str, typeName);
				break;
			case (uint)PrxDataObject.StandardClipboardFormat.Text:
				str = System.Text.Encoding.ASCII.GetString(fmtetc.data_).TrimEnd ('\0');
				str = FormatMacLineEndings (str);
				ok = NSPasteboard.GeneralPasteboard.SetStringForType (str, typeName);
				break;
			case (uint)PrxDataObject.StandardClipboardFormat.OemText:
				str = System.Text.Encoding.ASCII.GetString(fmtetc.data_).TrimEnd ('\0');
				str = FormatMacLineEndings (str);
				ok = NSPasteboard.GeneralPasteboard.SetStringForType (str, typeName);
				break;
			case (uint)PrxDataObject.StandardClipboardFormat.UnicodeText:
				str = System.Text.Encoding.Unicode.GetString (fmtetc.data_).TrimEnd ('\0');
				str = FormatMacLineEndings (str);
				ok = NSPasteboard.GeneralPasteboard.SetStringForType (str, typeName);
				break;
			case (uint)PrxDataObject.StandardClipboardFormat.Bitmap:
				break;
			case (uint)PrxDataObject.StandardClipboardFormat.Dib:
				break;
			}
			Log.WriteDebug ("ProxyDataObjectForMac::SetDataForType format {0} - {1} returned {2} for {3}",
			               format, typeName, ok, str);
		}

		/// <summary>
		/// Only the Html and Rtf names get numbers here, mapped onto the extended formats; every
		/// other name yields UInt32.MaxValue.
		/// </summary>
		public override uint RegisterFormat (string formatName)
		{
			if (formatName == PrxDataObject.ClipboardFormatNames.Html) {
				return (uint)PrxDataObject.StandardClipboardFormat.ExtendedHtml;
			}
			if (formatName == PrxDataObject.ClipboardFormatNames.Rtf) {
				return (uint)PrxDataObject.StandardClipboardFormat.ExtendedRtf;
			}
			return UInt32.MaxValue;
		}

		/// <summary>
		/// Makes two passes over formats_ with the same filter. DeclareTypes must come first
		/// because it sets which types the pasteboard will accept, with the application as owner.
		/// The second pass writes each format through its remapped number. When both Text and
		/// UnicodeText are cached, public.utf8-plain-text is declared twice and written twice.
		/// </summary>
		public void RenderToClipboardImpl() {
			Log.WriteDebug ("ProxyDataObjectForMac::RenderToClipboardImpl");
			var types = new List<string>();
			// select nonempty formats
			foreach (var pair in formats_) {
				if (pair.Value.data_ != null) {
					string name;
					uint remap;
					var remapped = NameFromFormat (pair.Key, pair.Value, out name, out remap);
					Log.WriteDebug ("ProxyDataObjectForMac::RenderToClipboardImpl format {0} is {1}ok{2}",
					                pair.Key, (remapped ? "" : "NOT "), (remap == pair.Key ? "" : "remapped to " + remap));
					if (remapped)
						types.Add (name);
				}
			}
			NSPasteboard.GeneralPasteboard.DeclareTypes (types.ToArray (), NSApplication.SharedApplication);
			// copy nonempty formats to clipboard
			foreach (var pair in formats_) {
				if (pair.Value.data_ != null) {
					string name;
					uint remap;
					var remapped = NameFromFormat (pair.Key, pair.Value, out name, out remap);
					Log.WriteDebug ("ProxyDataObjectForMac::RenderToClipboardImpl format {0} is {1}ok{2}",
					                pair.Key, (remapped ? "" : "NOT "), (remap == pair.Key ? "" : "remapped to " + remap));
					if (remapped)
						SetDataForType (remap, pair.Value, name);
				}
			}
		}

		/// <summary>
		/// The change count read after the write already includes it. GetClientClipboard stores
		/// that count so the poller does not report this write as an outside change.
		/// </summary>
		public nint RenderToClipboard() {
			Log.WriteDebug ("ProxyDataObjectForMac::RenderToClipboardImpl about to invoke");
			NSApplication.SharedApplication.InvokeOnMainThread (() => {
				RenderToClipboardImpl();
			});
			Log.WriteDebug ("ProxyDataObjectForMac::RenderToClipboardImpl returned from invoke");
			return GetChangeCount ();
		}

		/// <summary>
		/// Created on first use and then reused; it wraps the shared root logger with this
		/// instance.
		/// </summary>
		SymeVio.InstanceLogger Log {
			get { 
				if (instanceLogger == null) {
					instanceLogger = new SymeVio.InstanceLogger (Proxy.Debug.Log, this);
				}
				return instanceLogger;
			}
		}
	}

}

namespace Proxy.Mono.Common.PrxClipboard
{
	/// <summary>
	/// Reports local pasteboard changes by polling, and installs datasets received through a
	/// ClipboardMessageServer onto the pasteboard.
	/// </summary>
	public class ClipboardServicesForMac : ClipboardServices
	{
		const int checkChangeCountInterval_ = 500;// ms

		/// <summary>
		/// Guards changes to the enable flag in EnableContentsChangedEvents.
		/// </summary>
		PrxCriticalSection critsec_;
		/// <summary>
		/// Last change count seen or produced here. A poll raises ContentsChanged only when the
		/// live count differs from it.
		/// </summary>
		nint changeCount_;
		bool enableEvents_;
		/// <summary>
		/// Set while GetClientClipboard writes to the pasteboard; CheckChangeCount does nothing
		/// while it is true.
		/// </summary>
		bool settingClipboardContents_;

		SymeVio.InstanceLogger instanceLogger;

		public ClipboardServicesForMac ()
		{
			critsec_ = new PrxCriticalSection ();
			// Starts from the current count, so content already on the pasteboard is not reported.
			changeCount_ = ProxyDataObjectForMac.GetChangeCount();
		}

		// events generated by this server... there are others
		public event OnContentsChanged ContentsChanged;

		/// <summary>
		/// Enabling while already enabled changes nothing, so repeated true calls do not start more
		/// loops. Disabling only clears the flag, and the running loop stops at its next check,
		/// within about 500 ms. The timer is started after the lock is released.
		/// </summary>
		public void EnableContentsChangedEvents(bool enable) {
			bool startTimer = false;
			using (new SimpleLock(ref critsec_, true)) {
				if (enable) {
					if (!enableEvents_) {
						enableEvents_ = true;
						startTimer = true;
						changeCount_ = ProxyDataObjectForMac.GetChangeCount (); // force 1st wakeup to write
					}
				} else {
					enableEvents_ = false;
				}
			}
			if (startTimer) {
				StartTimer();
			}
		}

		/// <summary>
		/// The returned task is not kept; the loop runs on the thread pool until enableEvents_ is
		/// cleared.
		/// </summary>
		void StartTimer() {
			Task.Factory.StartNew (() => {
				RunTimer();
			});
		}

		/// <summary>
		/// Checks once immediately and then every 500 ms. ConfigureAwait(false) keeps later
		/// iterations on pool threads.
		/// </summary>
		async Task RunTimer() {
			while (enableEvents_) {
				CheckChangeCount();
				await Task.Delay(checkChangeCountInterval_).ConfigureAwait(false);
			}
		}

		/// <summary>
		/// Runs on a pool thread, so ContentsChanged handlers are called there rather than on the
		/// main thread. changeCount_ is updated before the event fires, so each change is reported
		/// once.
		/// </summary>
		void CheckChangeCount() {
			if (!settingClipboardContents_) {
				var currentChangeCount = ProxyDataObjectForMac.GetChangeCount();
				if (currentChangeCount != changeCount_) {
					changeCount_ = currentChangeCount;
					if (ContentsChanged != null)
						ContentsChanged ();
				}
			}
		}

		/// <summary>
		/// Reports no transport: returns false with a default protocol and port -1.
		/// </summary>
		public bool GetClipboardProtocol(out TransportProtocols protocol, out int port)
		{
			protocol = default (TransportProtocols);
			port = -1;
			return false;
		}

		// signal that the client is connected so that the server can run the clipboard retriever
		public void SignalReverseConnection (string reference) // in
		{
		}

		/// <summary>
		/// Builds a fresh data object from the first pasteboard item, filled before return, and
		/// always returns 0.
		/// </summary>
		public int CaptureLocalClipboard (out PrxDataObject.ProxyDataObject dataobj)
		{
			// this is implemented
			var mydataobj = new ProxyDataObjectForMac();
			mydataobj.CacheClipboard();
			dataobj = mydataobj;
			return 0;
		}

		/// <summary>
		/// Awaits DelayRenderDataset on the message server, then awaits RenderDataViaDataset for
		/// each enumerated format, then writes the whole set to the pasteboard. The flag raised
		/// around the write makes any poll during it skip, and changeCount_ takes the post-write
		/// count, so the poller does not report this write. Finally the server's DataObject is set
		/// to this object.
		/// </summary>
		public async Task<int> GetClientClipboard(ClipboardMessageServer clsmsgserver) {
			ProxyDataObjectForMac proxyobj = new ProxyDataObjectForMac ();
			Log.WriteDebug ("GetClientClipboard: about to read formats");
			await  proxyobj.DelayRenderDataset (clsmsgserver);
			Log.WriteDebug ("GetClientClipboard: read some formats");
			proxyobj.BeginEnumFormats ();
			KeyValuePair<uint, PrxDataObject.FormatEtc> pair;
			while (proxyobj.EnumNext(out pair)) {
				Log.WriteDebug ("GetClientClipboard: about to render {0} {1}", pair.Key, pair.Value.name_);
				await proxyobj.RenderDataViaDataset(pair.Key);
				Log.WriteDebug ("GetClientClipboard: rendered {0} via dataset", pair.Key);
			}
			Log.WriteDebug ("GetClientClipboard: rendering to host clipboard");
			// they arrive on a background thread...
			settingClipboardContents_ = true;
			changeCount_ = proxyobj.RenderToClipboard();
			settingClipboardContents_ = false;
			Log.WriteDebug ("GetClientClipboard: done rendering.");
			// need to R/O from another instance
			clsmsgserver.DataObject = proxyobj;
			return 0;

		}

		// Stop the dataobject server thread
		public int StopClipboard()
		{
			return 0;
		}

		SymeVio.InstanceLogger Log {
			get { 
				if (instanceLogger == null) {
					instanceLogger = new SymeVio.InstanceLogger (Proxy.Debug.Log, this);
				}
				return instanceLogger;
			}
		}
	}
}

namespace Proxy.Mono.Mac.CommonControls
{
	/// <summary>
	/// Exposed to Objective-C as CredentialsDialog1. CredentialsDialogController.Window casts its
	/// window to this type.
	/// </summary>
	[Register ("CredentialsDialog1")]
	public class CredentialsDialog : NSWindow
	{
		public CredentialsDialog (IntPtr handle) : base (handle)
		{
			Initialize ();
		}

		[Export ("initWithCoder:")]
		public CredentialsDialog (NSCoder coder) : base (coder)
		{
			Initialize ();
		}

		void Initialize ()
		{
		}

		void ReleaseDesignerOutlets ()
		{
		}
	}

	/// <summary>
	/// Collects a user name, password and save-permanently choice in a sheet. Callers set Username,
	/// Password, Message and SavePermanently, call ShowModalDialog, and read the properties back
	/// when DialogDismissed fires. The properties change only when the user presses Continue.
	/// </summary>
	[Register ("CredentialsDialogController")]
	public class CredentialsDialogController : NSWindowController
	{
		/// <summary>
		/// Parent of the sheet; it is null unless the NSWindow constructor was used.
		/// </summary>
		NSWindow parentWindow;
		CredentialsDialog test;

		string username;
		string password;
		string message;
		bool savePermanently;

		private SymeVio.InstanceLogger Log;

		[Outlet]
		NSButton CancelButton { get; set; }

		[Outlet]
		NSButton ContinueButton { get; set; }

		[Outlet]
		NSTextField MessageDisplay { get; set; }

		[Outlet]
		NSSecureTextField PasswordEntry { get; set; }

		[Outlet]
		NSButtonCell SavePermanentlyEntry { get; set; }

		[Outlet]
		NSTextField UsernameEntry { get; set; }

		/// <summary>
		/// Ends the sheet with code 0, which OnDialogDismissed reports as NSModalResponseCancel.
		/// Entered values are not copied back.
		/// </summary>
		[Action ("CancelAction:")]
		void CancelAction (NSObject sender) {
			NSApplication.SharedApplication.EndSheet (Window, 0);	
		}

		/// <summary>
		/// Copies the entries into the fields before ending the sheet, so they are in place when
		/// the dismissal callback runs. The sheet ends with NSModalResponseContinue (-1002).
		/// </summary>
		[Action ("ContinueAction:")]
		void ContinueAction (NSObject sender) {
			Log.WriteInfo ("ContinueAction");
			username = UsernameEntry.StringValue;
			password = PasswordEntry.StringValue;
			savePermanently = (SavePermanentlyEntry.State == NSCellStateValue.On);
			Log.WriteInfo ("ContinueAction - EndSheet");
			NSApplication.SharedApplication.EndSheet (Window, (int)NSModalResponse.NSModalResponseContinue);
			Log.WriteInfo ("ContinueAction - EndSheet done");
		}

		/// <summary>
		/// Disposes each outlet wrapper and clears its property, so a repeated call skips it.
		/// </summary>
		void ReleaseDesignerOutlets ()
		{
			if (CancelButton != null) {
				CancelButton.Dispose ();
				CancelButton = null;
			}

			if (ContinueButton != null) {
				ContinueButton.Dispose ();
				ContinueButton = null;
			}

			if (MessageDisplay != null) {
				MessageDisplay.Dispose ();
				MessageDisplay = null;
			}

			if (PasswordEntry != null) {
				PasswordEntry.Dispose ();
				PasswordEntry = null;
			}

			if (UsernameEntry != null) {
				UsernameEntry.Dispose ();
				UsernameEntry = null;
			}

			if (SavePermanentlyEntry != null) {
				SavePermanentlyEntry.Dispose ();
				SavePermanentlyEntry = null;
			}

		}

		/// <summary>
		/// Return codes passed to EndSheet and cast back in OnDialogDismissed; Cancel is the 0 that
		/// CancelAction sends.
		/// </summary>
		public enum NSModalResponse {
			NSModalResponseStop = -1000,
			NSModalResponseAbort = -1001,
			NSModalResponseContinue = -1002,
			NSModalResponseOK = 1,
			NSModalResponseCancel = 0,
		}

		public event EventHandler<NSModalResponse> DialogDismissed;

		public CredentialsDialogController (IntPtr handle) : base (handle)
		{
			Initialize ();
		}

		[Export ("initWithCoder:")]
		public CredentialsDialogController (NSCoder coder) : base (coder)
		{
			Initialize ();
		}

		/// <summary>
		/// Loads the window from the nib named CredentialsDialog. parentWindow is assigned after
		/// Initialize, which would otherwise reset it to null.
		/// </summary>
		public CredentialsDialogController (NSWindow ParentWindow)
			: base ("CredentialsDialog")
		{
			Initialize ();
			parentWindow = ParentWindow;
		}

		void Initialize ()
		{
			Log = new SymeVio.InstanceLogger (Debug.Log, this);
			// parent window not available.
			parentWindow = null;
		}

		/// <summary>
		/// Outlets are connected by this point, so the button styles can be set.
		/// </summary>
		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
			// set defaults
			ContinueButton.BezelStyle = NSBezelStyle.Rounded;
			CancelButton.BezelStyle = NSBezelStyle.Rounded;
		}

		/// <summary>
		/// Presents the window as a sheet on parentWindow. When the sheet ends, Cocoa calls the
		/// exported OnDialogDismissed selector on this controller. Continue is made the default
		/// button after the sheet is shown.
		/// </summary>
		public void ShowModalDialog () {
			Log.WriteInfo ("ShowModalDialog");
			NSApplication.SharedApplication.BeginSheet (Window, parentWindow, this,
				new ObjCRuntime.Selector ("OnDialogDismissed:returnCode:contextInfo:"), IntPtr.Zero);
			// make Continue default button
			Window.DefaultButtonCell = ContinueButton.Cell;
		}

		/// <summary>
		/// Ending a sheet does not remove its window, so OrderOut hides it before DialogDismissed
		/// receives the code cast to NSModalResponse.
		/// </summary>
		[Export ("OnDialogDismissed:returnCode:contextInfo:")]
		void OnDialogDismissed(NSWindow Sheet, int ReturnCode, IntPtr ContextInfo) {
			Log.WriteInfo ("OnDialogDismissed");
			Window.OrderOut (this);
			NotifyDialogDismissed ((NSModalResponse)ReturnCode);
		}

		// Loads when the window is loaded from the nib.
		public override void WindowDidLoad ()
		{
			// Pushes values set before loading into the controls. When a user name is known, focus
			// goes to the password box.
			base.WindowDidLoad ();
			UsernameEntry.StringValue = username ?? "";
			PasswordEntry.StringValue = password ?? "";
			MessageDisplay.StringValue = Message ?? "";
			if (!string.IsNullOrEmpty (username))
				PasswordEntry.BecomeFirstResponder ();
			SavePermanentlyEntry.State = (savePermanently) ? NSCellStateValue.On : NSCellStateValue.Off;
		}

		//strongly typed window accessor, enables accessing UI elements in a strongly typed way
		public new CredentialsDialog Window {
			// Throws InvalidCastException if the nib's window is not a CredentialsDialog.
			get { return (CredentialsDialog)base.Window; }
		}

		public string Username {
			get { return username; }
			set { username = value; }
		}

		public string Password {
			get { return password; }
			set { password = value; }
		}

		public string Message {
			get { return message; }
			set { message = value; }
		}

		public bool SavePermanently {
			get { return savePermanently; }
			set { savePermanently = value; }
		}

		void NotifyDialogDismissed (NSModalResponse ReturnCode) {
			if (DialogDismissed != null)
				DialogDismissed (this, ReturnCode);
		}
	}
}

namespace Proxy.Mono.Mac.CommonControls
{
	[Register ("BusyMessageWindow")]
	public class BusyMessageWindow : NSWindow
	{
		public BusyMessageWindow (IntPtr handle) : base (handle)
		{
			Initialize ();
		}

		[Export ("initWithCoder:")]
		public BusyMessageWindow (NSCoder coder) : base (coder)
		{
			Initialize ();
		}

		void Initialize ()
		{
		}

		void ReleaseDesignerOutlets ()
		{
		}
	}

	/// <summary>
	/// Shows a busy sheet with message text, informative text, a spinning indicator and an optional
	/// Cancel button. EndModalDialog ends the sheet with Abort, the Cancel button ends it with 0,
	/// and both paths reach DialogDismissed through OnDialogDismissed.
	/// </summary>
	[Register ("BusyMessageWindowController")]
	public class BusyMessageWindowController : NSWindowController
	{
		NSWindow parentWindow;
		/// <summary>
		/// Only Initialize assigns this, to an empty string, so UpdateUI always sets an empty
		/// title.
		/// </summary>
		string captionText;

		[Outlet]
		NSButton CancelButton { get; set; }

		[Outlet]
		NSTextField InformativeTextDisplay { get; set; }

		[Outlet]
		NSTextField MessageDisplay { get; set; }

		[Outlet]
		NSProgressIndicator ProgressDisplay { get; set; }

		[Action ("CancelAction:")]
		void CancelAction (NSObject sender) {
			NSApplication.SharedApplication.EndSheet (Window, 0);
		}

		void ReleaseDesignerOutlets ()
		{
			if (InformativeTextDisplay != null) {
				InformativeTextDisplay.Dispose ();
				InformativeTextDisplay = null;
			}

			if (MessageDisplay != null) {
				MessageDisplay.Dispose ();
				MessageDisplay = null;
			}

			if (ProgressDisplay != null) {
				ProgressDisplay.Dispose ();
				ProgressDisplay = null;
			}

			if (CancelButton != null) {
				CancelButton.Dispose ();
				CancelButton = null;
			}
		}

		public enum NSModalResponse {
			NSModalResponseStop = -1000,
			NSModalResponseAbort = -1001,
			NSModalResponseContinue = -1002,
			NSModalResponseOK = 1,
			NSModalResponseCancel = 0,
		}

		public event EventHandler<NSModalResponse> DialogDismissed;

		/// <summary>
		/// Loads from the nib named BusyMessageWindow. Initialize writes the fields directly rather
		/// than through the setters, so no UI update runs during construction.
		/// </summary>
		public BusyMessageWindowController (NSWindow ParentWindow)
			: base ("BusyMessageWindow")
		{
			parentWindow = ParentWindow;
			Initialize ();
		}

		void Initialize ()
		{
			messageText = "";
			informativeText = "";
			captionText = "";
		}

		// Loads when the window is loaded from the nib.
		public override void WindowDidLoad ()
		{
			// Starts the indicator and shows any text set before the nib loaded.
			base.WindowDidLoad ();
			ProgressDisplay.StartAnimation (this);
			UpdateUI ();
		}

		//strongly typed window accessor, enables accessing UI elements in a strongly typed way
		public new BusyMessageWindow Window {
			get { return (BusyMessageWindow)base.Window; }
		}

		string messageText;
		public string MessageText {
			get {
				return messageText;
			}
			set {
				messageText = value;
				UpdateUI ();
			}
		}

		string informativeText;
		public string InformativeText {
			get {
				return informativeText;
			}
			set {
				informativeText = value;
				UpdateUI ();
			}
		}

		bool allowCancel = false;
		public bool AllowCancel {
			get {
				return allowCancel;
			}
			set {
				allowCancel = value;
				UpdateUI ();
			}
		}

		/// <summary>
		/// Writes all four values each time, so any one setter refreshes the whole sheet. Nothing
		/// is written while Window is null.
		/// </summary>
		void UpdateUI () {
			// custom title buttons may require very early updates
			if (Window != null) {
				Window.Title = captionText;
				InformativeTextDisplay.StringValue = informativeText;
				MessageDisplay.StringValue = messageText;
				CancelButton.Hidden = !allowCancel;
			}
		}

		/// <summary>
		/// Uses the same sheet mechanism as the credentials dialog; OnDialogDismissed runs when the
		/// sheet ends.
		/// </summary>
		public void ShowModalDialog () {
			NSApplication.SharedApplication.BeginSheet (Window, parentWindow, this,
				new ObjCRuntime.Selector ("OnDialogDismissed:returnCode:contextInfo:"), IntPtr.Zero);
		}

		/// <summary>
		/// Ends the sheet from code with NSModalResponseAbort (-1001), so listeners can tell it
		/// apart from the user's Cancel (0).
		/// </summary>
		public void EndModalDialog () {
			NSApplication.SharedApplication.EndSheet (Window, (int)NSModalResponse.NSModalResponseAbort);
		}


		/// <summary>
		/// Hides the sheet window and forwards the return code to DialogDismissed.
		/// </summary>
		[Export ("OnDialogDismissed:returnCode:contextInfo:")]
		void OnDialogDismissed(NSWindow Sheet, int ReturnCode, IntPtr ContextInfo) {
			Window.OrderOut (this);
			NotifyDialogDismissed ((NSModalResponse)ReturnCode);
		}

		void NotifyDialogDismissed (NSModalResponse ReturnCode) {
			if (DialogDismissed != null)
				DialogDismissed (this, ReturnCode);
		}
	}
}
