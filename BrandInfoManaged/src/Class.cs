using System.Drawing;

namespace BrandInfoManaged
{
    /// <summary>
    /// The build's version as the programs show it, and the programs' window icon (a blank one,
    /// embedded as applicationIcon.ico).
    /// </summary>
    public class Class
    {
        /// <summary>
        /// The release whose database schema the database installer ships (1003714).
        /// </summary>
        public static string VersionUIString
        {
            get { return "10.3.714"; }
        }

        public static Icon applicationIcon
        {
            get { return new Icon(typeof(Class).Assembly.GetManifestResourceStream("BrandInfoManaged.applicationIcon.ico")); }
        }
    }
}
