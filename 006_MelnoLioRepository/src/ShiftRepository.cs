/*
 * Stores and reads shifts, shift timings and shift specifications through the HRMSEntities
 * context, records employee check-in and check-out punches, and builds attendance and reason-note
 * reports. Shift edits are versioned: UpdateShift inserts a new row and seals the old one, while
 * deletes only clear IsActive. Check-in and check-out work in two layers. StartShift and
 * VerifyEmployeeEndShift validate input and turn a PunchValidity into user-facing messages, while
 * SignInEmployee and SignOutEmployee use a LaborLawsRepository on the same context to pick the
 * department, send notifications and validate, and save the punch only when it is valid. EndShift
 * only reports hours through GetLastPunch and writes nothing, and every other write is committed
 * inside the method that makes it.
 */
using MelnoLio.Abstraction.AdminConfiguration;
using MelnoLio.Abstraction.Employee;
using MelnoLio.Abstraction.EmailService;
using MelnoLio.Abstraction.Issue;
using MelnoLio.Abstraction.Shift;
using MelnoLio.Repository.Common;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Globalization;
using System.Linq;

namespace MelnoLio.Repository
{
    /// <summary>
    /// Repository class for Shift
    /// </summary>
    public class ShiftRepository : IShiftRepository
    {
        /// <summary>
        /// Context object
        /// </summary>
        private readonly HRMSEntities _context;
        /// <summary>
        /// Email service passed on to each LaborLawsRepository that this class creates, so that
        /// repository can send punch notifications.
        /// </summary>
        private readonly IEmailService EmailService;
        /// <summary>
        /// Initializes a new instance of the <see cref="ShiftRepository" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public ShiftRepository(HRMSEntities context, IEmailService emailService)
        {
            // The context is shared with every helper repository created here, so their reads and
            // writes go through the same change tracker.
            _context = context;
            EmailService = emailService;
        }

        /// <summary>
        /// Adds the Shift.
        /// </summary>
        /// <param name="shift">The Shift</param>
        /// <returns></returns>
        public IShift AddShift(IShift shift)
        {
            #region VALIDATION

            // A null shift is rejected with ArgumentNullException before any query runs, so
            // nothing is written.
            if (shift == null)
            {
                throw new ArgumentNullException(nameof(shift), "Shift should not be null.");
            }

            #endregion VALIDATION

            // Display order starts at 1 when the template has no active shift created this
            // calendar year.
            int orderNo = 1;

            // The next order is one past the highest DisplayOrder among active shifts of the same
            // template created this year. Example: existing orders 1, 2 and 5 give 6. Shifts from
            // earlier years are ignored, so numbering restarts at 1 each new year.
            if (_context.Shifts.Where(x => x.IsActive == true && x.TemplateId == shift.TemplateId && x.CreatedOn.Value.Year == DateTime.Now.Year).Count() > 0)
                orderNo = _context.Shifts.Where(x => x.IsActive == true && x.TemplateId == shift.TemplateId && x.CreatedOn.Value.Year == DateTime.Now.Year).Max(x => x.DisplayOrder) + 1;

            // Holds the timing created inline below; it stays null when the shift refers to an
            // existing timing.
            IShiftTiming shiftTimingObj = null;

            // A ShiftTimingId of -1 asks for a new timing built from the shift's own StartTime and
            // EndTime, instead of pointing at an existing one.
            if (shift.ShiftTimingId == -1 && shift.StartTime != null && shift.EndTime != null)
            {
                Abstraction.Shift.ShiftTiming shiftTiming = new Abstraction.Shift.ShiftTiming
                {
                    ShiftSpecificationId = shift.ShiftSpecificationId,
                    StartTime = shift.StartTime.Value,
                    EndTime = shift.EndTime.Value,
                    CreatedBy = shift.CreatedBy,
                    UpdatedBy = null,
                    CreatedOn = DateTime.Now,
                    UpdatedOn = null,
                    IsActive = true
                };

                // AddShiftTimings calls SaveChanges itself, so the new timing already has its
                // database key when the shift below is built.
                shiftTimingObj = AddShiftTimings(shiftTiming);
            }

            // This is the database entity type, not the Abstraction DTO. Rating and UpdatedOn
            // start empty and ChildAssociationCount starts at 0, whatever the caller passed.
            var shiftObj = new Shift
            {
                ShiftName = shift.ShiftName,
                DaysOfWeek = shift.DaysOfWeek,
                ShiftTimingId = shift.ShiftTimingId == -1 ? shiftTimingObj.ShiftTimingId : shift.ShiftTimingId,
                TemplateId = shift.TemplateId,
                Rating = null,
                DateSealed = shift.DateSealed,
                DisplayOrder = orderNo,
                CreatedOn = DateTime.Now,
                ChildAssociationCount = 0,
                UpdatedOn = null,
                IsActive = true
            };
            // DbSet.Add returns the same tracked entity, whose ShiftId is filled in by SaveChanges
            // on the next line.
            var result = _context.Shifts.Add(shiftObj);
            _context.SaveChanges();

            // The generated key is copied back onto the caller's object, and that object, not the
            // entity, is returned.
            shift.ShiftId = result.ShiftId;

            return shift;
        }

        /// <summary>
        /// Gets the Shift.
        /// </summary>
        /// <returns></returns>
        public List<IShift> GetShifts()
        {
            // Only active shifts that have not been sealed by an update are listed, across all
            // templates.
            var result = _context.Shifts.Where(x => x.IsActive == true && x.DateSealed == null).ToList();

            var shiftList = new List<IShift>();

            foreach (var shift in result)
            {
                // Each entity is copied field by field into an Abstraction DTO, so callers never
                // hold tracked entities.
                var shiftObj = new Abstraction.Shift.Shift
                {
                    ShiftId = shift.ShiftId,
                    ShiftName = shift.ShiftName,
                    TemplateId = shift.TemplateId,
                    DaysOfWeek = shift.DaysOfWeek,
                    ShiftTimingId = shift.ShiftTimingId,
                    Rating = shift.Rating,
                    DateSealed = shift.DateSealed,
                    DisplayOrder = shift.DisplayOrder,
                    ChildAssociationCount = shift.ChildAssociationCount,
                    CreatedOn = shift.CreatedOn,
                    UpdatedOn = shift.UpdatedOn,
                    IsActive = shift.IsActive
                };

                shiftList.Add(shiftObj);
            }
            return shiftList;
        }

        /// <summary>
        /// Gets the Shift by id.
        /// </summary>
        /// <param name="id">The Shift id</param>
        /// <returns></returns>
        public IShift GetShiftById(int id)
        {
            // Argument errors in this class are raised as KeyNotFoundException, so callers catch
            // that type for bad ids as well as for missing rows.
            if (id <= 0)
            {
                throw new System.Collections.Generic.KeyNotFoundException("ShiftId should not be less than equal to 0.");
            }

            // Find checks entities already tracked by the context before querying the database.
            var result = _context.Shifts.Find(id);

            // An inactive shift is treated as missing, which covers both deleted shifts and
            // versions sealed by UpdateShift.
            if (result == null || result.IsActive == false)
            {
                throw new System.Collections.Generic.KeyNotFoundException();
            }
            // Sealed shifts are still returned here if active, since DateSealed is copied rather
            // than checked.
            var shift = new Abstraction.Shift.Shift
            {
                ShiftId = result.ShiftId,
                ShiftName = result.ShiftName,
                TemplateId = result.TemplateId,
                DaysOfWeek = result.DaysOfWeek,
                ShiftTimingId = result.ShiftTimingId,
                Rating = result.Rating,
                DateSealed = result.DateSealed,
                DisplayOrder = result.DisplayOrder,
                ChildAssociationCount = result.ChildAssociationCount,
                CreatedOn = result.CreatedOn,
                UpdatedOn = result.UpdatedOn,
                IsActive = result.IsActive
            };
            return shift;
        }

