using MelnoLio.Abstraction.PunchManager;
using MelnoLio.Repository;
using MelnoLio.Repository.Jwt.Filters;
using System.Collections.Generic;
using System.Web.Http;

namespace MelnoLio.Web.Controllers
{
    /// <summary>
    /// Every action here needs a valid JWT.
    /// </summary>
    [JwtAuthentication]
    public class PunchManagerController : BaseController
    {
        private readonly PunchManagerService _punchManagerService;
        /// <summary>
        /// There is one context per controller, and so one per request, for the punch manager
        /// repository.
        /// </summary>
        public PunchManagerController()
        {
            HRMSEntities dbContext = new HRMSEntities();
            PunchManagerRepository repo = new PunchManagerRepository(dbContext);
            _punchManagerService = new PunchManagerService(repo);

        }
        /// <summary>
        /// This method is used to add the mapping data of employee and punch manager.
        /// </summary>
        [HttpPost]
        public IHttpActionResult AddPunchManager([FromBody]PunchManager punchManager)
        {
            // A null body is rejected before Execute; the same check guards UpdatePunchManager.
            if (punchManager == null)
                throw new KeyNotFoundException("ID object should not be null.");
            return Execute(() =>
            {
                return Ok(_punchManagerService.AddPunchManager(punchManager));
            });
        }
        /// <summary>
        /// This method is used to update the mapping data of employee and punch manager.
        /// </summary>
        [HttpPut]
        public IHttpActionResult UpdatePunchManager([FromBody]PunchManager punchManager)
        {
            if (punchManager == null)
                throw new KeyNotFoundException("ID object should not be null.");
            return Execute(() =>
            {
                return Ok(_punchManagerService.UpdatePunchManager(punchManager));
            });
        }
        /// <summary>
        /// This method is used to delete the mapping data of employee and punch manager.
        /// </summary>
        [HttpDelete]
        public IHttpActionResult DeletePunchManager(int ID)
        {
            // An int cannot be null, so only the range check applies here. Zero and negative ids
            // never reach the service.
            if (ID <= 0)
                throw new KeyNotFoundException("ID should not be null or less than equal to 0.");
            return Execute(() =>
            {
                return Ok(_punchManagerService.DeletePunchManager(ID));
            });
        }
        /// <summary>
        /// This method is used to get the mapping data of employee and punch manager by employee ID.
        /// </summary>
        [HttpGet]
        [Route("api/PunchManager/GetPunchManagerByEmployeeID/{EmployeeID}")]
        public IHttpActionResult GetPunchManagerByEmployeeID(int EmployeeID)
        {
            // The route segment EmployeeID binds to this parameter. Only positive values go on to
            // the service.
            if (EmployeeID <= 0)
                throw new KeyNotFoundException("EmployeeID should not be null or less than equal to 0.");
            return Execute(() =>
            {
                return Ok(_punchManagerService.GetPunchManagerByEmployeeID(EmployeeID));
            });
        }
        /// <summary>
        /// This method is used to Get All Employees List.
        /// </summary>
        [HttpGet]
        public IHttpActionResult GetAllEmployees()
        {
            return Execute(() =>
            {
                // The cast requires the service's result to be a List<object> at run time. Any
                // other type throws InvalidCastException inside the delegate.
                return Ok((List<object>)_punchManagerService.GetAllEmployees());
            });
        }
        /// <summary>
        /// This method is used to Get Punch Manager By ID.
        /// </summary>
        [HttpGet]
        [Route("api/PunchManager/GetPunchManagerByID/{ID}")]
        public IHttpActionResult GetPunchManagerByID(int ID)
        {
            if (ID <= 0)
                throw new KeyNotFoundException("ID should not be null or less than equal to 0.");
            return Execute(() =>
            {
                return Ok(_punchManagerService.GetPunchManagerByID(ID));
            });
        }

        /// <summary>
        /// This method is used to process the punch data of an employee.
        /// </summary>
        [HttpGet]
        [Route("api/PunchManager/PunchDataProcessing")]
        public IHttpActionResult PunchDataProcessing(int punchId, int employeeId)
        {
            // Both ids must be positive. punchId is checked first, so a request with both invalid
            // reports the punch id.
            if (punchId <= 0)
                throw new KeyNotFoundException("PunchId should not be null or less than equal to 0.");
            if (employeeId <= 0)
                throw new KeyNotFoundException("EmployeeId should not be null or less than equal to 0.");
            return Execute(() =>
            {
                return Ok(_punchManagerService.PunchDataProcessing(punchId, employeeId));
            });
        }
    }
}
