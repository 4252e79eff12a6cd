namespace Proxy.Mono.Common.Host {
    /// <summary>
    /// IDs line up with the IUserModeProfile members; the key, 0, is not settable.
    /// </summary>
    public enum UserModeProfileSettingsID {
        DID_CMN_IUP_KEY=0,
        DID_CMN_IUP_DESCRIPTION=1,
        DID_CMN_IUP_IMAGETYPE=2,
        DID_CMN_IUP_IMAGEQUALITY=3,
        DID_CMN_IUP_FGPOLLINGFREQUENCY=4,
        DID_CMN_IUP_BGPOLLINGFREQUENCY=5,
        DID_CMN_IUP_CAPTUREFREQUENCY=6,
        DID_CMN_IUP_BANDWIDTHLIMIT=7,
    }
}
