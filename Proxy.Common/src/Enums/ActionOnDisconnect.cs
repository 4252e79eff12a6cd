/*
 * Disconnect actions numbered from zero; marked obsolete, so any use only raises a warning.
 */
using System;

namespace Proxy.Common.Enums
{
    [Obsolete("recommended API to use is accessmode - enum LockWorkstation | ProxyAccessManagement", false)]
    public enum ActionOnDisconnect
    {
        None = 0x0, Lock, Reboot
    }
}
