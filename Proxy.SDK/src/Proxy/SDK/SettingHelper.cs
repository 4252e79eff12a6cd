/*
 * Reads a gateway's settings and poll schedules through its interop interfaces and converts them
 * into the web-side model objects (ProxySetting, GatewayPollSchedule and their parts).
 * TranslateSettings is the main path: it fills fixed UI limits, then reads the maxAccess bitmask
 * from the gateway's security settings and fills only the setting groups whose bit is set. It
 * relies on the private Translate/Populate helpers for profiles, protocol descriptors and
 * schedules. The public readers share one error path: take the HRESULT from the exception, log a
 * wrapped ProxySDKException through SymeVio, then rethrow.
 */
using System;
using ProxySDKv10;
using AccessMode = Proxy.Common.Enums.AccessMode;
using ProxyAccountType = Proxy.Common.Enums.ProxyAccountType;
using Proxy.Data;
using Proxy.Common.Enums;
using Proxy.Entity.Web;
using Proxy.PrxException;
using Proxy.Interface;

namespace Proxy.SDK
{
  /// <summary>
  /// Stateless translator from gateway setting interfaces to model objects; each public call reads
  /// the gateway objects passed to it and builds new model instances.
  /// </summary>
  public class SettingHelper : HelperBase
  {
    private PrxSettingDataManager m_SettingnDataMgr;

    public SettingHelper()
    {
      m_SettingnDataMgr = new PrxSettingDataManager();
    }

    internal void ImportSettings(IProxyGWSettings settings)
    {

    }

    /// <summary>
    /// Builds one GatewayPollSchedule per entry returned by getPollSchedules, in enumeration order,
    /// through PopulatePollSchedule. If the gateway has no schedules the result is an empty
    /// collection, not null. Any failure while enumerating or converting is logged and rethrown, so
    /// callers never get a partly filled collection.
    /// </summary>
    public GatewayPollScheduleCollection GetPollSchedules(IProxyGWSettings settings, string locale)
    {
      GatewayPollScheduleCollection gpsCollection = new GatewayPollScheduleCollection();

      try
      {
        foreach (IProxyGWPollSchedule sch in settings.getPollSchedules())
        {
          gpsCollection.Add(PopulatePollSchedule(sch, locale));
        }
      }
      catch (Exception ex)
      {
        // The HRESULT is recovered from the exception so GatewayHelper.GetProxyErrorInfo can
        // attach gateway error details to the logged wrapper; the original exception, not the
        // wrapper, goes back to the caller.
        int hr = System.Runtime.InteropServices.Marshal.GetHRForException(ex);
        SymeVio.WriteException((Exception)new ProxySDKException("Exception while reading polling schedules(s) from gateway. ", ex, hr, GatewayHelper.GetProxyErrorInfo(hr)));
        throw ex;
      }

      return gpsCollection;
    }

    /// <summary>
    /// Looks up a single schedule by key and converts it; returns null when Item gives back null
    /// for that key. Errors follow the same log-and-rethrow path as GetPollSchedules.
    /// </summary>
    public GatewayPollSchedule GetPollSchedule(IProxyGWSettings settings, string key, string locale)
    {
      GatewayPollSchedule gps = null;

      try
      {
        IProxyGWPollSchedule pollSchedule = settings.getPollSchedules().Item(key);
        if (pollSchedule != null)
        {
          gps = PopulatePollSchedule(pollSchedule, locale);
        }
      }
      catch (Exception ex)
      {
        int hr = System.Runtime.InteropServices.Marshal.GetHRForException(ex);
        SymeVio.WriteException((Exception)new ProxySDKException("Exception while reading polling schedules(s) from gateway. ", ex, hr, GatewayHelper.GetProxyErrorInfo(hr)));
        throw ex;
      }

      return gps;
    }

