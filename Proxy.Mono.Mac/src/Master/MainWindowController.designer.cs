// WARNING
//
// This file has been generated automatically by Xamarin Studio from the outlets and
// actions declared in your storyboard file.
// Manual changes to this file will not be maintained.
//
using Foundation;
using AppKit;

namespace Proxy.Mono.Mac.Master
{
	partial class MainWindowController
	{
		[Outlet]
		AppKit.NSTextField GatewayAddressEntry { get; set; }

		[Outlet]
		AppKit.NSTextField GatewayPortEntry { get; set; }

		[Outlet]
		AppKit.NSSegmentedControl GatewayProtocolEntry { get; set; }

		[Outlet]
		AppKit.NSTextField HostNameEntry { get; set; }

		[Outlet]
		AppKit.NSTextField ItemIdEntry { get; set; }

		[Outlet]
		AppKit.NSSegmentedControl ItemTypeEntry { get; set; }

		[Outlet]
		AppKit.NSTabViewItem ManualEntryTab { get; set; }

		[Outlet]
		AppKit.NSTableView RecentHostsTableView { get; set; }

		[Outlet]
		AppKit.NSTableView RecentRecordingsTableView { get; set; }
		
		void ReleaseDesignerOutlets ()
		{
			if (GatewayAddressEntry != null) {
				GatewayAddressEntry.Dispose ();
				GatewayAddressEntry = null;
			}

			if (GatewayPortEntry != null) {
				GatewayPortEntry.Dispose ();
				GatewayPortEntry = null;
			}

			if (GatewayProtocolEntry != null) {
				GatewayProtocolEntry.Dispose ();
				GatewayProtocolEntry = null;
			}

			if (HostNameEntry != null) {
				HostNameEntry.Dispose ();
				HostNameEntry = null;
			}

			if (ItemIdEntry != null) {
				ItemIdEntry.Dispose ();
				ItemIdEntry = null;
			}

			if (ItemTypeEntry != null) {
				ItemTypeEntry.Dispose ();
				ItemTypeEntry = null;
			}

			if (ManualEntryTab != null) {
				ManualEntryTab.Dispose ();
				ManualEntryTab = null;
			}

			if (RecentHostsTableView != null) {
				RecentHostsTableView.Dispose ();
				RecentHostsTableView = null;
			}

			if (RecentRecordingsTableView != null) {
				RecentRecordingsTableView.Dispose ();
				RecentRecordingsTableView = null;
			}
		}
	}
}
