// Stand-in for the OWIN context of Microsoft.Owin.Host.SystemWeb (not served): GetOwinContext()
// on a request, with the sign-out the identity manager calls. Signing out of "Cookies" (or of
// everything) ends the sign-in of CookieSignInModule; signing out of "OpenIdConnect" (or of
// everything) sends the browser to the sign-in service's end session endpoint.
using System.Linq;
using Microsoft.Owin;
using Microsoft.Owin.Security;

namespace Microsoft.Owin.Security
{
    public interface IAuthenticationManager
    {
        void SignOut(params string[] authenticationTypes);
    }
}

namespace Microsoft.Owin
{
    public interface IOwinContext
    {
        IAuthenticationManager Authentication { get; }
    }

    class OwinContext : IOwinContext, IAuthenticationManager
    {
        readonly System.Web.HttpContextBase context;

        public OwinContext(System.Web.HttpContextBase context)
        {
            this.context = context;
        }

        public IAuthenticationManager Authentication { get { return this; } }

        public void SignOut(params string[] authenticationTypes)
        {
            bool all = authenticationTypes == null || authenticationTypes.Length == 0;
            if (all || authenticationTypes.Contains(CookieSignInModule.CookieType))
            {
                CookieSignInModule.SignOut(context);
            }
            if (all || authenticationTypes.Contains(CookieSignInModule.OpenIdConnectType))
            {
                context.Items[CookieSignInModule.EndSessionKey] = true;
            }
        }
    }
}

namespace System.Web
{
    public static class HttpContextBaseExtensions
    {
        public static IOwinContext GetOwinContext(this HttpContextBase context)
        {
            return new OwinContext(context);
        }
    }

    public static class HttpRequestBaseExtensions
    {
        public static IOwinContext GetOwinContext(this HttpRequestBase request)
        {
            return new OwinContext(request.RequestContext.HttpContext);
        }
    }
}
