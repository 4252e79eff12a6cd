/*
 * Holds the settings of one gateway connection behind one lock, m_secConfig, and reports changes
 * through SettingsChanged, passing a GatewayConfigSettingsID as an int. Most setters take the
 * lock, compare with the stored value, store it, release the lock and only then raise the event,
 * so handlers never run under this object's lock. A change of Protocol or Port also resets the
 * fields that ClearDerivedFields covers, and a protocol starting with "SSL" or "WSS" pins
 * ControlMode to 1. JSON serialization is opt-in: protocol and port travel together under the key
 * "protocol", and runtime flags such as IsConnectionActive are not saved.
 */
using System;
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Transport.MsgServer;
using Proxy.Mono.Common.Host;
using Proxy.Mono.Utility.PrxCom;
using Proxy.Mono.Utility.SymeVio;
using Newtonsoft.Json;

namespace Proxy.Mono.Host.PhSettings
{
    /// <summary>
    /// Only members marked JsonProperty are read or written, including the private write-only
    /// properties that take separate "Protocol" and "Port" keys on input.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class GatewayConfig : IGatewayConfig
    {
        /// <summary>
        /// Handlers get the GatewayConfigSettingsID cast to int; GatewayConfigList casts it back to
        /// pick its own list-level notification.
        /// </summary>
        public delegate void OnChanged(int ID);
        public event OnChanged SettingsChanged;

        /// <summary>
        /// Guards every field below; each setter releases it before raising SettingsChanged.
        /// </summary>
        PrxCriticalSection m_secConfig;
        /// <summary>
        /// Starts as a fresh GUID string per instance and is the identity GatewayConfigList uses
        /// for ByKey and Delete.
        /// </summary>
        string m_bstrGatewayKey;
        string m_bstrGatewayName;
        string m_bstrGatewayStationSpecifier;
        string m_bstrGatewayAddress;
        string m_bstrGatewayProtocol;
        int m_lGatewayPort;
        int m_lGatewayControlMode;
        string m_bstrGatewayGUID;
        string m_bstrGatewayAuthenticatedIdentity;
        string m_bstrGatewaySharedSecret;
        System.DateTime m_ftGatewayLastUpdate;
        System.DateTime m_ftGatewayLastConnect;
        int m_lGatewayLastStatus;
        int m_lGatewaySecurityModel;
        bool m_bGatewayIsConnectionActive;
        bool m_bGatewayIsDuplicate;
        /// <summary>
        /// Stays -1 until GatewayConfigList.Insert gives the entry its position.
        /// </summary>
        int m_lGatewayOrdinal;
        ProxyCertError m_spGatewayCertError;
        bool m_bGatewayIsControlConnection;
        int m_lGatewayStatusReportingProtocol;

        public GatewayConfig()
        {
            Guid g = Guid.NewGuid();
            m_bstrGatewayKey = g.ToString();
            m_bstrGatewayName = "";
            m_bstrGatewayStationSpecifier = "";
            m_bstrGatewayAddress = "";
            m_bstrGatewayProtocol = "";
            m_lGatewayPort = 0;
            // The constructor does not call EnforceGWConfigControlModeForProtocol, and the empty
            // protocol would not match anyway, so -1 stays until a setter changes it.
            m_lGatewayControlMode = -1;
            m_bstrGatewayGUID = "";
            m_bstrGatewayAuthenticatedIdentity = "";
            m_bstrGatewaySharedSecret = "";
            m_bGatewayIsConnectionActive = false;
            m_bGatewayIsControlConnection = false;
            m_bGatewayIsDuplicate = false;
            // ClearDerivedFields uses DateTime.FromFileTime(0) instead, so a new instance and a
            // cleared one hold different "never" timestamps; code testing for an unset time has to
            // accept both.
            m_ftGatewayLastConnect = new System.DateTime(1901, 1, 1);
            m_ftGatewayLastUpdate = new System.DateTime(1901, 1, 1);
            m_lGatewayLastStatus = 1;
            m_lGatewayOrdinal = -1;
            m_lGatewaySecurityModel = 0;
            // Starts at 1 here, but ClearDerivedFields sets it to 0 after a protocol or port
            // change.
            m_lGatewayStatusReportingProtocol = 1;
            m_secConfig = new PrxCriticalSection();
        }

        /// <summary>
        /// Called under m_secConfig by the Protocol and Port setters, which then raise a single
        /// event; it raises none of its own. Key, StationSpecifier, Protocol, Port, ControlMode,
        /// Ordinal, CertError and IsControlConnection are kept, so the entry keeps its place and
        /// endpoint but loses its name, address, identity, secret, timestamps and status.
        /// </summary>
        private void
        ClearDerivedFields()
        {
            m_bstrGatewayName = "";
            m_bstrGatewayAddress = "";
            m_bstrGatewayGUID = "";
            m_bstrGatewayAuthenticatedIdentity = "";
            m_bstrGatewaySharedSecret = "";
            // FromFileTime converts file time zero into local time, so the stored value depends on
            // the machine's time zone.
            m_ftGatewayLastUpdate = DateTime.FromFileTime(0);
            m_ftGatewayLastConnect = DateTime.FromFileTime(0);
            m_lGatewayLastStatus = 1;
            m_lGatewaySecurityModel = 0;
            m_bGatewayIsConnectionActive = false;
            m_bGatewayIsDuplicate = false;
            m_lGatewayStatusReportingProtocol = 0;
        }
        /// <summary>
        /// Raises the event synchronously on the caller's thread; with no subscriber nothing
        /// happens.
        /// </summary>
        public void
        NotifySettingsChanged(GatewayConfigSettingsID ID)
        {
            if(SettingsChanged != null)
                SettingsChanged((int)ID);
        }

        /// <summary>
        /// Runs after every change to protocol or control mode. For example, with protocol "WSS…" a
        /// ControlMode of 0 is stored and then overwritten with 1; for "TCP" it stays 0.
        /// </summary>
        private void
        EnforceGWConfigControlModeForProtocol()
        {
            // StartsWith(string) is case-sensitive, so "ssl" or "wss" in lower case does not pin
            // the mode.
            if((m_bstrGatewayProtocol.StartsWith("SSL")) || (m_bstrGatewayProtocol.StartsWith("WSS")))
                m_lGatewayControlMode = 1;
        }


        /// <summary>
        /// On load this overwrites the GUID the constructor made, so a saved gateway keeps its key
        /// across restarts.
        /// </summary>
        [JsonProperty()]
        public string
        Key
        {
            get
            {
                using (new SimpleLock(ref m_secConfig))
                {
                    return m_bstrGatewayKey;
                }
            }
            // Unlike the other setters, this one compares nothing and raises no event; a new key
            // also changes what ByKey and Delete match.
            set
            {
                using (new SimpleLock(ref m_secConfig))
                {
                    m_bstrGatewayKey = value;
                }
            }
        }

        [JsonProperty()]
        public string
        Name
        {
            get
            {
                using (new SimpleLock(ref m_secConfig))
                {
                    return m_bstrGatewayName;
                }
            }
            set
            {
                // The lock is released by c.Unlock() before the event, so a handler can read this
                // object's properties, or take GatewayConfigList's lock and call Reorder, without
                // m_secConfig held. Strings compare by value, and an equal value raises nothing.
                using (SimpleLock c = new SimpleLock(ref m_secConfig))
                {
                    if (value != m_bstrGatewayName)
                    {
                        m_bstrGatewayName = value;
                        c.Unlock();
                        NotifySettingsChanged(GatewayConfigSettingsID.DID_CMN_IGC_GATEWAYDISPLAYNAME);
                    }
                }
            }
        }

        [JsonProperty()]
        public string
        StationSpecifier
        {
            get
            {
                using (new SimpleLock(ref m_secConfig))
                {
                    return m_bstrGatewayStationSpecifier;
                }
            }

            set
            {
                using (SimpleLock c = new SimpleLock(ref m_secConfig))
                {
                    if (value != m_bstrGatewayStationSpecifier)
                    {
                        m_bstrGatewayStationSpecifier = value;
                        c.Unlock();
                        NotifySettingsChanged(GatewayConfigSettingsID.DID_CMN_IGC_GATEWAYSTATIONSPECIFIER);
                    }
                }
            }
        }

        [JsonProperty()]
        public string
        Address
        {
            get
            {
                using (new SimpleLock(ref m_secConfig))
                {
                    return m_bstrGatewayAddress;
                }
            }
            set
            {
                using (SimpleLock c = new SimpleLock(ref m_secConfig))
                {
                    if (value != m_bstrGatewayAddress)
                    {
                        m_bstrGatewayAddress = value;
                        c.Unlock();
                        NotifySettingsChanged(GatewayConfigSettingsID.DID_CMN_IGC_GATEWAYNETWORKADDRESS);
                    }
                }
            }
        }

        /// <summary>
        /// Both fields are read under one lock, so the combined string never pairs one protocol
        /// with another value's port.
        /// </summary>
        [JsonProperty("protocol")]
        public string
        ProtocolForSerialization
        {
            get
            {
                using (new SimpleLock(ref m_secConfig))
                {
                    // ProtocolAndPort joins protocol and port into one string; its setter splits
                    // it again with the same type.
                    return (new ProtocolAndPort(m_bstrGatewayProtocol, m_lGatewayPort)).ToString();
                }
            }
            set
            {
                using (new SimpleLock(ref m_secConfig))
                {
                    Log.WriteInfo(0x80000ul, "Setting Protocol {0}", value.ToString());
                    ProtocolAndPort pp = new ProtocolAndPort(value);
                    // Both fields are set directly, without their setters, so reading them in
                    // clears nothing and raises no event: the name and address read before
                    // them are kept.
                    m_lGatewayPort = pp.Port;
                    m_bstrGatewayProtocol = pp.Protocol;
                    // A control mode forced to 1 here is stored without a ControlMode event.
                    EnforceGWConfigControlModeForProtocol();
                }
            }
        }

        /// <summary>
        /// Not serialized itself; on output its value goes out through ProtocolForSerialization.
        /// </summary>
        public string
        Protocol
        {
            get
            {
                using (new SimpleLock(ref m_secConfig))
                {
                    return m_bstrGatewayProtocol;
                }
            }
            set
            {
                using (SimpleLock c = new SimpleLock(ref m_secConfig))
                {
                    if (value != m_bstrGatewayProtocol)
                    {
                        // Order matters: the protocol is stored first so the enforcement sees it,
                        // and then the derived fields are cleared. For example, changing from
                        // "TCP" to "SSL" with ControlMode 0 leaves ControlMode 1 and an empty
                        // Name, Address and SharedSecret, and raises one GATEWAYPROTOCOL event and
                        // no control-mode event.
                        m_bstrGatewayProtocol = value;
                        EnforceGWConfigControlModeForProtocol();
                        ClearDerivedFields();
                        c.Unlock();
                        NotifySettingsChanged(GatewayConfigSettingsID.DID_CMN_IGC_GATEWAYPROTOCOL);
                    }
                }
            }
        }

        /// <summary>
        /// A JSON key spelled exactly "Protocol" lands here and runs the full Protocol setter,
        /// unlike lower-case "protocol". If the value differs from the current one, fields read
        /// earlier from the same JSON are cleared: {"Name":"A","Protocol":"SSL"} leaves Name empty.
        /// </summary>
        [JsonProperty("Protocol")]
        string ProtocolForv9Json
        {
            set
            {
                Protocol = value;
            }
        }

        public int
        Port
        {
            get
            {
                return m_lGatewayPort; 
            }

            // Like Protocol, a real change clears the derived fields.
            set
            {
                using (SimpleLock c = new SimpleLock(ref m_secConfig))
                {
                    if (value != m_lGatewayPort)
                    {
                        m_lGatewayPort = value;
                        ClearDerivedFields();
                        c.Unlock();
                        // A port change is reported under the same ID as a protocol change, so
                        // listeners see both as one kind of change.
                        NotifySettingsChanged(GatewayConfigSettingsID.DID_CMN_IGC_GATEWAYPROTOCOL);
                    }
                }
            }
        }

        /// <summary>
        /// Routes through the Port setter, so a port read in after other fields clears them as the
        /// "Protocol" key does.
        /// </summary>
        [JsonProperty("Port")]
        int PortForv9Json
        {
            set
            {
                Port = value;
            }
        }

        [JsonProperty()]
        public int
        ControlMode
        {
            get { return m_lGatewayControlMode; }
            // The event is raised whenever the value passed differs from the stored one, even if
            // enforcement then restores the old value: with protocol "SSL" and mode 1, setting 0
            // stores 0, forces it back to 1 and still notifies.
            set
            {
                using (SimpleLock c = new SimpleLock(ref m_secConfig))
                {
                    if (value != m_lGatewayControlMode)
                    {
                        m_lGatewayControlMode = value;
                        EnforceGWConfigControlModeForProtocol();
                        c.Unlock();
                        NotifySettingsChanged(GatewayConfigSettingsID.DID_CMN_IGC_GATEWAYCONTROLMODE);
                    }
                }
            }
        }

        /// <summary>
        /// Write-only and not serialized; it stores the same field as ControlMode, but raises the
        /// GATEWAYCONTROLMODEEX ID, so a handler can tell the two setters apart only by ID.
        /// </summary>
        public int
        ControlModeInternal
        {
            set
            {
                using (SimpleLock c = new SimpleLock(ref m_secConfig))
                {
                    if (value != m_lGatewayControlMode)
                    {
                        m_lGatewayControlMode = value;
                        EnforceGWConfigControlModeForProtocol();
                        c.Unlock();
                        NotifySettingsChanged(GatewayConfigSettingsID.DID_CMN_IGC_GATEWAYCONTROLMODEEX);
                    }
                }
            }
        }

        [JsonProperty(PropertyName="GUID")]
        public string
        GatewayGUID
        {
            get
            {
                using (new SimpleLock(ref m_secConfig))
                {
                    return m_bstrGatewayGUID;
                }
            }
            set
            {
                using (SimpleLock c = new SimpleLock(ref m_secConfig))
                {
                    if (value != m_bstrGatewayGUID)
                    {
                        m_bstrGatewayGUID = value;
                        c.Unlock();
                        NotifySettingsChanged(GatewayConfigSettingsID.DID_CMN_IGC_GATEWAYAUTHENTICATEDIDENTITY);
                    }
                }
            }
        }

        [JsonProperty()]
        public string
        AuthenticatedIdentity
        {
            get
            {
                using (new SimpleLock(ref m_secConfig))
                {
                    return m_bstrGatewayAuthenticatedIdentity;
                }
            }
            set
            {
                using (SimpleLock c = new SimpleLock(ref m_secConfig))
                {
                    if (value != m_bstrGatewayAuthenticatedIdentity)
                    {
                        m_bstrGatewayAuthenticatedIdentity = value;
                        c.Unlock();
                        NotifySettingsChanged(GatewayConfigSettingsID.DID_CMN_IGC_GATEWAYAUTHENTICATEDIDENTITY);
                    }
                }
            }
        }

        /// <summary>
        /// Read by HostGatewayAuthenticationProxy.GetSharedSecret; a protocol or port change
        /// empties it.
        /// </summary>
        [JsonProperty()]
        public string
        SharedSecret
        {
            get
            {
                using (new SimpleLock(ref m_secConfig))
                {
                    return m_bstrGatewaySharedSecret;
                }
            }
            set
            {
                using (SimpleLock c = new SimpleLock(ref m_secConfig))
                {
                    if (value != m_bstrGatewaySharedSecret)
                    {
                        m_bstrGatewaySharedSecret = value;
                        c.Unlock();
                        NotifySettingsChanged(GatewayConfigSettingsID.DID_CMN_IGC_GATEWAYSHAREDSECRET);
                    }
                }
            }
        }

        [JsonProperty()]
        public System.DateTime
        LastUpdate
        {
            get { return m_ftGatewayLastUpdate; }
            // DateTime's != compares ticks only, so a value that differs only in Kind counts as
            // unchanged and is not stored.
            set
            {
                using (SimpleLock c = new SimpleLock(ref m_secConfig))
                {
                    if (value != m_ftGatewayLastUpdate)
                    {
                        m_ftGatewayLastUpdate = value;
                        c.Unlock();
                        NotifySettingsChanged(GatewayConfigSettingsID.DID_CMN_IGC_GATEWAYLASTUPDATE);
                    }
                }
            }
        }

        [JsonProperty()]
        public System.DateTime
        LastConnect
        {
            get { return m_ftGatewayLastConnect; }
            set
            {
                using (SimpleLock c = new SimpleLock(ref m_secConfig))
                {
                    if (value != m_ftGatewayLastConnect)
                    {
                        m_ftGatewayLastConnect = value;
                        c.Unlock();
                        NotifySettingsChanged(GatewayConfigSettingsID.DID_CMN_IGC_GATEWAYLASTCONNECT);
                    }
                }
            }
        }

        [JsonProperty()]
        public int
        LastStatus
        {
            get { return m_lGatewayLastStatus; }
            set
            {
                using (SimpleLock c = new SimpleLock(ref m_secConfig))
                {
                    if (value != m_lGatewayLastStatus)
                    {
                        m_lGatewayLastStatus = value;
                        c.Unlock();
                        NotifySettingsChanged(GatewayConfigSettingsID.DID_CMN_IGC_GATEWAYLASTSTATUS);
                    }
                }
            }
        }

        /// <summary>
        /// Also cleared to 0 by a protocol or port change; HostGatewayAuthenticationProxy treats 0
        /// as a first connection.
        /// </summary>
        [JsonProperty()]
        public int
        SecurityModel
        {
            get { return m_lGatewaySecurityModel; }
            set
            {
                using (SimpleLock c = new SimpleLock(ref m_secConfig))
                {
                    if (value != m_lGatewaySecurityModel)
                    {
                        m_lGatewaySecurityModel = value;
                        c.Unlock();
                        NotifySettingsChanged(GatewayConfigSettingsID.DID_CMN_IGC_GATEWAYSECURITYMODEL);
                    }
                }
            }
        }

        /// <summary>
        /// Write-only, with the same field as SecurityModel, but raises the GATEWAYSECURITYMODELEX
        /// ID.
        /// </summary>
        public int
        SecurityModelInternal
        {
            set
            {
                using (SimpleLock c = new SimpleLock(ref m_secConfig))
                {
                    if (value != m_lGatewaySecurityModel)
                    {
                        m_lGatewaySecurityModel = value;
                        c.Unlock();
                        NotifySettingsChanged(GatewayConfigSettingsID.DID_CMN_IGC_GATEWAYSECURITYMODELEX);
                    }
                }
            }
        }

        /// <summary>
        /// Runtime state: not saved to JSON, so it is false after loading, and ClearDerivedFields
        /// resets it.
        /// </summary>
        public bool
        IsConnectionActive
        {
            get { return m_bGatewayIsConnectionActive; }
            set
            {
                using (SimpleLock c = new SimpleLock(ref m_secConfig))
                {
                    if (value != m_bGatewayIsConnectionActive)
                    {
                        m_bGatewayIsConnectionActive = value;
                        c.Unlock();
                        NotifySettingsChanged(GatewayConfigSettingsID.DID_CMN_IGC_GATEWAYISCONNECTIONACTIVE);
                    }
                }
            }
        }

        public bool
        IsDuplicate
        {
            get { return m_bGatewayIsDuplicate; }
            set
            {
                using (SimpleLock c = new SimpleLock(ref m_secConfig))
                {
                    if (value != m_bGatewayIsDuplicate)
                    {
                        m_bGatewayIsDuplicate = value;
                        c.Unlock();
                        NotifySettingsChanged(GatewayConfigSettingsID.DID_CMN_IGC_GATEWAYISDUPLICATE);
                    }
                }
            }
        }

        /// <summary>
        /// When the entry is in a GatewayConfigList, a change here makes the list call Reorder.
        /// </summary>
        [JsonProperty()]
        public int
        Ordinal
        {
            get { return m_lGatewayOrdinal; }
            set
            {
                using (SimpleLock c = new SimpleLock(ref m_secConfig))
                {
                    if (value != m_lGatewayOrdinal)
                    {
                        m_lGatewayOrdinal = value;
                        c.Unlock();
                        NotifySettingsChanged(GatewayConfigSettingsID.DID_CMN_IGC_GATEWAYORDINAL);
                    }
                }
            }
        }

        [JsonProperty()]
        public ProxyCertError
        CertError
        {
            get { return m_spGatewayCertError; }
            set
            {
                using (SimpleLock c = new SimpleLock(ref m_secConfig))
                {
                    // Equivalence is decided by IsEquivalentCertError, not by reference; when that
                    // call judges the values equivalent, the old object stays stored and no event
                    // is raised.
                    if (!Proxy.Mono.Transport.MsgServer.Utility.IsEquivalentCertError(value, m_spGatewayCertError))
                    {
                        m_spGatewayCertError = value;
                        c.Unlock();
                        NotifySettingsChanged(GatewayConfigSettingsID.DID_CMN_IGC_GATEWAYCERTERROR);
                    }
                }
            }
        }

        /// <summary>
        /// Stores the same field as CertError, but raises the GATEWAYCERTERROREX ID.
        /// </summary>
        public ProxyCertError
        CertErrorInternal
        {
            set
            {
                using (SimpleLock c = new SimpleLock(ref m_secConfig))
                {
                    if (!Proxy.Mono.Transport.MsgServer.Utility.IsEquivalentCertError(value, m_spGatewayCertError))
                    {
                        m_spGatewayCertError = value;
                        c.Unlock();
                        NotifySettingsChanged(GatewayConfigSettingsID.DID_CMN_IGC_GATEWAYCERTERROREX);
                    }
                }
            }
        }

        /// <summary>
        /// Neither serialized nor touched by ClearDerivedFields.
        /// </summary>
        public bool
        IsControlConnection
        {
            get { return m_bGatewayIsControlConnection; }
            set
            {
                using (SimpleLock c = new SimpleLock(ref m_secConfig))
                {
                    if (value != m_bGatewayIsControlConnection)
                    {
                        m_bGatewayIsControlConnection = value;
                        c.Unlock();
                        NotifySettingsChanged(GatewayConfigSettingsID.DID_CMN_IGC_GATEWAYISCONTROLCONNECTION);
                    }
                }
            }
        }

        [JsonProperty()]
        public int
        StatusReportingProtocol
        {
            get
            {
                return m_lGatewayStatusReportingProtocol;
            }
            set
            {
                using (SimpleLock c = new SimpleLock(ref m_secConfig))
                {
                    if (value != m_lGatewayStatusReportingProtocol)
                    {
                        m_lGatewayStatusReportingProtocol = value;
                        c.Unlock();
                        NotifySettingsChanged(GatewayConfigSettingsID.DID_CMN_IGC_GATEWAYSTATUSREPORTINGPROTOCOL);
                    }
                }
            }
        }

        InstanceLogger instanceLogger;
        /// <summary>
        /// Created on first use and bound to the shared Debug.Log and this instance.
        /// </summary>
        InstanceLogger Log
        {
            get
            {
                if (instanceLogger == null)
                    instanceLogger = new InstanceLogger(Debug.Log, this);
                return instanceLogger;
            }
        }
    }
}
