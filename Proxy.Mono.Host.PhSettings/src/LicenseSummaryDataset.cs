/*
 * Publishes a read-only, single-record dataset named "licensesummary" built from the License
 * singleton. Each GetCurrent or GetRecord call rebuilds the record, so it always reflects the
 * current License answers. Enumeration returns exactly one record: EnumStart sets a flag and the
 * first EnumNext clears it. All write, delete and notification requests return
 * DBSTATUS_E_CANNOTCOMPLETE.
 */
using System;
using Proxy.Mono.Utility.PrxCom;
using Proxy.Mono.Transport.MsgServer;

namespace Proxy.Mono.Host.PhSettings
{   
    public class LicenseSummaryDataset : IMsgSrvDataset
    {
        /// <summary>
        /// Keys equal array positions. "trialinfooverride" is declared and never filled by
        /// GetLicenseSummary.
        /// </summary>
        public static SchemaField[] Schema = 
        {
            new SchemaField("username", 's', 0),   
            new SchemaField("company", 's', 1),   
            new SchemaField("islicensevalid", 'i', 2),   
            new SchemaField("istriallicense", 'i', 3),   
            new SchemaField("trialexpiration", 'i', 4),   

            new SchemaField("isfipsmode", 'i', 5),
            new SchemaField("softwareexpiration", 'i', 6),
            new SchemaField("trialinfooverride", 's', 7),
            new SchemaField("capabilityA", 'i', 8),
            new SchemaField("capabilityB", 'i', 9),

            new SchemaField("capabilityC", 'i', 10),
            new SchemaField("capabilityE", 'i', 11),
            new SchemaField("capabilityH", 'i', 12),
            new SchemaField("capabilityT", 'i', 13),
        }; 

        public LicenseSummaryDataset(string table, IMsgSrvReplyTarget replyTarget)
        {
            m_table = table;
            m_replyTarget = replyTarget;
            m_enumStart = false;
        }

        static public IMsgSrvDataset Factory(string table, IMsgSrvReplyTarget replyTarget)
        {
            return new LicenseSummaryDataset(table, replyTarget);
        }

        public static void Init(DbDirectory directory)
        {
            directory.RegisterDataset(
                "licensesummary",
                new DatasetFactory(Factory),
                Schema);
        }

        /// <summary>
        /// Case-sensitive lookup, so "capabilityA" and the other mixed-case names must match
        /// exactly.
        /// </summary>
        public static uint GetFieldIndex(string s)
        {
            SchemaField fld = Array.Find(LicenseSummaryDataset.Schema,
                                         delegate(SchemaField f) { return (s == f.name); });

            return fld.key;
        }

       /*
         * Enumeration methods.
         */
        public int EnumStart(Record record)
        {
            m_enumStart = true;
            return HRESULT.S_OK;
        }

        /// <summary>
        /// Succeeds only on the first call after EnumStart, so the enumeration yields one record.
        /// </summary>
        public int EnumNext()
        {
            if (m_enumStart)
            {
                m_enumStart = false;
                return HRESULT.S_OK;
            }
            else
            {
                return HRESULT.S_FALSE;
            }
        }

        public int GetCurrent(out Record record)
        {           
            return GetLicenseSummary(out record);
        }

        public int EnumEnd()
        {    
            return HRESULT.S_OK;
        }

        /*
         * SetRecord and related methods.
         */
        public int SetRecord(uint nFlags, Record record)
        {
            return (int)dbStatus.DBSTATUS_E_CANNOTCOMPLETE;                    
        }

        public int SetGetRecord(uint nFlags, Record record, out Record recordGet)
        {
            recordGet = null;
            return (int)dbStatus.DBSTATUS_E_CANNOTCOMPLETE;                    
        }

        /*
         * DelRecord() method.
         */
        public int DeleteRecord(uint nFlags, Record record)
        {
            return (int)dbStatus.DBSTATUS_E_CANNOTCOMPLETE;                    
        }

        /* 
         * GetRecord() method.
         */
        public int GetRecord(Record record, out Record recordGet)
        {
            // The input record is ignored; the same summary comes back whatever it holds.
            return GetLicenseSummary(out recordGet);
        }

        /*
         * EnableNotification method.
         */
        public int EnableNotification(uint nFlags, uint nBitFlags, Record record)
        {
            return (int)dbStatus.DBSTATUS_E_CANNOTCOMPLETE;                    
        }

        int GetLicenseSummary(out Record record)
        {
            record = new Record();

            // No user or company details are held, so both are sent as empty strings.
            record.AddField(GetFieldIndex("username"), "");
            record.AddField(GetFieldIndex("company"), "");
            record.AddField(GetFieldIndex("islicensevalid"), Proxy.Mono.Host.PhSettings.License.Instance.IsLicenseValid);
            record.AddField(GetFieldIndex("istriallicense"), Proxy.Mono.Host.PhSettings.License.Instance.IsDemoLicense);
            record.AddField(GetFieldIndex("trialexpiration"), Proxy.Mono.Host.PhSettings.License.Instance.TrialExpiration);
            // Masks the 'C' capabilities with FEATURE_FIPSMODE, giving 0x400 if the bit is set and
            // 0 otherwise; with the mask 0x33D from the License constructor, the result is 0.
            record.AddField(GetFieldIndex("isfipsmode"), Proxy.Mono.Host.PhSettings.License.Instance.CheckCapability('C') & License.FEATURE_FIPSMODE);
            record.AddField(GetFieldIndex("softwareexpiration"), Proxy.Mono.Host.PhSettings.License.Instance.SoftwareExpirationDate);
            // Only 'C' has capabilities in License, so A, B, E, H and T all come back as 0, and
            // capabilityC as 0x33D.
            record.AddField(GetFieldIndex("capabilityA"), Proxy.Mono.Host.PhSettings.License.Instance.CheckCapability('A'));
            record.AddField(GetFieldIndex("capabilityB"), Proxy.Mono.Host.PhSettings.License.Instance.CheckCapability('B'));
            record.AddField(GetFieldIndex("capabilityC"), Proxy.Mono.Host.PhSettings.License.Instance.CheckCapability('C'));
            record.AddField(GetFieldIndex("capabilityE"), Proxy.Mono.Host.PhSettings.License.Instance.CheckCapability('E'));
            record.AddField(GetFieldIndex("capabilityH"), Proxy.Mono.Host.PhSettings.License.Instance.CheckCapability('H'));
            record.AddField(GetFieldIndex("capabilityT"), Proxy.Mono.Host.PhSettings.License.Instance.CheckCapability('T'));

            return HRESULT.S_OK;
        }

        string m_table;
        /// <summary>
        /// The one-shot flag read and cleared by EnumNext.
        /// </summary>
        bool m_enumStart;

        IMsgSrvReplyTarget m_replyTarget;
    }
}
