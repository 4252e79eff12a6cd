using System.IO;

namespace GardaTro.Properties
{
    /// <summary>
    /// The resources the code reads. ExportRecording is the encoder profile ExportDialog writes out
    /// before encoding (src/Properties/ExportRecording.prx, embedded): a Windows Media profile with
    /// one audio stream (Windows Media Audio, 20 kbps) and one video stream (Windows Media Video 9,
    /// 1024x768, 10 frames a second).
    /// </summary>
    internal static class Resources
    {
        internal static byte[] ExportRecording
        {
            get
            {
                using (Stream profile = typeof(Resources).Assembly.GetManifestResourceStream("GardaTro.Properties.ExportRecording.prx"))
                using (MemoryStream bytes = new MemoryStream())
                {
                    profile.CopyTo(bytes);
                    return bytes.ToArray();
                }
            }
        }
    }
}
