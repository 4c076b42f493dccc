using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace Kommune247
{
    /// <summary>
    /// The site: routes each request to its controller
    /// </summary>
    public class MvcApplication : HttpApplication
    {
        /// <summary>
        /// Registers the routes at start
        /// </summary>
        protected void Application_Start()
        {
            RouteTable.Routes.MapRoute("Default", "{controller}/{action}/{customerId}/{formId}",
                new { controller = "Start", action = "Index", customerId = UrlParameter.Optional, formId = UrlParameter.Optional });
        }
    }
}
