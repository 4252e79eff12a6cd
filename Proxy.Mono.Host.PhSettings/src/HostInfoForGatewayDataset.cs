/*
 * Publishes a read-only, single-record dataset named "hostinfoforgateway" that describes this host
 * to a gateway. The record is built fresh on each GetCurrent or GetRecord call from the platform
 * handler, Settings, License and Status singletons, so it always shows current values. Enumeration
 * is a one-shot flag: after EnumStart, exactly one EnumNext succeeds. Set, delete and notification
 * requests are all refused with DBSTATUS_E_CANNOTCOMPLETE.
 */
using System;
using Proxy.Mono.Utility.PrxCom;
using Proxy.Mono.Transport.MsgServer;

using Proxy.Mono.Utility.PrxConfig;
using Proxy.Mono.Utility.SymeVio;
using Proxy.Mono.Utility.PrxPlatformInfo;

namespace Proxy.Mono.Host.PhSettings
{
    public class HostInfoForGatewayDataset : IMsgSrvDataset
    {
        /// <summary>
        /// Each entry's key equals its array position. GetHostInfoForGateway fills only the fields
        /// up to "ssllisten"; the certificate fields are declared and left empty.
        /// </summary>
        public static SchemaField[] Schema = 
        {
            new SchemaField("machine", 's', 0),
            new SchemaField("hostcrc", 'i', 1),
            new SchemaField("version", 's', 2),
            new SchemaField("user", 's', 3),
            new SchemaField("trialexpiration", 'i', 4),

            new SchemaField("platform", 's', 5),
            new SchemaField("hostcaps", 'i', 6),
            new SchemaField("hoststate", 'i', 7),
            new SchemaField("macaddresses", 's', 8),
            new SchemaField("transience", 'i', 9),

            new SchemaField("transientrecid", 's', 10),
            new SchemaField("sessionid", 'i', 11),
            new SchemaField("TSclientaddr", 's', 12),
            new SchemaField("TSclientname", 's', 13),
            new SchemaField("extensiontags", 'p', 14),

            new SchemaField("licenseList", 's', 15),                        
            new SchemaField("fqdn", 's', 16),
            new SchemaField("udplisten", 'i', 17),
            new SchemaField("tcplisten", 'i', 18),
            new SchemaField("ssllisten", 'i', 19),

            new SchemaField("certificate", 'r', 20),   
            new SchemaField("certencoding", 'i', 21),   
            new SchemaField("certdata", 'p', 22),   
            new SchemaField("certthumb", 'p', 23),   
            new SchemaField("certname", 's', 24),                       
            new SchemaField("certnotbefore", 's', 25),   
            new SchemaField("certnotafter", 's', 26),
        }; 

        public HostInfoForGatewayDataset(string table, IMsgSrvReplyTarget replyTarget)
        {
            m_table = table;
            m_replyTarget = replyTarget;
            m_enumStart = false;
        }

        static public IMsgSrvDataset Factory(string table, IMsgSrvReplyTarget replyTarget)
        {
            return new HostInfoForGatewayDataset(table, replyTarget);
        }


        public static void Init(DbDirectory directory)
        {
            directory.RegisterDataset(
                "hostinfoforgateway",
                new DatasetFactory(Factory),
                Schema);
        }

