/*
 * Turns an exception thrown by an MVC action into a log entry and a 500 response that renders the
 * shared error view. OnException logs the route's controller and action, then the exception
 * itself. It then builds the view data, replaces the action's result and marks the exception
 * handled, so the framework shows this view instead of passing the error on.
 */
using System;
using System.Web.Mvc;

namespace ProxyIdentityManager
{
    /// <summary>
    /// Logs an exception an action throws and answers with the shared error page (the exception
    /// as its model in developer mode only).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, Inherited = true, AllowMultiple = false)]
    public class ProxyExceptionHandlerAttribute : FilterAttribute, IExceptionFilter
    {
        public void OnException(ExceptionContext filterContext)
        {
            LogManager.SymeVio.WriteError("Unhandled exception in {0}/{1}", filterContext.RouteData.Values["controller"], filterContext.RouteData.Values["action"]);
            LogManager.SymeVio.WriteException(filterContext.Exception);
            // Outside developer mode the model is null, so the error page gets no exception
            // details.
            var viewData = new ViewDataDictionary(SiteManager.IsDeveloperMode() ? filterContext.Exception : null);
            viewData["ErrorCode"] = "500: Internal Server Error";
            viewData["ErrorMessage"] = "The server could not complete the request.";
            filterContext.Result = new ViewResult { ViewName = "~/Views/Shared/Error.cshtml", ViewData = viewData, TempData = filterContext.Controller.TempData };
            filterContext.ExceptionHandled = true;
            // Clearing the response drops any output the action had buffered before the error view
            // renders.
            filterContext.HttpContext.Response.Clear();
            filterContext.HttpContext.Response.StatusCode = 500;
        }
    }
}
