/*
 * Defines user categories: usercatUnknown is -1 and usercatSystem is 0; usercatLast shares
 * usercatLimitedAdmin's value, 4.
 */
using ProxyInterface;
using Proxy.Log;

namespace ProxyIdentityManager
{
    public enum ProxyUserCategory { usercatUnknown = -1, usercatSystem = 0, usercatAdministrator, usercatMaster, usercatPersonal, usercatLimitedAdmin, usercatLast = usercatLimitedAdmin };
}
