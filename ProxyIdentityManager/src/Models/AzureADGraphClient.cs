/*
 * Searches an Azure Active Directory tenant for security groups and enabled users whose names
 * start with a given text, and reports the configured single sign-on authority name. Both public
 * methods read GlobalState.StartupConfiguration. SearchForAccounts builds a Graph client whose
 * token callback is GetAccessToken. It then fetches groups, then users, page by page, turning each
 * into a PIMAccount in one shared result collection. Failures are logged and give partial or empty
 * results instead of exceptions; only an out-of-range size limit throws.
 */
using Microsoft.Azure.ActiveDirectory.GraphClient;
using Microsoft.Azure.ActiveDirectory.GraphClient.Extensions;
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using Proxy.Identity.DirectoryServices;
using Proxy.Identity.PIMInterfaceLib;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ProxyIdentityManager.Models
{
	/// <summary>
	/// This class gives access to Azure Active Directory via Microsoft.Azure.ActiveDirectory.GraphClient
	/// See https://www.nuget.org/packages/Microsoft.Azure.ActiveDirectory.GraphClient/2.1.1/
	/// </summary>
	public class AzureADGraphClient
	{
		/// <summary>
		/// Returns the single sign-on authority if we are using AzureAD
		/// </summary>
		/// <returns></returns>
		public string GetAccountAuthorities()
		{
			SettingsModel sm = GlobalState.StartupConfiguration;
			// An empty string tells callers that Azure AD is not in use, either because it is
			// switched off or because no tenant domain is configured.
			if (!sm.UseAzureADAuthentication || sm.AzureAD_azureDomain.Length == 0)
			{
				return "";
			}
			return sm.AzureAD_AuthorityUIName;
		}

		/// <summary>
		/// This method uses MS Azure Active Directory to search for groups and users
		/// </summary>
		/// <param name="Authority"></param>
		/// <param name="SearchText"></param>
		/// <param name="Flags"></param>
		/// <param name="SizeLimit"></param>
		/// <returns></returns>
		public IPIMAccountCollection SearchForAccounts(string Authority, string SearchText, PIMSearchFlags Flags, int SizeLimit)
		{
			LogManager.SymeVio.WriteInfo("SearchForAccounts Authority({0}), SearchText({1}), Flags({2})", Authority, SearchText, Flags.ToString());
			// Zero means no explicit limit and becomes SearchConstants.MAX_LIMIT. Any negative
			// value, or one above MAX_LIMIT, throws before any lookup is made.
			if (SizeLimit == 0)
			{
				SizeLimit = SearchConstants.MAX_LIMIT;
			}
			else if (SizeLimit < 1 || SizeLimit > SearchConstants.MAX_LIMIT)
			{
				throw new Exception("Limit " + SizeLimit.ToString() + " out of bounds.");
			}
			SettingsModel sm = GlobalState.StartupConfiguration;
			// Null, not an empty collection, is returned when the authority is not the Azure one.
			// This lets callers tell a foreign authority apart from an Azure search that found
			// nothing.
			if (Authority != sm.AzureAD_AuthorityUIName)
			{
				LogManager.SymeVio.WriteInfo("SearchForAccounts authority '{1}' does not match Azure domain '{0}', will try local", sm.AzureAD_azureDomain, Authority);
				return null;
			}

			ActiveDirectoryClient adClient = null;
			PIMInterface.PIMAccountCollection results = new PIMInterface.PIMAccountCollection();
			try
			{
				LogManager.SymeVio.WriteInfo("SearchForAccounts opening ActiveDirectoryClient for {0}", "https://graph.windows.net/" + sm.AzureAD_azureDomain);
				// The lambda is the token provider for the client. GetAccessToken logs its own
				// failures and hands back null rather than throwing.
				adClient = new ActiveDirectoryClient(new Uri("https://graph.windows.net/" + sm.AzureAD_azureDomain), async () => { return await GetAccessToken(); });
			}
			catch (Exception ex)
			{
				LogManager.SymeVio.WriteError("SearchForAccounts({0}, '{1}', flags={2}, size={3}) failed to create ADClient:", Authority, SearchText, Flags, SizeLimit);
				LogManager.SymeVio.WriteException(ex);
				// If the client cannot be built, the still-empty collection is returned, so no
				// exception reaches the caller.
				return results;
			}
			// First search Azure Groups
			if ((Flags & PIMSearchFlags.Groups) != 0)
			{
				IPagedCollection<IGroup> groupsPage;
				int numGroups = 0;
				LogManager.SymeVio.WriteInfo("SearchForAccounts querying groups...");
				try
				{
					// Each ExecuteAsync or GetNextPageAsync call runs on the thread pool and
					// blocks on Result. A failure surfaces here and lands in the catch, which
					// keeps any groups already added. The limit is tested only before a page is
					// fetched, so with SizeLimit 10 and a first page of 25 matches, all 25 are
					// added.
					for (groupsPage = Task.Run(() => adClient.Groups.Where(group => group.SecurityEnabled == true && group.DisplayName.StartsWith(SearchText)).ExecuteAsync()).Result;
						numGroups < SizeLimit && groupsPage != null; groupsPage = Task.Run(() => groupsPage.GetNextPageAsync()).Result)
					{
						foreach (IGroup group in groupsPage.CurrentPage.ToList())
						{
							// SecurityEnabled is checked again on the returned items, so only
							// security groups are added and counted.
							if (group.SecurityEnabled == true)
							{
								results.Add(new PIMInterface.PIMAccount(group.DisplayName, Authority, group.Description, null, (string)group.ObjectId, true));
								LogManager.SymeVio.WriteDebug("Group {0} = {1}", (string)group.ObjectId, group.DisplayName);
								numGroups++;
							}
						}
					}
				}
				catch (Exception ex)
				{
					LogManager.SymeVio.WriteError("SearchForAccounts({0}, '{1}', flags={2}, size={3}) failed to enuerate groups:", Authority, SearchText, Flags, SizeLimit);
					LogManager.SymeVio.WriteException(ex);
				}
			}
			// Now we search Azure users
			if ((Flags & PIMSearchFlags.Users) != 0)
			{
				int numUsers = 0;
				LogManager.SymeVio.WriteInfo("SearchForAccounts querying users...");
				try
				{
					// Users are counted separately from groups, so a search with both flags can
					// return up to SizeLimit of each, plus page overshoot. A user matches if the
					// UPN, display name, given name or surname starts with SearchText.
					for (IPagedCollection<IUser> usersPage = Task.Run(() => adClient.Users.Where(user =>
							user.AccountEnabled == true && (user.UserPrincipalName.StartsWith(SearchText) ||
								  user.DisplayName.StartsWith(SearchText) || user.GivenName.StartsWith(SearchText) || user.Surname.StartsWith(SearchText))).ExecuteAsync()).Result;
						numUsers < SizeLimit && usersPage != null; usersPage = Task.Run(() => usersPage.GetNextPageAsync()).Result)
					{
						foreach (IUser user in usersPage.CurrentPage.ToList())
						{
							if (user.AccountEnabled == true)
							{
								results.Add(new PIMInterface.PIMAccount(user.UserPrincipalName, Authority, user.DisplayName, user.Mail, (string)user.ObjectId, false));
								LogManager.SymeVio.WriteDebug("User {0} = {1}", (string)user.ObjectId, user.UserPrincipalName);
								numUsers++;
							}
						}
					}
				}
				catch (Exception ex)
				{
					LogManager.SymeVio.WriteError("SearchForAccounts({0}, '{1}', flags={2}, size={3}) failed to enuerate users:", Authority, SearchText, Flags, SizeLimit);
					LogManager.SymeVio.WriteException(ex);
				}
			}
			LogManager.SymeVio.WriteInfo("SearchForAccounts returning {0} results", results.Count.ToString());
			return results;
		}

		/// <summary>
		/// Method to enable the AAD client to acquire an access token.
		/// </summary>
		/// <returns>String containing the access token.</returns>
		private static async Task<string> GetAccessToken()
		{
			LogManager.SymeVio.WriteInfo("GetAccessToken");
			string accessToken;
			try
			{
				SettingsModel sm = GlobalState.StartupConfiguration;
				string clientId = sm.AzureAD_ClientId;
				string clientSecret = sm.AzureAD_AppKey;
				AuthenticationContext authenticationContext = new AuthenticationContext("https://login.windows.net/" + sm.AzureAD_azureDomain + "/oauth2/token");
				ClientCredential credential = new ClientCredential(clientId, clientSecret);
				// This is the client-credential flow: the configured id and key obtain a token for
				// the resource string built from the tenant domain, with no user involved.
				AuthenticationResult result = await authenticationContext.AcquireTokenAsync("00000002-0000-0000-c000-000000000000/graph.windows.net@" + sm.AzureAD_azureDomain, credential);
				accessToken = result.AccessToken;
			}
			catch (Exception ex)
			{
				LogManager.SymeVio.WriteException(ex);
				// Any failure is logged and turned into a null token instead of an exception.
				accessToken = null;
			}
			return accessToken;
		}
	}
}
