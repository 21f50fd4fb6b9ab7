/*
 * Exposes HTTP endpoints for equipment records, categories, checkout and check-in, favourites and
 * disputes, routing every call to one EquipmentService. Most actions first check their arguments
 * and then pass a lambda calling the matching service method to the inherited Execute helper,
 * returning the service result wrapped in Ok. The only shared state is that service, built in the
 * constructor over a repository over a new HRMSEntities context. Argument checks run before
 * Execute is called, so their exceptions leave the action without passing through Execute. Simple
 * parameters that are not named in a route template bind from the query string.
 */
using System;
using System.Web.Http;
using MelnoLio.Abstraction.Equipment;
using MelnoLio.Repository;
using MelnoLio.Repository.Jwt.Filters;

namespace MelnoLio.Web.Controllers
{
    /// <summary>
    /// Placed on the class, so the attribute applies to every action below.
    /// </summary>
    [JwtAuthentication]
    public class EquipmentController : BaseController
    {
        /// <summary>
        /// Assigned only in the constructor; every action reaches data solely through this service.
        /// </summary>
        private readonly EquipmentService _equipmentService;

        #region Constructor

        /// <summary>
        /// Wires context to repository to service by hand, so each controller instance gets its own
        /// HRMSEntities context and no other instance shares it.
        /// </summary>
        public EquipmentController()
        {
            var hrmsContext = new HRMSEntities();
            // This local exists only to build the service; nothing else in the class keeps or uses
            // it.
            var _equipmentRepository = new EquipmentRepository(hrmsContext);
            _equipmentService = new EquipmentService(_equipmentRepository);
        }
        #endregion

        /// <summary>
        /// Has no Route attribute, so its URL comes from convention routing rather than from this
        /// class.
        /// </summary>
        [HttpGet]
        public IHttpActionResult GetEquipments()
        {
            return Execute(() =>
            {
                return Ok(_equipmentService.GetEquipments());
            });
        }

        [HttpGet]
        [Route("api/Equipment/Categories")]
        public IHttpActionResult GetEquipmentCategories()
        {
            return Execute(() =>
            {
                return Ok(_equipmentService.GetEquipmentCategories());
            });
        }

        /// <summary>
        /// Also has no Route attribute, so its URL comes from convention routing; the whole
        /// equipment object binds from the request body.
        /// </summary>
        [HttpPost]
        public IHttpActionResult AddEquipment([FromBody]MelnoLio.Abstraction.Equipment.Equipment equipment)
        {
            // A request with no body binds as null here; throwing before Execute means the service
            // is never called with null.
            if (equipment == null)
            {
                throw new ArgumentNullException("equipment", "Equipment object should not be null.");
            }
            return Execute(() =>
            {
                return Ok(_equipmentService.AddEquipment(equipment));
            });
        }

        /// <summary>
        /// The id comes from the URL segment and the new values from the body; both are checked
        /// before the service runs.
        /// </summary>
        [HttpPost]
        [Route("api/Equipment/UpdateEquipment/{id}")]
        public IHttpActionResult UpdateEquipment(int id, [FromBody]Abstraction.Equipment.Equipment equipment)
        {
            // Zero and negatives are rejected: id 0 throws, id 1 passes. Because this check comes
            // first, a request with a bad id and no body reports the id.
            if (id <= 0)
            {
                throw new ArgumentException("EquipmentId should be greater then 0");
            }
            if (equipment == null)
            {
                throw new ArgumentNullException("equipment", "Equipment object should not be null.");
            }
            return Execute(() =>
            {
                return Ok(_equipmentService.UpdateEquipment(id, equipment));
            });
        }

        /// <summary>
        /// Takes the id from the URL segment and applies the same positive-id rule as the update
        /// action.
        /// </summary>
        [HttpGet]
        [Route("api/Equipment/DeleteEquipment/{id}")]
        public IHttpActionResult DeleteEquipment(int id)
        {
            if (id <= 0)
            {
                throw new ArgumentException("EquipmentId should be greater then 0");
            }
            return Execute(() =>
            {
                return Ok(_equipmentService.DeleteEquipment(id));
            });
        }

        /// <summary>
        /// Literal routes such as api/Equipment/Categories share this one-segment shape; Web API
        /// attribute routing ranks literal segments ahead of parameters, so those requests reach
        /// their own actions.
        /// </summary>
        [HttpGet]
        [Route("api/Equipment/{equipmentId}")]
        public IHttpActionResult GetEquipmentById(int equipmentId)
        {
            if (equipmentId <= 0)
            {
                throw new ArgumentException("EquipmentId should be greater then 0");
            }
            return Execute(() =>
            {
                return Ok(_equipmentService.GetEquipmentById(equipmentId));
            });
        }

