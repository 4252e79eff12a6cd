using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace ProxyHelperManaged
{
    /// <summary>
    /// Class Supports getting standard Windows system icons.  Contract is that
    /// we dispose of the created object, and in the dispose operation we
    /// destroy the icon we retrived.
    /// </summary>
    public class SystemIcon : IDisposable
    {
        // datatype matching Windows structure SHSTOCKICONINFO
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SHSTOCKICONINFO
        {
            public int cbSize;
            public IntPtr hIcon;
            public int iSysImageIndex;
            public int iIcon;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szPath;
        }

        // import the function to get a stock icon
        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        public static extern int SHGetStockIconInfo(uint siid, uint uFlags, ref SHSTOCKICONINFO sii);

        /// <summary>
        /// The flags for a large or a small icon (SHGSI_ICON, with SHGSI_SMALLICON).
        /// </summary>
        public enum SystemIconSize : uint
        {
            Large = SHGSI_ICON,
            Small = SHGSI_ICON | SHGSI_SMALLICON
        }

        public const uint SIID_INFO = 79;
        public const uint SIID_ERROR = 80;
        public const uint SHGSI_ICON = 0x000000100;     // get icon
        public const uint SHGSI_SMALLICON = 0x000000001;    // get small icon

        // import the function to destroy the icon
        [DllImport("User32.dll", SetLastError = true)]
        public static extern bool DestroyIcon(IntPtr handle);

        /// <summary>
        /// Never returns null: it falls back to a managed SystemIcons icon. destroyIcon is true
        /// only when the icon wraps a shell handle that the caller must release with DestroyIcon.
        /// </summary>
        public static Icon GetSystemIcon(uint siid, uint flags, out bool destroyIcon)
        {
            Icon retVal = null;
            destroyIcon = false;
            try
            {
                SHSTOCKICONINFO sii = new SHSTOCKICONINFO();
                // The shell call requires cbSize to match the structure size.
                sii.cbSize = Marshal.SizeOf(sii);
                // An HRESULT of zero or more means success.
                if (SHGetStockIconInfo(siid, flags, ref sii) >= 0)
                {
                    retVal = Icon.FromHandle(sii.hIcon);
                    destroyIcon = (retVal != null);
                }
            }
            catch
            {
                // ignore any exceptions from interop
                retVal = null;
            }
            if (retVal == null)
            {
                switch (siid)
                {
                    case SIID_INFO:
                        retVal = SystemIcons.Information;
                        break;

                    case SIID_ERROR:
                        retVal = SystemIcons.Error;
                        break;

                    default:
                        retVal = SystemIcons.Information;
                        break;
                }
            }
            return retVal;
        }

        public SystemIcon(uint siid, uint flags)
        {
            this.systemIcon = GetSystemIcon(siid, flags, out destroySystemIcon);
            this.systemIconHandle = destroySystemIcon ? systemIcon.Handle : IntPtr.Zero;
        }

        public Icon Icon
        {
            get { return systemIcon; }
        }

        private Icon systemIcon;
        private bool destroySystemIcon;
        private IntPtr systemIconHandle;

        #region IDisposable Support

        private bool disposedValue = false; // To detect redundant calls

        /// <summary>
        /// Shell-owned icons are released with DestroyIcon even from the finalizer. Fallback
        /// SystemIcons are shared, so an explicit Dispose call only drops the reference.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // drop the reference to the shared managed icon
                    if (systemIcon != null)
                    {
                        if (!destroySystemIcon)
                        {
                            systemIcon = null;
                        }
                    }
                }

                // release unmanaged and managed resources
                if (systemIcon != null)
                {
                    if (destroySystemIcon)
                    {
                        DestroyIcon(systemIconHandle);
                        systemIcon = null;
                    }
                }

                disposedValue = true;
            }
        }

        ~SystemIcon()
        {
            // Do not change this code.  Put cleanup code in Dispose(bool disposing) above.
            Dispose(false);
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code.  Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable Support
    }
}
