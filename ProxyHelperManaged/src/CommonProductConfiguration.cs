namespace ProxyHelperManaged
{
    /// <summary>
    /// The settings the server products share (the common certificate's hash), under
    /// REGKEY_SOFTWARE_PROXYV10_HKLM\PROXYV10_COMMON_REG_PATH.
    /// </summary>
    public class CommonProductConfiguration : ServerProductConfiguration
    {
        public CommonProductConfiguration(bool ReadOnly)
            : base(CommonHelper.REGKEY_SOFTWARE_PROXYV10_HKLM + "\\" + CommonHelper.PROXYV10_COMMON_REG_PATH, ReadOnly)
        {
        }
    }
}