        /// <summary>
        /// The order arrives as a single string in the body and is not checked here, so a null or
        /// empty value reaches the service unchanged; its format is decided by the service.
        /// </summary>
        [HttpPost]
        [Route("api/Equipment/Reorder")]
        public IHttpActionResult ReorderEquipments([FromBody]string equipmentNOrder)
        {
            return Execute(() =>
            {
                return Ok(_equipmentService.ReorderEquipments(equipmentNOrder));
            });
        }

        /// <summary>
        /// The id here is a category id, not an equipment id, and must be positive like the others.
        /// </summary>
        [HttpGet]
        [Route("api/Equipment/ByCategory/{id}")]
        public IHttpActionResult EquipmentsByCategory(int id)
        {
            if (id <= 0)
            {
                throw new ArgumentException("EquipmentCategoryId should be greater then 0");
            }
            return Execute(() =>
            {
                return Ok(_equipmentService.EquipmentsByCategory(id));
            });
        }

        /// <summary>
        /// Takes no arguments; whatever counts as checked out is decided entirely by the service.
        /// </summary>
        [HttpGet]
        [Route("api/Equipment/CheckedOut")]
        public IHttpActionResult GetCheckedOutEquipments()
        {
            return Execute(() =>
            {
                return Ok(_equipmentService.GetCheckedOutEquipments());
            });
        }

        /// <summary>
        /// All three values bind from the query string, and each must be non-empty before the
        /// service runs.
        /// </summary>
        [HttpGet]
        [Route("api/Equipment/CheckOutEquipments")]
        public IHttpActionResult CheckoutEquipments(string badgeId, string equipmentIds, string userName)
        {
            // Checks run in the order badge, equipment ids, then user name, so only the first
            // failing one is reported. IsNullOrEmpty lets a whitespace-only value such as " "
            // through.
            if (string.IsNullOrEmpty(badgeId))
            {
                throw new ArgumentException("BadgeId should not be empty or null");
            }
            if (string.IsNullOrEmpty(equipmentIds))
            {
                throw new ArgumentException("Equipment object should not be empty");
            }
            if (string.IsNullOrEmpty(userName))
            {
                throw new ArgumentException("UserName must be supplied.");
            }
            return Execute(() =>
            {
                return Ok(_equipmentService.CheckoutEquipments(badgeId, equipmentIds, userName));
            });
        }

        /// <summary>
        /// Uses exactly the same three checks as checkout and passes the same arguments to the
        /// service.
        /// </summary>
        [HttpGet]
        [Route("api/Equipment/RemovelastCheckoutEquipments")]
        public IHttpActionResult RemovelastCheckoutEquipments(string badgeId, string equipmentIds, string userName)
        {
            if (string.IsNullOrEmpty(badgeId))
            {
                throw new ArgumentException("BadgeId should not be empty or null");
            }
            if (string.IsNullOrEmpty(equipmentIds))
            {
                throw new ArgumentException("Equipment object should not be empty");
            }
            if (string.IsNullOrEmpty(userName))
            {
                throw new ArgumentException("UserName must be supplied.");
            }
            return Execute(() =>
            {
                return Ok(_equipmentService.RemovelastCheckoutEquipments(badgeId, equipmentIds, userName));
            });
        }

        /// <summary>
        /// The badge id comes from the URL segment rather than the query string.
        /// </summary>
        [HttpGet]
        [Route("api/Equipment/PreviouslyCheckedoutByEmployee/{badgeId}")]
        public IHttpActionResult GetPreviouslyCheckedoutEquipmentsByEmployee(string badgeId)
        {
            if (string.IsNullOrEmpty(badgeId))
            {
                throw new ArgumentException("BadgeId should not be empty or null");
            }
            return Execute(() =>
            {
                return Ok(_equipmentService.GetPreviouslyCheckedoutEquipmentsByEmployee(badgeId));
            });
        }
        /// <summary>
        /// Same badge check and route style as the previous action; only the service call differs.
        /// </summary>
        [HttpGet]
        [Route("api/Equipment/favouriteEquipmentsByEmployee/{badgeId}")]
        public IHttpActionResult GetfavouriteEquipmentsByEmployee(string badgeId)
        {
            if (string.IsNullOrEmpty(badgeId))
            {
                throw new ArgumentException("BadgeId should not be empty or null");
            }
            return Execute(() =>
            {
                return Ok(_equipmentService.GetfavouriteEquipmentsByEmployee(badgeId));
            });
        }

