// Part of the gateway service stand-in (ProxyGW, ProxyHA): the objects both hand out. Collections,
// settings kept in memory with their defaults, security objects with their rights tables (the bits
// the gateway SDK tests, the standard permission bits, and "Read" and "Full control"; the signed-in
// account holds every right), poll schedules, grouping rules, capture profiles, the version, and a
// licence summary that holds no licence: not valid, every count 0, and a licence added is refused.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;

namespace ProxySDKv10
{
    /// <summary>A list found by position or by its items' keys.</summary>
    internal class Items : IProxyGWGroups, IProxyGWActiveClients, IProxyGWActiveMasters, IProxyGWActiveRecordings, IProxyGWActiveHosts,
        IProxyGWHostCtrlConnections, IProxyGWGatewayReports, IProxyGWPollSchedules, IProxyGWHostGroupingRules, IProxyProtocolDescriptors,
        IProxyLicenseCollection, IProxyAccessRights, IProxyDiagnostics, IProxyHAHostReports, IProxyGatewayConfigs, IProxyUserModeProfiles
    {
        private readonly List<object> m_Items;
        private readonly Func<object, string> m_Key;

        public Items(IEnumerable<object> items, Func<object, string> key = null)
        {
            m_Items = items.ToList();
            m_Key = key ?? (o => null);
        }

        public int Count { get { return m_Items.Count; } }

        public IEnumerator GetEnumerator() { return m_Items.GetEnumerator(); }

        /// <summary>The item at a position, or of a key (any case); null when there is none.</summary>
        private object Find(object index)
        {
            if (index is int)
            {
                return (int)index >= 0 && (int)index < m_Items.Count ? m_Items[(int)index] : null;
            }
            return m_Items.FirstOrDefault(o => string.Equals(m_Key(o), Convert.ToString(index), StringComparison.OrdinalIgnoreCase));
        }

        IProxyGWGroup IProxyGWGroups.Item(object i) { return (IProxyGWGroup)Find(i); }
        IProxyGWActiveClient IProxyGWActiveClients.Item(object i) { return (IProxyGWActiveClient)Find(i); }
        IProxyGWActiveMaster IProxyGWActiveMasters.Item(object i) { return (IProxyGWActiveMaster)Find(i); }
        IProxyGWActiveRecording IProxyGWActiveRecordings.Item(object i) { return (IProxyGWActiveRecording)Find(i); }
        IProxyGWActiveHost IProxyGWActiveHosts.Item(object i) { return (IProxyGWActiveHost)Find(i); }
        IProxyGWGatewayReport IProxyGWGatewayReports.Item(object i) { return (IProxyGWGatewayReport)Find(i); }
        IProxyGWPollSchedule IProxyGWPollSchedules.Item(object i) { return (IProxyGWPollSchedule)Find(i); }
        IProxyGWHostGroupingRule IProxyGWHostGroupingRules.Item(object i) { return (IProxyGWHostGroupingRule)Find(i); }
        IProxyHAHostReport IProxyHAHostReports.Item(object i) { return (IProxyHAHostReport)Find(i); }
        IProxyGatewayConfig IProxyGatewayConfigs.Item(object i) { return (IProxyGatewayConfig)Find(i); }
        IProxyUserModeProfile IProxyUserModeProfiles.Item(object i) { return (IProxyUserModeProfile)Find(i); }
    }

    /// <summary>Settings by name, each with its default until set; a setting set is reported.</summary>
    internal abstract class SettingsBag
    {
        private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        protected T Get<T>(T defaultValue, [CallerMemberName] string name = null)
        {
            lock (m_Values)
            {
                object value;
                return m_Values.TryGetValue(name, out value) ? (T)value : defaultValue;
            }
        }

        protected void Set<T>(T value, [CallerMemberName] string name = null)
        {
            lock (m_Values)
            {
                m_Values[name] = value;
            }
            Changed(name);
        }

        protected virtual void Changed(string name)
        {
        }
    }

