/*
 * Mirrors the Win32 message box style bits and the button codes that a message box returns.
 */
using System;

namespace ProxyHelperManaged
{
    /// <summary>
    /// Groups share bits, since MB_YESNOCANCEL (3) contains the bits of MB_OKCANCEL and
    /// MB_ABORTRETRYIGNORE, so mask a value with the group's mask and compare it rather than
    /// testing single bits. For example, MB_YESNO | MB_ICONQUESTION | MB_DEFBUTTON2 = 0x124, and
    /// 0x124 &amp; MB_TYPEMASK = 4.
    /// </summary>
    [Flags]
    public enum MessageBoxFlags
    {
        /// <summary>
        /// The zero values (MB_OK, MB_DEFBUTTON1 and MB_APPLMODAL) are the defaults when nothing in
        /// their group is set.
        /// </summary>
        MB_OK = 0x00000000,
        MB_OKCANCEL = 0x00000001,
        MB_ABORTRETRYIGNORE = 0x00000002,
        MB_YESNOCANCEL = 0x00000003,
        MB_YESNO = 0x00000004,
        MB_RETRYCANCEL = 0x00000005,
        MB_CANCELTRYCONTINUE = 0x00000006,
        MB_ICONHAND = 0x00000010,
        MB_ICONQUESTION = 0x00000020,
        MB_ICONEXCLAMATION = 0x00000030,
        MB_ICONASTERISK = 0x00000040,
        MB_USERICON = 0x00000080,
        MB_ICONWARNING = MB_ICONEXCLAMATION,
        MB_ICONERROR = MB_ICONHAND,
        MB_ICONINFORMATION = MB_ICONASTERISK,
        MB_ICONSTOP = MB_ICONHAND,
        MB_DEFBUTTON1 = 0x00000000,
        MB_DEFBUTTON2 = 0x00000100,
        MB_DEFBUTTON3 = 0x00000200,
        MB_DEFBUTTON4 = 0x00000300,

        MB_APPLMODAL = 0x00000000,
        MB_SYSTEMMODAL = 0x00001000,
        MB_TASKMODAL = 0x00002000,
        MB_HELP = 0x00004000,
        MB_NOFOCUS = 0x00008000,
        MB_SETFOREGROUND = 0x00010000,
        MB_DEFAULT_DESKTOP_ONLY = 0x00020000,
        MB_TOPMOST = 0x00040000,
        MB_RIGHT = 0x00080000,
        MB_RTLREADING = 0x00100000,
        MB_SERVICE_NOTIFICATION = 0x00200000,
        MB_SERVICE_NOTIFICATION_NT3X = 0x00040000,

        MB_TYPEMASK = 0x0000000F,
        MB_ICONMASK = 0x000000F0,
        MB_DEFMASK = 0x00000F00,
        MB_MODEMASK = 0x00003000,
        MB_MISCMASK = 0x0000C000
    }

    public enum MessageResult
    {
        /// <summary>
        /// Later members count up from 1, so IDCANCEL is 2 and IDHELP is 9.
        /// </summary>
        IDOK = 1,
        IDCANCEL,
        IDABORT,
        IDRETRY,
        IDIGNORE,
        IDYES,
        IDNO,
        IDCLOSE,
        IDHELP
    }
}
