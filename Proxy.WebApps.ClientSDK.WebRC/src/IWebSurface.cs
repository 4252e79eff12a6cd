using System;
using System.Drawing.Imaging;

namespace Proxy.WebApps.ClientSDK.WebRC
{
    /// <summary>
    /// Interface for a web rendering surface
    /// </summary>
    public interface IWebSurface : IRenderingWebSurface, IEncodingWebSurface, IDisposable
    {
    }
}
