// Stand-in for the gateway-side interfaces of the gateway's ProxySDKv10 COM type library that the
// gateway SDK (047) and its security library (048) call: groups, hosts, sessions, licences,
// schedules, protocol listeners, certificates, access rights and the connected station. Only the
// members they call; plain interfaces, implemented by managed classes.
using System.Collections;

namespace ProxySDKv10
{
    public interface IProxyGWSettings2 : IProxyGWSettings
    {
    }

    public interface IProxyGWGroups : IEnumerable
    {
        IProxyGWGroup Item(object varIndex);
    }

    public interface IProxyGWGroup
    {
        string groupID { get; }
        string groupName { get; set; }
        string description { get; set; }
        GroupType GroupType { get; set; }
        IProxySecurity_v9 groupSecurity { get; }
        IProxySecurity_v9 hostSecurity { get; }
        IProxySecurity_v9 sessionSecurity { get; }
        IProxyGWGroup addGroup(string bstrName, string bstrDescription, GroupType eType);
        void deleteGroup();
        void addHost(IProxyGWHost pHost);
        void removeHost(IProxyGWHost pHost);
    }

    public interface IProxyGWHost
    {
        int transience { get; }
        int isManaged { get; set; }
        void sendWOLSignal();
        void updateHostStatus();
        void stopHostInstance();
        void deleteHost();
    }

    public interface IProxyGWHost2 : IProxyGWHost
    {
        void moveHost(string bstrFromGroupID, string bstrToGroupID);
    }

    public interface IProxyGWHostCtrlConnections : IEnumerable
    {
    }

    public interface IProxyGWHostCtrlConnection
    {
        string workstationID { get; }
        void disconnectHost();
    }

    public interface IProxyGWSession
    {
        void deleteSession();
    }

    /// <summary>The metadata of a recording (IProxyGWActiveRecording.metadata).</summary>
    public interface ProxyRecordedSessionMetadata
    {
        string recordedSessionWorkstationID { get; }
    }

    public interface IProxyLicenseSummary
    {
        int isLicenseValid { get; }
        int isTrialLicense { get; }
        int isFIPSMode { get; }
        string trialInfo { get; }
        string trialExpiration { get; }
        string company { get; }
        string userName { get; }
        int checkCapability(LimitedCapability eCapability);
        IProxyLicenseCollection getLicenses();
        void addLicense(string bstrLicense);
    }

    public interface IProxyLicenseCollection : IEnumerable
    {
    }

    public interface IProxyLicense
    {
        string license { get; }
        string description { get; }
        void deleteLicense();
    }

    public interface IProxyGWSchedule
    {
        string months { get; set; }
        string daysofmonth { get; set; }
        string daysofweek { get; set; }
        string hours { get; set; }
        string minutes { get; set; }
    }

    public interface IProxyGWPollSchedules : IEnumerable
    {
        IProxyGWPollSchedule Item(object varIndex);
    }

    public interface IProxyGWPollSchedule
    {
        string key { get; }
        string protocol { get; set; }
        string address { get; set; }
        int running { get; }
        string runningAddress { get; }
        IProxyGWSchedule schedule { get; }
        void pollNow();
        void deleteSchedule();
    }

    public interface IProxyGWHostGroupingRules : IEnumerable
    {
        IProxyGWHostGroupingRule Item(object varIndex);
    }

    public interface IProxyGWHostGroupingRule
    {
        string key { get; }
        HostGroupingRuleType ruleType { get; set; }
        string content { get; set; }
        string group { get; set; }
        void deleteRule();
    }

    public interface IProxyProtocolDescriptors : IEnumerable
    {
    }

    /// <summary>A protocol listener; the address lists are VARIANTs holding string arrays.</summary>
    public interface IProxyProtocolDescriptor
    {
        string protocolName { get; }
        int port { get; set; }
        int actualPort { get; }
        int startupPort { get; }
        int isEnabled { get; set; }
        string fullAddress { get; }
        string primaryAddress { get; }
        int status { get; }
        AccessMode serverAccessMode { get; set; }
        object serverRestrictions { get; set; }
        AccessMode serverAccessModeHost { get; set; }
        object serverRestrictionsHost { get; set; }
        object listenerAddressBindings { get; set; }
    }

    public interface IProxyEncodedCert
    {
        byte[] data { get; set; }
        string name { get; set; }
        string thumbprint { get; set; }
        int encoding { get; set; }
    }

    public interface IProxyCertError
    {
        CertErrorAction action { get; set; }
        IProxyEncodedCert cert { get; set; }
        int error { get; set; }
    }

    public interface IProxyCustomization
    {
    }

    /// <summary>The station a connection reached.</summary>
    public interface IProxyStation
    {
        string displayName { get; }
        string protocol { get; }
    }
}
