/*
 * Names the data type of an alert parameter, numbered 0 to 11 in order. The second block gives
 * aliases that share those values, so Int equals paramtypeInteger and a switch cannot list both as
 * cases.
 */
namespace Proxy.Common.Enums
{
    public enum AlertParamDataType
    {
        paramtypeString = 0,
        paramtypeInteger,
        paramtypeDateTime,
        paramtypeIPAddress,
        paramtypeDurationSeconds,
        paramtypeProtocolAndPort,
        paramtypeBoolean,
        paramtypeFlags,
        paramtypeGuidFormatted,
        paramtypeWksKey,
        paramtypeEnum,
        paramtypeFile,
        // The names the gateway SDK (047) and its security library (048) use.
        String = paramtypeString,
        Int = paramtypeInteger,
        time_utc = paramtypeDateTime,
        HostAddress = paramtypeIPAddress,
        Duration = paramtypeDurationSeconds,
        Protocol = paramtypeProtocolAndPort,
        Bool = paramtypeBoolean,
        Flags = paramtypeFlags,
        WorkstationID = paramtypeGuidFormatted,
        HostKey = paramtypeWksKey,
        Enum = paramtypeEnum,
        PathName = paramtypeFile,
    }
}
