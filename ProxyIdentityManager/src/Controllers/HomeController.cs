using ProxyIdentityManager.Models;
using System;
using System.Security.Claims;
using System.Web;
using IdentityModel.Client;
using System.Web.Mvc;
using Proxy.Identity.BrandInfo;

namespace ProxyIdentityManager.Controllers
{
    /// <summary>
    /// Pages here are reached through the base ApplicationController; only the actions marked
    /// AllowAnonymous can be reached without signing in.
    /// </summary>
    public class HomeController : ApplicationController
    {
        // NOTE: Blocking GET calls are both a bad UX and can cause all sorts of security attacks to be possible (like once-only tokens).
        // Anything that can be done through a link should instead be a button that needs a POST call to activate.

        /// <summary>
        /// Home page
        /// </summary>
        /// <returns></returns>
        [AllowAnonymous]
        public ActionResult Index()
        {            
            // These defaults give a hidden, empty message banner and a visible menu. The branches
            // below override them only when there is something to show.
            ViewBag.MessageClass = "invisible";
            ViewBag.MessageDisplay = string.Empty;
            ViewBag.DisplayMenuChoices = true;

            // Check for fatal startup errors
            if (GlobalState.StartupException != null)
            {
                // A startup failure takes priority over any pending TempData message. The menu is
                // hidden because the rest of the site cannot work in this state.
                ViewBag.MessageClass = "alert alert-danger";
                ViewBag.MessageDisplay = "Fatal startup error.  Identity Manager is not currently functional and needs to be reset.  Reason: " + GlobalState.StartupException.Message;
                ViewBag.DisplayMenuChoices = false;
            }

            // Check for any incoming temp data that we need to display (feedback from other controllers)
            else if (TempData["MessageDisplay"] != null)
            {
                // TempData is removed after it is read, so a message passed from another
                // controller shows on only one request. Both keys are expected to be set together.
                ViewBag.MessageDisplay = TempData["MessageDisplay"];
                ViewBag.MessageClass = TempData["MessageClass"];
            }

            return View();
        }

        /// <summary>
        /// Sign-out the user from the system, and sign out remote providers as well.
        /// </summary>
        /// <returns></returns>
        public ActionResult Logout()
        {
            // First remove any local credentials that we might have
            Session.Clear();

            // Now request OIDC provider to log this user out.  If the identity provider
            // is SAML 2 complaint then the call below will cause the session to be sent
            // to the local account controller for SAML logout processing.
            // If the identity provider is OIDC then the call below will cause the session
            // to sent to the Login controller for OIDC logout processing.
            HttpContext.GetOwinContext().Authentication.SignOut();

            // Send the user to the Home/Index page
            return Redirect("/");            
        }

        /// <summary>
        /// Show the Session Expired page
        /// </summary>
        /// <returns></returns>
        [AllowAnonymous]
        public ActionResult SessionExpired()
        {
            ViewBag.MessageClass = "alert alert-danger";
            ViewBag.MessageDisplay = "Your session has expired.  Note that there is a 30-minute session timeout; please complete your Settings changes within that timeframe.";
            ViewBag.DisplayMenuChoices = true;

            // This reuses the Index view rather than a separate page, so the view must accept the
            // same three ViewBag values set above.
            return View("Index");
        }
    }
}
