/*
 * Serves the API help pages from the ApiExplorer's descriptions: Index lists them all, and Api
 * finds one by its friendly id or answers 404.
 */
using System;
using System.Linq;
using System.Web.Http;
using System.Web.Mvc;

namespace MelnoLio.Web.Areas.HelpPage.Controllers
{
    /// <summary>
    /// The API's help pages: the list that Web API's ApiExplorer describes, and one API's page.
    /// </summary>
    public class HelpController : Controller
    {
        /// <summary>
        /// MVC's default controller factory needs a parameterless constructor; this one uses the
        /// global Web API configuration.
        /// </summary>
        public HelpController()
            : this(GlobalConfiguration.Configuration)
        {
        }

        public HelpController(HttpConfiguration config)
        {
            Configuration = config;
        }

        public HttpConfiguration Configuration { get; private set; }

        public ActionResult Index()
        {
            ViewBag.Title = "API";
            return View(Configuration.Services.GetApiExplorer().ApiDescriptions);
        }

        public ActionResult Api(string apiId)
        {
            // The match ignores case, so an id typed in any case finds the same API.
            var description = Configuration.Services.GetApiExplorer().ApiDescriptions
                .FirstOrDefault(d => string.Equals(d.GetFriendlyId(), apiId, StringComparison.OrdinalIgnoreCase));
            if (description == null)
                return HttpNotFound();
            ViewBag.Title = description.HttpMethod.Method + " " + description.RelativePath;
            // The view also gets the configuration, through ViewBag.
            ViewBag.Configuration = Configuration;
            return View(description);
        }
    }
}