        /// <summary>
        /// Updates the Shift.
        /// </summary>
        /// <param name="id">The Shift id.</param>
        /// <param name="shift">The Shift.</param>
        /// <returns></returns>
        public IShift UpdateShift(int id, IShift shift)
        {
            #region VALIDATION

            // Unlike AddShift, a null shift here raises KeyNotFoundException rather than
            // ArgumentNullException.
            if (shift == null)
            {
                throw new System.Collections.Generic.KeyNotFoundException("Shift should not be null.");
            }
            if (id <= 0)
            {
                throw new System.Collections.Generic.KeyNotFoundException("ShiftId should not be less than equal to 0.");
            }

            #endregion VALIDATION

            // Same inline timing path as AddShift: -1 with both times creates and saves a new
            // timing first.
            IShiftTiming shiftTimingObj = null;

            if (shift.ShiftTimingId == -1 && shift.StartTime != null && shift.EndTime != null)
            {
                Abstraction.Shift.ShiftTiming shiftTiming = new Abstraction.Shift.ShiftTiming
                {
                    ShiftSpecificationId = shift.ShiftSpecificationId,
                    StartTime = shift.StartTime.Value,
                    EndTime = shift.EndTime.Value,
                    CreatedBy = shift.CreatedBy,
                    UpdatedBy = null,
                    CreatedOn = DateTime.Now,
                    UpdatedOn = null,
                    IsActive = true
                };

                shiftTimingObj = AddShiftTimings(shiftTiming);
            }

            // An update never edits the row in place; it inserts a new version. Rating and
            // DateSealed are reset, CreatedOn is set to now, and DisplayOrder and
            // ChildAssociationCount are taken from the caller's object.
            var shiftObj = new Shift
            {
                ShiftName = shift.ShiftName,
                TemplateId = shift.TemplateId,
                DaysOfWeek = shift.DaysOfWeek,
                ShiftTimingId = shift.ShiftTimingId == -1 ? shiftTimingObj.ShiftTimingId : shift.ShiftTimingId,
                Rating = null,
                DateSealed = null,
                DisplayOrder = shift.DisplayOrder,
                ChildAssociationCount = shift.ChildAssociationCount,
                CreatedOn = DateTime.Now,
                UpdatedOn = DateTime.Now,
                IsActive = true
            };

            // The new version is only tracked at this point; the single SaveChanges below writes
            // it together with the seal on the old row.
            var result = _context.Shifts.Add(shiftObj);

            // The old row is sealed only if it exists; when the id is not found the new row is
            // still inserted.
            var currentShift = _context.Shifts.Find(id);

            if (currentShift != null)
            {
                // Sealing sets DateSealed and clears IsActive, which hides the old version from
                // GetShifts, GetShiftById and the template queries.
                currentShift.DateSealed = DateTime.Now;
                currentShift.UpdatedOn = DateTime.Now;
                currentShift.IsActive = false;
            }

            // One SaveChanges commits both the insert and the seal, so they succeed or fail
            // together.
            _context.SaveChanges();

            // The caller gets back the new version's id, not the id it passed in, and must use it
            // for later calls.
            shift.ShiftId = shiftObj.ShiftId;

            return shift;
        }

        /// <summary>
        /// Returns active shifts of one template whose schedule template starts or ends in the
        /// given year.
        /// </summary>
        public List<IShift> GetShiftByTemplateIdAndYear(int templateId, int year)
        {
            // Both ids must be positive; zero or negative raises KeyNotFoundException before
            // querying.
            if (templateId <= 0 || year <= 0)
            {
                throw new System.Collections.Generic.KeyNotFoundException("TemplateId or year should not be less than equal to 0.");
            }

            // Only the start and end years of the template are compared. Example: a template from
            // November 2023 to February 2024 matches 2023 and 2024, but one running from 2022 to
            // 2024 does not match 2023. DateSealed is not checked here.
            var result = _context.Shifts.Where(x => x.IsActive == true && x.TemplateId == templateId && (x.ScheduleTemplate.StartDate.Value.Year == year || x.ScheduleTemplate.EndDate.Value.Year == year)).ToList();

            var shiftList = new List<IShift>();

            foreach (var shift in result)
            {
                var shiftObj = new Abstraction.Shift.Shift
                {
                    ShiftId = shift.ShiftId,
                    ShiftName = shift.ShiftName,
                    TemplateId = shift.TemplateId,
                    DaysOfWeek = shift.DaysOfWeek,
                    ShiftTimingId = shift.ShiftTimingId,
                    Rating = shift.Rating,
                    DateSealed = shift.DateSealed,
                    DisplayOrder = shift.DisplayOrder,
                    ChildAssociationCount = shift.ChildAssociationCount,
                    CreatedOn = shift.CreatedOn,
                    UpdatedOn = shift.UpdatedOn,
                    IsActive = shift.IsActive
                };
                shiftList.Add(shiftObj);
            }

            return shiftList;
        }

