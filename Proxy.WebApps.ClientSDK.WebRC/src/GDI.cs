/*
 * Declares P/Invoke entry points into gdi32 and user32 for device contexts, bit-block transfers,
 * object selection and deletion, and text measurement, plus the SIZE struct that
 * GetTextExtentPoint32 fills. Each import sets SetLastError, so Marshal.GetLastWin32Error reports
 * the native error right after a failed call. Each also carries a LinkDemand for UnmanagedCode
 * permission on its immediate caller.
 */
using System;
using System.Runtime.InteropServices;

namespace Proxy.WebApps.ClientSDK.WebRC
{
    internal class GDI
    {
        /// <summary>
        /// copyPixelOperation is the raster-operation code passed straight to BitBlt; the bool
        /// result is false on failure.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        public static extern bool BitBlt(IntPtr hdc, int xDest, int yDest, int width, int height, IntPtr hdcSrc, int xSrc, int ySrc, int copyPixelOperation);
        /// <summary>
        /// Returns a memory device context compatible with hdc, or IntPtr.Zero on failure; it is
        /// released with DeleteDC.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        public static extern IntPtr CreateCompatibleDC(IntPtr hdc);
        /// <summary>
        /// Returns the object previously selected into hdc.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr obj);
        [DllImport("gdi32.dll", SetLastError = true)]
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        public static extern void DeleteObject(IntPtr obj);
        [DllImport("gdi32.dll", SetLastError = true)]
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        public static extern bool DeleteDC(IntPtr hdc);
        [DllImport("user32.dll", SetLastError = true)]
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        public static extern IntPtr GetDesktopWindow();
        /// <summary>
        /// CharSet.Unicode lets the runtime bind to GetTextExtentPoint32W; length is the number of
        /// characters of text to measure.
        /// </summary>
        [DllImport("gdi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        public static extern int GetTextExtentPoint32(IntPtr hdc, string text, int length, out SIZE size);

        /// <summary>
        /// Two ints in declaration order, matching the Win32 SIZE layout.
        /// </summary>
        public struct SIZE
        {
            public int width;
            public int height;
        }
    }
}
