using ProxyIdentityManager.Models;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Claims;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using IdentityModel.Client;
using Proxy.Identity.BrandInfo;


namespace ProxyIdentityManager.Controllers
{
    /// <summary>
    /// Every action needs an authenticated user unless it is marked AllowAnonymous. A user who is
    /// not signed in is therefore sent to the identity server first.
    /// </summary>
    [Authorize]
    [ProxyExceptionHandler]
    public class LogonController : Controller
    {
        public async Task<ActionResult> Index()
        {
            LogManager.SymeVio.WriteInfo("PIM LogonController::Index action");
            return await logon();
        }

        /// <summary>
        /// The token is checked against the userinfo endpoint. If that call fails, the user goes
        /// through the logonAs path, which signs them out and forces a fresh sign-in.
        /// </summary>
        public async Task<ActionResult> logon()
        {
            LogManager.SymeVio.WriteInfo("PIM LogonController::logon action has authenticated user = {0}", ClaimsPrincipal.Current.Identity.Name);

            string accessToken = "";

            LogManager.SymeVio.WriteInfo("PIM LogonController::logon action has following info");
            foreach (Claim claim in ClaimsPrincipal.Current.Claims)
            {
                if (claim.Type.Equals("access_token", StringComparison.CurrentCultureIgnoreCase))
                {
                    accessToken = claim.Value;
                    LogManager.SymeVio.WriteInfo("PIM LogonController::logon action has accessToken");

                }

                if (claim.Type.Equals("refresh_token", StringComparison.CurrentCultureIgnoreCase))
                {
                    LogManager.SymeVio.WriteInfo("PIM LogonController::logon action has refreshToken");
                }
            }

            // If no access_token claim exists, an empty token is sent here. The userinfo call then
            // returns an error and the user is sent down the logonAs path.
            var response = await new HttpClient().GetUserInfoAsync(new UserInfoRequest { Address = GlobalState.StartupConfiguration.IdentityManagerRoot + "core/connect/userinfo", Token = accessToken });
            if (response.IsError)
            {
                return RedirectToAction("logonas");
            }

            return RedirectToAction("logonsuccess");
        }

        public ActionResult logonAs()
        {
            LogManager.SymeVio.WriteInfo("PIM LogonController::logonas action");
            LogManager.SymeVio.WriteInfo("PIM LogonController::logonas ClaimsPrincipal = {0}", ClaimsPrincipal.Current.ToString());

            // Remove user session and owin cookie, but do not set logoff action regardless if the 
            // user is logon as a different user.
            if (LogoffUser(false))
            {
                Session["UserAction"] = "logonAs";
            }

            // The UserAction value stored above lasts through sign-out. logoutsuccess later reads
            // it and sends the user back to logon instead of showing the signed-out page.
            return RedirectToAction("/");
        }