    /// <summary>
    /// Produces a ProxySetting for display and editing. Properties in groups whose access bit is
    /// clear are not assigned here, so callers must expect them to keep whatever ProxySetting's
    /// constructor gives them. Any exception while reading, including a failed cast or a null
    /// member, is logged and rethrown, and no partial result is returned.
    /// </summary>
    public ProxySetting TranslateSettings(IProxyGWSettings3 settings, string locale, string brandName)
    {
      ProxySetting ps = null;

      try
      {
        ps = new ProxySetting(locale, brandName);

        // These Min/Max pairs are fixed constants written into every result, whatever the access
        // rights; they are not read from the gateway. Several of them are in converted units
        // (minutes, hours, kilobytes) to match the divided values assigned below.
        ps.GatewayNameMaxLength = 31;
        ps.ConfigFilePathMaxLength = 170;
        ps.MaxHostStatusAgeMin = 1;
        ps.MaxHostStatusAgeMax = 35760;
        ps.MaxHostAgeMin = 1;
        ps.MaxHostAgeMax = 999999;
        ps.AutoInputTimeoutSecondsMin = 1;
        ps.AutoInputTimeoutSecondsMax = 1440;
        ps.AutoLogoutAdditionalSecondsMin = 1;
        ps.AutoLogoutAdditionalSecondsMax = 1440;
        ps.AutoLogoutReconnectSecondsMin = 1;
        ps.AutoLogoutReconnectSecondsMax = 1440;
        ps.AutoLogoutWarningSecondsMin = 1;
        ps.AutoLogoutWarningSecondsMax = 1440;
        ps.AuditMaxFileAgeMin = 1;
        ps.AuditMaxFileAgeMax = 999999;
        ps.CheckpointSecondsMin = 30;
        ps.CheckpointSecondsMax = 43200;
        ps.CheckpointBytesMin = 100;
        ps.CheckpointBytesMax = 2097151;
        ps.MinCheckpointBytesMin = 0;
        ps.MinCheckpointBytesMax = 500;
        ps.MaxRecordedSessionAgeMin = 1;
        ps.MaxRecordedSessionAgeMax = 87600;
        ps.MaxRecordedSessionDurationMin = 1;
        ps.MaxRecordedSessionDurationMax = 744;
        ps.MaxRecordedSessionSizeMin = 1024;
        ps.MaxRecordedSessionSizeMax = 2097151;
        ps.AuditTransformIntervalMin = 1;
        ps.AuditTransformIntervalMax = 120;
        ps.WebConsoleDefaultTableSizeMin = 5;
        ps.WebConsoleDefaultTableSizeMax = 250;

        // maxAccess is a bitmask; each block below tests one bit with a bitwise AND and
        // Convert.ToBoolean, so any nonzero result enables that block. For example, maxAccess
        // 0x00000101 enables the 0x00000001 block and both 0x00000100 blocks, and skips the rest.
        int maxAccess = settings.settingsSecurity.maxAccess;

        // The gateway version is the only setting filled without checking maxAccess.
        ps.GatewayVersion = new StringSettingItem("gatewayVersion", SettingGroup.GatewayInfo,
          settings.gatewayVersion.version);

        if (Convert.ToBoolean(maxAccess & 0x00000001))
        {
          ps.GatewayName = new StringSettingItem("gatewayName", SettingGroup.Behavior, settings.gatewayName);

          ps.HostManagement = new HostManagementSettingItem() { Name = "hostManagementPolicy", Group = SettingGroup.Behavior, Value = settings.HostManagementPolicy };
          // manageUsers is set to false here regardless of what the gateway holds.
          ps.ManageUsers = new BoolSettingItem("manageUsers", SettingGroup.Behavior, false, locale);
          // reportUserAuthority becomes true when the gateway value is 0 and false for any other
          // value, the opposite of how the other flags in this method are mapped.
          ps.ReportUserAuthority = new BoolSettingItem("reportUserAuthority", SettingGroup.Behavior, settings.reportUserAuthority == 0,  locale);
          // The gateway stores these ages and timeouts in seconds; integer division by 60 gives
          // whole minutes and truncates the remainder, so 3600 becomes 60 and 90 becomes 1.
          ps.MaxHostStatusAge = new IntSettingItem("maxHostStatusAge", SettingGroup.Behavior, settings.maxHostStatusAge / 60);
          ps.MaxHostAge = new IntSettingItem("maxHostAge", SettingGroup.Behavior, settings.maxHostAge);
          ps.CleanEmptyADGroups = new BoolSettingItem("cleanEmptyADGroups", SettingGroup.Behavior, settings.cleanEmptyADGroups == 0 ? false : true, locale);
          ps.AutoInputTimeoutSeconds = new IntSettingItem("autoInputTimeoutSeconds", SettingGroup.Behavior, settings.autoInputTimeoutSeconds / 60);
          ps.AutoLogoutAdditionalSeconds = new IntSettingItem("autoLogoutAdditionalSeconds", SettingGroup.Behavior, settings.autoLogoutAdditionalSeconds / 60);
          ps.AutoLogoutReconnectSeconds = new IntSettingItem("autoLogoutReconnectSeconds", SettingGroup.Behavior, settings.autoLogoutReconnectSeconds / 60);
          ps.AutoLogoutWarningSeconds = new IntSettingItem("autoLogoutWarningSeconds", SettingGroup.Behavior, settings.autoLogoutWarningSeconds / 60);
          // Both the group id and the group name are taken from the same globalHostGroupingGroup
          // value.
          ps.DefaultManagedGroupId = new StringSettingItem("defaultManagedGroupId", SettingGroup.Behavior, settings.globalHostGroupingGroup);
          ps.DefaultManagedGroupName = new StringSettingItem("defaultManagedGroupName", SettingGroup.Behavior, settings.globalHostGroupingGroup);

          ps.AuditDataSource = settings.databaseServer;
          ps.AuditDataProvider = settings.databaseDriver;
          ps.AuditDatabase = settings.databaseName;
          // Connection state is "Open" for any nonzero databaseIsOpen and an empty string for 0.
          ps.AuditConnectionState = settings.databaseIsOpen == 0 ? string.Empty : "Open";

          // The cleanup schedule is copied field by field; the separate 0x00000002 bit decides
          // whether it is marked editable, so a caller can see it without being able to change it.
          IProxyGWSchedule schedule = settings.cleanupSchedule;
          ps.GatewaySchedule = new GatewaySchedule()
          {
            Hours = schedule.hours,
            Minutes = schedule.minutes,
            DaysOfMonth = schedule.daysofmonth,
            DaysOfWeek = schedule.daysofweek,
            Months = schedule.months,
            BrowserLocale = locale,
            Editable = Convert.ToBoolean(maxAccess & 0x00000002)
          };

          ps.LocalNetworkAddresses = new StringSettingItem("localNetworkAddresses", SettingGroup.Network, settings.localNetworkAddresses);
          ps.LocalNetworkAddressExceptions = new StringSettingItem("localNetworkAddressExceptions", SettingGroup.Network, settings.localNetworkAddressExceptions);
          ps.TrustedDeviceList = new StringSettingItem("trustedDeviceList", SettingGroup.Network, settings.trustedDeviceList);
        }

        // Each protocol descriptor is routed by name to its own property. Names other than IP,
        // SSL, TCP and HTTPSYS are ignored, and if a name appeared twice the later descriptor
        // would overwrite the earlier one.
        if (Convert.ToBoolean(maxAccess & 0x00000040))
        {
          foreach (IProxyProtocolDescriptor protocol in settings.getProtocols())
          {
            switch (protocol.protocolName)
            {
              case "IP":
                ps.UDPProtocol = new ProtocolSettingItem()
                {
                  Name = protocol.protocolName,
                  Group = SettingGroup.Protocol,
                  Value = TranslateDescriptor(protocol, settings.allLocalNetworkAddresses, locale)
                };
                break;
              case "SSL":
                // Certificate data is only generated when the gateway has a certificate; otherwise
                // HasCertificate is false and CertificateData is set to null.
                ps.HasCertificate = settings.gatewayCertificate != null;
                GatewayStats certificateData = null;
                if(settings.gatewayCertificate != null)
                {
                  certificateData = GetCertificateData(settings);
                }
                ps.CertificateData = certificateData;
                ps.SSLProtocol = new ProtocolSettingItem()
                {
                  Name = protocol.protocolName,
                  Group = SettingGroup.Protocol,
                  Value = TranslateDescriptor(protocol, settings.allLocalNetworkAddresses, locale)
                };
                break;
              case "TCP":
                ps.TCPProtocol = new ProtocolSettingItem()
                {
                  Name = protocol.protocolName,
                  Group = SettingGroup.Protocol,
                  Value = TranslateDescriptor(protocol, settings.allLocalNetworkAddresses, locale)
                };
                break;
              case "HTTPSYS":
                ps.HTTPSYSProtocol = new ProtocolSettingItem()
                {
                  Name = protocol.protocolName,
                  Group = SettingGroup.Protocol,
                  Value = TranslateDescriptor(protocol, settings.allLocalNetworkAddresses, locale)
                };
                break;
            }
          }
        }

        // The auditing and e-mail blocks both test bit 0x00000100, so they are always filled or
        // skipped together.
        if (Convert.ToBoolean(maxAccess & 0x00000100))
        {
          ps.AuditLogToEventLog = new BoolSettingItem("auditLogToEventLog", SettingGroup.Auditing, settings.auditLogToEventLog == 0 ? false : true, locale);
          ps.AuditLogToTextFile = new BoolSettingItem("auditLogToTextFile", SettingGroup.Auditing, settings.auditLogToTextFile == 0 ? false : true, locale);
          ps.AuditOutputFileName = new StringSettingItem("auditOutputFileName", SettingGroup.Auditing, settings.auditOutputFileName);
          ps.AuditFileRollover = new AuditFileRolloverSettingItem() { BrowserLocale = locale, Name = "", Group = SettingGroup.Auditing, Value = settings.auditFileRollover };
          // The rollover and failures-only items are created with empty names, unlike the other
          // items here.
          ps.AuditOnlyLogFailures = new BoolSettingItem("", SettingGroup.Auditing, settings.auditOnlyLogFailures == 0 ? false : true, locale);
          ps.AuditMaxFileAge = new IntSettingItem("auditMaxFileAge", SettingGroup.Auditing, settings.auditMaxFileAge);
          // auditTransformInterval is tested under the auditing bit but grouped under Behavior.
          ps.AuditTransformInterval = new IntSettingItem("auditTransformInterval", SettingGroup.Behavior, settings.auditTransformInterval);
        }

        if (Convert.ToBoolean(maxAccess & 0x00000100))
        {
          ps.SMTPFrom = new StringSettingItem("smtpFrom", SettingGroup.EMail, settings.smtpFrom);
          ps.SMTPHost = new StringSettingItem("smtpHost", SettingGroup.EMail, settings.smtpHost);
          ps.SMTPUsername = new StringSettingItem("smtpUsername", SettingGroup.EMail, settings.smtpUsername);
          // The SMTP password item is created with only a name and group; no password value is
          // read from the gateway.
          ps.SMTPUserPassword = new SecureStringSettingItem("smtpPassword", SettingGroup.EMail);
        }

        // Bit 0x00001000 covers recording retention, recording files and user-mode profiles.
        if (Convert.ToBoolean(maxAccess & 0x00001000))
        {
          // Session age and duration are divided by 3600 into whole hours (7200 becomes 2); the
          // byte counts below are divided by 1024 into whole kilobytes (2048 becomes 2, 1500
          // becomes 1). checkpointSeconds and maxRecordedSessionSize are passed through unchanged.
          ps.MaxRecordedSessionAge = new IntSettingItem("maxRecordedSessionAge", SettingGroup.RecordingRetention, settings.maxRecordedSessionAge / 3600);
          ps.PreventDeleteRecordings = new BoolSettingItem("preventDeleteRecordings", SettingGroup.RecordingRetention, settings.preventDeleteRecordings == 0 ? false : true, locale);

          ps.RecordingFileDirectory = new StringSettingItem("recordingDirectory", SettingGroup.Recording, settings.recordingDirectory);
          ps.CheckpointSeconds = new IntSettingItem("checkpointSeconds", SettingGroup.Recording, settings.checkpointSeconds);
          ps.CheckpointBytes = new IntSettingItem("checkpointBytes", SettingGroup.Recording, settings.checkpointBytes / 1024);
          ps.MinCheckpointBytes = new IntSettingItem("minCheckpointBytes", SettingGroup.Recording, settings.minCheckpointBytes / 1024);
          ps.MaxRecordedSessionDuration = new IntSettingItem("maxRecordedSessionDuration", SettingGroup.Recording, settings.maxRecordedSessionDuration / 3600);
          ps.MaxRecordedSessionSize = new IntSettingItem("maxRecordedSessionSize", SettingGroup.Recording, settings.maxRecordedSessionSize);
          ps.PreferUserModeScrCap = new BoolSettingItem("preferUserModeScrCap", SettingGroup.Recording, settings.preferUserModeScrCap == 0 ? false : true, locale);
          ps.OverrideHostScrCapSettings = new BoolSettingItem("overrideHostScrCapSettings", SettingGroup.Recording, settings.overrideHostScrCapSettings == 0 ? false : true, locale);
          ps.CurrentUserModeProfile = new ProfileSettingItem()
          {
            Name = "currentUserModeProfile",
            Group = SettingGroup.Recording,
            Value = TranslateProfile(settings.currentUserModeProfile)
          };

          // Every profile the gateway reports is translated, in enumeration order, into a fresh
          // collection.
          IProxyUserModeProfiles profiles = settings.getUserModeProfiles();
          GatewayUserModeProfileCollection col = new GatewayUserModeProfileCollection();
          foreach (IProxyUserModeProfile p in profiles)
          {
            col.Add(TranslateProfile(p));
          }

          ps.UserModeProfiles = col;
        }

        // The enabled flag is copied onto the groups list as well, so the list carries its own
        // copy of that state.
        if (Convert.ToBoolean(maxAccess & 0x10000000))
        {
          ps.AutoRecordingEnabled = new BoolSettingItem("autoRecordingEnabled", SettingGroup.AutoRecording, settings.autoRecordingEnabled == 0 ? false : true, locale);
          ps.AutoRecordingGroups = new AutoRecordingGroupsList()
          {
            Name = "autoRecordingGroups",
            Group = SettingGroup.AutoRecording,
            Value = settings.autoRecordingGroups,
            AutoRecordingEnabled = settings.autoRecordingEnabled == 0 ? false : true
          };

          ProxyAccountCollection prxAccounts = new ProxyAccountCollection();
          // Each auto-recording account is mapped one to one; the image key is "windows-user" when
          // the cast type is User and "windows-group" for every other type.
          foreach (IProxyUserAccount acc in settings.autoRecordingUsers)
          {
            prxAccounts.Add(new ProxyAccount()
            {
              AccountName = acc.accountName,
              DisplayName = acc.displayName,
              EmailAddress = acc.emailAddress,
              AccountAuthority = acc.accountAuthority,
              AccountId = acc.accountID,
              AccountType = (ProxyAccountType)acc.accountType,
              AccountImage = ((ProxyAccountType)acc.accountType) == ProxyAccountType.User ?
                "windows-user" : "windows-group"
            });
          }

          ps.AutoRecordingUsers = new AutoRecordingUsersList()
          {
            Name = "autoRecordingUsers",
            Group = SettingGroup.AutoRecording,
            Value = prxAccounts,
            DataState = DataState.Unchanged
          };
        }

        // Host grouping rules are converted one by one and each is marked Unchanged; the global
        // grouping group and policy travel with the rule collection.
        if (Convert.ToBoolean(maxAccess & 0x00004000))
        {
          HostGroupingRuleCollection hgrc = new HostGroupingRuleCollection();

          foreach (IProxyGWHostGroupingRule rule in settings.getHostGroupingRules())
          {
            hgrc.Add(new HostGroupingRule()
            {
              BrowserLocale = locale,
              Content = rule.content,
              Group = rule.group,
              Key = rule.key,
              RuleType = rule.ruleType,
              DataState = DataState.Unchanged
            });
          }

          ps.HostGroupingRules = new HostGroupingRuleItem()
          {
            BrowserLocale = locale,
            Value = hgrc,
            GlobalHostGroupingGroup = settings.globalHostGroupingGroup,
            GlobalHostGroupingPolicy = settings.globalHostGroupingPolicy,
            Group = SettingGroup.HostGrouping,
            Name = "hostGroupingRules"
          };
        }
                
        // Web console flags map 0 to false and any other value to true, as the other boolean
        // settings here do.
        if(Convert.ToBoolean(maxAccess & 0x01000000))
        {
          ps.WebConsoleHideInactiveTab = new BoolSettingItem("webConsoleHideInactiveTab", SettingGroup.WebConsole, (settings.webConsoleHideInactiveTab == 0 ? false : true), locale);
          ps.WebConsoleGatewayMessage = new StringSettingItem("webConsoleGatewayMessage", SettingGroup.WebConsole, settings.webConsoleGatewayMessage);
          ps.WebConsoleDefaultTableSize = new IntSettingItem("webConsoleDefaultTableSize", SettingGroup.WebConsole, settings.webConsoleDefaultTableSize);
          ps.WebConsoleDisplayCustomStyle = new BoolSettingItem("webConsoleDisplayCustomStyle", SettingGroup.WebConsole, (settings.webConsoleDisplayCustomStyle == 0 ? false : true), locale);
        }

        // The internal and external accessibility blocks, the on-demand apps block and the
        // emulator block all test the same bit 0x04000000, so they are filled or skipped together.
        if (Convert.ToBoolean(maxAccess & 0x04000000))
        {
          ps.GatewayProtocolInternal = new StringSettingItem("gatewayProtocolInternal", SettingGroup.GatewayAccessibility, settings.gatewayProtocolInternal);
          ps.GatewaySpecifierInternal = new StringSettingItem("gatewaySpecifierInternal", SettingGroup.GatewayAccessibility, settings.gatewaySpecifierInternal);
        }

        if (Convert.ToBoolean(maxAccess & 0x04000000))
        {
          ps.GatewayProtocolExternal = new StringSettingItem("gatewayProtocolExternal", SettingGroup.GatewayAccessibilityExternal, settings.gatewayProtocolExternal);
          ps.GatewaySpecifierExternal = new StringSettingItem("gatewaySpecifierExternal", SettingGroup.GatewayAccessibilityExternal, settings.gatewaySpecifierExternal);
        }

        if (Convert.ToBoolean(maxAccess & 0x04000000))
        {
          ps.OnDemandAppsCustomURL = new StringSettingItem("onDemandAppsCustomUrl", SettingGroup.OnDemandApps, settings.onDemandAppsCustomURL);
          ps.OnDemandAppsUrlMode = new OnDemandAppsUrlSettingItem() { Name = "onDemandAppsUrlMode", Group = SettingGroup.OnDemandApps, Value = settings.onDemandAppsMode };
        }

        if (Convert.ToBoolean(maxAccess & 0x04000000))
        {
          ps.HodStationName = new StringSettingItem("hodStationName", SettingGroup.EmulatorConfiguration, settings.hodStationName);
          ps.HodPermissionToConnect = new HostPermissionSettingItem() { Name = "hodPermissionToConnect", Group = SettingGroup.EmulatorConfiguration, Value = settings.hodPermissionToConnect };
          ps.HodPermissionToConnectTimeout = new IntSettingItem("hodPermissionToConnectTimeout", SettingGroup.EmulatorConfiguration, settings.hodPermissionToConnectTimeout);
          ps.HodLockWorkstationOnDefault = new BoolSettingItem("hodLockWorkstationOnDefault", SettingGroup.EmulatorConfiguration, settings.hodLockWorkstationOnDefault == 0 ? false : true, locale);
          ps.HodJsonDeliveryMode = new HODFileDeliveryModeSettingItem() { Name = "hodJsonDeliveryMode", Group = SettingGroup.EmulatorConfiguration, Value = settings.hodJsonDeliveryMode };
          ps.HodExtensionTag = new HodExtensionTagSettingItem() { Name = "hodExtensionTag", Group = SettingGroup.EmulatorConfiguration, Value = settings.hodExtensionTag };
          ps.HodHostServicesEnabled = new HostServicesEnabledSettingItem() { Name = "hodHostServicesEnabled", Group = SettingGroup.EmulatorConfiguration, Value = settings.hodHostServicesEnabled };
          // The custom profile is parsed from the gateway's stored value; it is built before the
          // profile list below because that list reuses it.
          ps.HodCustomProfile = new ProfileSettingItem() { Name = "hodCustomProfile", Group = SettingGroup.EmulatorConfiguration, Value = ProfileSettingItem.Parse(settings.hodCustomProfile) };

          // This reads the profile list again and builds a second, separate collection from the
          // one used for recording profiles.
          IProxyUserModeProfiles profiles = settings.getUserModeProfiles();
          GatewayUserModeProfileCollection col = new GatewayUserModeProfileCollection();
          
          foreach (IProxyUserModeProfile p in profiles)
          {
            // A profile with key "0" is replaced by the parsed custom profile object, so that
            // entry and HodCustomProfile.Value are the same object; every other profile is
            // translated normally.
            if (p.profileKey.Equals("0"))
            {
              col.Add(ps.HodCustomProfile.Value);
            }
            else
            {
              col.Add(TranslateProfile(p));
            }
          }

          ps.HodUserModeProfiles = col;

          // The current profile is picked by matching ProfileId against hodUserModeProfile; cur
          // holds whatever Find returns when no profile matches.
          var cur = ps.HodUserModeProfiles.Find(p => p.ProfileId.Equals(settings.hodUserModeProfile));
          ps.HodCurrentUserModeProfile = new ProfileSettingItem() { Name = "hodCurrentUserModeProfile", Group = SettingGroup.EmulatorConfiguration, Value = cur };

          // hodAdditionalGateways is only on IProxyGWSettings4, so the settings object is cast to
          // it; if the object does not support that interface the cast throws and the whole read
          // fails through the catch below.
          IProxyGWSettings4 s4 = (IProxyGWSettings4)settings;
          ps.HodAdditionalGateways = new StringSettingItem("hodAdditionalGateways", SettingGroup.EmulatorConfiguration, s4.hodAdditionalGateways);
        }
      }
      catch (Exception ex)
      {
        // Same log-and-rethrow path as the poll schedule readers, with a message about settings.
        int hr = System.Runtime.InteropServices.Marshal.GetHRForException(ex);
        SymeVio.WriteException((Exception)new ProxySDKException("Exception while reading setting(s) from gateway. ", ex, hr, GatewayHelper.GetProxyErrorInfo(hr)));
        throw ex;
      }

      return ps;
    }