    internal class AccessRight : IProxyAccessRight
    {
        public ProxyAccessRightType rightType { get; set; }
        public int bitmask { get; set; }
        public string name { get; set; }
    }

    /// <summary>A security object: its rights table, its entries, and the signed-in account's access.</summary>
    internal class SecurityObject : IProxySecurity_v9
    {
        private const int READ_DAC = 0x20000, WRITE_DAC = 0x40000, WRITE_OWNER = 0x80000;
        private static readonly (int, string)[] Plain = { (0x1, "Read"), (0x2, "Write"), (0x4, "Delete") };

        private static readonly Dictionary<ProxySecurityType, (string, (int, string)[])> Tables = new Dictionary<ProxySecurityType, (string, (int, string)[])>
        {
            [ProxySecurityType.sectypeGatewayDataServices] = ("Gateway data", Plain),
            [ProxySecurityType.sectypeGatewayOperations] = ("Gateway operations", Plain),
            [ProxySecurityType.sectypeGatewaySettings] = ("Gateway settings", new[] { (0x1, "Read settings"), (0x2, "Change settings"),
                (0x40, "Protocols"), (0x100, "Auditing and e-mail"), (0x1000, "Recording"), (0x4000, "Host grouping rules"),
                (0x01000000, "Web console"), (0x04000000, "Accessibility, on-demand apps and emulator"), (0x10000000, "Automatic recording") }),
            [ProxySecurityType.sectypeGroupGroupAccess] = ("Group", Plain),
            [ProxySecurityType.sectypeGroupHostAccess] = ("Hosts of the group", Plain),
            [ProxySecurityType.sectypeGroupSessionAccess] = ("Sessions of the group", Plain),
            [ProxySecurityType.sectypeHostSettings] = ("Host settings", new[] { (0x1, "Read settings"), (0x2, "Write settings"),
                (0x4, "Write access settings"), (0x8, "Read licences"), (0x10, "Write licences"), (0x20, "Read gateway configurations"),
                (0x40, "Write gateway configurations"), (0x80, "Read configuration"), (0x100, "Write extended settings"), (0x200, "Extension tags") }),
            [ProxySecurityType.sectypeHostAdmin] = ("Host administration", new[] { (0x2, "Read host status"), (0x4, "Terminate connections"),
                (0x10, "Pause and resume screen capture") }),
            [ProxySecurityType.sectypeHostService] = ("Host service", new[] { (0x1, "Connect") }),
            [ProxySecurityType.sectypeHostTSUsers] = ("Terminal services users", new[] { (0x1, "Connect") }),
        };

        private readonly List<AccessRight> m_Rights = new List<AccessRight>();

        public SecurityObject(ProxySecurityType type)
        {
            (string description, (int, string)[] specific) = Tables[type];
            m_Rights.Add(new AccessRight { rightType = ProxyAccessRightType.PROXY_ACCESS_DESCRIPTION, name = description });
            foreach ((int mask, string name) in specific.Concat(new[] { (READ_DAC, "Read permissions"), (WRITE_DAC, "Change permissions"), (WRITE_OWNER, "Take ownership") }))
            {
                m_Rights.Add(new AccessRight { rightType = ProxyAccessRightType.PROXY_ACCESS_SPECIFIC, bitmask = mask, name = name });
                maxAccess |= mask;
            }
            m_Rights.Add(new AccessRight { rightType = ProxyAccessRightType.PROXY_ACCESS_GENERAL, bitmask = specific[0].Item1 | READ_DAC, name = "Read" });
            m_Rights.Add(new AccessRight { rightType = ProxyAccessRightType.PROXY_ACCESS_GENERAL, bitmask = maxAccess, name = "Full control" });
        }

        public int maxAccess { get; private set; }

        public IProxySecurityDescriptor security { get; set; } = new ProxySecurityDescriptor();

        public IProxyAccessRights GetProxyAccessRights() { return new Items(m_Rights); }

