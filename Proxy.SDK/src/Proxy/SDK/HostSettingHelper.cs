/*
 * Builds a HostSetting model from a host's SDK settings and status objects, filling each group of
 * items only when the ProxyHostPermission flags allow reading it or say the host supports the
 * feature. TranslateSettings is the entry point; it calls TranslateProfile for user-mode profiles
 * and TranslateDescriptor for each IP, IPX and TCP protocol descriptor, and uses the caller's
 * CommonHelper to hash license keys. Items whose permission or support flag is off are left unset
 * unless a branch below gives them a fixed value. Any exception inside the translation is logged
 * with its HRESULT and a looked-up message, then rethrown, so callers get either a full result or
 * an exception.
 */
using System;
using Proxy.Common.Enums;
using Proxy.Data;
using Proxy.Entity.Common;
using Proxy.Entity.Web;
using Proxy.PrxException;
using ProxySDKv10;
using AccessMode = ProxySDKv10.AccessMode;
using ProxyHostVisualEffects = ProxySDKv10.VisualEffectsFlags;

namespace Proxy.SDK
{
    public class HostSettingHelper : HelperBase
    {
        private PrxSettingDataManager m_SettingnDataMgr = null;

        public HostSettingHelper()
        {
            m_SettingnDataMgr = new PrxSettingDataManager();
        }