        /// <summary>
        /// Hands the whole ordering string to the reordershifts stored procedure, which interprets
        /// its format.
        /// </summary>
        public bool ReorderShifts(string shiftNOrder)
        {
            try
            {
                // The {0} placeholder makes ExecuteSqlCommand send shiftNOrder as a parameter
                // rather than pasting it into the SQL text.
                _context.Database.ExecuteSqlCommand("exec reordershifts {0}", shiftNOrder);
                // True is returned only when the procedure runs without throwing.
                return true;
            }
            catch (Exception ex)
            {
                // The exception is written to the console and then rethrown unchanged, so callers
                // still see the failure.
                Console.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Builds the year list for a department: every year in which one of its schedule templates
        /// starts or ends, plus the current and next year.
        /// </summary>
        public List<int> GetDistinctYearsByDepartment(int departmentId)
        {
            // Start years and end years are read in two queries, skipping templates without the
            // respective date.
            var returnValue = _context.ScheduleTemplates.Where(x => x.DepartmentId == departmentId && x.StartDate.HasValue).Select(x => x.StartDate.Value.Year).Distinct().ToList();

            var returnValue1 = _context.ScheduleTemplates.Where(x => x.DepartmentId == departmentId && x.EndDate.HasValue).Select(x => x.EndDate.Value.Year).Distinct().ToList();

            returnValue.AddRange(returnValue1);

            // Merged years are de-duplicated and sorted ascending before the current and next
            // years are considered.
            returnValue = returnValue.Distinct().OrderBy(x => x).ToList();

            // The current and next years are appended after sorting. Example: stored years 2019
            // and 2020 in 2024 give 2019, 2020, 2024, 2025; a stored year later than next year
            // stays ahead of the appended ones.
            if (!returnValue.Any(x => x == DateTime.Now.Year))
                returnValue.Add(DateTime.Now.Year);

            if (!returnValue.Any(x => x == DateTime.Now.Year + 1))
                returnValue.Add(DateTime.Now.Year + 1);

            return returnValue;
        }

        /// <summary>
        /// Deletes the Shift by id.
        /// </summary>
        /// <param name="id">the Shift id.</param>
        /// <returns>True on successful Shift deletion</returns>
        public bool DeleteShift(int id)
        {
            // The flag only becomes true on the success path; every failure throws instead of
            // returning false.
            bool success = false;

            if (id <= 0)
            {
                throw new System.Collections.Generic.KeyNotFoundException("ShiftId should not be less than equal to 0.");
            }

            var result = _context.Shifts.Find(id);

            // Find does not filter on IsActive, so an already deleted shift can be deleted again
            // and still return true.
            if (result == null)
            {
                throw new System.Collections.Generic.KeyNotFoundException();
            }

            // A shift still counted as used by schedules cannot be deleted; a plain Exception
            // carries the message to the caller.
            if (result.ChildAssociationCount > 0)
            {
                throw new Exception("Shift is associated with schedules, remove association with schedules and then try to delete.");
            }

            // Deletion is soft: the row stays, with IsActive cleared and UpdatedOn stamped.
            result.IsActive = false;
            result.UpdatedOn = DateTime.Now;

            _context.SaveChanges();

            success = true;

            return success;
        }

        /// <summary>
        /// Same mapping as GetShifts, limited to one template; the id must be positive.
        /// </summary>
        public List<IShift> GetShiftsByTemplateId(int templateId)
        {
            if (templateId <= 0)
            {
                throw new System.Collections.Generic.KeyNotFoundException("Template Id should not be less than equal to 0.");
            }

            // Only active and unsealed shifts are returned, so only the current version of each
            // edited shift appears.
            var result = _context.Shifts.Where(x => x.IsActive == true && x.DateSealed == null && x.TemplateId == templateId).ToList();

            var shiftList = new List<IShift>();

            foreach (var shift in result)
            {
                var shiftObj = new Abstraction.Shift.Shift
                {
                    ShiftId = shift.ShiftId,
                    ShiftName = shift.ShiftName,
                    TemplateId = shift.TemplateId,
                    DaysOfWeek = shift.DaysOfWeek,
                    ShiftTimingId = shift.ShiftTimingId,
                    Rating = shift.Rating,
                    DateSealed = shift.DateSealed,
                    DisplayOrder = shift.DisplayOrder,
                    ChildAssociationCount = shift.ChildAssociationCount,
                    CreatedOn = shift.CreatedOn,
                    UpdatedOn = shift.UpdatedOn,
                    IsActive = shift.IsActive
                };

                shiftList.Add(shiftObj);
            }
            return shiftList;
        }

        /// <summary>
        /// Reads every shift specification with no filter and maps id and name only; an empty table
        /// yields an empty list.
        /// </summary>
        public List<IShiftSpecification> GetShiftSpecifications()
        {
            var result = _context.ShiftSpecifications.ToList();

            var shiftSpecifications = new List<IShiftSpecification>();

            if (result != null && result.Count() > 0)
            {
                foreach (var shiftSpecification in result)
                {
                    var shiftSpecificationObj = new Abstraction.Shift.ShiftSpecification
                    {
                        ShiftSpecificationId = shiftSpecification.ShiftSpecificationId,
                        ShiftSpecificationName = shiftSpecification.ShiftSpecificationName
                    };
                    shiftSpecifications.Add(shiftSpecificationObj);
                }
            }
            return shiftSpecifications;
        }

        /// <summary>
        /// Method for Geting shiftTimings
        /// </summary>
        /// <param name="shiftSpecificationId"></param>
        /// <returns></returns>
        public List<IShiftTiming> GetShiftTimingsByShiftSpecification(int shiftSpecificationId)
        {
            // A dynamic variable lets both query branches share one variable; it stays null when
            // neither branch runs.
            dynamic result = null;
            // Zero means every active timing, whatever its specification.
            if (shiftSpecificationId == 0)
                result = _context.ShiftTimings.Where(x => x.IsActive == true).ToList();
            else if (shiftSpecificationId >= 0)
                result = _context.ShiftTimings.Where(x => x.ShiftSpecificationId == shiftSpecificationId && x.IsActive == true).ToList();

            var shiftTimingList = new List<IShiftTiming>();

            // A negative specification id leaves result null, so an empty list is returned.
            if (result != null && result.Count > 0)
            {
                // Each dynamic item is cast to the ShiftTiming entity type for the loop.
                foreach (ShiftTiming shift in result)
                {
                    int associationCount = 0;
                    // Usage is counted live, with one query per timing, by counting active shifts
                    // that point at the timing; the stored rows carry no such count.
                    int count = _context.Shifts.Where(x => x.ShiftTimingId == shift.ShiftTimingId && x.IsActive == true).Count();
                    if (count > 0)
                        associationCount = count;

                    // ChildAssociationCount on the DTO is the live count just computed, so the
                    // caller can see whether DeleteShiftTimings would refuse.
                    var shiftTimingObj = new Abstraction.Shift.ShiftTiming
                    {
                        ShiftTimingId = shift.ShiftTimingId,
                        ShiftSpecificationId = shift.ShiftSpecificationId,
                        StartTime = shift.StartTime,
                        EndTime = shift.EndTime,
                        IsActive = shift.IsActive,
                        CreatedBy = shift.CreatedBy,
                        CreatedOn = shift.CreatedOn,
                        UpdatedBy = shift.UpdatedBy,
                        UpdatedOn = shift.UpdatedOn,
                        ChildAssociationCount = associationCount
                    };
                    shiftTimingList.Add(shiftTimingObj);
                }
            }

            return shiftTimingList;
        }

        /// <summary>
        /// AddShiftTimings
        /// </summary>
        /// <param name="shiftTiming"></param>
        /// <returns></returns>
        public IShiftTiming AddShiftTimings(IShiftTiming shiftTiming)
        {
            #region VALIDATION

            // A null timing is rejected with ArgumentNullException before anything is tracked.
            if (shiftTiming == null)
            {
                throw new ArgumentNullException(nameof(shiftTiming), "Shift Timing should not be null.");
            }

            #endregion VALIDATION

            // Only specification, start, end and CreatedBy are taken from the input; IsActive is
            // forced true and CreatedOn set to now.
            var shiftTimingObj = new ShiftTiming
            {
                ShiftSpecificationId = shiftTiming.ShiftSpecificationId,
                StartTime = shiftTiming.StartTime,
                EndTime = shiftTiming.EndTime,
                CreatedBy = shiftTiming.CreatedBy,
                UpdatedBy = null,
                CreatedOn = DateTime.Now,
                UpdatedOn = null,
                IsActive = true
            };
            // The timing is saved at once, which is why AddShift and UpdateShift can read its new
            // key straight after the call.
            var result = _context.ShiftTimings.Add(shiftTimingObj);

            _context.SaveChanges();

            // The generated key is written onto the caller's object, which is returned instead of
            // the entity.
            shiftTiming.ShiftTimingId = result.ShiftTimingId;

            return shiftTiming;
        }

        /// <summary>
        /// Method for Updating ShiftTiming
        /// </summary>
        /// <param name="shiftTiming"></param>
        /// <returns></returns>
        public IShiftTiming UpdateShiftTimings(IShiftTiming shiftTiming)
        {
            #region VALIDATION

            if (shiftTiming == null)
            {
                throw new System.Collections.Generic.KeyNotFoundException("Shift Timing should not be null.");
            }
            if (shiftTiming.ShiftTimingId <= 0)
            {
                throw new System.Collections.Generic.KeyNotFoundException("ShiftTimingId should not be less than equal to 0.");
            }

            #endregion VALIDATION

            // The timing is edited in place, unlike shifts, so every shift pointing at it sees the
            // new times.
            var result = _context.ShiftTimings.Find(shiftTiming.ShiftTimingId);

            // When no row has this id nothing is saved, no error is raised, and the input object
            // comes back unchanged.
            if (result != null)
            {
                result.ShiftSpecificationId = shiftTiming.ShiftSpecificationId;
                result.StartTime = shiftTiming.StartTime;
                result.EndTime = shiftTiming.EndTime;
                // IsActive comes from the input, so this method can also deactivate or reactivate
                // a timing.
                result.IsActive = shiftTiming.IsActive;
                result.UpdatedBy = shiftTiming.UpdatedBy;
                // CreatedBy and CreatedOn are left as stored; only the update stamp is refreshed.
                result.UpdatedOn = DateTime.Now;
                _context.SaveChanges();
            }

            return shiftTiming;
        }

        /// <summary>
        /// Deletes the ShiftTiming by id.
        /// </summary>
        /// <param name="id">the ShiftTiming id.</param>
        /// <returns>True on successful ShiftTiming deletion</returns>
        public bool DeleteShiftTimings(int id)
        {
            bool success = false;
            if (id <= 0)
            {
                throw new System.Collections.Generic.KeyNotFoundException("ShiftTimingId should not be less than equal to 0.");
            }

            var result = _context.ShiftTimings.Find(id);

            if (result == null)
            {
                throw new System.Collections.Generic.KeyNotFoundException();
            }

            // Any active shift still using this timing blocks deletion.
            var shiftList = _context.Shifts.Where(x => x.ShiftTimingId == id && x.IsActive == true);

            if (shiftList != null && shiftList.Count() > 0)
            {
                // The refusal is a plain Exception whose message tells the user to detach the
                // shifts first.
                throw new Exception("Shifts are associated with the selected Shift Timings, remove association with Shifts and then try to delete.");
            }

            // Soft delete: the timing row remains, with IsActive cleared, and drops out of
            // GetShiftTimingsByShiftSpecification.
            result.IsActive = false;
            result.UpdatedOn = DateTime.Now;

            _context.SaveChanges();

            success = true;

            return success;
        }
        /// <summary>
        /// Mthod for Starting Shift
        /// </summary>
        /// <param name="employeeId"></param>
        /// <param name="userId"></param>
        /// <returns>Returns Start Message</returns>
        public List<string> StartShift(int employeeId, int userId)
        {
            // Collects user-facing lines; an empty list at the end means the check-in was accepted
            // without remarks.
            List<string> messages = new List<string>();
            if (employeeId <= 0)
            {
                throw new System.Collections.Generic.KeyNotFoundException("Employee Id should not be less than equal to 0.");
            }
            if (userId <= 0)
            {
                throw new System.Collections.Generic.KeyNotFoundException("User Id should not be less than equal to 0.");
            }
            // Find reads the employee entity; inactive employees are reported as not available.
            var employee = _context.Employees.Find(employeeId);
            if (employee == null || employee.IsActive == false)
            {
                throw new System.Collections.Generic.KeyNotFoundException("Employee not available.");
            }

            //find if the current employee is already checked in
            Punch punch = _context.Punches.Where(e => e.EmployeeID == employee.EmployeeID).OrderByDescending(p => p.PunchDateTime).FirstOrDefault();

            // With no punch history a placeholder with an empty direction is used, so the
            // direction test below sees no IN and the check-in proceeds.
            if (punch == null)
                punch = new Punch() { PunchDirection = string.Empty, UserName = string.Empty };
            // Contains is a substring test on the latest punch's direction, so any direction text
            // containing IN counts as already checked in.
            if (punch != null && punch.PunchDirection.Contains("IN"))
            {
                messages.Add("The current employee is already checked in.");
                messages.Add("Please choose a different action.");
            }
            else
            {
                // The entity is copied into the Abstraction employee type that SignInEmployee and
                // the labor-law checks expect.
                var e = new Abstraction.Employee.Employee()
                {
                    EmployeeID = employee.EmployeeID,
                    FirstName = employee.FirstName,
                    MiddleName = employee.MiddleName,
                    LastName = employee.LastName,
                    DOB = employee.DOB,
                    Gender = employee.Gender,
                    ADPFileNo = employee.ADPFileNo,
                    Rating = employee.Rating,
                    ADPStatus = employee.ADPStatus,
                    IsCollegeStudent = employee.IsCollegeStudent,
                    IsActive = employee.IsActive
                };

                // SignInEmployee does the validation and saves the punch only when the result is
                // valid.
                var info = SignInEmployee(e, userId);
                if(info == null)
                {
                    messages.Add("Invalid Employee.");
                    return messages;
                }
                // Full name is first and last name only; the middle name is not used in messages.
                var fullName = employee.FirstName + " " + employee.LastName;


                // Invalid results other than LateArrival are explained here and end the method. An
                // invalid LateArrival skips this block and is handled by the switch below.
                if (!info.IsValid && info.PunchResult != MelnoLio.Abstraction.AdminConfiguration.LaborNotificationType.LateArrival)
                {
                    // Results not named here add no reason line, but still get the not-checked-in
                    // line below.
                    switch (info.PunchResult)
                    {
                        case MelnoLio.Abstraction.AdminConfiguration.LaborNotificationType.NoShift:
                            messages.Add(fullName + " is not scheduled to work.");
                            break;
                        case MelnoLio.Abstraction.AdminConfiguration.LaborNotificationType.ExistingIssuesForEmployee:
                            messages.Add(fullName + " has existing issues.");
                            break;
                        case MelnoLio.Abstraction.AdminConfiguration.LaborNotificationType.PremInShift:
                            messages.Add(fullName + " has attempted to check in before they were scheduled.");
                            // ScheduledTime is formatted with the default ToString of its type, so
                            // the text follows the server culture.
                            messages.Add("Scheduled check-in time was " + info.ScheduledTime.ToString() + ".");
                            break;
                        case MelnoLio.Abstraction.AdminConfiguration.LaborNotificationType.PremInShiftProcessed:
                            messages.Add(fullName + " has attempted to check in before they were scheduled.");
                            messages.Add("Scheduled check-in time was " + info.ScheduledTime.ToString() + ".");
                            break;
                        case MelnoLio.Abstraction.AdminConfiguration.LaborNotificationType.PremInShift7days:
                            messages.Add(fullName + " attempting to check in prior to scheduled shift at " + info.ScheduledTime.ToString());
                            break;
                    }
                    messages.Add("Employee was not successfully checked in.");
                    // PremInShift7days is the only result here that does not send the employee to
                    // the issue desk.
                    if (info.PunchResult != MelnoLio.Abstraction.AdminConfiguration.LaborNotificationType.PremInShift7days)
                    {
                        messages.Add("Please refer them to the issue desk.");
                    }
                    return messages;
                }

                // Only LateArrival adds text when the punch was valid, so other valid results
                // return an empty list.
                switch (info.PunchResult)
                {
                    case MelnoLio.Abstraction.AdminConfiguration.LaborNotificationType.LateArrival:
                        messages.Add(fullName + " is late.");
                        messages.Add("Scheduled check-in time was " + info.ScheduledTime.ToString() + ".");
                        // A late arrival that failed validation also gets the issue desk line, but
                        // not the not-checked-in line.
                        if (!info.IsValid)
                        {
                            messages.Add("Please refer them to the issue desk.");
                        }
                        break;
                }
            }
            return messages;
        }

        /// <summary>
        /// Decides whether a check-in is allowed and records the punch if so, returning the
        /// labor-law verdict.
        /// </summary>
        public PunchValidity SignInEmployee(Abstraction.Employee.Employee e, int userId)
        {
            PunchValidity punchResult = null;

            // The helper repository shares this context and email service, so its reads see the
            // same tracked data.
            LaborLawsRepository labourLawRepository = new LaborLawsRepository(_context, EmailService);

            // One timestamp is taken and used for the department lookup, the notifications,
            // validation and the stored punch, so they all agree.
            DateTime punchTime = DateTime.Now;

            int departmentId = labourLawRepository.GetCurrentDepartmentOfEmployee(e, punchTime);

            // Notifications are processed before validation, so they run whether or not the punch
            // is accepted.
            labourLawRepository.ProcessPuchInMailNotifications(e, punchTime, userId, departmentId);

            // The punch entity is built before validation but only added to the context if
            // validation passes.
            Punch punch = new Punch
            {
                EmployeeID = e.EmployeeID,
                PunchDateTime = punchTime,
                DepartmentId = departmentId,
                PunchDirection = "IN",
                UserName = _context.Users.Find(userId).UserName
            };

            punchResult = labourLawRepository.ValidatePunchIn(e, punchTime, userId, departmentId);

            // Nothing is written for an invalid punch; the caller gets the PunchValidity and
            // reports the reason.
            if (punchResult.IsValid)
            {
                _context.Punches.Add(punch);
                _context.SaveChanges();
            }

            return punchResult;
        }
        /// <summary>
        /// Mthod for End Shift
        /// </summary>
        /// <param name="employeeId"></param>
        /// <param name="userId"></param>
        /// <returns>Returns List of Shift Messages</returns>
        public List<IShiftMessages> EndShift(int employeeId, int userId)
        {
            // Collects typed messages for the caller; Type 1 marks the already-checked-out case, 2
            // the hours summary and 3 the long-shift warning.
            List<IShiftMessages> shiftMsgs = new List<IShiftMessages>();
            if (employeeId <= 0)
            {
                throw new System.Collections.Generic.KeyNotFoundException("Employee Id should not be less than equal to 0.");
            }
            if (userId <= 0)
            {
                throw new System.Collections.Generic.KeyNotFoundException("User Id should not be less than equal to 0.");
            }
            var employee = _context.Employees.Find(employeeId);
            if (employee == null || employee.IsActive == false)
            {
                throw new System.Collections.Generic.KeyNotFoundException("Employee not available.");
            }

            // The latest punch of any direction decides whether the employee is already checked
            // out.
            Punch punch = _context.Punches.Where(e => e.EmployeeID == employee.EmployeeID).OrderByDescending(p => p.PunchDateTime).FirstOrDefault();

            // Without punch history a placeholder with an empty direction lets the method continue
            // to GetLastPunch, which then finds no punch.
            if (punch == null)
                punch = new Punch() { PunchDirection = string.Empty, UserName = string.Empty };

            // Contains is a substring test, so any direction text containing OUT counts as already
            // checked out.
            if (punch != null && punch.PunchDirection.Contains("OUT"))
            {
                Abstraction.Shift.ShiftMessages shiftMessages = new Abstraction.Shift.ShiftMessages();
                shiftMessages.Type = 1;
                shiftMessages.Message = "The current employee is already checked out.";
                shiftMsgs.Add(shiftMessages);

                shiftMessages = new Abstraction.Shift.ShiftMessages();
                shiftMessages.Type = 1;
                shiftMessages.Message = "Please choose a different action.";
                shiftMsgs.Add(shiftMessages);
            }
            else
            {
                string departmentName;
                double HoursWorkedThisWeek;

                // GetLastPunch returns the latest punch and fills the department name and the
                // hours already worked since the pay week began.
                Punch lastIn = GetLastPunch(employee, out departmentName, out HoursWorkedThisWeek);

                // With no punch on record the list stays empty; this method never writes a punch.
                if (lastIn != null)
                {
                    DateTime punchTime = DateTime.Now;
                    // Both ends are cut to whole minutes before subtracting. Example: in at
                    // 08:05:40 and now 14:20:10 become 08:05 and 14:20, giving 6.25 hours.
                    punchTime = new DateTime(punchTime.Year, punchTime.Month, punchTime.Day, punchTime.Hour, punchTime.Minute, 0);
                    DateTime sessionStart = lastIn.PunchDateTime;
                    sessionStart = new DateTime(sessionStart.Year, sessionStart.Month, sessionStart.Day, sessionStart.Hour, sessionStart.Minute, 0);
                    double HoursWorkedToday = (punchTime - sessionStart).TotalHours;
                    // Sessions of six hours or more lose half an hour, so 6.25 becomes 5.75 while
                    // 5.9 stays 5.9.
                    if (HoursWorkedToday >= 6)
                        HoursWorkedToday -= .5; //take off lunch break
                    // The weekly total adds today's adjusted session to the hours computed by the
                    // punch calculator.
                    double TotalHours = HoursWorkedThisWeek + HoursWorkedToday;

                    // The 18-hour test uses the figure after the half-hour deduction, so a raw
                    // 18.4 hours (17.9 after deduction) still gets the normal summary.
                    if (HoursWorkedToday > 18)
                    {
                        Abstraction.Shift.ShiftMessages shiftMessages = new Abstraction.Shift.ShiftMessages();
                        shiftMessages.Type = 3;
                        // This warning uses the untruncated times, rounded to one decimal, and the
                        // check-in date in month/day/year form.
                        shiftMessages.Message = employee.FirstName + " " + employee.LastName + " checked in at " + lastIn.PunchDateTime.ToString("M/d/yyyy", CultureInfo.InvariantCulture) + ", making this shift " + Math.Round((DateTime.Now - lastIn.PunchDateTime).TotalHours, 1).ToString() + " hours long. If this is incorrect, please enter the actual check-out time below.";
                        shiftMsgs.Add(shiftMessages);
                    }
                    else
                    {
                        Abstraction.Shift.ShiftMessages shiftMessages = new Abstraction.Shift.ShiftMessages();
                        shiftMessages.Type = 2;
                        shiftMessages.EmployeeName = employee.FirstName + " " + employee.LastName;
                        shiftMessages.DepartmentWorked = departmentName;
                        // The date is the current day in invariant month/day/year form, so it does
                        // not vary with server culture.
                        shiftMessages.DateWorked = punchTime.ToString("M/d/yyyy", CultureInfo.InvariantCulture);
                        shiftMessages.FromTime = lastIn.PunchDateTime.ToShortTimeString();
                        shiftMessages.ToTime = punchTime.ToShortTimeString();
                        // The #0.00 format always gives two decimals and at least one whole digit,
                        // so 0.5 becomes 0.50.
                        shiftMessages.HoursWorked = HoursWorkedToday.ToString("#0.00");
                        shiftMessages.TotalHours = TotalHours.ToString("#0.00");
                        shiftMsgs.Add(shiftMessages);
                    }
                }
            }
            return shiftMsgs;
        }

        /// <summary>
        /// Returns the employee's latest punch and, through out parameters, today's department name
        /// and the hours worked so far this pay week.
        /// </summary>
        public Punch GetLastPunch(Employee employee, out string departmentName, out double HoursWorkedThisWeek)
        {
            // Defaults apply when nothing is found: an empty department name and zero hours.
            departmentName = "";
            HoursWorkedThisWeek = 0;
            // DateTime.Today is midnight, so the whole first day of the pay week is included.
            DateTime weekStart = DateTime.Today;
            while (weekStart.DayOfWeek != Common.CommonSettings.PayPeriodStart) //start the week based on the pay period start day determined at configtaion
                weekStart = weekStart.AddDays(-1);

            // All punches since the week start, oldest first, are what the punch calculator works
            // on.
            List<Punch> punchEvents = _context.Punches.Where(p => p.EmployeeID == employee.EmployeeID && p.PunchDateTime >= weekStart).OrderBy(p => p.PunchDateTime).ToList();


            Punch punch = _context.Punches.Where(p => p.EmployeeID == employee.EmployeeID).OrderByDescending(p => p.PunchDateTime).FirstOrDefault();
            // A schedule deviation for this employee whose actual start or end falls today takes
            // precedence for the department name.
            ScheduleDeviation force = _context.ScheduleDeviations.Where(d => d.PunchIssue.EmployeeId == employee.EmployeeID
                    && (DbFunctions.TruncateTime(d.ActualStart.Value) == DateTime.Today || DbFunctions.TruncateTime(d.ActualEnd.Value) == DateTime.Today)).FirstOrDefault();
            if (force != null)
            {
                departmentName = force.Department.DepartmentName;
            }
            else
            {
                // Without a deviation, the approved schedule entry starting today is used; if
                // several exist, the one whose template starts first wins.
                ProposedScheduleEntry scheduleEntry = _context.ProposedScheduleEntries.Where(s => s.IsApproved == true && s.EmployeeID == employee.EmployeeID && DbFunctions.TruncateTime(s.StartDate) == DateTime.Today).OrderBy(s => s.Shift.ScheduleTemplate.StartDate).FirstOrDefault();
                if (scheduleEntry != null)
                    departmentName = scheduleEntry.Shift.ScheduleTemplate.Department.DepartmentName;
            }
            // Weekly hours come entirely from PunchCalculator over the punches loaded above.
            PunchCalculator pc = new PunchCalculator(punchEvents);
            HoursWorkedThisWeek = pc.HoursWorked;
            return punch;
        }

        /// <summary>
        /// Method for Verifying EmployeeEndShift
        /// </summary>
        /// <param name="employeeId"></param>
        /// <param name="userId"></param>
        /// <returns>Returns List of Shift Messages</returns>
        public List<IShiftMessages> VerifyEmployeeEndShift(int employeeId, int userId, string badgeNumber, DateTime punchTime)
        {
            // Messages here use Type 4 for a rejected badge and Type 5 for every check-out remark.
            List<IShiftMessages> shiftMsgs = new List<IShiftMessages>();
            if (employeeId <= 0)
            {
                throw new System.Collections.Generic.KeyNotFoundException("Employee Id should not be less than equal to 0.");
            }
            if (userId <= 0)
            {
                throw new System.Collections.Generic.KeyNotFoundException("User Id should not be less than equal to 0.");
            }
            // A null or empty badge number is rejected before any lookup.
            if (string.IsNullOrEmpty(badgeNumber))
            {
                throw new System.Collections.Generic.KeyNotFoundException("Badge Number should not be null.");
            }

            var employee = _context.Employees.Find(employeeId);
            if (employee == null || employee.IsActive == false)
            {
                throw new System.Collections.Generic.KeyNotFoundException("Employee not available.");
            }

            // GetBadge matches on the database side, so its collation decides the first match.
            var badge = GetBadge(badgeNumber);
            // The second test repeats the match in C#, where string comparison is ordinal and
            // case-sensitive. The database match may follow a case-insensitive collation. The
            // badge has to be the employee's own.
            if (badge == null || badge.BadgeID != badgeNumber || badge.ADPFileNo != employee.ADPFileNo)
            {
                Abstraction.Shift.ShiftMessages shiftMessages = new Abstraction.Shift.ShiftMessages();
                shiftMessages.Type = 4;
                // The reply does not say whether the badge was unknown or belonged to someone
                // else.
                shiftMessages.Message = "Invalid employee ID.";
                shiftMsgs.Add(shiftMessages);
                return shiftMsgs;
            }

            // The entity is copied into the Abstraction employee type that SignOutEmployee and the
            // labor-law checks expect.
            var e = new Abstraction.Employee.Employee
            {
                EmployeeID = employee.EmployeeID,
                FirstName = employee.FirstName,
                MiddleName = employee.MiddleName,
                LastName = employee.LastName,
                DOB = employee.DOB,
                Gender = employee.Gender,
                ADPFileNo = employee.ADPFileNo,
                Rating = employee.Rating,
                ADPStatus = employee.ADPStatus,
                IsCollegeStudent = employee.IsCollegeStudent,
                IsActive = employee.IsActive
            };
            // The caller chooses punchTime, which lets a corrected check-out time be recorded
            // rather than the current time.
            var info = SignOutEmployee(e, userId, punchTime);

            // A null result yields an empty list, the same as a valid punch with no remarks.
            if (info != null)
            {
                var fullName = employee.FirstName + " " + employee.LastName;

                // Every invalid result ends with the not-checked-out and issue desk lines, after
                // any reason lines from the switch.
                if (!info.IsValid)
                {
                    switch (info.PunchResult)
                    {
                        case MelnoLio.Abstraction.AdminConfiguration.LaborNotificationType.NoShift:
                            {
                                Abstraction.Shift.ShiftMessages shiftMessages = new Abstraction.Shift.ShiftMessages();
                                shiftMessages.Type = 5;
                                shiftMessages.Message = fullName + " is not scheduled to work.";
                                shiftMsgs.Add(shiftMessages);
                                break;
                            }
                        case MelnoLio.Abstraction.AdminConfiguration.LaborNotificationType.ExistingIssuesForEmployee:
                            {
                                Abstraction.Shift.ShiftMessages shiftMessages = new Abstraction.Shift.ShiftMessages();
                                shiftMessages.Type = 5;
                                shiftMessages.Message = fullName + " has existing issues.";
                                shiftMsgs.Add(shiftMessages);
                                break;
                            }
                        case MelnoLio.Abstraction.AdminConfiguration.LaborNotificationType.PostOutShift:
                            {
                                Abstraction.Shift.ShiftMessages shiftMessages = new Abstraction.Shift.ShiftMessages();
                                shiftMessages.Type = 5;
                                shiftMessages.Message = fullName + " has attempted to check out before they were scheduled.";
                                shiftMsgs.Add(shiftMessages);
                                shiftMessages = new Abstraction.Shift.ShiftMessages();
                                shiftMessages.Type = 5;
                                // ScheduledTime uses the default ToString of its type, so its text
                                // follows the server culture.
                                shiftMessages.Message = "Scheduled check-out time was " + info.ScheduledTime.ToString() + ".";
                                shiftMsgs.Add(shiftMessages);
                                break;
                            }
                        case MelnoLio.Abstraction.AdminConfiguration.LaborNotificationType.LateDeparture:
                            {
                                Abstraction.Shift.ShiftMessages shiftMessages = new Abstraction.Shift.ShiftMessages();
                                shiftMessages.Type = 5;
                                shiftMessages.Message = fullName + " is late checking out.";
                                shiftMsgs.Add(shiftMessages);
                                shiftMessages = new Abstraction.Shift.ShiftMessages();
                                shiftMessages.Type = 5;
                                shiftMessages.Message = "Scheduled check-out time was " + info.ScheduledTime.ToString() + ".";
                                shiftMsgs.Add(shiftMessages);
                                break;
                            }
                    }
                    Abstraction.Shift.ShiftMessages sMessages = new Abstraction.Shift.ShiftMessages();
                    sMessages.Type = 5;
                    sMessages.Message = "Employee was not successfully checked out.";
                    shiftMsgs.Add(sMessages);
                    sMessages = new Abstraction.Shift.ShiftMessages();
                    sMessages.Type = 5;
                    sMessages.Message = "Please refer them to the issue desk.";
                    shiftMsgs.Add(sMessages);
                    return shiftMsgs;
                }
                // For valid punches only the cases listed add text; any other valid result returns
                // an empty list.
                switch (info.PunchResult)
                {
                    case MelnoLio.Abstraction.AdminConfiguration.LaborNotificationType.LateDeparture:
                        Abstraction.Shift.ShiftMessages shiftMessages = new Abstraction.Shift.ShiftMessages();
                        shiftMessages.Type = 5;
                        shiftMessages.Message = fullName + " is late checking out.";
                        shiftMsgs.Add(shiftMessages);
                        shiftMessages = new Abstraction.Shift.ShiftMessages();
                        shiftMessages.Type = 5;
                        shiftMessages.Message = "Scheduled check-out time was " + info.ScheduledTime.ToString() + ".";
                        shiftMsgs.Add(shiftMessages);
                        break;
                    case MelnoLio.Abstraction.AdminConfiguration.LaborNotificationType.Success:
                        Abstraction.Shift.ShiftMessages sMessages = new Abstraction.Shift.ShiftMessages();
                        sMessages.Type = 5;
                        sMessages.Message = "Employee was not successfully checked out.";
                        shiftMsgs.Add(sMessages);
                        sMessages = new Abstraction.Shift.ShiftMessages();
                        sMessages.Type = 5;
                        sMessages.Message = "Please refer them to the issue desk.";
                        shiftMsgs.Add(sMessages);
                        break;
                }
                return shiftMsgs;
            }
            return shiftMsgs;
        }
        /// <summary>
        /// Decides whether a check-out is allowed, records the punch if so, and passes it to punch
        /// processing.
        /// </summary>
        public PunchValidity SignOutEmployee(Abstraction.Employee.Employee e, int userId, DateTime punchTime)
        {
            PunchValidity punchResult = null;
            // Both helper repositories share this context, so the punch saved below is visible to
            // the processing step.
            LaborLawsRepository lr = new LaborLawsRepository(_context, EmailService);
            PunchManagerRepository punchManagerRepository = new PunchManagerRepository(_context);

            // Unlike SignInEmployee, the department and validation use the caller's punchTime
            // rather than the clock.
            int departmentId = lr.GetCurrentDepartmentOfEmployee(e, punchTime);

            // Check-out notifications run before validation, so they are sent whether or not the
            // punch is accepted.
            lr.ProcessPuchOutMailNotifications(e, punchTime);

            Punch punch = new Punch
            {
                EmployeeID = e.EmployeeID,
                PunchDateTime = punchTime,
                DepartmentId = departmentId,
                PunchDirection = "OUT",
                UserName = _context.Users.Find(userId).UserName
            };
            
            punchResult = lr.ValidatePunchOut(e, punchTime);

            // Only a valid punch is added and saved; an invalid one leaves the database untouched.
            if (punchResult.IsValid)
            {
                _context.Punches.Add(punch);
                _context.SaveChanges();

                // PunchId is filled in by SaveChanges, so processing must come after the save.
                var punchId = punch.PunchId;
                punchManagerRepository.PunchDataProcessing(punchId, e.EmployeeID);
            }

            return punchResult;
        }
        #region Badge REALTED METHODS & PROPERTIES
        /// <summary>
        /// Method for Getting Badge
        /// </summary>
        /// <param name="badgeNumber"></param>
        /// <returns></returns>
        public EmployeeBadge GetBadge(string badgeNumber)
        {
            // Returns the first badge with that BadgeID, or null when none matches.
            return _context.EmployeeBadges.Where(b => b.BadgeID == badgeNumber).FirstOrDefault();
        }
        #endregion
        /// <summary>
        /// Method for Get all Perfect Attendance Employees
        /// </summary>
        /// <param name="_startDate"></param>
        /// <param name="_endDate"></param>
        /// <returns>Returns List of EmpCheckInOutReasonnotes</returns>
        public List<IEmpCheckInOutReasonnote> GetPerfectAttendanceForEmployee(DateTime _startDate, DateTime _endDate, int employeeid)
        {
            var empChkinOutReasonnoteList = new List<IEmpCheckInOutReasonnote>();

            var startDate = _startDate;
            var endDate = _endDate;

            // Only a start date exactly equal to today's midnight triggers this; a start date with
            // a time of day is used as given.
            if (_startDate == DateTime.Now.Date)
            {
                // The first Season row stands in for the current season; at least one season must
                // exist, since its StartDate is read directly.
                var seasonObj = _context.Seasons.FirstOrDefault();
                startDate = seasonObj.StartDate.Date;
                // The range then runs from that season's start through today.
                endDate = DateTime.Now.Date;
            }


            // Reason notes whose text is one of these values cost an employee perfect attendance.
            List<string> reasonNonPAlist = new List<string>() { "transportation problem", "name badge", "just late", "overslept", "personal", "traffic", "other" };

            //get employee
            var employeeList = new List<Employee>();
            // A positive id selects that one employee even if inactive; otherwise every active
            // employee is reported.
            if (employeeid > 0)
            {
                employeeList = _context.Employees.Where(e => e.EmployeeID == employeeid).ToList();
            }
            else
            {
                employeeList = _context.Employees.Where(e => e.IsActive == true).ToList();
            }

            foreach (var employee in employeeList)
            {
                // CheckinTime holds the range start, not a real check-in, and the name is written
                // last name first.
                var empChkinOutReasonnoteObj = new Abstraction.Shift.EmpCheckInOutReasonnote
                {
                    EmployeeId = employee.EmployeeID,
                    EmployeeName = employee.LastName + " " + employee.FirstName,
                    CheckinTime = startDate.Date,
                    PerfectAttendance = (IsReasonQualifyForPerfectAttendance(employee, reasonNonPAlist, startDate, endDate) ? "Yes" : "No")
                };
                empChkinOutReasonnoteList.Add(empChkinOutReasonnoteObj);
            }

            return empChkinOutReasonnoteList;
        }

        /// <summary>
        /// Method for Get the IsReasonQualifyForPerfectAttendance
        /// </summary>
        /// <param name="employee"></param>
        /// <param name="reasonNonPAlist"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns>Returns IsReasonQualifyForPerfectAttendance</returns>
        private bool IsReasonQualifyForPerfectAttendance(Employee employee, List<string> reasonNonPAlist, DateTime startDate, DateTime endDate)
        {
            // Starts false, so the method returns true only when both checks find nothing.
            bool result = false;

            //Check for Underdocumented issues            
            var underDocumentList = _context.CheckInOutReasonnotes.Where(c => DbFunctions.TruncateTime(c.CheckinTime) >= DbFunctions.TruncateTime(startDate) && DbFunctions.TruncateTime(c.CheckinTime) <= DbFunctions.TruncateTime(endDate) && c.ADPFileNo == employee.ADPFileNo && reasonNonPAlist.Contains(c.Reasonnote)).ToList();
            // A single matching note is enough to disqualify, and the punch issue check is then
            // skipped.
            if (underDocumentList.Count > 0)
            {
                return result;
            }
            else
            {
                // Punch issues created in the range with category 11 or 14 are the second
                // disqualifier.
                var employeeLateOrEarlyLeaveList = _context.PunchIssues.Where(p => p.EmployeeId == employee.EmployeeID && DbFunctions.TruncateTime(p.CreatedOn) >= startDate && DbFunctions.TruncateTime(p.CreatedOn) <= endDate && (p.IssueCategoryId == 11 || p.IssueCategoryId == 14)).ToList();

                if (employeeLateOrEarlyLeaveList.Count == 0)
                {
                    result = true;
                }

                return result;
            }
        }

        /// <summary>
        /// Method for Get all PerfectAttendance Employees
        /// </summary>
        /// <param name="_startDate"></param>
        /// <param name="_endDate"></param>
        /// <returns>Returns List of EmpCheckInOutReasonnote</returns>
        public List<IEmpCheckInOutReasonnote> GetPerfectAttendanceCheckInOutReasonnote(DateTime _startDate, DateTime _endDate, int employeeid)
        {
            // The id must be positive; an employee who is not found gives a file number of 0 from
            // FirstOrDefault, which then matches no notes.
            if (employeeid <= 0)
            {
                throw new System.Collections.Generic.KeyNotFoundException("Employee Id should not be less than equal to 0.");
            }

            int empAdpfileno = _context.Employees.Where(x => x.EmployeeID == employeeid).Select(x => x.ADPFileNo).FirstOrDefault();

            var empChkinOutReasonnoteList = new List<IEmpCheckInOutReasonnote>();

            var startDate = _startDate;
            var endDate = _endDate;

            // Same default as GetPerfectAttendanceForEmployee: a start of today's midnight widens
            // the range to the first season's start through today.
            if (_startDate == DateTime.Now.Date)
            {
                var seasonObj = _context.Seasons.FirstOrDefault();
                startDate = seasonObj.StartDate.Date;
                endDate = DateTime.Now.Date;
            }

            List<string> reasonNonPAlist = new List<string>() { "transportation problem", "name badge", "just late", "overslept", "personal", "traffic", "other" };

            // Returns the notes that disqualify this employee: in range on whole days, with the
            // employee's file number and a reason from the list.
            var employeeList = _context.CheckInOutReasonnotes.Where(c => DbFunctions.TruncateTime(c.CheckinTime) >= DbFunctions.TruncateTime(startDate) && DbFunctions.TruncateTime(c.CheckinTime) <= DbFunctions.TruncateTime(endDate) && c.ADPFileNo == empAdpfileno && reasonNonPAlist.Contains(c.Reasonnote)).OrderBy(x => x.EmployeeName).Distinct().ToList();

            foreach (var employee in employeeList)
            {
                // Each note is copied into the Abstraction DTO, field by field.
                var empChkinOutReasonnoteObj = new Abstraction.Shift.EmpCheckInOutReasonnote
                {
                    ReasonId = employee.ReasonId,
                    ADPFileNo = employee.ADPFileNo,
                    DepartmentId = employee.DepartmentId,
                    DepartmentName = employee.DepartmentName,
                    EmployeeName = employee.EmployeeName,
                    Emailsubject = employee.Emailsubject,
                    CheckinTime = employee.CheckinTime,
                    Reasonnote = employee.Reasonnote,
                    UserId = employee.UserId,
                    CreatedDate = employee.CreatedDate
                };

                empChkinOutReasonnoteList.Add(empChkinOutReasonnoteObj);
            }
            return empChkinOutReasonnoteList;
        }

        /// <summary>
        /// Method for Getting all NPA Punchissue notes
        /// </summary>
        /// <param name="_startDate"></param>
        /// <param name="_endDate"></param>
        /// <returns>Returns List of PunchIssue</returns>
        public List<Abstraction.Issue.PunchIssue> GetPerfectAttendancepunchissuenote(DateTime _startDate, DateTime _endDate, int employeeid)
        {
            // The id must be positive; a non-positive id raises KeyNotFoundException before
            // querying.
            if (employeeid <= 0)
            {
                throw new System.Collections.Generic.KeyNotFoundException("Employee Id should not be less than equal to 0.");
            }

            int empAdpfileno = _context.Employees.Where(x => x.EmployeeID == employeeid).Select(x => x.ADPFileNo).FirstOrDefault();

            var punchIssuesList = new List<Abstraction.Issue.PunchIssue>();

            var startDate = _startDate;
            var endDate = _endDate;

            if (_startDate == DateTime.Now.Date)
            {
                var seasonObj = _context.Seasons.FirstOrDefault();
                startDate = seasonObj.StartDate.Date;
                endDate = DateTime.Now.Date;
            }

            List<string> reasonNonPAlist = new List<string>() { "transportation problem", "name badge", "just late", "overslept", "personal", "traffic", "other" };

            // These are the punch issues that break perfect attendance in
            // IsReasonQualifyForPerfectAttendance: categories 11 and 14 created in the range.
            var employeeList = _context.PunchIssues.Where(p => p.EmployeeId == employeeid && DbFunctions.TruncateTime(p.CreatedOn) >= startDate && DbFunctions.TruncateTime(p.CreatedOn) <= endDate && (p.IssueCategoryId == 11 || p.IssueCategoryId == 14)).ToList();

            foreach (var employee in employeeList)
            {
                // Every issue belongs to the same employee, so each pass looks up that employee
                // again and throws if it is gone.
                var empobj = _context.Employees.Find(employee.EmployeeId);
                if (empobj == null)
                {
                    throw new System.Collections.Generic.KeyNotFoundException("No such employeeId exist in a system.");
                }
                // The resolver is looked up by ResolvedBy and used only when ResolvedBy is set.
                var user = _context.Users.Find(employee.ResolvedBy);

                var punchIssuesObj = new Abstraction.Issue.PunchIssue
                {
                    PunchIssueId = employee.PunchIssueId,
                    EmployeeId = employee.EmployeeId,
                    ADPFileNo = empobj.ADPFileNo,
                    EmployeeFullName = empobj.FirstName + " " + empobj.LastName,
                    EmployeeHomeDepartment = _context.Departments.Where(x => x.ADPCode == empobj.HomeDepartment).Select(x => x.DepartmentName).FirstOrDefault(),
                    NotificationTypeId = employee.NotificationTypeId,
                    CreatedOn = employee.CreatedOn,
                    IssuesNotes = employee.IssuesNotes,
                    IsResolved = employee.IsResolved,
                    ResolvedBy = employee.ResolvedBy,
                    ResolvedByName = employee.ResolvedBy == null ? "" : user.FirstName + " " + user.LastName,
                    ResolvedDate = employee.ResolvedDate,
                    IssueReasonId = employee.IssueReasonId,
                    IssueCategoryId = employee.IssueCategoryId,
                    IssueCategoryDetail = employee.IssueCategoryDetail,
                    ShiftTypeId = employee.ShiftTypeId
                };
                punchIssuesList.Add(punchIssuesObj);
            }
            return punchIssuesList;
        }
        #region GET REASON NOTE SECTION
        /// <summary>
        /// Lists reason notes for a department, either for one day or for the seven days starting
        /// at selectedWeek, with the matching shift times added.
        /// </summary>
        public List<IEmpCheckInOutReasonnote> GetCheckInOutReasonnote(int departmentId, DateTime selectedWeek, bool isWeek)
        {
            // The department id must be positive.
            if (departmentId <= 0)
            {
                throw new System.Collections.Generic.KeyNotFoundException("Department Id should not be less than equal to 0.");
            }

            var empChkinOutReasonnoteList = new List<IEmpCheckInOutReasonnote>();

            var checkInOutReasonnotes = new List<CheckInOutReasonnote>();

            if (isWeek)
            {
                // The end is exclusive, so a week covers seven days. Example: a selectedWeek on the
                // 1st gives notes from the 1st through the 7th, and the 8th is left out.
                var endDate = selectedWeek.AddDays(7);
                checkInOutReasonnotes = _context.CheckInOutReasonnotes.Where(c => c.DepartmentId == departmentId && DbFunctions.TruncateTime(c.CheckinTime) >= DbFunctions.TruncateTime(selectedWeek) && DbFunctions.TruncateTime(c.CheckinTime) < DbFunctions.TruncateTime(endDate)).OrderBy(x => x.EmployeeName).Distinct().ToList();
            }
            else
            {
                // Without isWeek only notes whose check-in falls on the same calendar day as
                // selectedWeek are returned.
                checkInOutReasonnotes = _context.CheckInOutReasonnotes.Where(c => c.DepartmentId == departmentId && DbFunctions.TruncateTime(c.CheckinTime) == DbFunctions.TruncateTime(selectedWeek)).OrderBy(x => x.EmployeeName).Distinct().ToList();
            }

            foreach (var Chkinout in checkInOutReasonnotes)
            {
                // The employee is found by file number, and the note's shift is looked up through
                // that employee.
                var employee = _context.Employees.Where(e => e.ADPFileNo == Chkinout.ADPFileNo).FirstOrDefault();
                // A premature check-in falls before its shift starts, so no entry covers that
                // time. For that subject the first entry that starts after the check-in is used.
                var shift = _context.ProposedScheduleEntries.Where(p => p.EmployeeID == employee.EmployeeID && ((p.StartDate <= Chkinout.CheckinTime && p.EndDate > Chkinout.CheckinTime) || (Chkinout.Emailsubject == "HR Premature Check-In" && p.StartDate > Chkinout.CheckinTime))).OrderBy(ps => ps.StartDate).FirstOrDefault();

                var empChkinOutReasonnoteObj = new Abstraction.Shift.EmpCheckInOutReasonnote
                {
                    ADPFileNo = Chkinout.ADPFileNo,
                    CheckinTime = Chkinout.CheckinTime,
                    CreatedDate = Chkinout.CreatedDate,
                    DepartmentId = Chkinout.DepartmentId,
                    DepartmentName = Chkinout.DepartmentName,
                    Emailsubject = Chkinout.Emailsubject,
                    EmployeeName = Chkinout.EmployeeName,
                    ReasonId = Chkinout.ReasonId,
                    Reasonnote = Chkinout.Reasonnote,
                    UserId = Chkinout.UserId,
                    ShiftTimes = shift == null ? string.Empty : string.Format("{0} - {1}", shift.StartDate.ToString("hh:mm tt"), shift.EndDate.ToString("hh:mm tt"))
                };

                empChkinOutReasonnoteList.Add(empChkinOutReasonnoteObj);
            }
            // The result is sorted again in memory, so the order returned does not rest on the
            // ordering of the database query.
            empChkinOutReasonnoteList = empChkinOutReasonnoteList.OrderBy(x => x.EmployeeName).ToList();
            return empChkinOutReasonnoteList;
        }

        /// <summary>
        /// Method for EmployeeGetCheckInOutReasonnote
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="EmployeeId"></param>
        /// <returns>Returns List of EmpCheckInOutReasonnote</returns>
        public List<IEmpCheckInOutReasonnote> EmployeeGetCheckInOutReasonnote(DateTime startDate, DateTime endDate, int EmployeeId)
        {
            // The end is moved to 23:59:59 of its day. Because the query compares whole days, both
            // ends are inclusive: 1st to 3rd includes notes on the 3rd.
            var timeSpan = new TimeSpan(23, 59, 59);
            endDate = endDate.Date.Add(timeSpan);
            var empChkinOutReasonnoteList = new List<IEmpCheckInOutReasonnote>();

            var checkInOutReasonnotes = new List<CheckInOutReasonnote>();

            // Notes of every employee in the range are loaded, and the requested employee is
            // picked out in the loop.
            checkInOutReasonnotes = _context.CheckInOutReasonnotes.Where(c => DbFunctions.TruncateTime(c.CheckinTime) >= DbFunctions.TruncateTime(startDate) && DbFunctions.TruncateTime(c.CheckinTime) <= DbFunctions.TruncateTime(endDate)).OrderBy(x => x.EmployeeName).Distinct().ToList();

            foreach (var Chkinout in checkInOutReasonnotes)
            {
                var employee = _context.Employees.Where(e => e.ADPFileNo == Chkinout.ADPFileNo).FirstOrDefault();

                // Notes whose file number maps to no employee, or to another employee, are
                // skipped; a non-positive EmployeeId matches nothing, giving an empty list.
                if (employee != null && employee.EmployeeID == EmployeeId)
                {
                    // Same shift lookup as GetCheckInOutReasonnote, including the premature
                    // check-in case.
                    var shift = _context.ProposedScheduleEntries.Where(p => p.EmployeeID == employee.EmployeeID && ((p.StartDate <= Chkinout.CheckinTime && p.EndDate > Chkinout.CheckinTime) || (Chkinout.Emailsubject == "HR Premature Check-In" && p.StartDate > Chkinout.CheckinTime))).OrderBy(ps => ps.StartDate).FirstOrDefault();

                    var empChkinOutReasonnoteObj = new Abstraction.Shift.EmpCheckInOutReasonnote
                    {
                        ADPFileNo = Chkinout.ADPFileNo,
                        CheckinTime = Chkinout.CheckinTime,
                        CreatedDate = Chkinout.CreatedDate,
                        DepartmentId = Chkinout.DepartmentId,
                        DepartmentName = Chkinout.DepartmentName,
                        Emailsubject = Chkinout.Emailsubject,
                        EmployeeName = Chkinout.EmployeeName,
                        ReasonId = Chkinout.ReasonId,
                        Reasonnote = Chkinout.Reasonnote,
                        UserId = Chkinout.UserId,
                        ShiftTimes = shift == null ? string.Empty : string.Format("{0} - {1}", shift.StartDate.ToString("hh:mm tt"), shift.EndDate.ToString("hh:mm tt"))
                    };
                    empChkinOutReasonnoteList.Add(empChkinOutReasonnoteObj);
                }
            }
            // Sorted in memory by name, like GetCheckInOutReasonnote.
            empChkinOutReasonnoteList = empChkinOutReasonnoteList.OrderBy(x => x.EmployeeName).ToList();
            return empChkinOutReasonnoteList;
        }

        /// <summary>
        /// Method for Savemailnotificationreasonnotes
        /// </summary>
        /// <param name="empcheckinoutreasonnote"></param>
        /// <param name="userId"></param>
        /// <returns>returns bool</returns>
        public bool Savemailnotificationreasonnotes(List<Abstraction.Shift.EmpCheckInOutReasonnote> empcheckinoutreasonnote, int userId, DateTime Workingweek, int departmentId)
        {
            bool isResult = false;

            // A null list raises NullReferenceException explicitly before any write; an empty list
            // returns false.
            if (empcheckinoutreasonnote == null)
            {
                throw new System.NullReferenceException("Dailyrollcall submission entries should not be null");
            }
            foreach (var checkinoutreasonnote in empcheckinoutreasonnote)
            {
                // Stored notes are matched by department, employee name and ReasonId, so every row
                // sharing those values is overwritten, not just one.
                var emailnotificationstatuslist = _context.CheckInOutReasonnotes.Where(i => i.DepartmentId == departmentId && i.EmployeeName == checkinoutreasonnote.EmployeeName && i.ReasonId == checkinoutreasonnote.ReasonId).ToList();

                if (emailnotificationstatuslist.Count > 0)
                {
                    foreach (var datem in emailnotificationstatuslist)
                    {
                        // Only the reason text and the user who edited it are changed on the
                        // stored note.
                        datem.Reasonnote = checkinoutreasonnote.Reasonnote;
                        datem.UserId = userId;
                        // SaveChanges runs per row, so rows updated before a failure stay saved.
                        _context.SaveChanges();
                    }
                    // True means at least one submitted note matched stored rows; submissions with
                    // no match are ignored without error.
                    isResult = true;
                }
            }
            return isResult;
        }
        #endregion
    }
}
