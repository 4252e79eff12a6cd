/*
 * Exposes the gateway list kept in Settings as a message-server dataset named "gatewayconfig",
 * with one record per gateway. Init registers the dataset name, its Schema and the Factory that
 * builds an instance for each table request. Reads go through GetGatewayConfigInfo, which turns a
 * GatewayConfig into a Record. Writes go through SetGatewayConfigInfo, which copies the fields
 * present in a Record back onto a GatewayConfig. Enumeration is stateful: EnumStart takes the
 * gateway array, EnumNext moves a cursor, GetCurrent reads at that cursor and EnumEnd drops the
 * array, so the calls must come in that order.
 */
using System;
using System.Linq;
using Proxy.Mono.Utility.PrxCom;
using Proxy.Mono.Transport.MsgServer;
using Proxy.Mono.Transport.PrxNetClient;

namespace Proxy.Mono.Host.PhSettings
{   
    /// <summary>
    /// One instance serves one table request; the enumeration cursor and gateway array live on the
    /// instance, not on the class.
    /// </summary>
    public class GatewayConfigDataset : IMsgSrvDataset
    {
        public GatewayConfigDataset(string table, IMsgSrvReplyTarget replyTarget)
        {
           m_table = table;
           m_replyTarget = replyTarget;
           // -1 means "before the first gateway", so the first EnumNext lands on index 0.
           m_current = -1;
           m_gateways = null;
        }

        static public IMsgSrvDataset Factory(string table, IMsgSrvReplyTarget replyTarget)
        {
            return new GatewayConfigDataset(table, replyTarget);
        }

        public static void Init(DbDirectory directory)
        {
            directory.RegisterDataset(
                "gatewayconfig",
                new DatasetFactory(Factory),
                GatewayConfigDataset.Schema);
        }

        /// <summary>
        /// Maps a schema field name to its numeric key by a linear search of Schema; every name
        /// passed in this class is listed in Schema, and the lookup is case-sensitive.
        /// </summary>
        public static uint GetFieldIndex(string s)
        {
            SchemaField fld = Array.Find(GatewayConfigDataset.Schema,
                                         delegate(SchemaField f) { return (s == f.name); });

            return fld.key;
        }

       /*
         * Enumeration methods.
         */
        public int EnumStart(Record record)
        {
            m_current = -1;
            // The array is held until EnumEnd; EnumNext and GetCurrent index into it, so EnumStart
            // must come first.
            m_gateways = Settings.Instance.GatewayConfigs.CopyToArray();
            return HRESULT.S_OK;
        }

        public int EnumNext()
        {
            // Pre-increments the cursor and then checks it, so with 3 gateways the calls give S_OK
            // at indexes 0, 1 and 2, and the fourth call moves to 3 and returns S_FALSE.
            return ((++m_current >= m_gateways.Length) ? HRESULT.S_FALSE : HRESULT.S_OK);
        }

        public int GetCurrent(out Record record)
        {
            // Only valid after EnumNext returned S_OK; the cursor is otherwise -1 or past the end.
            return GetGatewayConfigInfo(m_gateways[m_current], out record);
        }

        public int EnumEnd()
        {
            m_gateways = null;
            return HRESULT.S_OK;
        }

        /*
         * SetRecord and related methods.
         */
        public int SetRecord(uint nFlags, Record record)
        {
            Record recordGet = new Record();
            // The built reply record is discarded; only the status code reaches the caller.
            return SetGetRecord(nFlags, record, out recordGet);
        }