        /// <summary>
        /// Reads status fields, settings and license data into one HostSetting; hostKey is only
        /// consulted when settings.workstationID cannot be read, and m_Helper is only used when
        /// license keys are read.
        /// </summary>
        public HostSetting TranslateSettings(IProxyHostSettings settings, ProxyHostPermission hostPermissions, IProxyHostStatus status, string locale, CommonHelper m_Helper, string hostKey, bool isTSTemplateMode, string dateTimeFormat, string timeFormat)
        {
            HostSetting lRetval = null;
            // This cast runs before the try, so a settings object that does not also implement
            // IProxyHostSettings2 throws here without passing through the logging catch below.
            var settings2 = (IProxyHostSettings2)settings;
            try
            {
                // Transience, session ID, template flag and host version are copied for every
                // caller, before any permission check.
                lRetval = new HostSetting(locale, hostPermissions, dateTimeFormat, timeFormat)
                {
                    Transience = status.transience,
                    TSSessionId = status.sessionID,
                    IsTSTemplateMode = isTSTemplateMode,
                    //
                    // HostStatus
                    //
                    HostVersion = new HostStringSettingItem("hostVersion", HostSettingGroup.HostStatus, status.version),
                };

                // Computed up front from hostServicesAllowed and passed on as HostServiesAllowed
                // when the host services item is built in the Security section.
                HostServicesEnabledEnum hostServicesEnabled = hostPermissions.SupportHostServicesEnabled
                                                                  ? (HostServicesEnabledEnum) settings.hostServicesAllowed
                                                                  : HostServicesEnabledEnum.none;

                if (hostPermissions.HostadminReadHostStatus)
                {
                    // Only a running, connected host gets "address name" joined by one space, so
                    // address "A" and name "B" give "A B"; every other run state stores "-1".
                    if (status.runState == HostState.stateRunningConnected)
                    {
                        lRetval.ConnectedName = new HostStringSettingItem("connectedName", HostSettingGroup.HostStatus, string.Format("{0} {1}", status.connectAddress, status.connectName));
                    }
                    else
                    {
                        lRetval.ConnectedName = new HostStringSettingItem("connectedName", HostSettingGroup.HostStatus, "-1");
                    }
                    // The bit with value 64 in hostCaps alone decides file transfer: hostCaps 0x41
                    // gives true, 0x3F gives false.
                    lRetval.FileTransferCapabilityEnabled = (status.hostCaps & 64u) == 64u;
                }
                else
                {
                    // Without permission to read host status, file transfer is reported off
                    // whatever the host caps say, and ConnectedName stays unset.
                    lRetval.FileTransferCapabilityEnabled = false;
                }

                // Features, Authentication, Security, Visual Effects, Networking and Gateway items
                // are all read only with HostsettingsRead; without it they remain unset.
                if (hostPermissions.HostsettingsRead)
                {
                    //
                    // Features
                    //
                    lRetval.StationName = new HostStringSettingItem("stationName", HostSettingGroup.Features, settings.stationName);

                    // Appearance items exist only when the host supports appearances.
                    if (hostPermissions.SupportNoAppearance == false)
                    {
                        lRetval.IdleAppearance = new WindowAppearanceSettingItem { Name = "idleAppearance", Group = HostSettingGroup.Features, Value = settings.idleAppearance };
                        lRetval.ConnectedAppearance = new WindowAppearanceSettingItem { Name = "connectedAppearance", Group = HostSettingGroup.Features, Value = settings.connectedAppearance };
                    }

                    if (hostPermissions.SupportNoBeep == false)
                    {
                        // settings.beepEvery feeds both BeepEvery and BeepInterval: a value of 30
                        // gives true and 30, a value of 0 gives false and 0.
                        lRetval.BeepOnConnect = new HostBoolSettingItem("beepOnConnect", HostSettingGroup.Features, settings.beepOnConnect != 0, locale);
                        lRetval.BeepEvery = new HostBoolSettingItem("beepEvery", HostSettingGroup.Features, settings.beepEvery != 0, locale);
                        lRetval.BeepInterval = new HostIntSettingItem("beepInterval", HostSettingGroup.Features, settings.beepEvery);
                    }

                    if (hostPermissions.SupportHostNotifications)
                    {
                        lRetval.HostNotifications = new HostNotificationsSettingItem
                            {
                                Name = "hostNotifications",
                                Group = HostSettingGroup.Features,
                                Value = (int)settings.hostNotifications
                            };
                    }

                    // Reported false when the host lacks bug panel support, even if the stored
                    // setting is non-zero.
                    lRetval.ShowBugPanel = new HostBoolSettingItem("showBugPanel", HostSettingGroup.Features, hostPermissions.SupportShowBugPanel && settings.showBugPanel != 0, locale);

                    // Both watermark items carry the name "hostConsoleWatermarks" and differ only
                    // in the flag tested; the flags come from settings2 because
                    // hostConsoleWatermark is read through IProxyHostSettings2.
                    lRetval.WatermarkMonitors = new HostBoolSettingItem("hostConsoleWatermarks", HostSettingGroup.Features,
                                                                        hostPermissions.SupportWatermarks && (settings2.hostConsoleWatermark & HostConsoleWatermarkFlags.watermarkMonitors) != 0, locale);

                    lRetval.WatermarkConnections = new HostBoolSettingItem("hostConsoleWatermarks", HostSettingGroup.Features,
                                                                        hostPermissions.SupportWatermarks && (settings2.hostConsoleWatermark & HostConsoleWatermarkFlags.watermarkConnectionInfo) != 0, locale);

                    //
                    // Authentication
                    //
                    lRetval.UseWindowsSecurity = new HostBoolSettingItem("useWindowsSecurity", HostSettingGroup.Authentication, hostPermissions.SupportUseWindowsSecurity && settings.useWindowsSecurity != 0, locale);

                    // Only whether each password is set is exposed, as a true/false from a
                    // non-zero check.
                    lRetval.IsPasswordSet = new HostBoolSettingItem("isPasswordSet", HostSettingGroup.Authentication, settings.isPasswordSet != 0, locale);
                    lRetval.IsAdminPasswordSet = new HostBoolSettingItem("isAdminPasswordSet", HostSettingGroup.Authentication, settings.isAdminPasswordSet != 0, locale);
                    lRetval.RequireAdminPasword = new RequireAdminPaswordSettingItem { Name = "adminPasswordRequired", Group = HostSettingGroup.Authentication, Value = settings.adminPasswordRequired };
                    lRetval.AllowRemoteAdmin = new HostBoolSettingItem("allowRemoteAdmin", HostSettingGroup.Authentication, settings.allowRemoteAdmin != 0, locale);
                    // Both password items are created with just a name and group; no password
                    // value is read from settings.
                    lRetval.AdminPassword = new HostSecureStringSettingItem("adminPassword", HostSettingGroup.Authentication);
                    lRetval.SimplePassword = new HostSecureStringSettingItem("password", HostSettingGroup.Authentication);

                    //
                    // Security
                    //
                    lRetval.KeySuppression = new SuppressKeysSettingItem { Name = "keySuppression", Group = HostSettingGroup.Security, Value = settings.keySuppression };
                    lRetval.LockWorkstationOnDisconnect = new HostBoolSettingItem("lockWorkstationOnDisconnect", HostSettingGroup.Security, settings.lockWorkstationOnDisconnect != 0, locale);
                    // Unset when the host does not support lock screen sensitivity.
                    if (hostPermissions.SupportSensitiveToLockScreen)
                    {
                        lRetval.SensitiveToLockScreen = new HostBoolSettingItem("sensitiveToLockScreen", HostSettingGroup.Security, settings.sensitiveToLockScreen != 0, locale);
                    }
                    lRetval.RebootComputerOnDisconnect = new HostBoolSettingItem("reboot", HostSettingGroup.Security, settings.reboot != 0, locale);
                    lRetval.LogoutOnDisconnect = new HostBoolSettingItem("logoutOnDisconnect", HostSettingGroup.Security, settings.logoutOnDisconnect != 0, locale);

                    // Unset when the host reports no access setting.
                    if (hostPermissions.SupportNoAccess == false)
                    {
                        lRetval.HostAccess = new HostAccessSettingItem { Name = "access", Group = HostSettingGroup.Security, Value = settings.access };
                    }
                    lRetval.HostConnectionPermission = new PermissionSettingItem { Name = "permission", Group = HostSettingGroup.Security, Value = settings.permission };
                    // The item carries the current value together with the allowed mask computed
                    // at the start and the browser locale.
                    if (hostPermissions.SupportHostServicesEnabled)
                    {
                        lRetval.HostServicesEnabled = new HostServicesEnabledItem
                            {
                                Name = "hostServicesEnabled",
                                Group = HostSettingGroup.Security,
                                Value = settings.hostServicesEnabled,
                                HostServiesAllowed = hostServicesEnabled,
                                BrowserLocale = locale
                            };
                    }
                    // The dynamic local defers the conversion to run time; if accessTimes does not
                    // hold a byte array the cast throws and the outer catch logs and rethrows it.
                    if (hostPermissions.SupportNoAccessTimes == false)
                    {
                        dynamic accessTimes = settings.accessTimes;
                        lRetval.AccessTimesBytes = (byte[]) accessTimes;
                    }
                    lRetval.GrantTime = new HostIntSettingItem("grantTime", HostSettingGroup.Security, settings.grantTime);
                    lRetval.RequestTime = new HostIntSettingItem("requestTime", HostSettingGroup.Security, settings.requestTime);
                    lRetval.AccessControlPanel = new HostBoolSettingItem("accessControlPanel", HostSettingGroup.Security, settings.accessControlPanel != 0, locale);
                    if (hostPermissions.SupportLockWorkstationOnDefault)
                    {
                        lRetval.LockWorkstationOnDefault = new HostBoolSettingItem("lockWorkstationOnDefault", HostSettingGroup.Security, settings.lockWorkstationOnDefault != 0, locale);
                    }

                    //
                    // Visual Effects
                    //
                    lRetval.ManageVisualEffects = new ManageVisualEffectsSettingItem { Name = "manageVisualEffects", Group = HostSettingGroup.VisualEffects, Value = settings.manageVisualEffects };
                    // The raw visualEffects value is cast to VisualEffectsFlags, imported here
                    // under the alias ProxyHostVisualEffects.
                    lRetval.VisualEffects = new VisualEffectsFlagsSettingItem { Name = "visualEffects", Group = HostSettingGroup.VisualEffects, Value = (ProxyHostVisualEffects)settings.visualEffects };
                    // SupportAeroGlass mirrors the permission flag, not a stored setting.
                    lRetval.VisualEffects.SupportAeroGlass = hostPermissions.SupportDisableAeroGlass;

                    //
                    // Session Protocols
                    //

                    IProxyProtocolDescriptors protocols = settings.getProtocols();
                    // Each descriptor is routed by name; if a name occurs more than once, the last
                    // descriptor for it wins. The continue statements just move on to the next
                    // descriptor.
                    foreach (IProxyProtocolDescriptor protocol in protocols)
                    {
                        switch (protocol.protocolName)
                        {
                            case "IP":
                                // The "IP" descriptor is stored in UDPProtocol, with address
                                // restrictions only when SupportAddressRestrictionsIP is set.
                                lRetval.UDPProtocol = new HostProtocolSettingItem { Name = protocol.protocolName, Group = HostSettingGroup.Networking, Value = TranslateDescriptor(protocol, locale, hostPermissions.SupportAddressRestrictionsIP, isTSTemplateMode, status.transience) };
                                break;

                            case "IPX":
                                // When IPX is dropped, IPXProtocol stays unset; otherwise it is
                                // translated without address restrictions.
                                if (hostPermissions.SupportDropProtocolIPX) continue;
                                lRetval.IPXProtocol = new HostProtocolSettingItem { Name = protocol.protocolName, Group = HostSettingGroup.Networking, Value = TranslateDescriptor(protocol, locale, false, isTSTemplateMode, status.transience) };
                                break;

                            case "TCP":
                                lRetval.TCPProtocol = new HostProtocolSettingItem { Name = protocol.protocolName, Group = HostSettingGroup.Networking, Value = TranslateDescriptor(protocol, locale, hostPermissions.SupportAddressRestrictionsTCP, isTSTemplateMode, status.transience) };
                                break;

                            // Protocols other than IP, IPX and TCP are ignored.
                            default:
                                continue;
                        }
                    }

                    // The encryption item, with its supported and preferred cipher lists, exists
                    // only when the host allows configuring encryption.
                    if (hostPermissions.SupportNoConfigureEncryption == false)
                    {
                        lRetval.UseEncryption = new EncryptionSettingItem("useEncryption", HostSettingGroup.Networking, settings.useEncryption != 0, settings.supportedCiphers, settings.preferredCiphers, locale);
                    }
                    // ConnectByGatewayOnly is set for every caller with read permission;
                    // ConfigByGatewayOnly also needs host support.
                    lRetval.ConnectByGatewayOnly = new HostBoolSettingItem("connectByGateway", HostSettingGroup.ProxyGateway, settings.connectByGateway != 0, locale);
                    if (hostPermissions.SupportConfigByGateway == true)
                    {
                        lRetval.ConfigByGatewayOnly = new HostBoolSettingItem("configByGateway", HostSettingGroup.ProxyGateway, settings.configByGateway != 0, locale);
                    }
                }

                // The diagnostics item starts with an empty collection; nothing in this method
                // fills it.
                if (hostPermissions.HostsettingsReadConfiguration)
                {
                    //
                    // Diagnostics
                    //
                    lRetval.HostDiagnoticsItem = new HostDiagnoticsItem { Name = "diagnostics", Group = HostSettingGroup.Diagnostics, Value = new DiagnoticsItemCollection() };
                }

                // Likewise the gateway configs item is created empty here.
                if (hostPermissions.HostsettingsReadGatewayConfigs)
                {
                    lRetval.GatewayConfigs = new GatewayConfigsItem
                        {
                            Name = "gatewayConfigs",
                            Group = HostSettingGroup.ProxyGateway,
                            Value = new GatewayConfigCollection()
                        };
                }

                // In template mode the ID is a fixed value made of "w=" and Guid.Empty;
                // settings.workstationID is not read at all.
                if (isTSTemplateMode)
                {
                    lRetval.WorkstationID = new HostStringSettingItem("workstationID", HostSettingGroup.ProxyGateway, "w=" + Guid.Empty);
                }
                else
                {

                    // A failure reading workstationID is swallowed here rather than logged; the ID
                    // is then rebuilt from hostKey when that starts with "w=" in any case, so
                    // "W=ab12" becomes "w=AB12", and is empty otherwise.
                    try
                    {
                        lRetval.WorkstationID = new HostStringSettingItem("workstationID", HostSettingGroup.ProxyGateway, settings.workstationID);
                    }
                    catch (Exception)
                    {
                        //
                        // May be a HostKey
                        //
                        if (!String.IsNullOrEmpty(hostKey) && hostKey.StartsWith("w=", StringComparison.CurrentCultureIgnoreCase))
                        {
                            lRetval.WorkstationID = new HostStringSettingItem("workstationID", HostSettingGroup.ProxyGateway, "w=" + hostKey.Substring(2).ToUpper());
                        }
                        else
                        {
                            lRetval.WorkstationID = new HostStringSettingItem("workstationID", HostSettingGroup.ProxyGateway, String.Empty);
                        }
                    }
                }

                // A second HostsettingsRead block, for codec settings, runs after the workstation
                // ID is set.
                if (hostPermissions.HostsettingsRead)
                {
                    //
                    // Codec
                    //

                    if (hostPermissions.SupportUserModeProfiles)
                    {
                        // With user-mode profile support, the preference, the current profile and
                        // the full profile list are all read and each profile is converted by
                        // TranslateProfile.
                        lRetval.PreferUserMode = new HostBoolSettingItem("preferUserMode", HostSettingGroup.Codec, settings.preferUserMode != 0, locale);
                        lRetval.CurrentUserModeProfile = new HostProfileSettingItem { Group = HostSettingGroup.Codec, Name = "currentUserModeProfile", Value = TranslateProfile(settings.currentUserModeProfile) };
                        IProxyUserModeProfiles profiles = settings.getUserModeProfiles();
                        var hostProfiles = new HostUserModeProfileCollection();
                        foreach (IProxyUserModeProfile profile in profiles)
                        {
                            hostProfiles.Add(TranslateProfile(profile));
                        }
                        lRetval.UserModeProfiles = hostProfiles;
                    }
                    else
                    {
                        // Without profile support, PreferUserMode reports whether the host
                        // supports user-mode screen capture, and the profile fields stay unset.
                        lRetval.PreferUserMode = new HostBoolSettingItem("preferUserMode", HostSettingGroup.Codec, hostPermissions.SupportUserModeScreenCapture, locale);
                    }

                    if (hostPermissions.SupportKernelMode && hostPermissions.SupportKernelModeVersionCheck)
                    {
                        // Kernel-mode items need both the kernel-mode and the version-check
                        // support flags.
                        lRetval.AllowKernelMode = new HostBoolSettingItem("allowKernelMode", HostSettingGroup.Codec, settings.allowKernelMode != 0, locale);
                        lRetval.AttachAtStartup = new HostBoolSettingItem("attachAtStartup", HostSettingGroup.Codec, settings.attachAtStartup != 0, locale);
                    }

                    if (hostPermissions.SupportKernelModeAdvSettings)
                    {
                        lRetval.KernelmodeWaitTimeoutMS = new HostIntSettingItem("kernelmodeWaitTimeoutMS", HostSettingGroup.Features, settings.kernelmodeWaitTimeoutMS);
                        lRetval.KernelmodeRingBufferSizeKB = new HostIntSettingItem("kernelmodeRingBufferSizeKB", HostSettingGroup.Features, settings.kernelmodeRingBufferSizeKB);
                    }
                    else
                    {
                        // Without advanced support both values are 0, so in this block these two
                        // items are always set.
                        lRetval.KernelmodeWaitTimeoutMS = new HostIntSettingItem("kernelmodeWaitTimeoutMS", HostSettingGroup.Features, 0);
                        lRetval.KernelmodeRingBufferSizeKB = new HostIntSettingItem("kernelmodeRingBufferSizeKB", HostSettingGroup.Features, 0);
                    }
                }

                //
                // CTX/TS Settings
                //
                if (!isTSTemplateMode && settings[ProxySDKv10.SupportedSettings.supportTSSettings] != 0)
                {
                    // Entered only outside template mode and when the supportTSSettings indexer
                    // reports non-zero; the license count comes from checkCapability on the
                    // license summary.
                    IProxyLicenseSummary summary = settings.licenseSummary;
                    lRetval.CitrixLicenseCount = summary.checkCapability((LimitedCapability)0x45);
                    lRetval.IsTSSettingSupported = true;
                    if (hostPermissions.HostsettingsRead)
                    {
                        lRetval.CitrixDesktopOnly = new HostBoolSettingItem("citrixDesktopOnly", HostSettingGroup.Citrix, settings.citrixDesktopOnly != 0, locale);
                    }
                    else
                    {
                        // Without read permission the item is still created, fixed at false.
                        lRetval.CitrixDesktopOnly = new HostBoolSettingItem("citrixDesktopOnly", HostSettingGroup.Citrix, false, locale);
                    }
                }
                else
                {
                    // This branch sets all three fields as well, so CitrixDesktopOnly is never
                    // left unset.
                    lRetval.IsTSSettingSupported = false;
                    lRetval.CitrixLicenseCount = 0;
                    lRetval.CitrixDesktopOnly = new HostBoolSettingItem("citrixDesktopOnly", HostSettingGroup.Citrix, false, locale);
                }

                //
                // Extension Tags
                //
                if (hostPermissions.SupportExtensionTags && hostPermissions.HostsettingsReadWriteExtensionTags)
                {
                    // Needs both extension tag support and read/write permission; each name/value
                    // pair is copied into a new collection.
                    IProxyNamedValuesEdit extensiontags = settings.extensiontags;
                    var tags = new ProxyNamedValueCollection();
                    foreach (IProxyNamedValue namedValue in extensiontags)
                    {
                        tags.Add(new ProxyNamedValue(namedValue.name, namedValue.value));
                    }
                    lRetval.ExtensionTags = new ExtensionTagsItem { Name = "extensiontags", Group = HostSettingGroup.ExtensionTags, Value = tags };
                }

                if (hostPermissions.SupportNoLicense == false)
                {
                    // The license summary is read again here, independently of the Citrix branch
                    // above.
                    IProxyLicenseSummary summary = settings.licenseSummary;

                    // Validity and trial data are exposed without HostsettingsReadLicenses; only
                    // the key list needs that permission.
                    var hsLicense = new HostLicense
                    {
                        IsLicenseValid = summary.isLicenseValid != 0,
                        IsTrialLicense = summary.isTrialLicense != 0,
                        TrialInfo = summary.trialInfo
                    };

                    if (hostPermissions.HostsettingsReadLicenses)
                    {
                        var lKeyList = new ProxyLicenseKeyCollection();
                        IProxyLicenseCollection licenses = summary.getLicenses();
                        foreach (IProxyLicense license in licenses)
                        {
                            // Each key is stored both as read and as its lowercase hex digest from
                            // m_Helper, so m_Helper must be non-null whenever at least one license
                            // is read; RemovePermission starts empty.
                            lKeyList.Add(new ProxyLicenseKey
                                {
                                    ProxyKeyHash = m_Helper.GetMd5Hash(license.license),
                                    ProxyKey = license.license,
                                    Description = license.description,
                                    RemovePermission = string.Empty
                                });
                        }

                        hsLicense.LicenseKeys = lKeyList;
                    }
                    // HostLicenses is set whenever licensing is supported, even when the key list
                    // was not read.
                    lRetval.HostLicenses = new HostLicenseItem
                    {
                        Name = "licenses",
                        Group = HostSettingGroup.Licenses,
                        Value = hsLicense
                    };
                }

            }
            catch (Exception ex)
            {
                // GetHRForException gives the HRESULT for the exception, which is cast to uint by
                // GetProxyErrorInfo to look up a message that never throws.
                int code = System.Runtime.InteropServices.Marshal.GetHRForException(ex);
                SymeVio.WriteException(new ProxySDKException("Exception while reading host setting(s). ", ex, code, GatewayHelper.GetProxyErrorInfo(code)));
                // A bare throw keeps the original exception and its stack trace for the caller
                // after logging.
                throw;
            }
            return lRetval;
        }

