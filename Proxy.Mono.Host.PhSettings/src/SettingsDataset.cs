/*
 * Serves the host settings as a one-record dataset. Init registers the name "settings" with
 * Factory and Schema, and Factory builds a new instance for each table and reply target it is
 * given. Reads build a fresh record from Settings.Instance every time, and writes go to
 * Settings.Instance and are then read back. No state is kept but the enumeration flag.
 */
using System;

using Proxy.Mono.Common.Host;
using Proxy.Mono.Transport.MsgServer;
using Proxy.Mono.Utility.PrxCom;

namespace Proxy.Mono.Host.PhSettings
{
    /// <summary>
    /// The host-level settings of IHostSettings as one record, keyed by their SettingsID. A write
    /// (PRXCFG_OVERWRITE) sets each field the record carries through the Settings property, so the
    /// usual change events follow; fields left out keep their values.
    /// </summary>
    public class SettingsDataset : IMsgSrvDataset
    {
        /// <summary>
        /// Each entry is a field name, its type letter ('s' read and written as string, 'i' as int)
        /// and its SettingsID key; the names must match the strings used in SetGetRecord and
        /// GetSettings, since fields are looked up by name.
        /// </summary>
        public static SchemaField[] Schema =
        {
            new SchemaField("stationname",       's', (uint)SettingsID.DID_CMN_IHS_STATIONNAME),
            new SchemaField("permission",        'i', (uint)SettingsID.DID_CMN_IHS_PERMISSION),
            new SchemaField("granttime",         'i', (uint)SettingsID.DID_CMN_IHS_GRANTTIME),
            new SchemaField("requesttime",       'i', (uint)SettingsID.DID_CMN_IHS_REQUESTTIME),
            new SchemaField("hostnotifications", 'i', (uint)SettingsID.DID_CMN_IHS4_HOSTNOTIFICATIONS),
            new SchemaField("currentprofile",    's', (uint)SettingsID.DID_CMN_IHS4_CURRENTUSERMODEPROFILE),
        };

        public SettingsDataset(string table, IMsgSrvReplyTarget replyTarget)
        {
            m_table = table;
            m_replyTarget = replyTarget;
            // Starts false, so EnumNext before EnumStart returns S_FALSE.
            m_enumStart = false;
        }

        static public IMsgSrvDataset Factory(string table, IMsgSrvReplyTarget replyTarget)
        {
            return new SettingsDataset(table, replyTarget);
        }

        public static void Init(DbDirectory directory)
        {
            directory.RegisterDataset(
                "settings",
                new DatasetFactory(Factory),
                Schema);
        }

        /// <summary>
        /// A linear, case-sensitive search by name; it returns the field's SettingsID key, not its
        /// position in Schema.
        /// </summary>
        public static uint GetFieldIndex(string s)
        {
            SchemaField fld = Array.Find(SettingsDataset.Schema,
                                         delegate(SchemaField f) { return (s == f.name); });

            return fld.key;
        }

        /*
         * Enumeration methods: there is exactly one record.
         */
        public int EnumStart(Record record)
        {
            // The record argument is ignored; this only arms EnumNext.
            m_enumStart = true;
            return HRESULT.S_OK;
        }

        public int EnumNext()
        {
            // After EnumStart the first EnumNext returns S_OK and clears the flag, and every later
            // call returns S_FALSE until EnumStart is called again.
            if (m_enumStart)
            {
                m_enumStart = false;
                return HRESULT.S_OK;
            }
            return HRESULT.S_FALSE;
        }

        public int GetCurrent(out Record record)
        {
            // Does not look at the enumeration flag; it returns the current settings at any time.
            return GetSettings(out record);
        }

        public int EnumEnd()
        {
            return HRESULT.S_OK;
        }

        public int SetRecord(uint nFlags, Record record)
        {
            Record recordGet;
            // The record read back after the write is discarded.
            return SetGetRecord(nFlags, record, out recordGet);
        }

        /// <summary>
        /// The record always exists, so only PRXCFG_OVERWRITE is accepted; without it nothing is
        /// changed and E_INVALIDARG is returned.
        /// </summary>
        public int SetGetRecord(uint nFlags, Record record, out Record recordGet)
        {
            recordGet = null;
            if ((nFlags & PrxCfgSetOption.PRXCFG_OVERWRITE) == 0)
            {
                return HRESULT.E_INVALIDARG;
            }

            Settings settings = Settings.Instance;
            string s;
            int n;
            // Each field is written only when the record carries it, one by one in schema order.
            if (record.GetField(GetFieldIndex("stationname"), out s))
                settings.StationName = s;
            if (record.GetField(GetFieldIndex("permission"), out n))
                settings.Permission = n;
            if (record.GetField(GetFieldIndex("granttime"), out n))
                settings.GrantTime = n;
            if (record.GetField(GetFieldIndex("requesttime"), out n))
                settings.RequestTime = n;
            if (record.GetField(GetFieldIndex("hostnotifications"), out n))
                settings.HostNotifications = n;
            if (record.GetField(GetFieldIndex("currentprofile"), out s))
                settings.CurrentProfileKey = s;

            // Reads back all six fields, so the caller sees what Settings holds after the write.
            return GetSettings(out recordGet);
        }

        public int DeleteRecord(uint nFlags, Record record)
        {
            // Always fails with DBSTATUS_E_CANNOTCOMPLETE; the single record can't be removed.
            return (int)dbStatus.DBSTATUS_E_CANNOTCOMPLETE;
        }

        public int GetRecord(Record record, out Record recordGet)
        {
            // The record argument is ignored, since there is only one record to return.
            return GetSettings(out recordGet);
        }

        public int EnableNotification(uint nFlags, uint nBitFlags, Record record)
        {
            // Notifications are never enabled through this dataset; the call always fails.
            return (int)dbStatus.DBSTATUS_E_CANNOTCOMPLETE;
        }

        int GetSettings(out Record record)
        {
            Settings settings = Settings.Instance;
            record = new Record();
            // Null strings are sent as empty strings, so the record always carries all six fields.
            record.AddField(GetFieldIndex("stationname"), settings.StationName ?? "");
            record.AddField(GetFieldIndex("permission"), settings.Permission);
            record.AddField(GetFieldIndex("granttime"), settings.GrantTime);
            record.AddField(GetFieldIndex("requesttime"), settings.RequestTime);
            record.AddField(GetFieldIndex("hostnotifications"), settings.HostNotifications);
            record.AddField(GetFieldIndex("currentprofile"), settings.CurrentProfileKey ?? "");
            return HRESULT.S_OK;
        }

        string m_table;
        bool m_enumStart;

        IMsgSrvReplyTarget m_replyTarget;
    }
}
