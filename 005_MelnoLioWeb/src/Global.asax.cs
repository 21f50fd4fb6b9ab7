using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;

namespace MelnoLio.Web
{
    /// <summary>
    /// The web program's start: areas, the Web API configuration and the MVC routes.
    /// </summary>
    public class WebApiApplication : System.Web.HttpApplication
    {
        protected void Application_Start()
        {
            AreaRegistration.RegisterAllAreas();
            GlobalConfiguration.Configure(WebApiConfig.Register);
            RouteConfig.RegisterRoutes(RouteTable.Routes);
        }
    }
}
