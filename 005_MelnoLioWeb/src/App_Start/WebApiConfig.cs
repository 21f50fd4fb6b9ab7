using System.Web.Http;
using Newtonsoft.Json;

namespace MelnoLio.Web
{
    /// <summary>
    /// Web API configuration: the attribute routes, the conventional api/{controller}/{id} route the
    /// un-attributed actions rely on, and JSON as the one answer format.
    /// </summary>
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config)
        {
            config.MapHttpAttributeRoutes();

            config.Routes.MapHttpRoute(
                name: "DefaultApi",
                routeTemplate: "api/{controller}/{id}",
                defaults: new { id = RouteParameter.Optional });

            config.Formatters.Remove(config.Formatters.XmlFormatter);
            config.Formatters.JsonFormatter.SerializerSettings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
        }
    }
}
