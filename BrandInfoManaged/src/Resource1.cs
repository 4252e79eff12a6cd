namespace BrandInfoManaged
{
    /// <summary>
    /// The branding strings the programs show.
    /// </summary>
    public partial class Resource1
    {
        public static string ProductName
        {
            get { return "Proxy"; }
        }
    }
}
