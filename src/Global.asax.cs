/*
 * Maps the controllers' attribute routes once, when the web application starts.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace caltevel
{
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            RouteTable.Routes.MapMvcAttributeRoutes();
        }
    }
}
