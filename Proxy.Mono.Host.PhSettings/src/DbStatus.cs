using Proxy.Mono.Utility.PrxCom;

namespace Proxy.Mono.Host.PhSettings
{
    /// <summary>
    /// Failure results of the settings datasets; both are failure HRESULTs, so the requester sees
    /// the request fail.
    /// </summary>
    public enum dbStatus
    {
        DBSTATUS_E_NOTFOUND = HRESULT.E_DATASET_RECORD_NOTFOUND,
        DBSTATUS_E_CANNOTCOMPLETE = HRESULT.E_FAIL,
    }

    /// <summary>
    /// Flags of a dataset write: the message server's DS_CREATE and DS_UPDATE bits.
    /// </summary>
    public static class PrxCfgSetOption
    {
        public const uint PRXCFG_CREATE = Proxy.Mono.Transport.MsgServer.Const.DS_CREATE;
        public const uint PRXCFG_OVERWRITE = Proxy.Mono.Transport.MsgServer.Const.DS_UPDATE;
    }
}
