/*
 * Answers account lookups by trying the Azure AD client first and falling back to the local
 * directory library. Lookups for computers go only to the local library. The constructor fixes the
 * local library's access flags from the startup settings.
 */
using Proxy.Identity.PIMInterfaceLib;

namespace ProxyIdentityManager.Models
{
    /// <summary>
    /// The account lookup the API answers with.
    /// </summary>
    public static class PIMAdapter
    {
        public static IPIMIAdapter Instance;
    }

    /// <summary>
    /// Account lookup over the account lookup library in local mode (this server's directory),
    /// with the Azure AD directory as one more account authority when it is set up.
    /// </summary>
    public class PIMInterfaceLibAdapter : IPIMIAdapter
    {
        private readonly PIMInterface pim = new PIMInterface();
        private readonly AzureADGraphClient azure = new AzureADGraphClient();

        /// <summary>
        /// Reads GlobalState.StartupConfiguration, so it must run only after the site's start has
        /// set it; changes made later do not reach these flags.
        /// </summary>
        public PIMInterfaceLibAdapter()
        {
            SettingsModel settings = GlobalState.StartupConfiguration;
            PIMLocalAccessFlags flags = PIMLocalAccessFlags.None;
            if (settings.RequireLDAPS)
                flags |= PIMLocalAccessFlags.UseLDAPS;
            if (!settings.PreferUPNname)
                flags |= PIMLocalAccessFlags.PreferSAMAccountName;
            pim.configuration.localAccessFlags = flags;
        }

        public string GetAccountAuthorities()
        {
            string azureAuthority = azure.GetAccountAuthorities();
            // The Azure authority leads the list. For example, Azure "X" and local "A,B" give
            // "X,A,B", while an empty Azure authority leaves "A,B" with no leading comma.
            return azureAuthority.Length == 0 ? pim.accountAuthorities : azureAuthority + "," + pim.accountAuthorities;
        }

        public string GetComputerAuthorities()
        {
            return pim.computerAuthorities;
        }

        public IPIMAccountCollection SearchForAccounts(string Authority, string SearchText, PIMSearchFlags Flags, int SizeLimit)
        {
            // Azure returns null only for an authority that is not its own, which hands the search
            // to the local library. An empty Azure result is returned as it is, with no fallback.
            return azure.SearchForAccounts(Authority, SearchText, Flags, SizeLimit) ?? pim.SearchForAccounts(Authority, SearchText, Flags, SizeLimit);
        }

        public string GetDistinguishedNameForComputer(string Authority, string MachineName)
        {
            return pim.GetDistinguishedNameForComputer(Authority, MachineName);
        }

        public string GetMembershipsForComputer(string Authority, string MachineName)
        {
            return pim.GetMembershipsForComputer(Authority, MachineName);
        }
    }
}
