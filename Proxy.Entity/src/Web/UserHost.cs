/*
 * A ProxyHost under its own type name, adding no members.
 */
namespace Proxy.Entity.Web
{
    public class UserHost : ProxyHost
    {
    }
}