    /// <summary>
    /// Copies profile fields one to one; no values are converted or checked.
    /// </summary>
    private GatewayUserModeProfile TranslateProfile(IProxyUserModeProfile profile)
    {
      return new GatewayUserModeProfile()
      {
        ProfileId = profile.profileKey,
        GatewayBandWidthLimit = profile.bandwidthLimit,
        BgPollingFrequency = profile.bgPollingFrequency,
        CaptureFrequency = profile.captureFrequency,
        Description = profile.description,
        FgPollingFrequency = profile.fgPollingFrequency,
        ImageType = profile.imageType,
        ImageQuality = profile.imageQuality
      };
    }

    /// <summary>
    /// Passes the certificate's raw data to GenerateCertificateData. Callers must have checked that
    /// gatewayCertificate is not null, as the SSL branch does.
    /// </summary>
    private GatewayStats GetCertificateData(IProxyGWSettings settings)
    {
      return GenerateCertificateData(settings.gatewayCertificate.data);
    }

    /// <summary>
    /// Builds the model for one protocol listener and gives it the gateway-wide local address list.
    /// The Orig fields receive the same values as the working fields. The Granted and Denied lists
    /// depend on the access mode: for PrxAccessGranted only the Granted list receives the
    /// restrictions, for PrxAccessDenied only the Denied list does, and for any other mode both
    /// stay null. The host-side lists follow the same rule using serverAccessModeHost.
    /// </summary>
    private GatewayProtocolDescriptor TranslateDescriptor(IProxyProtocolDescriptor protocol, string allLocalIpAddresses, string locale)
    {
      GatewayProtocolDescriptor gpd = new GatewayProtocolDescriptor()
      {
        BrowserLocale = locale,
        ActualPort = protocol.actualPort,
        FullAddress = protocol.fullAddress,
        IsEnabled = protocol.isEnabled == 0 ? false : true,
        Port = protocol.port,
        PrimaryAddress = protocol.primaryAddress,
        ProtocolName = protocol.protocolName,
        ServerAccessMode = (AccessMode)protocol.serverAccessMode,
        ServerAccessModeOrig = protocol.serverAccessMode,
        ServerAccessModeHost = (AccessMode)protocol.serverAccessModeHost,
        ServerAccessModeHostOrig = protocol.serverAccessModeHost,
        ServerRestrictionsList = (string[])protocol.serverRestrictions,
        ServerRestrictionsHostList = (string[])protocol.serverRestrictionsHost,
        ServerRestrictionsListOrig = (string[])protocol.serverRestrictions,
        ServerRestrictionsHostListOrig = (string[])protocol.serverRestrictionsHost,
        ServerRestrictionsListGranted = (AccessMode)protocol.serverAccessMode == AccessMode.PrxAccessGranted ? (string[])protocol.serverRestrictions : null,
        ServerRestrictionsListDenied = (AccessMode)protocol.serverAccessMode == AccessMode.PrxAccessDenied ? (string[])protocol.serverRestrictions : null,
        ServerRestrictionsHostListGranted = (AccessMode)protocol.serverAccessModeHost == AccessMode.PrxAccessGranted ? (string[])protocol.serverRestrictionsHost : null,
        ServerRestrictionsHostListDenied = (AccessMode)protocol.serverAccessModeHost == AccessMode.PrxAccessDenied ? (string[])protocol.serverRestrictionsHost : null,
        StartupPort = protocol.startupPort.ToString(),
        Status = protocol.status,
        AddressBindingList = (string[])protocol.listenerAddressBindings,
        AllLocalIpAddressesList = allLocalIpAddresses
      };

      return gpd;
    }

