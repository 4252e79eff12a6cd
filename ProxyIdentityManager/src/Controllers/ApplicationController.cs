using System;
using System.Linq;
using System.Security.Claims;
using System.Web;
using System.Web.Mvc;

namespace ProxyIdentityManager.Controllers
{
	/// <summary>
	/// Every derived controller requires an authenticated user and shares this exception handler.
	/// </summary>
	[ProxyExceptionHandler]
	[AuthorizeAttribute]
	public abstract class ApplicationController : Controller
	{
		internal ApplicationController()
		{
			// An expiry date in the past together with no-cache and no-store keeps browsers and
			// proxies from reusing pages that show per-user data.
			System.Web.HttpContext.Current.Response.Cache.SetExpires(DateTime.UtcNow.AddDays(-1));
			System.Web.HttpContext.Current.Response.Cache.SetValidUntilExpires(false);
			System.Web.HttpContext.Current.Response.Cache.SetRevalidation(HttpCacheRevalidation.AllCaches);
			System.Web.HttpContext.Current.Response.Cache.SetCacheability(HttpCacheability.NoCache);
			System.Web.HttpContext.Current.Response.Cache.SetNoStore();
		}

		#region Readonly properties in user context (values are set after user login)
		protected string AccountId { get { return (string)HttpContext.Session["AccountId"]; } }
		protected string AccountName { get { return (string)HttpContext.Session["AccountName"]; } }
		protected string PIMAuthority { get { return (string)HttpContext.Session["PIMauthority"]; } }
		protected string GroupsList { get { return (string)HttpContext.Session["GroupsList"]; } }
		protected string AccountEmailAddress { get { return (string)HttpContext.Session["AccountEmailAddress"]; } }
		protected string AccountFriendlyName { get { return (string)HttpContext.Session["AccountFriendlyName"]; } }
		/// <summary>
		/// These casts throw if CheckInitialization has not run yet for the session, because the
		/// session values are still missing at that point.
		/// </summary>
		protected ProxyUserCategory ProxyUserCategory { get { return (ProxyUserCategory)HttpContext.Session["PROXYUSERCATEGORY"]; } }
		protected int TokenId { get { return (int)HttpContext.Session["PROXYTOKENID"]; } }

		/// <summary>
		/// Tells whether the current user has full rights on Settings (the 'changesettings' permission)
		/// </summary>
		protected bool HasSettingsAccess { get { return CheckPermission((int)AccessPermission.prvChangeSettings, Database.GetSettingsMaxAccess(this.ProxyUserCategory, TokenId)); } }
		#endregion

		protected void CheckInitialization()
		{
			// Claims are parsed and the category is read only once per session; after that the
			// values already stored in the session are reused.
			if (HttpContext.Session["initialized"] == null || (HttpContext.Session["initialized"] != null && (int)HttpContext.Session["initialized"] == 0))
			{
				// ParseClaims must run before ReadUserCategory, because the category lookup reads
				// the account properties that ParseClaims stores.
				ParseClaims();
				ReadUserCategory();
				HttpContext.Session["initialized"] = 1;
			}
		}

		/// <summary>
		/// Parses user claims
		/// </summary>
		private void ParseClaims()
		{
			// The optional fields are reset to empty so that values from a previous login do not
			// remain; AccountId, AccountName and PIMauthority are not reset and keep their old
			// value if the claim is absent.
			HttpContext.Session["AccountEmailAddress"] = string.Empty;
			HttpContext.Session["AccountFriendlyName"] = string.Empty;
			HttpContext.Session["GroupsList"] = string.Empty;
			foreach (Claim claim in ClaimsPrincipal.Current.Claims)
			{
				if (claim.Type == "sub")
				{
					HttpContext.Session["AccountId"] = claim.Value;
				}
				else if (claim.Type == "name")
				{
					HttpContext.Session["AccountName"] = claim.Value;
				}
				else if (claim.Type == "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/emailaddress")
				{
					HttpContext.Session["AccountEmailAddress"] = claim.Value;
				}
				else if (claim.Type == "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name")
				{
					HttpContext.Session["AccountFriendlyName"] = claim.Value;
				}
				else if (claim.Type == "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/groups")
				{
					// If several group claims are present, only the last one is kept.
					HttpContext.Session["GroupsList"] = claim.Value;
				}
				else if (claim.Type == "PIMauthority")
				{
					HttpContext.Session["PIMauthority"] = claim.Value;
				}
			}
		}

		/// <summary>
		/// Reads the user category from the database, according to the user claims received
		/// </summary>
		private void ReadUserCategory()
		{
			int tokenId = 0;
			try
			{
				HttpContext.Session["PROXYUSERCATEGORY"] = Database.GetUserCategory(AccountId, AccountName, AccountEmailAddress, AccountFriendlyName, GroupsList, PIMAuthority, out tokenId);
			}
			catch (Exception)
			{
				// Any database error leaves the user as usercatUnknown, and the token id is stored
				// as 0.
				HttpContext.Session["PROXYUSERCATEGORY"] = ProxyUserCategory.usercatUnknown;
			}
			HttpContext.Session["PROXYTOKENID"] = tokenId;
		}

		/// <summary>
		/// Checks whether the enterprise admin has a certain right
		/// </summary>
		/// <param name="enumMask">The enum value, to be used with a bitwise AND operator</param>
		/// <param name="accessMask">The access rights read (probably) from the database</param>
		private bool CheckPermission(int enumMask, int accessMask)
		{
			// Compare with the read AccessMask
			return ((accessMask & enumMask) == enumMask);
		}

		#region JSON helpers
		/// <summary>
		/// Generates an OK JSONResult with no message
		/// </summary>
		protected JsonResult JsonEmptyResult()
		{
			return GenerateJsonResult(JSONStatus.OK, string.Empty);
		}

		/// <summary>
		/// Generates an OK JSONResult with the message provided
		/// </summary>
		/// <param name="message">The message</param>
		protected JsonResult GenerateJsonResult(string message)
		{
			return GenerateJsonResult(JSONStatus.OK, message);
		}

		/// <summary>
		/// Generates a JSONResult with the status and message (already encoded in HTML) provided
		/// </summary>
		/// <param name="status"></param>
		/// <param name="message"></param>
		/// <returns></returns>
		private JsonResult GenerateJsonResult(JSONStatus status, string message)
		{
			JsonResult jsonRes = new JsonResult();
			// Without AllowGet, MVC refuses to return JSON in reply to a GET request.
			jsonRes.JsonRequestBehavior = JsonRequestBehavior.AllowGet;     // Iisse works fine without this modification, but if we run standalone we need to add this line.
			// The message is encoded here, so callers pass plain text and should not encode it
			// themselves.
			jsonRes.Data = new { Status = JsonStatus(status), Message = SiteManager.EncodeString(message) };
			return jsonRes;
		}

		protected string JsonStatus(JSONStatus status)
		{
			switch (status)
			{
				case JSONStatus.OK:
					return "ok";
				case JSONStatus.Error:
					return "error";
				case JSONStatus.Fatal:
					return "fatal";
				case JSONStatus.FatalRedirect:
					return "fatalredirect";
				// Any status not listed falls back to "ok".
				default:
					return "ok";
			}
		}
		#endregion
	}
}