        /// <summary>
        /// Meat and potatoes method for setting up user credentials and sets the secure cookie for local authentiation
        /// </summary>
        /// <returns>An MVC action controller view result.</returns>
        public ActionResult logonsuccess()
        {
            // Claims are read again here rather than passed from logon, because the redirect
            // starts a new request.
            string username = ClaimsPrincipal.Current.Identity.Name;
            string oidc_access_token = string.Empty;
            string oidc_refresh_token = string.Empty;

            LogManager.SymeVio.WriteInfo("PIM LogonController::logonsuccess action has authenticated user = {0}", username);

            // Store designated claims in a cookie, host will recognize this cookie
            foreach (Claim claim in ClaimsPrincipal.Current.Claims)
            {
                if (claim.Type.Equals("access_token", StringComparison.CurrentCultureIgnoreCase))
                {
                    oidc_access_token = claim.Value;
                }
                if (claim.Type.Equals("refresh_token", StringComparison.CurrentCultureIgnoreCase))
                {
                    oidc_refresh_token = claim.Value;
                }
            }

            // Create a system cookie that will convey user Name and logged On status from the OIDC Client to the resource server Full.
            // This must be comething other than OWIN authentication cookie because Full has a different machine key.
            HttpCookie cookie = new HttpCookie(".PROXYCredentials");
            
            // Store Username (u), AccessToken (a), and Refreshtoken (r) in the cookie
            if (oidc_refresh_token.ToString() != string.Empty)
            {
                // The cookie format is "u=name|a=token|r=token". The host splits it on "|", and
                // the r part is present only when a refresh token was issued.
                cookie.Value = "u=" + username + "|" + "a=" + oidc_access_token + "|" + "r=" + oidc_refresh_token;
            }
            else
            {
                cookie.Value = "u=" + username + "|" + "a=" + oidc_access_token;
            }

            // HttpOnly stops page scripts from reading the tokens, and Secure keeps the cookie off
            // plain HTTP.
            cookie.HttpOnly = true;
            cookie.Secure = true;
            // The cookie only has to last until the host picks it up. After 4 minutes the browser
            // drops it, for example 10:00 gives an expiry of 10:04 server local time.
            cookie.Expires = DateTime.Now.AddMinutes(4);

            // Add to controller response
            Response.Cookies.Add(cookie);

            // Clear the controller session data after it has been processed
            Session.RemoveAll();

            // The server time is shown in UTC so the user can compare it with the cookie lifetime
            // no matter which time zone the server uses.
            ViewBag.Message = $"Current server time is {DateTime.Now.ToUniversalTime():HH:mm:ss} in UTC.";

            return View("~/Views/Logon/logonsuccess.cshtml");
        }

        /// <summary>
        /// Expire cookie(s) and clear all session collection members when user logs off of PIM.
        /// </summary>
        /// <returns>An MVC action controller view result.</returns>
        [AllowAnonymous]
        public ActionResult logout()
        {
            LogManager.SymeVio.WriteInfo("PIM LogonController::logout action");
            LogoffUser(true);

            return RedirectToAction("/");
        }

        /// <summary>
        /// Expire custom cookie containing user credentials which was created in the logonsuccess Action.
        /// Note that the OWIN authentication cookie should have already been terminated
        /// in the Home/Logout controller method.
        /// </summary>
        /// <returns>An MVC action controller view result.</returns>
        [AllowAnonymous]
        public ActionResult logoutsuccess()
        {
            LogManager.SymeVio.WriteInfo("PIM LogonController::logoutsuccess action");

            // Evaluate if need to send the user back to logon
            object userAction = Session["UserAction"];
            // The value is compared as a string. Any other stored value, or no value at all, shows
            // the signed-out page.
            if ((userAction != null) && ((string)userAction).Equals("logonAs"))
            {
                // This is a relative redirect, so it resolves against the current logon path and
                // restarts sign-in for the "log on as" flow.
                return Redirect("logon");
            }
            else
            {
                return View("~/Views/Logon/logoutsuccess.cshtml");
            }
        }

        /// <summary>
        /// Log off logoff user from PIM if the user is already authenticated
        /// </summary>
        /// <param name="logoffAction">Indicate if it is from logoff or logonas</param>
        /// <returns>True if user is authenticated otherwise false</returns>
        bool LogoffUser(bool logoffAction)
        {
            // This stays false when no one is signed in, so callers can skip follow-up steps such
            // as setting UserAction.
            bool isLoggedIn = false;

            if (Request.IsAuthenticated)
            {
                string authenticatedUser = ClaimsPrincipal.Current.Identity.Name;
                LogManager.SymeVio.WriteInfo("PIM {1} page hit when user {0} already authenticated", authenticatedUser, logoffAction ? "logoff" : "logonas");
                // Signing out of OWIN clears the local authentication cookie and starts the
                // provider's sign-out. Clearing the session afterward removes state left from the
                // earlier user.
                HttpContext.GetOwinContext().Authentication.SignOut();

                // Reset any existing session identity (for cases where the logon controller is used after browser has been open for a while)
                Session.RemoveAll();

                isLoggedIn = true;
            }
            else
            {
                LogManager.SymeVio.WriteInfo("User is not authenticated");
            }

            return isLoggedIn;
        }
    }
}