        /// <summary>
        /// Creates or updates one gateway, chosen by the "key" field: a null key means create, any
        /// other value means update. The flags must allow the chosen action (PRXCFG_CREATE or
        /// PRXCFG_OVERWRITE), or E_INVALIDARG is returned. recordGet is filled only on success;
        /// otherwise it stays null.
        /// </summary>
        public int SetGetRecord(uint nFlags, Record record, out Record recordGet)
        {
            recordGet = null;

            // The "key" field is an existing gateway.
            string key;
            record.GetField(GetFieldIndex("key"), out key);

            GatewayConfig gateway;
            if (key != null)
            {
                // Update an existing record.
                if ((nFlags & PrxCfgSetOption.PRXCFG_OVERWRITE) == 0)
                {
                    return HRESULT.E_INVALIDARG;
                }

                // Find the record to be updated.
                gateway = Settings.Instance.GatewayConfigs.ByKey(key);
                if (gateway == null)
                {
                    return (int)dbStatus.DBSTATUS_E_NOTFOUND;
                }
            }
            else
            {
                // Create a new record.
                if ((nFlags & PrxCfgSetOption.PRXCFG_CREATE) == 0)
                {
                    return HRESULT.E_INVALIDARG;
                }
                // Fields missing from the input record keep the values set by this constructor.
                gateway = new GatewayConfig();
            }

            // Get the information out of the record.
            SetGatewayConfigInfo(gateway, record);

            // Create a new record.
            int hr = key == null ? Settings.Instance.AddGatewayConfig(gateway, -1) : HRESULT.S_OK;

            // Set up the recordGet to indicate what exactly got updated/created.
            if (HRESULT.SUCCEEDED(hr))
            {
                // Reads the gateway back, so the caller sees the full stored field set, including
                // the key given to a newly created gateway.
                GetGatewayConfigInfo(gateway, out recordGet);
            }
            return hr;
        }

        /*
         * DelRecord method.
         */
        public int DeleteRecord(uint nFlags, Record record)
        {
            // The "key" field is an existing gateway.
            string key;
            record.GetField(GetFieldIndex("key"), out key);
            // Flags are ignored, and the status from Delete is returned unchanged, including when
            // the key is not found.
            return Settings.Instance.GatewayConfigs.Delete(key);
        }

        /*
         * GetRecord method.
         */
        public int GetRecord(Record record, out Record recordGet)
        {
            recordGet = null;

            // The "key" field is an existing gateway.
            string key;
            record.GetField(GetFieldIndex("key"), out key);
            // Returns the single gateway with the given key; the rest of the input record is not
            // used.
            GatewayConfig gateway = Settings.Instance.GatewayConfigs.ByKey(key);
            if (gateway != null)
            {
                return GetGatewayConfigInfo(gateway, out recordGet);
            }

            return (int)dbStatus.DBSTATUS_E_NOTFOUND;
        }

        /*
         * EnableNotification method.
         */
        public int EnableNotification(uint nFlags, uint nBitFlags, Record record)
        {
            // Change notification is not offered for this dataset; every request gets
            // DBSTATUS_E_CANNOTCOMPLETE.
            return (int)dbStatus.DBSTATUS_E_CANNOTCOMPLETE;                    
        }

        /// <summary>
        /// Each entry's key matches its position in the array; the letter is the field's type code.
        /// Here 't' fields carry FILETIME values, the 'r' field carries a nested Record, and the
        /// 'i' flags use -1 for true.
        /// </summary>
        static public SchemaField[ ] Schema = 
        {
            new SchemaField("key", 's', 0),
            new SchemaField("name", 's', 1),
            new SchemaField("station", 's', 2),
            new SchemaField("protocol", 's', 3),
            new SchemaField("address", 's', 4),   

            new SchemaField("hostcrc", 'i', 5),   
            new SchemaField("controlmode", 'i', 6),  
            new SchemaField("gatewayguid", 's', 7),  
            new SchemaField("authenticatedidentity", 's', 8),  
            new SchemaField("sharedsecret", 's', 9),  
            new SchemaField("lastupdate", 't', 10),  
            new SchemaField("lastconnect", 't', 11),  
            new SchemaField("laststatus", 'i', 12),  
            new SchemaField("securitymodel", 'i', 13),  
            new SchemaField("isconnectionactive", 'i', 14),  
            new SchemaField("isduplicate", 'i', 15),  
            new SchemaField("ordinal", 'i', 16),  
            new SchemaField("certerror", 'r', 17),   
            new SchemaField("certencoding", 'i', 18),   
            new SchemaField("certdata", 'p', 19),   
            new SchemaField("certthumb", 'p', 20),   
            new SchemaField("certname", 's', 21),   
            new SchemaField("certerrorcode", 'i', 22),   
            new SchemaField("certaction", 'i', 23),  
            new SchemaField("certnotbefore", 's', 24),   
            new SchemaField("certnotafter", 's', 25),
            new SchemaField("iscontrolconnection", 'i', 26),
            new SchemaField("statusreportingprotocol", 'i', 27),
        }; 

