/*
 * Defines four status values for JSON results, with OK fixed at zero.
 */
namespace ProxyIdentityManager
{
    public enum JSONStatus { OK = 0, Error, Fatal, FatalRedirect }
}
