/*
 * Supplies the installer with the maker's name and a licence agreement. The licence is one RTF
 * string in 9-point Arial whose bold heading is ProductName followed by License Agreement.
 */
namespace BrandInfoManaged
{
    /// <summary>
    /// The maker's name and the licence agreement (rich text) the installer shows.
    /// </summary>
    public partial class Resource1
    {
        public static string CompanyName
        {
            get { return "BrisaRix"; }
        }

        public static string UniveralLicense
        {
            get
            {
                return @"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs18 " +
                    @"{\b " + ProductName + @" License Agreement}\par\par " +
                    @"This software is licensed, not sold. It may be installed and used only as the licence keys " +
                    @"or the trial period entered during installation allow. It is provided as is, without warranty " +
                    @"of any kind.\par}";
            }
        }
    }
}