    /// <summary>
    /// Copies address, key and protocol, the optional running state, and the schedule's time fields
    /// into a new GatewayPollSchedule.
    /// </summary>
    private GatewayPollSchedule PopulatePollSchedule(IProxyGWPollSchedule schedule, string locale)
    {
      GatewayPollSchedule gps = new GatewayPollSchedule();

      gps.Address = schedule.address;
      gps.Key = schedule.key;
      gps.Protocol = schedule.protocol;

      // per PSG-378, schedule.running and schedule.runningAddress might not be available in 3.8.0, therefore:        
      try
      {
        // Both running values are read inside one try, so if either read fails both fall back to
        // the defaults below.
        gps.Running = schedule.running;
        gps.RunningAddress = schedule.runningAddress;
      }
      catch (Exception)
      {
        // The fallback is 0 and an empty string, which lets the rest of the schedule be filled and
        // returned instead of failing the whole read.
        gps.Running = 0;
        gps.RunningAddress = String.Empty;
      }

      gps.BrowserLocale = locale;

      // The poll timing is copied field by field, as in the cleanup schedule in TranslateSettings,
      // except that Editable is not set here.
      IProxyGWSchedule sch = schedule.schedule;
      gps.PollSchedule = new GatewaySchedule()
      {
        Hours = sch.hours,
        Minutes = sch.minutes,
        DaysOfMonth = sch.daysofmonth,
        DaysOfWeek = sch.daysofweek,
        Months = sch.months,
        BrowserLocale = locale
      };

      return gps;
    }
  }
}