        /// <summary>The only authority here is this machine.</summary>
        public object GetAuthorities() { return new[] { Environment.MachineName }; }

        /// <summary>No directory is searched here: no account is found.</summary>
        public ProxyUserAccounts SearchAuthorityForUsers(string bstrAuthority, string bstrPrefix, int nLimit, out int pbMoreData)
        {
            pbMoreData = 0;
            return new ProxyUserAccounts();
        }

        public ProxyUserAccounts SearchAuthorityForGroups(string bstrAuthority, string bstrPrefix, int nLimit, out int pbMoreData)
        {
            return SearchAuthorityForUsers(bstrAuthority, bstrPrefix, nLimit, out pbMoreData);
        }
    }

    internal class Version : IProxyVersion
    {
        public int major { get { return 10; } }
        public int minor { get { return 0; } }
        public int buildNo { get { return 0; } }
        public string version { get { return "10.0.0"; } }
    }

    /// <summary>No licence: not valid, every count 0, and a licence added is refused (CLASS_E_NOTLICENSED).</summary>
    internal class LicenseSummary : IProxyLicenseSummary
    {
        public int isLicenseValid { get { return 0; } }
        public int isTrialLicense { get { return 0; } }
        public int isFIPSMode { get { return 0; } }
        public string trialInfo { get { return string.Empty; } }
        public string trialExpiration { get { return string.Empty; } }
        public string company { get { return string.Empty; } }
        public string userName { get { return string.Empty; } }
        public int checkCapability(LimitedCapability eCapability) { return 0; }
        public IProxyLicenseCollection getLicenses() { return new Items(new object[0]); }

        public void addLicense(string bstrLicense)
        {
            throw new COMException("The licence was refused.", unchecked((int)0x80040112));
        }
    }

    internal class Schedule : IProxyGWSchedule
    {
        public string months { get; set; } = "*";
        public string daysofmonth { get; set; } = "*";
        public string daysofweek { get; set; } = "*";
        public string hours { get; set; } = "0";
        public string minutes { get; set; } = "0";
    }

    internal class PollSchedule : IProxyGWPollSchedule
    {
        private readonly List<PollSchedule> m_List;

        public PollSchedule(List<PollSchedule> list) { m_List = list; }

        public string key { get; } = Guid.NewGuid().ToString("B").ToUpperInvariant();
        public string protocol { get; set; }
        public string address { get; set; }
        public int running { get; private set; }
        public string runningAddress { get; private set; } = string.Empty;
        public IProxyGWSchedule schedule { get; } = new Schedule();

        /// <summary>No network is polled here: the poll starts and ends at once.</summary>
        public void pollNow() { }

        public void deleteSchedule() { lock (m_List) { m_List.Remove(this); } }
    }

    internal class GroupingRule : IProxyGWHostGroupingRule
    {
        private readonly List<GroupingRule> m_List;

        public GroupingRule(List<GroupingRule> list) { m_List = list; }

        public string key { get; } = Guid.NewGuid().ToString("B").ToUpperInvariant();
        public HostGroupingRuleType ruleType { get; set; }
        public string content { get; set; }
        public string group { get; set; }
        public void deleteRule() { lock (m_List) { m_List.Remove(this); } }
    }

    internal class UserModeProfile : IProxyUserModeProfile
    {
        public string profileKey { get; set; } = "0";
        public string description { get; set; } = "Custom";
        public UserModeImageType imageType { get; set; } = UserModeImageType.imagetypeJPEG;
        public int imageQuality { get; set; } = 75;
        public int fgPollingFrequency { get; set; } = 10;
        public int bgPollingFrequency { get; set; } = 1;
        public int captureFrequency { get; set; } = 10;
        public int bandwidthLimit { get; set; }
    }

    internal static class Events
    {
        /// <summary>Raises an event as the service does, on a pool thread.</summary>
        public static void Raise(Action raise)
        {
            ThreadPool.QueueUserWorkItem(_ => raise());
        }
    }
}
