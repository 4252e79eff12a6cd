/*
 * Builds the permissions page for the current account. It gathers the account's id, name,
 * authority, email address, friendly name, group membership and user category into a collection of
 * name/value pairs. It then adds the client IP address, marked as internal or external, and
 * renders the collection with the default view.
 */
using System;
using System.Web;
using System.Web.Mvc;
using ProxyInterface;
using Proxy.Log;

namespace ProxyIdentityManager.Controllers
{
    public class UserInfoController : ApplicationController
    {
        ///-------------------------------------------------------------------------------
        ///	<summary>
        ///	Show the permissions page
        ///	</summary>
        ///-------------------------------------------------------------------------------

        public ActionResult Index()
        {
            //  Make sure we're initialized
            CheckInitialization();

            LogManager.SymeVio.WriteInfo(@"Permissions page requested");

            ProxyNameValuePairCollection pnvpCollection = new ProxyNameValuePairCollection();

            pnvpCollection.Add(new ProxyNameValuePair("Id", AccountId));
            pnvpCollection.Add(new ProxyNameValuePair("Name", AccountName));
            pnvpCollection.Add(new ProxyNameValuePair("Authority", PIMAuthority));
            pnvpCollection.Add(new ProxyNameValuePair("Email Address", AccountEmailAddress));
            pnvpCollection.Add(new ProxyNameValuePair("Friendly Name", AccountFriendlyName));
            pnvpCollection.Add(new ProxyNameValuePair("Group Membership", GroupsList));
            // The user category is turned into display text through Settings rather than shown as
            // its enum name.
            pnvpCollection.Add(new ProxyNameValuePair("User Category", Settings.GetUserCategoryDisplay(ProxyUserCategory)));

            string unEvaluatedClientIPAddress = Request.ServerVariables["REMOTE_ADDR"];
            // Both the X-Forwarded-For header and REMOTE_ADDR, the connection's peer address, are
            // handed to GlobalState, which returns the one address reported below.
            string clientIPAddress = GlobalState.EvaluateClientIpAddress(Request.ServerVariables["HTTP_X_FORWARDED_FOR"],
                    unEvaluatedClientIPAddress);

            // Whether the address counts as local only changes the " (internal)" or " (external)"
            // suffix on the value shown.
            if (GlobalState.IsIPAddressLocal(null, clientIPAddress))
                pnvpCollection.Add(new ProxyNameValuePair("Client IP Address", clientIPAddress + " (internal)"));
            else
                pnvpCollection.Add(new ProxyNameValuePair("Client IP Address", clientIPAddress + " (external)"));

            LogManager.SymeVio.WriteInfo(@"Rendering permissions page");

            return View(pnvpCollection);
        }
    }
}
