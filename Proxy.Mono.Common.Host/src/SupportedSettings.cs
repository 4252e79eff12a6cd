namespace Proxy.Mono.Common.Host {
	/// <summary>
	/// supportFirst shares 1 with supportPermitKeySuppression and marks the start.
	/// </summary>
	public enum SupportedSettings {
		supportFirst = 1,
		supportPermitKeySuppression = 1,
		supportKeySuppressionOnStartup,
		supportPermitScreenBlankingOnConnect,
		supportPermitScreenBlankingOnStartup,
		supportRebootOnDisconnect,
		supportLogoutOnDisconnect,
		supportGatewayCapabilities,
		supportConfigByGateway,
		supportUseWindowsSecurity,
		supportSecurityProxy,
		supportAllowRemoteAdmin,
		supportNormalizePerformance,
		supportUseEncryption,
		supportLockWorkstationOnDisconnect,
		supportManageVisualEffects,					///< Whether this build supports managing visual effects; i.e., building with the proper SDK.
		supportProtocolTCP,							///< For IRD2 interface, is the TCP/IP protocol supported
		supportAltPorts,							///< For IRD2 interface, is port number to be configured
		supportAddressRestrictionsTCP,				///< For IRD2 interface, are there restrictions to be configured for TCP/IP
		supportAddressRestrictionsIP,				///< For IRD2 interface, are there restrictions to be configured for TCP/IP
		supportPreferredCiphers,					///< For configuring TLS cipher suite support
		supportControlConnections,					///< For identify gateway config as control, or a regular gateway config.  Used by dispatch server.
		supportUserModeProfiles,					///< For configuring user mode profiles
		supportHostNotifications,					///< For configuring how host notifications are played.
		supportLockWorkstationOnDefault,			///< For configuring if the workstation is locked after the default connection is established.
		supportKernelMode,							///< For configuring kernel mode capability.
		supportUserModeScreenCapture,				///< For configuring backend screen capture method.
		supportTSSettings,							///< For configuring terminal services settins
		supportHextileEncoding,						///< For configuring Hextile encoding
		supportDropAllowAccessInControlPanel,		///< For configuring dropping access via the access control panel.
		supportTerminalServices,					///< Indicates if Terminal Services is supported on this deployment
		supportTSUsers,								///< For configuring terminal services users
		supportDisableAeroGlass,						///< Indicates if we should allow windows 7 users to disable aero look and feel.
		supportExtensionTags,						///< Indicates that server extension tags are supported.
		supportRunningAsRootInstance,				///< Indicates we are running as root or not.  This can be used to disable certain functionality.
		supportHostActiveUsers,						///< Indicates if Host Active Users (per Citrix Terminal Session) is supported.
		supportCitrixDesktopOnly,					///< Indicates if Host only supports Citrix Desktop Connections (no legacy or TSRDP)
		supportKernelModeAdvSettings,				///< Indicates if we support adv Kernel Mode settings.
		supportDropProtocolIPX,						///< Indicates if we drop IPX support and do not need to handle IPX protocol descriptor internal settings
		supportRemoteSecurity_v9,					///< Indicates if we support advanced security features in version 9.
		supportWebsocketProtocols,					///< Indicates if we support Websocket protocols.
		supportHostServicesEnabled,					///< Individual Host Services can be enabled/disabled
		supportSensitiveToLockScreen,				///< Host can be sensitive to Windows Session change events, such as Lock/Unlock Screensaver
        supportStatusReportingProtocol,             ///< Host can set the version of the Status Reporting Protocol
        /// <summary>
        /// Features run implicitly to supportShowBugPanel = 44, and supportFirstOldThing is 45.
        /// </summary>
        supportShowBugPanel,                        ///< Host can show the embedded bug mode panel

		// Removed settings... N;eed to keep values for protocols who support the old security mode.
		supportFirstOldThing,
		/// <summary>
		/// supportNoPeerToPeer comes out at 54, leaving 55 to 57 unused before supportLastOldThing.
		/// </summary>
		supportNoSimplePassword = supportFirstOldThing,
		supportNoBeep,
		supportNoAppearance,
		supportNoAccess,
		supportNoAccessTimes,
		supportNoPermissionToConnect,
		supportNoConfigureEncryption,
		supportNoConnectionRestrictions,
		supportNoLicense,
		supportNoPeerToPeer,
		/// <summary>
		/// Pinned to 58; a feature added above shifts the old values but not this one.
		/// </summary>
		supportLastOldThing = 58,

		/// <summary>
		/// Upper bound for any loop over supported settings.
		/// </summary>
		supportLast = supportLastOldThing,
    }
}
