/*
 * Controls the main window's two recent-item tables and a manual entry form for opening remote
 * control sessions. AwakeFromNib attaches a data source object to each table. Deletion requests
 * from the Delete key, the Edit menu and the context menu are routed to whichever table has a
 * selected or clicked row. The manual entry form turns its fields into arguments for
 * RemoteControlSessionManager.CreateOrFind, and the tab holding it is removed when GeneralSettings
 * disables manual entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation;
using AppKit;

namespace Proxy.Mono.Mac.Master
{
    [Register("MainWindowController")]
    public partial class MainWindowController : NSWindowController
    {
        /// <summary>
        /// Kept in fields because the tables receive them only through the weak delegate and data
        /// source properties.
        /// </summary>
        private RecentHostsViewDataSource recentHostsViewDataSource;
        private RecentRecordingsViewDataSource recentRecordingsViewDataSource;

        #region Constructors

        // Called when created from unmanaged code
        public MainWindowController(IntPtr handle)
            : base(handle)
        {
            Initialize();
        }

        // Called when created directly from a XIB file
        [Export("initWithCoder:")]
        public MainWindowController(NSCoder coder)
            : base(coder)
        {
            Initialize();
        }

        // Call to load from the XIB/NIB file
        public MainWindowController()
            : base("MainWindow")
        {
            Initialize();
        }

        // Shared initialization code
        void Initialize()
        {
        }

        #endregion

        //strongly typed window accessor
        public new MainWindow Window => (MainWindow)base.Window;

        [Export("validateMenuItem:")]
        public bool ValidateMenuItem(NSMenuItem Item)
        {
            // this method is called when the user opens the "Edit" menu, and wants to know if the current menu item
            // should be enabled or disabled (highlighted or ghosted out)

            // so we know the user is trying to edit a Recent Item, but we need to know which one
            // are they in the Hosts table or the Recordings table?

            if (Item.Action.Name == "delete:")
            {
                // Enabled when either table has a selection, matching delete, which removes from
                // whichever table has one.
                if ((RecentRecordingsTableView.SelectedRowCount > 0) || (RecentHostsTableView.SelectedRowCount > 0))
                {
                    return true;    // this menu item should be enabled
                }
                else
                {
                    return false;   // this menu item should be disabled (ghosted out)
                }
            }

            // Any other menu item is always enabled.
            return true;
        }

        /// <summary>
        /// All other keys go to the base implementation unchanged.
        /// </summary>
        public override void KeyDown(NSEvent theEvent)
        {
            // if the key pressed was the Delete key
            if (theEvent.KeyCode == 51)
            {
                // Routes to the same handler as the Edit menu's delete action.
                delete(this);
            }
            else
            {
                base.KeyDown(theEvent);
            }
        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();

            recentHostsViewDataSource = new RecentHostsViewDataSource(RecentHostsTableView);
            // The same object serves as both delegate and data source for its table.
            RecentHostsTableView.WeakDelegate = recentHostsViewDataSource;
            RecentHostsTableView.WeakDataSource = recentHostsViewDataSource;

            recentRecordingsViewDataSource = new RecentRecordingsViewDataSource(RecentRecordingsTableView);
            RecentRecordingsTableView.WeakDelegate = recentRecordingsViewDataSource;
            RecentRecordingsTableView.WeakDataSource = recentRecordingsViewDataSource;

            // Checked once at load; changing the setting later does not restore or remove the tab.
            if (!Proxy.Mono.Master.CommonMaster.GeneralSettings.Instance.EnableManualEntryTab)
            {
                ManualEntryTab.TabView.Remove(ManualEntryTab);
            }
        }

        void OnRemoteControlSessionConnectionClosed(Proxy.Mono.Master.CommonMaster.RemoteControlSessionInfo SessionInfo)
        {
            InvokeOnMainThread(() =>
            {
            });
        }

        [Action("delete:")]
        void delete(NSObject sender)
        {
            // The hosts table wins when both have a selection, and only one row is deleted per
            // call; with no selection in either table nothing happens.
            if (RecentHostsTableView.SelectedRow != -1)
            {
                // The cast narrows the nint row index for DeleteItem.
                recentHostsViewDataSource.DeleteItem((int)RecentHostsTableView.SelectedRow);
                return;
            }

            if (RecentRecordingsTableView.SelectedRow != -1)
            {
                recentRecordingsViewDataSource.DeleteItem((int)RecentRecordingsTableView.SelectedRow);
            }
        }

        [Action("DeleteRecentItem:")]
        void DeleteRecentItem(NSObject sender)
        {
            // this could have been called from a contextual menu in either table view, so we to figure out which table to perform the deleteItem in
            if (RecentHostsTableView.ClickedRow != -1)
            {
                // Uses ClickedRow, the row under the contextual-menu click, rather than the
                // selection, so it can delete a row that is not selected.
                recentHostsViewDataSource.DeleteItem((int)RecentHostsTableView.ClickedRow);
                return;
            }

            if (RecentRecordingsTableView.ClickedRow != -1)
            {
                recentRecordingsViewDataSource.DeleteItem((int)RecentRecordingsTableView.ClickedRow);
            }
        }

        [Action("SaveAction:")]
        void SaveAction(NSObject sender)
        {
            string ProtocolString;
            string GatewayAddress = GatewayAddressEntry.StringValue;
            // IntValue yields 0 when the field does not hold a number.
            int GatewayPort = GatewayPortEntry.IntValue;

            Proxy.Mono.Master.CommonMaster.RemoteControlSessionInfo.ItemTypeEnum ItemType = Proxy.Mono.Master.CommonMaster.RemoteControlSessionInfo.ItemTypeEnum.Monitor;
            // Segment 1 selects Recording; any other segment, including none, keeps Monitor.
            if (ItemTypeEntry.SelectedSegment == 1)
            {
                ItemType = Proxy.Mono.Master.CommonMaster.RemoteControlSessionInfo.ItemTypeEnum.Recording;
            }

            string ItemId = ItemIdEntry.StringValue;
            string HostName = HostNameEntry.StringValue;


            // Segments 0 to 3 map to WS, WSS, TCP and SSL; any other value passes unknown to
            // CreateOrFind.
            ProtocolString = "unknown";
            if (GatewayProtocolEntry.SelectedSegment == 0)
            {
                ProtocolString = "WS";
            }
            else if (GatewayProtocolEntry.SelectedSegment == 1)
            {
                ProtocolString = "WSS";
            }
            else if (GatewayProtocolEntry.SelectedSegment == 2)
            {
                ProtocolString = "TCP";
            }
            else if (GatewayProtocolEntry.SelectedSegment == 3)
            {
                ProtocolString = "SSL";
            }

            try
            {
                // Any exception from session creation is shown as an alert message instead of
                // propagating.
                Proxy.Mono.Master.CommonMaster.RemoteControlSessionManager.Instance.CreateOrFind(ProtocolString, GatewayAddress, GatewayPort, ItemType, ItemId, HostName);
            }
            catch (Exception ex)
            {
                NSAlert alert = new NSAlert();

                alert.MessageText = ex.Message;
                alert.RunModal ();
            }
        }
    }
}