        /// <summary>
        /// Builds a Record from one gateway; this always returns S_OK.
        /// </summary>
        int GetGatewayConfigInfo(GatewayConfig gateway, out Record record)
        {
            // For now, just put everything into the record.
            record = new Record();
            record.AddField(GetFieldIndex("key"), gateway.Key);
            record.AddField(GetFieldIndex("name"), gateway.Name);
            record.AddField(GetFieldIndex("station"), gateway.StationSpecifier);
            // Protocol and port go out as one string, which SetGatewayConfigInfo splits again
            // through the ProtocolAndPort string constructor.
            record.AddField(GetFieldIndex("protocol"), new ProtocolAndPort(gateway.Protocol, gateway.Port).ToString());
            record.AddField(GetFieldIndex("address"), gateway.Address);
            record.AddField(GetFieldIndex("controlmode"), gateway.ControlMode);
            record.AddField(GetFieldIndex("gatewayguid"), gateway.GatewayGUID);
            record.AddField(GetFieldIndex("authenticatedidentity"), gateway.AuthenticatedIdentity);
            record.AddField(GetFieldIndex("sharedsecret"), gateway.SharedSecret);
            // ToFileTimeUtc gives 100-nanosecond ticks since 1601-01-01 UTC; the cast to ulong
            // matches the ulong read in SetGatewayConfigInfo.
            record.AddField(GetFieldIndex("lastupdate"), (ulong)gateway.LastUpdate.ToFileTimeUtc());
            record.AddField(GetFieldIndex("lastconnect"), (ulong)gateway.LastConnect.ToFileTimeUtc());
            record.AddField(GetFieldIndex("laststatus"), gateway.LastStatus);
            record.AddField(GetFieldIndex("securitymodel"), gateway.SecurityModel);
            // Booleans are sent as -1 for true and 0 for false; on input, any nonzero value reads
            // as true.
            record.AddField(GetFieldIndex("isconnectionactive"), gateway.IsConnectionActive ? -1 : 0);
            record.AddField(GetFieldIndex("isduplicate"), gateway.IsDuplicate ? -1 : 0);
            record.AddField(GetFieldIndex("ordinal"), gateway.Ordinal);
            // The "certerror" field is always present: a nested record from GetCertErrorInfo when
            // a certificate error is set, an empty Record otherwise.
            if (gateway.CertError != null)
            {
                Record certRecord;
                Proxy.Mono.Transport.MsgServer.Utility.GetCertErrorInfo(gateway.CertError, out certRecord);
                record.AddField(GetFieldIndex("certerror"), certRecord);
            }
            else
            {
                record.AddField(GetFieldIndex("certerror"), new Record());
            }
            record.AddField(GetFieldIndex("iscontrolconnection"), gateway.IsControlConnection ? -1 : 0);
            record.AddField(GetFieldIndex("statusreportingprotocol"), gateway.StatusReportingProtocol);
            return HRESULT.S_OK;
        }

