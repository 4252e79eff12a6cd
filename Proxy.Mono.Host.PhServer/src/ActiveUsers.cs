/*
 * Keeps one process-wide list of the viewers attached to the host. Each viewer is an
 * ActiveUserRecord that carries a sequence number and a set of service flags. A viewer-entered
 * message adds a record and a viewer-left message removes it, both matched by ProcessId. A
 * control-id message moves the RemoteControl flag onto the matching record, and a client
 * disconnect empties the list. Each list change happens under usersLock, but its event is raised
 * after the lock is released, and readers get cloned copies through Records.
 */
using Proxy.Mono.Transport.PrxNetClient;
using System;
using System.Collections.Generic;
using System.Linq;
using Proxy.Mono.Utility.SymeVio;

namespace Proxy.Mono.Host.PhServer
{
    /// <summary>
    /// Snapshot of one viewer, taken from a viewer-entered message, plus the gateway it came
    /// through and the services it is using. Only the service flags change after construction.
    /// </summary>
    public class ActiveUserRecord : ICloneable
    {
        /// <summary>
        /// The values are bits and can be combined, so a user can hold several services at once.
        /// For example, ViewOnly|RemoteControl is 3.
        /// </summary>
        [Flags]
        public enum Services
        {
            None = 0,
            ViewOnly = 1,
            RemoteControl = 2,
            Clipboard = 4,
        }

        /// <summary>
        /// Copies the message fields and starts the record with ViewOnly as its only service.
        /// ActiveUsers supplies the sequence number, so records reflect arrival order.
        /// </summary>
        public ActiveUserRecord(int SequenceNumber, WireProtocolViewerEnteredJointArgs Record, String Gateway)
        {
            this.SequenceNumber = SequenceNumber;
            this.Gateway = Gateway;
            this.AppIdIsGuid = Record.AppIdIsGuid;
            this.AppId_I64 = Record.AppId_I64;
            this.AppId_Guid = Record.AppId_Guid;
            this.TypeFlags = Record.TypeFlags;
            this.WksId = Record.WksId;
            this.ProcessId = Record.ProcessId;
            this.DisplayName = Record.DisplayName;
            this.AuthenticatedName = Record.AuthenticatedName;
            this.Protocol = Record.Protocol;
            this.Address = Record.Address;
            this.ActiveServices = Services.ViewOnly;
        }

        /// <summary>
        /// Field-by-field copy used by Clone. Later AddService or RemoveService calls on either the
        /// copy or the source do not affect the other.
        /// </summary>
        public ActiveUserRecord(ActiveUserRecord otherRecord)
        {
            this.SequenceNumber = otherRecord.SequenceNumber;
            this.Gateway = otherRecord.Gateway;
            this.AppIdIsGuid = otherRecord.AppIdIsGuid;
            this.AppId_I64 = otherRecord.AppId_I64;
            this.AppId_Guid = otherRecord.AppId_Guid;
            this.TypeFlags = otherRecord.TypeFlags;
            this.WksId = otherRecord.WksId;
            this.ProcessId = otherRecord.ProcessId;
            this.DisplayName = otherRecord.DisplayName;
            this.AuthenticatedName = otherRecord.AuthenticatedName;
            this.Protocol = otherRecord.Protocol;
            this.Address = otherRecord.Address;
            this.ActiveServices = otherRecord.ActiveServices;
        }

        public object Clone()
        {
            return new ActiveUserRecord(this);
        }

        /// <summary>
        /// Sets the given bits. Adding a service that is already present leaves the flags
        /// unchanged.
        /// </summary>
        public void AddService(Services svc)
        {
            ActiveServices |= svc;
        }

        /// <summary>
        /// Clears the given bits. For example, ViewOnly|RemoteControl (3) minus RemoteControl gives
        /// ViewOnly (1). Removing a service that is absent changes nothing.
        /// </summary>
        public void RemoveService(Services svc)
        {
            ActiveServices &= ~svc;
        }

