using System;

namespace Proxy.Common.Enums
{
    //Proxy access rights masks
    [Flags]
    public enum ProxyAccessRightType : int
    {
        /// <summary>
        /// Rights mask bits that sit above the low 16 bits.
        /// </summary>
        PROXY_ACCESS_SPECIFIC = 0x00010000,  //Specific rights/privileges
        PROXY_ACCESS_GENERAL = 0x00020000,   //Standard and generic access
    }

}
