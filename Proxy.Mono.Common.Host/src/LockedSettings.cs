namespace Proxy.Mono.Common.Host {
	/// <summary>
	/// Numbered to match SettingsID, so lockUseEncryption = 29 matches DID_CMN_IHS_USEENCRYPTION =
	/// 29.
	/// </summary>
	public enum LockedSettings {
		/// <summary>
		/// lockFirst shares 1 with lockStationName; it is an alias that marks the range start.
		/// </summary>
		lockFirst = 1,
		lockStationName = 1,    /// < Lock lockStationName
		lockPassword,           /// < Lock lockPassword
		lockBeepOnConnect,      /// < Lock lockBeepOnConnect
		lockBeepEvery,          /// < Lock lockBeepEvery
		lockIdleAppearance,     /// < Lock lockIdleAppearance
		lockConnectedAppearance,    /// < Lock lockConnectedAppearance
		lockAccess,             /// < Lock lockAccess
		lockAccessTimes,        /// < Lock lockAccessTimes
		lockPermission,         /// < Lock lockPermission
		lockGrantTime,          /// < Lock lockGrantTime
		lockRequestTime,        /// < Lock lockRequestTime
		lockKeySuppression,     /// < Lock lockKeySuppression
		lockScreenBlanking,     /// < Lock lockScreenBlanking
		lockReboot,             /// < Lock lockReboot
		lockNormalizePerformance,   /// < Lock lockNormalizePerformance
		lockSettingsSecurity,   /// < Lock lockSettingsSecurity
		lockAllowRemoteAdmin,   /// < Lock lockAllowRemoteAdmin
		lockConfigByGateway,    /// < Lock lockConfigByGateway
		lockConnectByGateway,   /// < Lock lockConnectByGateway
		lockAccessControlPanel, /// < Lock lockAccessControlPanel
		lockLicenses,           /// < Lock lockLicenses
		lockLogoutOnDisconnect, /// < Lock lockLogoutOnDisconnect
		lockAdminPassword,      /// < Lock lockAdminPassword
		lockAdminPasswordRequired,  /// < Lock lockAdminPasswordRequired
		lockUseWindowsSecurity, /// < Lock lockUseWindowsSecurity
		lockSecurityProxy,      /// < Lock lockSecurityProxy
		lockEmergencyPassword,  /// < Lock lockEmergencyPassword
		/// <summary>
		/// Pinned to 29 so that later implicit values stay in step with the setting IDs.
		/// </summary>
		lockUseEncryption = 29,/// < Lock lockUseEncryption
		lockConnectSound,       /// < Lock lockConnectSound
		lockDisconnectSound,        /// < Lock lockDisconnectSound
		lockPeriodicSound,      /// < Lock lockPeriodicSound
		lockLockWorkstationOnDisconnect,    /// < Lock lockLockWorkstationOnDisconnect
		lockProtocols,              /// < Lock setting for the protocols. if locked, external code cannot enable or disable which protocols are enabled.
		lockGatewayConfigs,         /// < Lock setting for the gateway configs.  if locked, external code cannot update the gateway lists.
		lockServiceSecurity,        /// < Lock setting for the service security.  if locked, external code cannot update the service security.
		lockAdminSecurity,          /// < Lock setting for the admin security.  if locked, external code cannot update the admin security.
		lockVisualEffects,          /// < Lock visual effects.
		lockManageVisualEffects,    /// < Lock manage visual effects.
		/// <summary>
		/// Pinned to 42 to match DID_CMN_IHS3_PREFERREDCIPHERS; the values from here on count up
		/// again.
		/// </summary>
		lockPreferredCiphers = 42,  /// < Lock preferred ciphers.
		lockPreferUserMode,         /// < Lock preferred user mode.
		lockUserModeProfiles,       /// < Lock user mode profiles.
		lockHostNotifications,      /// < Lock host notifications.
		lockLockWorkstationOnDefault,  /// < Lock lock workstation on default.
		lockTSSettings,				///< Terminal Services Settings
		lockTSUsers,				///< Terminal Services Users
		lockExtensionTags,             /// < Lock host provider extension.
		lockAllowKernelMode,        /// < Lock allow kernel mode.
		lockAttachAtStartup,        /// < Lock attach at startup.
		lockCitrixDesktopOnly,       /// < Lock Citrix Desktop only.
		lockKernelWaitTimeout,	/// < Lock kernel wait timeout
		lockKernelRingBufferSize,	/// < Lock kernel ring buffer size
		lockHostServicesEnabled,	/// < Lock Host Services Enabled
		lockSensitiveToLockScreen,	/// < Lock Sensitive to lock screen
        /// <summary>
        /// Adding a lock after this one means moving lockLast as well.
        /// </summary>
        lockShowBugPanel,           /// < Lock Show Bug Panel
		/// <summary>
		/// Alias for the top value, for code that loops over or bounds the lock range.
		/// </summary>
		lockLast = lockShowBugPanel,
	}
}
