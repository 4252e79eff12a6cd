/*
 * Group type bits in an unsigned 32-bit value: the top byte holds the system, directory and
 * virtual bits, the next byte the user-editable ones. Each system subtype adds one low bit to
 * groupTypeSystem, so ManagedHosts is 0x40000001, and MyHosts also sets the virtual bit, giving
 * 0xC0000040.
 */
using System;

namespace Proxy.Common.Enums
{
    [Flags]
    public enum GroupType : uint
    {
        groupTypeNormal = 0,
        //System Groups Flag
        groupTypeSystemFlags = 0xFF000000,
        groupTypeSystem = 0x40000000,
        groupTypeActiveDirectory = 0x20000000,
        groupTypeVirtual = 0x80000000,
        groupTypeUserEditable = 0x00FF0000,
        groupTypeSticky = (1 << 16),
        groupTypeManagedHosts = groupTypeSystem + 1,
        groupTypeSystemInfo = groupTypeSystem + 2,
        groupTypeDebugging = groupTypeSystem + 4,
        groupTypeTransientHosts = (groupTypeSystem + 8),
        groupTypeTerminalServices = (groupTypeSystem + 0x10),
        groupTypeUnmanagedHosts = (groupTypeSystem + 0x20),
        groupTypeMyHosts = groupTypeVirtual + groupTypeSystem + 0x40
    }
}
