using ProxyIdentityManager.Models;
using System;
using System.Diagnostics.Eventing.Reader;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using Proxy.Identity.PIMInterfaceLib;

namespace ProxyIdentityManager.Controllers
{
    /// <summary>
    /// Every route in this class is served under /api.
    /// </summary>
    [RoutePrefix("api")]
    public class PIMAPIController : ApiController
    {
        /// <summary>
        /// Web API creates a new controller for each request, so this shared adapter is replaced
        /// with a fresh instance every time a call comes in.
        /// </summary>
        public PIMAPIController()
        {
            // Make sure adapter was initialized
            PIMAdapter.Instance = new PIMInterfaceLibAdapter();
        }

        /// <summary>
        /// Retrieve the list of PIM authorities that current client has read acces to
        /// </summary>
        /// <returns>A string array of read access authorities. Empty string array if there was an error.</returns>
        [Route("AccountAuthorities")]
        public async Task<string[]> GetAccountAuthorities()
        {
            // Every action validates the request headers before it touches the adapter. A failed
            // check returns an empty or null result, not an HTTP error status.
            var response = await GlobalState._clientValidator.ValidateAsync(this.Request.Headers);
            if (response.IsError)
            {
                // The caller cannot tell a rejected client apart from an authority list that
                // really is empty.
                return new string[0];
            }

            string csvList = PIMAdapter.Instance.GetAccountAuthorities();
            LogManager.SymeVio.WriteInfo("PIMAPIController::GetAccountAuthorities = {0}", csvList);
              
            // Splitting an empty string gives an array with one empty entry, not an empty array,
            // so callers should ignore blank entries.
            return csvList.Split(',');
        }

        /// <summary>
        /// Retrieve the list of PIM computer authorities that current client has read acces to
        /// </summary>
        /// <returns>A string array of read computer access authorities. Empty string array if there was an error.</returns>
        [Route("ComputerAuthorities")]
        public async Task<string[]> GetComputerAuthorities()
        {
            var response = await GlobalState._clientValidator.ValidateAsync(this.Request.Headers);
            if (response.IsError)
            {
                return new string[0];
            }

            string csvList = PIMAdapter.Instance.GetComputerAuthorities();
            LogManager.SymeVio.WriteInfo("PIMAPIController::GetComputerAuthorities = {0}", csvList);

            // This follows the same rule as the account authorities: an empty list comes back as
            // one blank entry.
            return csvList.Split(',');
        }

        /// <summary>
        /// Retrieve a list of accounts that match a search criteria
        /// </summary>
        /// <param name="Authority">Selected Authority to search</param>
        /// <param name="SearchText">Search criteria</param>
        /// <param name="Flags">Flags for various search options.  We will always want to include name and description, we do not need to return subobject membership counts (i.e. sub groups), and we also don’t need disabled accounts.</param>
        /// <param name="SizeLimit">Maximum number of accounts to return</param>
        /// <returns>A collection of accounts that match the search criteria</returns>
        [Route("SearchForAccounts/{Authority=Authority}/{SearchText=SearchText}/{Flags=Flags}/{SizeLimit=SizeLimit}")]
        public async Task<IPIMAccountCollection> GetSearchForAccounts(string Authority, string SearchText, PIMSearchFlags Flags, int SizeLimit)
        {
            var response = await GlobalState._clientValidator.ValidateAsync(this.Request.Headers);
            if (response.IsError)
            {
                // A rejected client gets null, not an empty collection, so callers must check for
                // null.
                return null;
            }

            LogManager.SymeVio.WriteInfo("PIMAPIController::GetSearchForAccounts('{0}', '{1}', {2}, {3})", Authority, SearchText, Flags.ToString(), SizeLimit);

            // Missing route values are passed on as empty strings, so the adapter never receives
            // null for these arguments.
            IPIMAccountCollection matchedAccounts = PIMAdapter.Instance.SearchForAccounts(Authority ?? "", SearchText ?? "", Flags, SizeLimit);
            // The adapter may return null, which is logged here as 0 results.
            LogManager.SymeVio.WriteInfo("PIMAPIController::GetSearchForAccounts found {0} results", matchedAccounts == null ? 0 : matchedAccounts.Count);

            return matchedAccounts;
        }

        /// <summary>
        /// Retrieve computer matching a given machine name in an authority.
        /// </summary>
        /// <param name="Authority">Selected Authority</param>
        /// <param name="MachineName">Machine name</param>
        /// <returns>The distinguished name of the computer or the string "Not found"</returns>
        [Route("DistinguishedNameForComputer/{Authority=Authority}/{MachineName=MachineName}")]
        public async Task<string> GetDistinguishedNameForComputer(string Authority, string MachineName)
        {
            // This starts empty so that a rejected client gets an empty string, while a lookup
            // that finds nothing returns whatever the adapter reports.
            string distinguishedName = string.Empty;

            var response = await GlobalState._clientValidator.ValidateAsync(this.Request.Headers);
            if (response.IsError)
            {
                return distinguishedName;
            }

            // Now get the account or fail        
            distinguishedName = PIMAdapter.Instance.GetDistinguishedNameForComputer(Authority ?? "", MachineName ?? "");
            LogManager.SymeVio.WriteInfo("PIMAPIController::GetDistinguishedNameForComputer('{0}', '{1}') = {2}", Authority, MachineName, distinguishedName);
            return distinguishedName;
        }

        /// <summary>
        /// Retrieve computer's memberships matching a given machine name in an authority.
        /// </summary>
        /// <param name="Authority">Selected Authority</param>
        /// <param name="MachineName">Machine name</param>
        /// <returns> Memberships of computer were attached</returns>
        [Route("MembershipsForComputer/{Authority=Authority}/{MachineName=MachineName}")]
        public async Task<string> GetMembershipsForComputer(string Authority, string MachineName)
        {
            var response = await GlobalState._clientValidator.ValidateAsync(this.Request.Headers);
            if (response.IsError)
            {
                return string.Empty;
            }

            // Validation failure and a computer with no memberships can both come back as an empty
            // string.
            return PIMAdapter.Instance.GetMembershipsForComputer(Authority ?? "", MachineName ?? "");
        }
    }
}
