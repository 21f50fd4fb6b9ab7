using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Web.Http;
using System.Web.Http.Filters;
using FluentValidation;
using NLog;

namespace MelnoLio.Web.Controllers
{
    /// <summary>
    /// Base of the Web API controllers: runs an action's body and answers the exceptions that the
    /// services and repositories throw with the HTTP status they stand for.
    /// </summary>
    [MapExceptions]
    public abstract class BaseController : ApiController
    {
        protected Logger Log { get; private set; }

        protected BaseController()
        {
            Log = LogManager.GetLogger(GetType().FullName);
        }

        /// <summary>
        /// Runs the action. A missing id or record (KeyNotFoundException) answers 404, failed validation
        /// answers 400 with its messages, a bad argument 400, anything else 500; each is logged.
        /// </summary>
        protected IHttpActionResult Execute(Func<IHttpActionResult> action)
        {
            try
            {
                return action();
            }
            catch (KeyNotFoundException ex)
            {
                Log.Warn(ex.Message);
                return Content(HttpStatusCode.NotFound, new HttpError(ex.Message));
            }
            catch (ValidationException ex)
            {
                Log.Warn(ex.Message);
                return BadRequest(string.Join(" ", ex.Errors.Select(e => e.ErrorMessage)));
            }
            catch (ArgumentException ex)
            {
                Log.Warn(ex.Message);
                return BadRequest(ex.Message);
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
                return InternalServerError(ex);
            }
        }

        /// <summary>
        /// Answers an exception that an action throws outside Execute (its own argument checks) as
        /// Execute answers it.
        /// </summary>
        private sealed class MapExceptionsAttribute : ExceptionFilterAttribute
        {
            public override void OnException(HttpActionExecutedContext context)
            {
                var controller = (BaseController)context.ActionContext.ControllerContext.Controller;
                var exception = context.Exception;
                context.Response = controller.Execute(() => throw exception).ExecuteAsync(CancellationToken.None).Result;
            }
        }
    }
}