        /// <summary>
        /// Field-by-field copy used both for the current profile and for each listed profile;
        /// bandwidthLimit becomes GatewayBandWidthLimit and fgPollingFrequency becomes
        /// FpPollingFrequency.
        /// </summary>
        private HostUserModeProfile TranslateProfile(IProxyUserModeProfile profile)
        {
            return new HostUserModeProfile
            {
                ProfileId = profile.profileKey,
                GatewayBandWidthLimit = profile.bandwidthLimit,
                BgPollingFrequency = profile.bgPollingFrequency,
                CaptureFrequency = profile.captureFrequency,
                Description = profile.description,
                FpPollingFrequency = profile.fgPollingFrequency,
                ImageType = profile.imageType,
                ImageQuality = profile.imageQuality
            };
        }

        /// <summary>
        /// Forwards the bytes unchanged to GenerateCertificateData and returns its result.
        /// </summary>
        public GatewayStats GetCertificateData(byte[] data)
        {
            return this.GenerateCertificateData(data);
        }

        /// <summary>
        /// Common descriptor fields are always copied; access mode, restriction lists and status
        /// are filled only when supportRestrictions is true and otherwise keep their defaults.
        /// </summary>
        HostProtocolDescriptor TranslateDescriptor(IProxyProtocolDescriptor protocol, string locale, bool supportRestrictions, bool templateMode, int transience)
        {
            var lRetval = new HostProtocolDescriptor();
            lRetval.Transience = transience;
            lRetval.IsTSTemplateMode = templateMode;
            lRetval.BrowserLocale = locale;
            lRetval.ActualPort = protocol.actualPort;
            lRetval.FullAddress = protocol.fullAddress;
            lRetval.IsEnabled = protocol.isEnabled != 0;
            lRetval.Port = protocol.port;
            lRetval.PrimaryAddress = protocol.primaryAddress;
            lRetval.ProtocolName = protocol.protocolName;

            if (supportRestrictions)
            {
                lRetval.HostAccessMode = protocol.serverAccessMode;
                // Current and ...Orig fields are both filled from the same read, so right after
                // translation they are equal.
                lRetval.HostAccessModeOrig = protocol.serverAccessMode;
                lRetval.HostRestrictionsList = protocol.serverRestrictions;
                lRetval.HostRestrictionsListOrig = protocol.serverRestrictions;
                // The restriction list goes to Granted when the mode is ACCESS_GRANTED, to Denied
                // when it is ACCESS_NOT_GRANTED, and to neither for any other mode.
                lRetval.HostRestrictionsListGranted = (lRetval.HostAccessMode == AccessMode.ACCESS_GRANTED) ? protocol.serverRestrictions : null;
                lRetval.HostRestrictionsListDenied = (lRetval.HostAccessMode == AccessMode.ACCESS_NOT_GRANTED) ? protocol.serverRestrictions : null;
                lRetval.Status = protocol.status;
            }

            return lRetval;
        }
    } //END CLASS
} //END NAMESPACE
