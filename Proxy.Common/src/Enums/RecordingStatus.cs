/*
 * Recording status codes as unsigned 32-bit values. The S_ codes have the top bit clear and the E_
 * codes have it set. Once cast to int, ProxyUtils.SUCCEEDED returns true for the S_ codes and
 * false for the E_ codes.
 */
namespace Proxy.Common.Enums
{
    public enum RecordingStatus : uint
    {
        S_OK = 0x00000000,

        S_GATEWAY_RECEIVINGDATA = 0x0A0C1012,
        S_GATEWAY_RECORDINGTIMEEXPIRED = 0x0A0C1013,
        S_GATEWAY_RECORDINGSIZEEXCEEDED = 0x0A0C1014,
        S_GATEWAY_STOPPING = 0x0A0C1015,
        S_GATEWAY_STOPOBJECT = 0x0A0C1016,

        E_NETSESSIONMGR_HOST_NOT_FOUND = 0xC004C001,
        E_NETSESSIONMGR_PEER_DISCONNECT = 0xC004C005,
        E_NETSESSIONMGR_SERVER_INUSE = 0xC004C012,

        E_GATEWAY_HOST_REFUSED_CONNECTION = 0x8A0C1007,
        E_GATEWAY_HOST_ACCESS_DENIED = 0x8A0C1009,
        E_GATEWAY_HOST_OFFLINE = 0x8A0C100A,

        E_ACCESSDENIED = 0x80070005,
        E_GATEWAY_ACTIVEOBJECT_CLOSEDBYADMIN = 0x8A0C102C
    }
}
