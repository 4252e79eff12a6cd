using System;
using System.Web;
using System.Web.Helpers;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;

namespace ProxyIdentityManager
{
    /// <summary>
    /// The site's start (Global.asax): the settings from the farm database, the sign-in, the
    /// Web API's attribute routes and the MVC route.
    /// </summary>
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            Proxy.Log.LogManager.InitializeFileLogger("ProxyIdentityManager");
            try
            {
                GlobalState.StartupConfiguration = SettingsModel.InitializeSettingsFromDatabase();
            }
            catch (Exception e)
            {
                // The home page tells of it; the other pages can't work.
                LogManager.SymeVio.WriteError("Identity Manager could not read its settings");
                LogManager.SymeVio.WriteException(e);
                GlobalState.StartupException = e;
                GlobalState.StartupConfiguration = new SettingsModel();
            }
            AntiForgeryConfig.UniqueClaimTypeIdentifier = "sub";
            GlobalConfiguration.Configure(config => config.MapHttpAttributeRoutes());
            RouteTable.Routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            RouteTable.Routes.MapRoute("Default", "{controller}/{action}/{id}", new { controller = "Home", action = "Index", id = UrlParameter.Optional });
            Startup.Configuration();
        }

        /// <summary>
        /// Settings changed in the database by another program restart the site.
        /// </summary>
        protected void Application_BeginRequest()
        {
            if (GlobalState.StartupException == null && SiteManager.CanCallDatabaseChangeCheck(Application) && SiteManager.PerformDatabaseChangeCheck(Application))
            {
                ProxyOnDemandManagerHelper.RecycleThisApplicationPool();
            }
        }

        /// <summary>
        /// A request no route or controller takes shows the error page.
        /// </summary>
        protected void Application_Error()
        {
            var http = Server.GetLastError() as HttpException;
            if (http != null && http.GetHttpCode() == 404)
            {
                Server.ClearError();
                Response.Redirect("~/Error/Error404", false);
            }
        }
    }
}