        /// <summary>
        /// Copies each field found in the record onto the gateway. "key" is never copied, so an
        /// update cannot move a gateway to a new key.
        /// </summary>
        int SetGatewayConfigInfo(GatewayConfig gateway, Record record)
        {
            // For now, just get everything from the record.
            string s;
            if (record.GetField(GetFieldIndex("station"), out s))
            {
                gateway.StationSpecifier = s;
            }

            uint uVal;
            ulong ulVal;
            Record r;
            if (record.GetField(GetFieldIndex("protocol"), out s))
            {
                // Splits the combined protocol string back into Protocol and Port, the reverse of
                // the field built in GetGatewayConfigInfo.
                ProtocolAndPort pp = new ProtocolAndPort(s);
                gateway.Protocol = pp.Protocol;
                gateway.Port = pp.Port;
            }
            if (record.GetField(GetFieldIndex("controlmode"), out uVal))
            {
                gateway.ControlMode = (int)uVal;
            }

            if (record.GetField(GetFieldIndex("ordinal"), out uVal))
            {
                gateway.Ordinal = (int)uVal;
            }

            if (record.GetField(GetFieldIndex("securitymodel"), out uVal))
            {
                gateway.SecurityModel = (int)uVal;
            }
            // A certificate error in the record replaces any previous one with a new
            // ProxyCertError filled from the nested record.
            if (record.GetField(GetFieldIndex("certerror"), out r))
            {
                ProxyCertError cert = new ProxyCertError();

                Proxy.Mono.Transport.MsgServer.Utility.SetCertErrorInfo(cert, r);

                gateway.CertError = cert;
            }
            if (record.GetField(GetFieldIndex("name"), out s))
            {
                gateway.Name = s;
            }
            if (record.GetField(GetFieldIndex("address"), out s))
            {
                gateway.Address = s;
            }
            if (record.GetField(GetFieldIndex("gatewayguid"), out s))
            {
                gateway.GatewayGUID = s;
            }
            if (record.GetField(GetFieldIndex("authenticatedidentity"), out s))
            {
                gateway.AuthenticatedIdentity = s;
            }
            if (record.GetField(GetFieldIndex("sharedsecret"), out s))
            {
                gateway.SharedSecret = s;
            }
            if (record.GetField(GetFieldIndex("lastupdate"), out ulVal))
            {
                // Reverses the FILETIME written in GetGatewayConfigInfo; the ulong is cast back to
                // long for FromFileTimeUtc.
                gateway.LastUpdate = DateTime.FromFileTimeUtc((long)ulVal);
            }
            if (record.GetField(GetFieldIndex("lastconnect"), out ulVal))
            {
                gateway.LastConnect = DateTime.FromFileTimeUtc((long)ulVal);
            }
            if (record.GetField(GetFieldIndex("laststatus"), out uVal))
            {
                gateway.LastStatus = (int)uVal;
            }
            if (record.GetField(GetFieldIndex("isconnectionactive"), out uVal))
            {
                // Any nonzero value counts as true, so the -1 that GetGatewayConfigInfo writes
                // reads back as true.
                gateway.IsConnectionActive = (uVal != 0 ? true : false);
            }
            if (record.GetField(GetFieldIndex("isduplicate"), out uVal))
            {
                gateway.IsDuplicate = (uVal != 0 ? true : false);
            }
            if (record.GetField(GetFieldIndex("iscontrolconnection"), out uVal))
            {
                gateway.IsControlConnection = (uVal != 0 ? true : false);
            }
            if (record.GetField(GetFieldIndex("statusreportingprotocol"), out uVal))
            {
                gateway.StatusReportingProtocol = (int)uVal;
            }
            return HRESULT.S_OK;
        }

        string m_table;
        /// <summary>
        /// Set only between EnumStart and EnumEnd; null at all other times.
        /// </summary>
        GatewayConfig[ ] m_gateways;
        /// <summary>
        /// Index into m_gateways of the gateway GetCurrent returns.
        /// </summary>
        int m_current;

        IMsgSrvReplyTarget m_replyTarget;
    }
}
