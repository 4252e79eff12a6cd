/*
 * Keeps the ordered list of gateways and holds each entry's Ordinal equal to its index. Insert,
 * Delete, MoveUp and MoveDown change membership or order under m_crit, renumber with InReorder_
 * set, and raise the list event after the lock is released. Each entry carries this list's
 * gateway_SettingsChanged handler, attached on Insert and after deserialization and removed on
 * Delete. An Ordinal change on an entry makes the handler call Reorder, which sorts by Ordinal
 * unless a renumbering is in progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Proxy.Mono.Common.Host;
using Proxy.Mono.Utility.PrxCom;
using Proxy.Mono.Utility.SymeVio;
using Newtonsoft.Json;

namespace Proxy.Mono.Host.PhSettings
{
    public class GatewayConfigList : List<GatewayConfig>
    {
        const int GW_CONFIG_NO_ERROR = 0;
        /// <summary>
        /// Returned by Delete when no entry has the given key or the gateway is null.
        /// </summary>
        const int E_NO_GATEWAY_BY_GUID = unchecked((int)0x8A0F0102);

        public delegate void OnChanged(int ID);
        public event OnChanged SettingsChanged;
        public PrxCriticalSection m_crit;
        /// <summary>
        /// Set while Ordinals are rewritten, so the Reorder called from each Ordinal event does not
        /// sort a half-renumbered list.
        /// </summary>
        bool InReorder_;

        public GatewayConfigList()
        {
            m_crit = new PrxCriticalSection();
        }

        /// <summary>
        /// Detaching first and attaching after loading leaves exactly one handler per entry;
        /// removing a delegate that is not attached does nothing.
        /// </summary>
        [OnDeserializing]
        internal void OnDeserializing(StreamingContext context)
        {
            using (new SimpleLock(ref m_crit))
            {
                foreach (GatewayConfig g in this)
                    g.SettingsChanged -= new GatewayConfig.OnChanged(gateway_SettingsChanged);
            }
        }
        [OnDeserialized]
        internal void OnDeserialized(StreamingContext context)
        {
            using (new SimpleLock(ref m_crit))
            {
                foreach (GatewayConfig g in this)
                    g.SettingsChanged += new GatewayConfig.OnChanged(gateway_SettingsChanged);
            }
        }

        public GatewayConfig[]
        CopyToArray()
        {
            using (new SimpleLock(ref m_crit))
            {
                return this.ToArray();
            }
        }

        public GatewayConfig
        ByKey(string key)
        {
            using (new SimpleLock(ref m_crit))
            {
                return Find(delegate(GatewayConfig p) { return p.Key == key; });
            }
        }

        /// <summary>
        /// Hides List.Insert rather than overriding it, so this version runs only when called
        /// through a GatewayConfigList reference.
        /// </summary>
        public void
        Insert(int index, GatewayConfig gateway)
        {
            using (new SimpleLock(ref m_crit))
            {
                // An out-of-range index appends: with Count 3, Insert(7, g) places g at 3.
                if (index < 0 || index > Count)
                    index = Count;
                gateway.Ordinal = index;
                // Later entries are renumbered to their new positions; InReorder_ stops the
                // Reorder raised by each Ordinal change from sorting in the middle of the rewrite.
                base.Insert(index, gateway);
                InReorder_ = true;
                // For example, with Count 3, Insert(1, g) gives g Ordinal 1, and the former
                // entries at 1 and 2, now at 2 and 3, get Ordinals 2 and 3. Earlier entries are
                // assumed to match their positions already.
                for (int i = index + 1; i < Count; i++)
                    this[i].Ordinal = i;
                InReorder_ = false;
            }
            // Attached after the lock is released, so the Ordinal set above never reached this
            // list's handler.
            gateway.SettingsChanged += new GatewayConfig.OnChanged(gateway_SettingsChanged);
            NotifySettingsChanged(SettingsID.DID_CMN_IHS_GATEWAYCONFIGS);
        }

        public int
        Delete(GatewayConfig Gateway)
        {
            if (Gateway == null)
                return E_NO_GATEWAY_BY_GUID;
            return Delete(Gateway.Key);
        }

        public int
        Delete(string Key)
        {
            int error = 0;
            bool changed = false;
            using (new SimpleLock(ref m_crit))
            {
                // Only the first entry with a matching key is removed.
                int indexCutting = FindIndex(delegate(GatewayConfig each) { return each.Key == Key; });
                if (indexCutting < 0)
                {
                    error = E_NO_GATEWAY_BY_GUID;
                }
                else
                {
                    // A new delegate with the same target and method compares equal, so this
                    // detaches the handler that Insert attached.
                    this[indexCutting].SettingsChanged -= new GatewayConfig.OnChanged(gateway_SettingsChanged);
                    RemoveAt(indexCutting);
                    changed = true;

                    InReorder_ = true;
                    int i = 0;
                    // All entries are renumbered: Ordinals 0,1,2,3 with index 1 removed become
                    // 0,1,2.
                    foreach (GatewayConfig each in this)
                    {
                        each.Ordinal = i++;
                    }
                    InReorder_ = false;
                }
            }

            if (changed)
            {
                NotifySettingsChanged(SettingsID.DID_CMN_IHS_GATEWAYCONFIGS);
            }
            return error;
        }

        public int
        MoveUp(int Index)
        {
            int error = GW_CONFIG_NO_ERROR;
            bool changed = false;
            using (new SimpleLock(ref m_crit))
            {
                // Index 0 or an out-of-range index changes nothing and still returns
                // GW_CONFIG_NO_ERROR.
                if (Index > 0 && Index < Count)
                {
                    changed = true;
                    InReorder_ = true;
                    // Ordinals are swapped before positions, with InReorder_ set, so the Reorder
                    // called by the Ordinal events does not sort between the two swaps.
                    int key = this[Index - 1].Ordinal;
                    this[Index - 1].Ordinal = this[Index].Ordinal;
                    this[Index].Ordinal = key;

                    GatewayConfig swap = this[Index - 1];
                    this[Index - 1] = this[Index];
                    this[Index] = swap;
                    InReorder_ = false;
                }
            }
            if (changed)
            {
                NotifySettingsChanged(SettingsID.DID_CMN_IHS_GATEWAYCONFIGS);
            }
            return error;
        }

        public int
        MoveDown(int Index)
        {
            int error = GW_CONFIG_NO_ERROR;
            bool changed = false;
            using (new SimpleLock(ref m_crit))
            {
                // Valid indexes run from 0 to Count-2; the last entry cannot move down.
                if (Index >= 0 && Index < Count - 1)
                {
                    changed = true;
                    InReorder_ = true;
                    int swap = this[Index + 1].Ordinal;
                    this[Index + 1].Ordinal = this[Index].Ordinal;
                    this[Index].Ordinal = swap;

                    GatewayConfig down = this[Index + 1];
                    this[Index + 1] = this[Index];
                    this[Index] = down;
                    InReorder_ = false;
                }
            }
            if (changed)
            {
                NotifySettingsChanged(SettingsID.DID_CMN_IHS_GATEWAYCONFIGS);
            }
            return error;
        }

        public int
        Reorder()
        {
            int error = GW_CONFIG_NO_ERROR;
            bool changed = false;
            using (new SimpleLock(ref m_crit))
            {
                if (!InReorder_)
                {
                    InReorder_ = true;
                    // Sort with a Comparison is not stable, so entries with equal Ordinals may
                    // swap places.
                    Sort(delegate(GatewayConfig g1, GatewayConfig g2) { return g1.Ordinal - g2.Ordinal; });
                    InReorder_ = false;
                }
                // The list event is raised for any list with more than one entry, even when the
                // sort was skipped or moved nothing, so each Ordinal change during a renumbering
                // adds list events.
                changed = Count > 1;
            }
            if (changed)
            {
                NotifySettingsChanged(SettingsID.DID_CMN_IHS_GATEWAYCONFIGS);
            }

            return error;
        }

        private void
        gateway_SettingsChanged(int ID)
        {
            SettingsID notify;

            switch (((GatewayConfigSettingsID)ID))
            {
                case GatewayConfigSettingsID.DID_CMN_IGC_GATEWAYDISPLAYNAME:
                case GatewayConfigSettingsID.DID_CMN_IGC_GATEWAYNETWORKADDRESS:
                    notify = SettingsID.DID_CMN_IHS_GATEWAYCONFIGSEX;
                    break;
                case GatewayConfigSettingsID.DID_CMN_IGC_GATEWAYSECURITYMODEL:
                    notify = SettingsID.DID_CMN_IHS_GATEWAYCONFIGS;
                    break;
                case GatewayConfigSettingsID.DID_CMN_IGC_GATEWAYORDINAL:
                    Reorder();
                    notify = SettingsID.DID_CMN_IHS_GATEWAYCONFIGS;
                    break;
                default:
                    // IDs from the non-user-editable threshold upward map to the EX list
                    // notification, and lower ones to the plain one.
                    if (ID >= (int)GatewayConfigSettingsID.DID_CMN_IGC_BEGIN_NON_USER_EDITABLE_PROPERTIES)
                        notify = SettingsID.DID_CMN_IHS_GATEWAYCONFIGSEX;
                    else
                        notify = SettingsID.DID_CMN_IHS_GATEWAYCONFIGS;
                    break;
            }
            NotifySettingsChanged(notify);
        }

        public void 
        NotifySettingsChanged(SettingsID ID)
        {
            if(SettingsChanged != null)
                SettingsChanged((int)ID);
        }

    }
}
