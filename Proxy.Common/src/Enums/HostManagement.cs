/*
 * ManageBoth (3) is ManageWorkstations (1) plus ManageUsers (2); none is zero.
 */
namespace Proxy.Common.Enums
{
    public enum HostManagement
    {
        ManageNone = 0,
        ManageWorkstations,
        ManageUsers,
        ManageBoth
    }
}
