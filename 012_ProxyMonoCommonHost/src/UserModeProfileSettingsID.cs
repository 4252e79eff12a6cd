namespace Proxy.Mono.Common.Host {
    /// <summary>
    /// IDs start at 1 and line up with the IUserModeProfile members.
    /// </summary>
    public enum UserModeProfileSettingsID {
        DID_CMN_IUP_DESCRIPTION=1,
        DID_CMN_IUP_IMAGETYPE=2,
        DID_CMN_IUP_IMAGEQUALITY=3,
        DID_CMN_IUP_FGPOLLINGFREQUENCY=4,
        DID_CMN_IUP_BGPOLLINGFREQUENCY=5,
        DID_CMN_IUP_CAPTUREFREQUENCY=6,
        DID_CMN_IUP_BANDWIDTHLIMIT=7,
    }
}