        /// <summary>
        /// Same badge check as above; the service decides which checked-out items belong to the
        /// badge.
        /// </summary>
        [HttpGet]
        [Route("api/Equipment/CheckedOutEquipmentsByEmployee/{badgeId}")]
        public IHttpActionResult GetCheckedoutEquipmentsByEmployee(string badgeId)
        {
            if (string.IsNullOrEmpty(badgeId))
            {
                throw new ArgumentException("BadgeId should not be empty or null");
            }
            return Execute(() =>
            {
                return Ok(_equipmentService.GetCheckedoutEquipmentsByEmployee(badgeId));
            });
        }

        /// <summary>
        /// The route says CheckedInEquipments while the method is CheckInEquipments. It takes
        /// transaction ids rather than equipment ids, with the same non-empty checks on all three
        /// values.
        /// </summary>
        [HttpGet]
        [Route("api/Equipment/CheckedInEquipments")]
        public IHttpActionResult CheckInEquipments(string badgeId, string transactionIds, string userName)
        {
            if (string.IsNullOrEmpty(badgeId))
            {
                throw new ArgumentException("BadgeId should not be empty or null");
            }
            if (string.IsNullOrEmpty(transactionIds))
            {
                throw new ArgumentException("Transaction object should not be empty");
            }
            if (string.IsNullOrEmpty(userName))
            {
                throw new ArgumentException("UserName must be supplied.");
            }
            return Execute(() =>
            {
                return Ok(_equipmentService.CheckInEquipments(badgeId, transactionIds, userName));
            });
        }

        /// <summary>
        /// Both ids bind from the query string and must be positive; for example, transactionId 5
        /// with newBorrowerId 0 passes the first check and throws on the second.
        /// </summary>
        [HttpGet]
        [Route("api/Equipment/ReAssignEquipment")]
        public IHttpActionResult ReAssignEquipment(int transactionId, int newBorrowerId)
        {
            if (transactionId <= 0)
            {
                throw new ArgumentException("TransactionId should be greater then 0");
            }

            if (newBorrowerId <= 0)
            {
                throw new ArgumentException("NewBorrowerId should be greater then 0");
            }

            return Execute(() =>
            {
                return Ok(_equipmentService.ReAssignEquipment(transactionId, newBorrowerId));
            });
        }

        /// <summary>
        /// The transaction id must be positive and both strings non-empty; the checks run in
        /// parameter order.
        /// </summary>
        [HttpGet]
        [Route("api/Equipment/ReturnEquipmentDispute")]
        public IHttpActionResult ReturnEquipmentDispute(int transactionId, string disputeText, string userName)
        {
            if (transactionId <= 0)
            {
                throw new ArgumentException("TransactionId should be greater then 0");
            }

            if (string.IsNullOrEmpty(disputeText))
            {
                throw new ArgumentException("Dispute text must be supplied.");
            }

            if (string.IsNullOrEmpty(userName))
            {
                throw new ArgumentException("UserName must be supplied.");
            }

            return Execute(() =>
            {
                return Ok(_equipmentService.ReturnEquipmentDispute(transactionId, disputeText, userName));
            });
        }

        /// <summary>
        /// Shares the badge, equipment-ids and user-name checks of checkout and forwards all three
        /// values unchanged to the service.
        /// </summary>
        [HttpGet]
        [Route("api/Equipment/RemoveEquipmentsfavourite")]
        public IHttpActionResult RemoveEquipmentsfavourite(string badgeId, string equipmentIds, string userName)
        {
            if (string.IsNullOrEmpty(badgeId))
            {
                throw new ArgumentException("BadgeId should not be empty or null");
            }
            if (string.IsNullOrEmpty(equipmentIds))
            {
                throw new ArgumentException("Equipment object should not be empty");
            }
            if (string.IsNullOrEmpty(userName))
            {
                throw new ArgumentException("UserName must be supplied.");
            }
            return Execute(() =>
            {
                return Ok(_equipmentService.RemoveEquipmentsfavourite(badgeId, equipmentIds, userName));
            });
        }


        /// <summary>
        /// Mirrors the remove action above, with identical checks, and differs only in the service
        /// method it calls.
        /// </summary>
        [HttpGet]
        [Route("api/Equipment/AddEquipmentsfavourite")]
        public IHttpActionResult AddEquipmentsfavourite(string badgeId, string equipmentIds, string userName)
        {
            if (string.IsNullOrEmpty(badgeId))
            {
                throw new ArgumentException("BadgeId should not be empty or null");
            }
            if (string.IsNullOrEmpty(equipmentIds))
            {
                throw new ArgumentException("Equipment object should not be empty");
            }
            if (string.IsNullOrEmpty(userName))
            {
                throw new ArgumentException("UserName must be supplied.");
            }
            return Execute(() =>
            {
                return Ok(_equipmentService.AddEquipmentsfavourite(badgeId, equipmentIds, userName));
            });
        }
    }
}