        /// <summary>
        /// Identity is ProcessId alone. A record also equals a viewer message with the same
        /// ProcessId, which is how ActiveUsers matches incoming messages against stored records.
        /// Any other type falls back to reference equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is ActiveUserRecord)
            {
                return (obj as ActiveUserRecord).ProcessId == this.ProcessId;
            }
            if (obj is WireProtocolViewerEnteredJointArgs)
            {
                return (obj as WireProtocolViewerEnteredJointArgs).ProcessId == this.ProcessId;
            }
            return base.Equals(obj);
        }

        public Int32 SequenceNumber { get; private set; }
        public String Gateway { get; private set; }
        public Boolean AppIdIsGuid { get; private set; }
        public Int64 AppId_I64 { get; private set; }
        public Guid AppId_Guid { get; private set; }
        public Int32 TypeFlags { get; private set; }
        public Guid WksId { get; private set; }
        public Guid ProcessId { get; private set; }
        public String DisplayName { get; private set; }
        public String AuthenticatedName { get; private set; }
        public String Protocol { get; private set; }
        public String Address { get; private set; }
        public Services ActiveServices { get; private set; }
    }

    /// <summary>
    /// Carries one record to ActiveUsers event handlers. The record passed is the shared stored
    /// instance, not a clone.
    /// </summary>
    public class ActiveUserEventArgs : EventArgs
    {
        public ActiveUserEventArgs(ActiveUserRecord record)
        {
            this.Record = record;
        }
        public ActiveUserRecord Record { get; private set; }
    }

    /// <summary>
    /// Singleton registry of active viewers. Instance creates it lazily under instanceLock, so
    /// every caller shares one list.
    /// </summary>
    public class ActiveUsers
    {
        private static ActiveUsers activeUsersInstance = null;
        private static object instanceLock = new object();
        private ActiveUsers() { }

        public static ActiveUsers Instance
        {
            get
            {
                lock (instanceLock)
                {
                    if (activeUsersInstance == null)
                    {
                        activeUsersInstance = new ActiveUsers();
                    }
                    return activeUsersInstance;
                }
            }
        }

        /// <summary>
        /// Shared state guarded by usersLock. sequenceNumber only grows, so records keep distinct
        /// numbers even after removals or a clear.
        /// </summary>
        private List<ActiveUserRecord> activeUsersRecords = new List<ActiveUserRecord>();
        private Int32 sequenceNumber = 0;
        private Object usersLock = new Object();

        public event EventHandler<ActiveUserEventArgs> ActiveUserAdded;
        public event EventHandler<ActiveUserEventArgs> ActiveUserRemoved;
        public event EventHandler<ActiveUserEventArgs> ActiveUserChanged;
        public event EventHandler<EventArgs> RecordsChanged;

        private Proxy.Mono.Utility.SymeVio.InstanceLogger instanceLogger = null;
        private Proxy.Mono.Utility.SymeVio.InstanceLogger Log
        {
            get
            {
                if (instanceLogger == null)
                {
                    instanceLogger = new Proxy.Mono.Utility.SymeVio.InstanceLogger(Debug.Log, this);
                }
                return instanceLogger;
            }
        }

        /// <summary>
        /// Builds a new list of cloned records under the lock. Callers can then enumerate or change
        /// it while other threads update the registry.
        /// </summary>
        public List<ActiveUserRecord> Records
        {
            get
            {
                List<ActiveUserRecord> recordsCopy = null;
                lock (usersLock)
                {
                    recordsCopy = activeUsersRecords.Select(item => (ActiveUserRecord)item.Clone()).ToList();
                }
                return recordsCopy;
            }
        }

        /// <summary>
        /// A viewer whose ProcessId is already listed is ignored, so a repeated entry neither
        /// creates a duplicate nor advances the sequence number. The Added event is raised after
        /// leaving the lock and carries the stored record itself.
        /// </summary>
        public void ViewerEnteredJoint(WireProtocolViewerEnteredJointArgs Viewer, String Gateway)
        {
            ActiveUserRecord newActiveUserRecord = null;
            lock (usersLock)
            {
                if ((activeUsersRecords.Any(v => v.Equals(Viewer))))
                {
                    return;
                }
                newActiveUserRecord = new ActiveUserRecord(sequenceNumber++, Viewer, Gateway);
                activeUsersRecords.Add(newActiveUserRecord);
            }
            if (newActiveUserRecord != null)
            {
                NotifyActiveUserAdded(newActiveUserRecord);
            }
        }

        /// <summary>
        /// Keeps the first record with the viewer's ProcessId for the event, then removes every
        /// record with that ProcessId. An unknown viewer returns without raising Removed.
        /// </summary>
        public void ViewerLeftJoint(WireProtocolViewerEnteredJointArgs Viewer, String Gateway)
        {
            ActiveUserRecord removeActiveUserRecord = null;
            lock (usersLock)
            {
                removeActiveUserRecord = activeUsersRecords.Find(v => v.Equals(Viewer));

                if (removeActiveUserRecord == null)
                {
                    return;
                }
                activeUsersRecords.RemoveAll(v => v.Equals(Viewer));
            }
            if (removeActiveUserRecord != null)
            {
                NotifyActiveUserRemoved(removeActiveUserRecord);
            }
        }

        /// <summary>
        /// Moves RemoteControl onto records whose application id matches the control id, and clears
        /// it from all others. A record matches only when its id kind (Guid or 64-bit) equals the
        /// message's and the ids of that kind are equal. For example, a record with AppId_I64 42
        /// and a non-Guid message with ControlId 42 gains RemoteControl. Changed carries the last
        /// matching record, or null if none matched, and is raised in both cases.
        /// </summary>
        public void FyiMedControlId(WireProtocolFyiControlIdEventArgs e)
        {
            ActiveUserRecord changedActiveUserRecord = null;
            lock (usersLock)
            {
                foreach (var user in activeUsersRecords)
                {
                    // Add ControlId of Remote Control - add Remote Control service.
                    if (user.AppIdIsGuid == e.IsGuid)
                    {
                        if ((user.AppIdIsGuid && (user.AppId_Guid == e.ControlIdGuid)) ||
                            (!user.AppIdIsGuid && (user.AppId_I64 == e.ControlId)))
                        {
                            user.AddService(ActiveUserRecord.Services.RemoteControl);
                            changedActiveUserRecord = user;
                            continue;
                        }
                    }
                    // Reached when the id kind differs or the id does not match. This clears
                    // RemoteControl from a previous holder when control passes to another record.
                    user.RemoveService(ActiveUserRecord.Services.RemoteControl);
                }
            }
            NotifyActiveUserChanged(changedActiveUserRecord);
        }

        /// <summary>
        /// Drops every record at once and raises only RecordsChanged, with no Removed event per
        /// user. Listeners must reread Records.
        /// </summary>
        public void ClientApplicationDisconnected()
        {
            lock (usersLock)
            {
                activeUsersRecords.Clear();
            }
            NotifyRecordsChanged();
        }

        /// <summary>
        /// Each notifier checks for subscribers first, because invoking an event that has no
        /// handlers would throw on the null delegate.
        /// </summary>
        private void NotifyActiveUserAdded(ActiveUserRecord record)
        {
            if (ActiveUserAdded != null)
            {
                ActiveUserAdded(this, new ActiveUserEventArgs(record));
            }
        }

        private void NotifyActiveUserRemoved(ActiveUserRecord record)
        {
            if (ActiveUserRemoved != null)
            {
                ActiveUserRemoved(this, new ActiveUserEventArgs(record));
            }
        }

        private void NotifyActiveUserChanged(ActiveUserRecord record)
        {
            if (ActiveUserChanged != null)
            {
                ActiveUserChanged(this, new ActiveUserEventArgs(record));
            }
        }

        private void NotifyRecordsChanged()
        {
            if (RecordsChanged != null)
            {
                // Passes null instead of an EventArgs instance, so handlers must not read the
                // args.
                RecordsChanged(this, null);
            }
        }
    }
}
