/*
 * Serves the MVC home page view with the page title set in ViewBag.
 */
using System;
using System.Web;
using System.Web.Mvc;

namespace MelnoLio.Web.Controllers
{
    public class HomeController : Controller
    {
        public ActionResult Index()
        {
            ViewBag.Title = "Home Page";

            return View();
        }
    }
}
