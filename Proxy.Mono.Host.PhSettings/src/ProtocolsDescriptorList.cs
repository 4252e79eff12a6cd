/*
 * Keeps a lock-guarded list of protocol descriptors and publishes it to the message server as a
 * read-only "protocol" dataset. Inserting a descriptor, or any change that descriptor later
 * reports, raises one DID_CMN_IHS_PROTOCOLS notification. The dataset enumerates a snapshot:
 * EnumStart copies the list, EnumNext advances, GetCurrent reads the current entry and EnumEnd
 * drops the copy. GetRecord looks up one protocol by its "key" field. GetProtocol builds each
 * record, using the static Schema to turn field names into field indices.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Proxy.Mono.Common.Host;
using Proxy.Mono.Transport.MsgServer;
using Proxy.Mono.Utility.PrxCom;

namespace Proxy.Mono.Host.PhSettings
{

    /// <summary>
    /// List of protocol descriptors guarded by m_crit; raises SettingsChanged with
    /// SettingsID.DID_CMN_IHS_PROTOCOLS whenever a protocol is inserted or one of its own settings changes.
    /// </summary>
    public class ProtocolDescriptorList : List<ProtocolDescriptor>
    {
        public delegate void OnChanged(int ID);
        public event OnChanged SettingsChanged;

        /// <summary>
        /// Serializes access to the list contents in CopyToArray, ByName and Insert. The event
        /// subscription and notification in Insert run after this lock is released.
        /// </summary>
        public PrxCriticalSection m_crit;

        public ProtocolDescriptorList()
        {
            m_crit = new PrxCriticalSection();
        }

        public ProtocolDescriptor[] CopyToArray()
        {
            using (new SimpleLock(ref m_crit, true))
                return ToArray();
        }

        /// <summary>
        /// Returns the first descriptor whose Name equals name exactly, or null if there is none.
        /// </summary>
        public ProtocolDescriptor ByName(string name)
        {
            ProtocolDescriptor pRet = null;
            m_crit.Lock(delegate()
                        {
                            pRet = Find(delegate(ProtocolDescriptor p)
                                        {
                                            return p.Name == name;
                                        }
                                       );
                        }
                       );
            return pRet;
        }

        public new void Insert(int index, ProtocolDescriptor protocol)
        {
            m_crit.Lock(delegate()
                        {
                            // An out-of-range index appends instead of throwing. With Count 3, an
                            // index of -1 or 7 becomes 3.
                            if (index < 0 || index > Count)
                                index = Count;

                            base.Insert(index, protocol);
                        }
                       );

            // The subscription is made after the insert so that later changes inside this
            // descriptor bubble up. The insert itself is then announced once.
            protocol.SettingsChanged += new ProtocolDescriptor.OnChanged(protocol_SettingsChanged);
            NotifySettingsChanged(SettingsID.DID_CMN_IHS_PROTOCOLS);
        }


        /// <summary>
        /// Whatever ID the descriptor reports is collapsed into the single list-level protocols ID.
        /// </summary>
        private void protocol_SettingsChanged(int ID)
        {
            NotifySettingsChanged(SettingsID.DID_CMN_IHS_PROTOCOLS);
        }


        public uint ComputePortHint(string Protocol, out string StationName)
        {
            uint uiRetval = uint.MaxValue;

            StationName = "@@";

            ProtocolDescriptor prot = ByName(Protocol);

            if (prot != null)
            {
                if (prot.IsEnabled)
                    uiRetval = (uint)prot.ActualPort;

                string lsab = prot.ListenerAddressBindings;
                string pa = prot.PrimaryAddress;

                if (lsab != null && lsab.Length > 0 &&
                   pa != null && pa.Length > 0)
                {
                    StationName = "@";

                    int index = pa.IndexOf(",");

                    if (index > 0)
                        StationName += pa.Substring(0, index);
                    else
                        StationName += pa;
                }
            }

            return uiRetval;
        }

        /// <summary>
        /// Raises the event synchronously on the caller's thread, and only when a handler is
        /// attached.
        /// </summary>
        public void NotifySettingsChanged(SettingsID ID)
        {
            if (SettingsChanged != null)
                SettingsChanged((int)ID);
        }
    }

    /// <summary>
    /// Dataset for listing existing protocols.
    /// </summary>
    public class ProtocolDataset : Proxy.Mono.Transport.MsgServer.IMsgSrvDataset
    {
        private string m_table;
        /// <summary>
        /// Position in m_protocols. It is -1 before the first EnumNext, so GetCurrent is valid only
        /// after EnumNext has returned 0.
        /// </summary>
        private int m_current;
        /// <summary>
        /// Snapshot taken in EnumStart, so inserts made during an enumeration do not shift the
        /// records being returned.
        /// </summary>
        private ProtocolDescriptor[] m_protocols;
        private IMsgSrvReplyTarget m_replyTarget;

        public ProtocolDataset(string table, IMsgSrvReplyTarget replyTarget)
        {
            m_table = table;
            m_replyTarget = replyTarget;
        }

        public static Proxy.Mono.Transport.MsgServer.IMsgSrvDataset
        Factory(string table, Proxy.Mono.Transport.MsgServer.IMsgSrvReplyTarget replyTarget)
        {
            return new ProtocolDataset(table, replyTarget);
        }

        public static void Init(
            Proxy.Mono.Transport.MsgServer.DbDirectory directory
        )
        {
            directory.RegisterDataset(
                "protocol",
                Factory,
                Schema
            );
        }

        /// <summary>
        /// Returns the key of the Schema entry whose name matches s exactly. Callers in this class
        /// pass only names that appear in Schema.
        /// </summary>
        public static uint GetFieldIndex(string s)
        {
            return Array.Find(
                Schema,
                delegate(SchemaField f) { return s == f.name; }
            ).key;
        }

        /// <summary>
        /// Each entry pairs a field name with a type letter ('s' or 'i') and a numeric key. Keys
        /// equal their array positions 0 to 10. GetProtocol adds fields in a different order, which
        /// is fine because it looks up indices by name.
        /// </summary>
        public static SchemaField[] Schema =
        {
            new SchemaField("key", 's', 0),
            new SchemaField("usersettings", 's', 1),
            new SchemaField("primaryaddress", 's', 2),
            new SchemaField("fulladdress", 's', 3),
            new SchemaField("isenabled", 'i', 4),
            new SchemaField("port", 'i', 5),
            new SchemaField("actualport", 'i', 6),
            new SchemaField("serveraccessmode", 'i', 7),
            new SchemaField("serverrestrictions", 's', 8),
            new SchemaField("hostcrc", 'i', 9),
            new SchemaField("status", 'i', 10),
        };

        /// <summary>
        /// Have to just start counting records from the beginning.
        /// </summary>
        /// <param name="record">ignored</param>
        /// <returns>S_OK</returns>
        public int EnumStart(Record record)
        {
            m_current = -1;
            m_protocols = Settings.Instance.Protocols.CopyToArray();
            return 0;
        }

        public int EnumNext()
        {
            // Pre-increments, so with 2 protocols, successive calls return 0, 0, then 1 once
            // m_current reaches 2.
            return ++m_current >= m_protocols.Length ? 1 /*S_FALSE*/ : 0;
        }

        public int GetCurrent(out Record record)
        {
            return GetProtocol(m_protocols[m_current], out record);
        }

        public int EnumEnd()
        {
            m_protocols = null; // free memory
            return 0;
        }

        public int SetRecord(uint nFlags, Record record)
        {
            return unchecked((int)0x80004001); //E_NOTIMPL;
        }

        public int SetGetRecord(uint nFlags, Record record, out Record recordGet)
        {
            recordGet = null;
            return unchecked((int)0x80004001); //E_NOTIMPL;
        }

        public int DeleteRecord(uint nFlags, Record record)
        {
            return unchecked((int)0x80004001); //E_NOTIMPL;
        }

        public int GetRecord(Record record, out Record recordGet)
        {
            string key;

            recordGet = null;

            // The lookup matches this key against descriptor names with exact string equality.
            record.GetField(GetFieldIndex("key"), out key);

            ProtocolDescriptor prot = Settings.Instance.Protocols.FirstOrDefault(delegate(ProtocolDescriptor p)
                          {
                              return p.Name == key;
                          }
                 );

            // A missing protocol returns the failure code below and leaves recordGet null.
            if (prot != null)
                return GetProtocol(prot, out recordGet);
            else
                return unchecked((int)0x8A0F0102);
        }


        public int EnableNotification(uint nFlags, uint nBitFlags, Record record)
        {
        return unchecked((int)0x80004001); //E_NOTIMPL;
        }


        /// <summary>
        /// Always returns 0. The record carries the descriptor's fields plus the host-wide Crc,
        /// whose Settings getter returns 0.
        /// </summary>
        private int GetProtocol(ProtocolDescriptor protocol, out Record record)
        {
            record = new Record();
            record.AddField(GetFieldIndex("key"), protocol.Name);
            record.AddField(GetFieldIndex("usersettings"), protocol.UserSettings);
            record.AddField(GetFieldIndex("primaryaddress"), protocol.PrimaryAddress);
            record.AddField(GetFieldIndex("fulladdress"), protocol.FullAddress);
            record.AddField(GetFieldIndex("isenabled"), protocol.IsEnabled);
            record.AddField(GetFieldIndex("port"), protocol.Port);
            record.AddField(GetFieldIndex("actualport"), protocol.ActualPort);
            record.AddField(GetFieldIndex("status"), protocol.Status);
            record.AddField(GetFieldIndex("serveraccessmode"), protocol.AccessMode);
            record.AddField(GetFieldIndex("serverrestrictions"), protocol.ServerRestrictions);
            record.AddField(GetFieldIndex("hostcrc"), Settings.Instance.Crc);

            return 0; /* S_OK */
        }
    }
}
