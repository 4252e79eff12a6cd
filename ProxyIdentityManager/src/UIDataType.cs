/*
 * Data types a setting value can have, numbered from isString at zero.
 */
using ProxyInterface;
using Proxy.Log;
using ProxyOnDemandMgrLib;
using System.Web;

namespace ProxyIdentityManager
{
    public enum UIDataType { isString = 0, isBoolean, isNumeric, isURI, isOptURI }
}