        /// <summary>
        /// Finds a field's key by exact, case-sensitive name, so "TSclientaddr" must keep its mixed
        /// case.
        /// </summary>
        public static uint GetFieldIndex(string s)
        {
            SchemaField fld = Array.Find(HostInfoForGatewayDataset.Schema,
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
        /// Returns S_OK once after EnumStart and S_FALSE from then on, so a full enumeration gives
        /// exactly one record.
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
            // Nothing is cached; every call gathers the values again.
            return GetHostInfoForGateway(out record);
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
            // The input record is ignored; there is one host record, so no key is needed to select
            // it.
            return GetHostInfoForGateway(out recordGet);
        }

        /*
         * EnableNotification method.
         */
        public int EnableNotification(uint nFlags, uint nBitFlags, Record record)
        {
            return (int)dbStatus.DBSTATUS_E_CANNOTCOMPLETE;                    
        }

        int GetHostInfoForGateway(out Record record)
        {
            record = new Record();
            
            record.AddField(GetFieldIndex("machine"), Proxy.Mono.Utility.PrxPlatformInfo.Global.Handler.MachineName);
            record.AddField(GetFieldIndex("hostcrc"), Settings.Instance.Crc);
            record.AddField(GetFieldIndex("version"), Proxy.Mono.Utility.PrxConfig.Global.Version.ToString());
            record.AddField(GetFieldIndex("user"), Proxy.Mono.Utility.PrxPlatformInfo.Global.Handler.CurrentUsername);
            record.AddField(GetFieldIndex("trialexpiration"), Proxy.Mono.Host.PhSettings.License.Instance.TrialExpiration);
            record.AddField(GetFieldIndex("platform"), Proxy.Mono.Utility.PrxPlatformInfo.Global.Handler.PlatformName);
            // The 'C' capability mask from License; with the mask set in the License constructor
            // this is 0x33D (829).
            record.AddField(GetFieldIndex("hostcaps"), Proxy.Mono.Host.PhSettings.License.Instance.CheckCapability('C'));
            record.AddField(GetFieldIndex("hoststate"), (uint)Status.Instance.State);
            record.AddField(GetFieldIndex("macaddresses"), Proxy.Mono.Utility.PrxPlatformInfo.Global.Handler.MACAddresses);
            record.AddField(GetFieldIndex("transience"), (uint)Status.Instance.Transience);
            record.AddField(GetFieldIndex("transientrecid"), Status.Instance.TransientRecordingID);
            record.AddField(GetFieldIndex("sessionid"), Proxy.Mono.Utility.PrxPlatformInfo.Global.Handler.SessionId);
            // The terminal-session client address and name are always sent as empty strings.
            record.AddField(GetFieldIndex("TSclientaddr"), "");
            record.AddField(GetFieldIndex("TSclientname"), "");
            record.AddField(GetFieldIndex("extensiontags"), Settings.Instance.ExtensionTags);
            record.AddField(GetFieldIndex("licenseList"), Proxy.Mono.Host.PhSettings.License.Instance.Licenses);
            record.AddField(GetFieldIndex("fqdn"), Proxy.Mono.Utility.PrxPlatformInfo.Global.Handler.FullyQualifiedDomainName);
            // The protocol named "IP" fills the "udplisten" field.
            ProtocolDescriptor udpProtocol = Settings.Instance.Protocols.ByName("IP");
            // A port is reported only when the protocol exists and is enabled; otherwise 0.
            // ActualPort asks the server for the live listener port, not the configured Port.
            record.AddField(GetFieldIndex("udplisten"), udpProtocol != null && udpProtocol.IsEnabled ? udpProtocol.ActualPort : 0);
            ProtocolDescriptor tcpProtocol = Settings.Instance.Protocols.ByName("TCP");
            record.AddField(GetFieldIndex("tcplisten"), tcpProtocol != null && tcpProtocol.IsEnabled ? tcpProtocol.ActualPort : 0);
            ProtocolDescriptor sslProtocol = Settings.Instance.Protocols.ByName("SSL");
            record.AddField(GetFieldIndex("ssllisten"), sslProtocol != null && sslProtocol.IsEnabled ? sslProtocol.ActualPort : 0);
          
            return HRESULT.S_OK;
        }

        string m_table;
        /// <summary>
        /// Set by EnumStart and cleared by the first EnumNext, which makes the one-record
        /// enumeration work.
        /// </summary>
        bool m_enumStart;

        IMsgSrvReplyTarget m_replyTarget;
    }
}
