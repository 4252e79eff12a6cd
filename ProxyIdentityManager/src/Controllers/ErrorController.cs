/*
 * Renders error pages. Each action puts a code and message on the ViewBag and renders the one
 * shared error view, passing detailed error info as the model only in developer mode. The actions
 * differ only in the text they set, and the nonce action also adds the current UTC server time and
 * the caller's User-Agent.
 */
using System;
using System.Web.Mvc;

namespace ProxyIdentityManager.Controllers
{
    [AllowAnonymous]
    public class ErrorController : Controller
    {
        /// <summary>
        /// Returns the "errorInfo" route value when SiteManager reports developer mode, and
        /// otherwise null, so the view gets no model.
        /// </summary>
        private object ErrorModelIfDetailedErrorsEnabled()
        {
            if (SiteManager.IsDeveloperMode())
                return RouteData.Values["errorInfo"];

            return null;
        }

        public ActionResult Index()
        {
            ViewBag.ErrorCode = string.Empty;
            ViewBag.ErrorMessage = string.Empty;
            return View("~/Views/Shared/Error.cshtml", ErrorModelIfDetailedErrorsEnabled());
        }

        public ActionResult Error400()
        {
            ViewBag.ErrorCode = "400: Bad Request";
            ViewBag.ErrorMessage = "The request could not be understood by the server due to malformed syntax.";
            return View("~/Views/Shared/Error.cshtml", ErrorModelIfDetailedErrorsEnabled());
        }

        public ActionResult Error404()
        {
            ViewBag.ErrorCode = "404: Not Found";
            ViewBag.ErrorMessage = "Server can not find requested resource.";
            return View("~/Views/Shared/Error.cshtml", ErrorModelIfDetailedErrorsEnabled());
        }

        public ActionResult ErrorInvalidNonceException()
        {
            ViewBag.ErrorCode = "400: Bad Request - missing 'nonce' cookie";
            ViewBag.ErrorMessage = "A security cookie was missing in the request. Common causes for this are using the browser BACK button to navigate through the authentication process, if the client clock is offset from the server clock (allowing for time zones), or if the authentication process took more than 15 minutes to complete.";
            // Formatted as HH:mm:ss in UTC so the user can check their clock offset, one of the
            // causes listed above.
            ViewBag.ErrorMessage2 = $"Current server time is {DateTime.Now.ToUniversalTime():HH:mm:ss} in UTC";
            // The header indexer yields null when the request has no User-Agent header.
            ViewBag.UserAgentString = System.Web.HttpContext.Current.Request.Headers["User-Agent"];
            return View("~/Views/Shared/Error.cshtml", ErrorModelIfDetailedErrorsEnabled());
        }

        public ActionResult Error()
        {
            ViewBag.ErrorCode = string.Empty;
            ViewBag.ErrorMessage = string.Empty;
            return View("~/Views/Shared/Error.cshtml", ErrorModelIfDetailedErrorsEnabled());
        }
    }
}
