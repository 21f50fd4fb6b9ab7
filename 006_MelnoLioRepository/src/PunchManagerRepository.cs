/*
 * Stores, edits, deletes and reads time-clock punches through the shared HRMS context, and turns
 * an employee's unprocessed punches into schedule rows carrying shift numbers, worked minutes and
 * regular/overtime splits. Adding or updating an OUT punch starts PunchDataProcessing. That method
 * takes the punches later than the employee's newest schedule row, replays them oldest first and
 * links each new row to the row before it. IsNewShift decides when the shift number and the
 * running pay-period total restart, based on the pay-period start weekday in CommonSettings. Each
 * processed punch is saved on its own, so the next punch sees the row just written.
 */
#region NameSpace
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using MelnoLio.Abstraction;
using MelnoLio.Abstraction.PunchManager;
using MelnoLio.Repository.Common;
using MelnoLio.Abstraction.Employee;
using MelnoLio.Abstraction.EmailService;
#endregion
namespace MelnoLio.Repository
{
    /// <summary>
    /// Punch Manager
    /// </summary>
    public class PunchManagerRepository : IPunchManagerRepository
    {
        #region Variables
        /// <summary>
        /// HRMS Context
        /// </summary>
        private readonly HRMSEntities _context;
        /// <summary>
        /// EmailService
        /// </summary>
        private readonly IEmailService EmailService;
        /// <summary>
        /// Common Methods
        /// </summary>
        CommonMethods objCommon = new CommonMethods();
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="context">Context</param>
        public PunchManagerRepository(HRMSEntities context)
        {
            _context = context;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Add Punch Manager
        /// </summary>
        /// <param name="punchManager">Punch Manager</param>
        /// <returns>Punch Manager</returns>
        public IPunchManager AddPunchManager(PunchManager punchManager)
        {
            try
            {
                // The null check sits inside the try, so a null argument also comes out as a plain
                // Exception carrying only the message, like any other failure here.
                if (punchManager == null)
                {
                    throw new ArgumentNullException(nameof(punchManager), "Punch Manager should not be null.");
                }

                // The department is looked up as of the punch time.
                LaborLawsRepository laborLawsRepository = new LaborLawsRepository(_context, EmailService);
                // Only EmployeeID is set on the lookup object. The returned id is stored on the
                // punch and is later resolved to the department code written into Dept1 of its
                // schedule row.
                int departmentId = laborLawsRepository.GetCurrentDepartmentOfEmployee(new MelnoLio.Abstraction.Employee.Employee
                {
                    EmployeeID = punchManager.EmployeeID
                }, punchManager.PunchDateTime);

                var punch = new Punch
                {
                    EmployeeID = punchManager.EmployeeID,
                    PunchDirection = punchManager.PunchDirection,
                    PunchDateTime = punchManager.PunchDateTime,
                    DepartmentId = departmentId,
                    UserName = punchManager.UserName
                };
                this._context.Punches.Add(punch);
                this._context.SaveChanges();

                // PunchId is read after SaveChanges, so the key stored for the new row is the one
                // handed to processing.
                var punchId = punch.PunchId;
                // Direction is compared upper-cased here, while PunchDataProcessing and IsNewShift
                // compare the stored text with "IN" and "OUT" exactly as written.
                if (punchManager.PunchDirection.ToUpper() == "OUT")
                    PunchDataProcessing(punchId, punchManager.EmployeeID);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            // The caller's object is returned as passed; the new PunchId is not copied back onto
            // it.
            return punchManager;
        }

        /// <summary>
        /// Update Punch Manager
        /// </summary>
        /// <param name="punchManager">Punch Manager</param>
        /// <returns>Punch Manager</returns>
        public IPunchManager UpdatePunchManager(PunchManager punchManager)
        {
            try
            {
                if (punchManager == null)
                {
                    throw new ArgumentNullException(nameof(punchManager), "Punch Manager should not be null.");
                }
                var punch = this._context.Punches.SingleOrDefault(x => x.PunchId == punchManager.PunchId);
                // When no punch has this id nothing is changed, yet SaveChanges still runs and an
                // OUT direction still starts processing. Only direction and time are updated;
                // employee and department stay as first stored.
                if (punch != null)
                {
                    punch.PunchDirection = punchManager.PunchDirection;
                    punch.PunchDateTime = punchManager.PunchDateTime;
                }
                this._context.SaveChanges();

                // Processing only picks up punches later than the newest schedule row, so editing
                // a punch at or before that row does not rewrite rows already written.
                if (punchManager.PunchDirection.ToUpper() == "OUT")
                    PunchDataProcessing(punchManager.PunchId, punchManager.EmployeeID);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return punchManager;
        }

        /// <summary>
        /// DeletePunchManager
        /// </summary>
        /// <param name="ID">ID</param>
        /// <returns>true/false</returns>
        public bool DeletePunchManager(int ID)
        {
            if (ID <= 0)
            {

                throw new ArgumentNullException("ID should not be null or less than equal to 0.");

            }

            try
            {
                var punch = this._context.Punches.SingleOrDefault(x => x.PunchId == ID);
                if (punch != null)
                {
                    // Only the punch is removed; schedule rows already built from it are left as
                    // they are.
                    this._context.Punches.Remove(punch);
                    this._context.SaveChanges();
                }
                else
                {
                    // false means no punch had this id; true is returned only after the delete is
                    // saved.
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return true;
        }


        /// <summary>
        /// Get Punch Manager By Employee ID
        /// </summary>
        /// <param name="ID">ID</param>
        /// <returns>List of Punches</returns>
        public List<IGetPunchManager> GetPunchManagerByEmployeeID(int ID)
        {
            if (ID <= 0)
            {
                
                throw new ArgumentNullException("ID should not be null or less than equal to 0.");

            }
            var list = new List<IGetPunchManager>();
            try
            {
                // The projection runs in the database, and the newest-first ordering happens in
                // memory after ToList. An employee with no punches yields an empty list.
                var getPunches = this._context.Punches.Where(x => x.EmployeeID == ID).Select(x => new GetPunchManager
                {
                    ID = x.PunchId,
                    PunchDirection = x.PunchDirection,
                    PunchDateTime = x.PunchDateTime
                });
                list.AddRange(getPunches.ToList().OrderByDescending(x => x.PunchDateTime));
            }
            catch (Exception ex)
            {
                throw new ArgumentNullException(ex.Message);
            }


            return list;
        }

        /// <summary>
        /// Get All Employees 
        /// </summary>
        /// <returns>List of Object</returns>
        public List<object> GetAllEmployees()
        {
            // The anonymous template gives all the same anonymous type as the query below, so the
            // query can be assigned to it. Its property names, types and order must match the
            // projection.
            var all = CommonMethods.GenericSequence(new { EmployeeID = 0, FirstName = string.Empty, LastName = string.Empty, ADPFileNo = 0 });
            try
            {
                all = _context.Employees.Select(x => new
                {
                    x.EmployeeID,
                    x.FirstName,
                    x.LastName,
                    x.ADPFileNo
                }).OrderBy(x => x.LastName).ThenBy(x => x.FirstName);
            }
            catch (Exception ex)
            {
                throw new ArgumentNullException(ex.Message);
            }


            // The query is only built inside the try and runs here at ToList, so a database error
            // at this point is not rewrapped. Rows come sorted by last name, then first name.
            return all.ToList<object>();
        }


        /// <summary>
        /// Get Punch Manager By ID
        /// </summary>
        /// <param name="ID">ID</param>
        /// <returns>Punch</returns>
        public IGetPunchManager GetPunchManagerByID(int ID)
        {
            if (ID <= 0)
            {

                throw new ArgumentNullException("ID should not be null or less than equal to 0.");

            }
            IGetPunchManager punch;
            try
            {
                punch = this._context.Punches.Where(x => x.PunchId == ID).Select(x => new GetPunchManager
                {
                    ID = x.PunchId,
                    PunchDirection = x.PunchDirection,
                    PunchDateTime = x.PunchDateTime
                }).FirstOrDefault();
            }
            catch (Exception ex)
            {
                throw new ArgumentNullException(ex.Message);
            }


            // Null when no punch has this id.
            return punch;
        }

        /// <summary>
        /// Punch Data Processing
        /// </summary>
        /// <param name="punchId">Punch Id</param>
        /// <param name="employeeId">Employee Id</param>
        /// <returns>True/False</returns>
        public bool PunchDataProcessing(int punchId, int employeeId)
        {
            // returnResult is never set to false, so the method either returns true or throws. The
            // counters below carry state from one punch to the next: sh1Total is the running
            // minutes of the current pay period, and solve, cat, ovt, sh1 and sh2 are copied into
            // each new row.
            var returnResult = true;
            int? newShID;
            int sh1Total = 0;
            int sh1 = 0;
            int sh2 = 0;
            int? punchOrder = 0;
            int solve = 0;
            string pTyp = string.Empty;
            string cat = string.Empty;
            string ovt = string.Empty;
            if (punchId <= 0)
            {
                throw new KeyNotFoundException("PunchId should not be null or less than equal to 0.");
            }
            if (employeeId <= 0)
            {
                throw new KeyNotFoundException("employeeId should not be null or less than equal to 0.");
            }
            Employee emp = _context.Employees.Find(employeeId);
            if (emp == null)
            {
                throw new System.NullReferenceException("No such employee entry found in a system");
            }

            // ATime holds minutes since midnight, so ordering by ADate then ATime yields the
            // newest row. It is both the cut-off for which punches are processed and the first
            // previous row.
            SchedulePunch lastSchedulePunch =
                _context.SchedulePunches.Where(p => p.ADPFileNo == emp.ADPFileNo)
                    .OrderByDescending(p => p.ADate)
                    .ThenByDescending(p => p.ATime)
                    .FirstOrDefault();
            // The minutes already booked (on OUT rows) in the last row's pay period count on.
            if (lastSchedulePunch != null)
            {
                // Walks back to the pay period's first day. For example, a Wednesday row with a
                // Sunday period start steps back three days, while a row on the start day itself
                // stays put.
                DateTime periodStart = lastSchedulePunch.ADate.Value;
                while (periodStart.DayOfWeek != CommonSettings.PayPeriodStart) periodStart = periodStart.AddDays(-1);
                // A sum over no rows comes back null, which ?? turns into 0.
                sh1Total = _context.SchedulePunches.Where(p => p.ADPFileNo == emp.ADPFileNo && p.PType == "OP" && p.ADate >= periodStart).Sum(p => p.ShHrs) ?? 0;
            }

            // Every punch of the employee is loaded and then filtered in memory below.
            var allPunches = _context.Punches.Where(p => p.EmployeeID == emp.EmployeeID).AsQueryable();

            List<Punch> punchesToProcess = new List<Punch>();
            if (lastSchedulePunch != null)
            {
                foreach (Punch punch in allPunches)
                {
                    // A punch counts when it is on a later date, or on the same date at least one
                    // whole minute after ATime. With ATime 480 (08:00), 08:00:30 is skipped and
                    // 08:01:00 is taken.
                    if (punch.PunchDateTime.Date > lastSchedulePunch.ADate.Value ||
                        ((punch.PunchDateTime.Date == lastSchedulePunch.ADate.Value) && punch.PunchDateTime.TimeOfDay.TotalMinutes > lastSchedulePunch.ATime.Value &&
                         (punch.PunchDateTime.TimeOfDay.TotalMinutes - lastSchedulePunch.ATime.Value >= 1)))
                    {
                        punchesToProcess.Add(punch);
                    }
                }
            }
            else
            {
                // With no schedule row yet, every punch of the employee is processed.
                punchesToProcess = allPunches.ToList();
            }

            // Oldest first, so each new row follows the one written just before it.
            punchesToProcess = punchesToProcess.OrderBy(p => p.PunchDateTime).ToList();
            if (punchesToProcess.Count == 0) return returnResult;

            SchedulePunch previousSchedulePunch = null;
            foreach (Punch punch in punchesToProcess)
            {
                Punch currentPunch = _context.Punches.Find(punch.PunchId);
                // A missing punch stops processing with KeyNotFoundException, and rows saved for
                // earlier punches stay in place.
                if (currentPunch == null)
                {
                    throw new KeyNotFoundException("No such punch entry found in a system");
                }
                if (previousSchedulePunch == null)
                    previousSchedulePunch = lastSchedulePunch;
                // IsNewShift returns true whenever previousSchedulePunch is null, so the else
                // branch can read its fields. A new shift restarts both the shift number at 1 and
                // the pay-period total.
                if (IsNewShift(currentPunch, previousSchedulePunch))
                {
                    sh1Total = 0;
                    newShID = 1;
                }
                else
                {
                    // An OUT within four hours of the previous row's date plus ATime keeps its
                    // shift number. For a previous row at 480 on ShID 3, an OUT at 12:00 is
                    // exactly 4 hours and stays ShID 3, while 12:01 becomes ShID 4.
                    if (currentPunch.PunchDirection == "OUT" && ((currentPunch.PunchDateTime - previousSchedulePunch.ADate.Value.AddMinutes(Convert.ToDouble(previousSchedulePunch.ATime))).TotalHours <= 4))
                    {
                        newShID = previousSchedulePunch.ShID;
                    }
                    else
                    {
                        newShID = previousSchedulePunch.ShID + 1;
                    }
                }

                // IN rows get order 1 and type NS. OUT rows get order 2 and type OP, and only OP
                // rows count in the pay-period sum above.
                if (currentPunch.PunchDirection == "IN")
                {
                    punchOrder = 1;
                    pTyp = "NS";
                }
                else
                {
                    punchOrder = 2;
                    pTyp = "OP";
                    // An OUT with no previous row gets no worked minutes computed here.
                    if (previousSchedulePunch != null)
                    {
                        var dtFrom = previousSchedulePunch.ADate.Value.AddMinutes(Convert.ToDouble(previousSchedulePunch.ATime));
                        // The punch time is rounded to whole minutes to match how ATime is stored;
                        // Convert.ToInt32 rounds to nearest, with a .5 going to the even value.
                        var dtTo = currentPunch.PunchDateTime.Date.AddMinutes(Convert.ToDouble(Convert.ToInt32(currentPunch.PunchDateTime.TimeOfDay.TotalMinutes)));


                        int result = Convert.ToInt32(Math.Round((dtTo - dtFrom).TotalMinutes, MidpointRounding.AwayFromZero));

                        // A span of six hours or more loses 30 minutes. IN 08:00 to OUT 16:30 is
                        // 510 minutes and is booked as 480, while 359 minutes stays 359.
                        if (result >= 360)
                            result = result - 30;
                        solve = result;
                        // The previous row is tracked by the same context, so this change is
                        // stored by the SaveChanges that stores the new row.
                        previousSchedulePunch.ShHrs = result;
                        sh1Total = sh1Total + result;
                        // 2400 minutes is 40 hours. sh1Total starts from the minutes of the pay
                        // period booked before this call and resets when a new period begins.
                        if (sh1Total > 2400)
                        {
                            // When the total was already at 2400 or more before this shift, all of
                            // it is overtime. Otherwise the shift straddles the limit: 2300 booked
                            // plus 480 gives 2780, so 380 minutes go to Total2 as overtime and 100
                            // to Total1 as REG.
                            if ((sh1Total - result) >= 2400)
                            {
                                previousSchedulePunch.Categ1 = cat = "Overtime"; previousSchedulePunch.Total1 = sh1 = result;
								previousSchedulePunch.Categ2 = ovt = string.Empty;
                            }
                            else
                            {
                                previousSchedulePunch.Categ2 = ovt = "Overtime"; previousSchedulePunch.Total2 = sh2 = sh1Total - 2400;
                                previousSchedulePunch.Categ1 = cat = "REG"; previousSchedulePunch.Total1 = sh1 = result - sh2;
                            }

                        }
                        else
                        {
                            previousSchedulePunch.Categ1 = cat = "REG"; previousSchedulePunch.Total1 = sh1 = result;
                            previousSchedulePunch.Categ2 = ovt = string.Empty;
                        }
                    }
                }
                // When the previous row in the same shift already has an order above 2, this row's
                // order builds on it; a previous order of 3 plus an OUT's 2 gives 5. Orders 1 and
                // 2 are not carried on.
                if (previousSchedulePunch != null && previousSchedulePunch.PunchOrder > 2 && newShID == previousSchedulePunch.ShID)
                    punchOrder = punchOrder + previousSchedulePunch.PunchOrder;

                // Every date column takes the punch's date, and both time columns take its minutes
                // since midnight, rounded. Dept1 is the department's ADP code, or null when the
                // punch's department id finds no department. Categories and totals come from the
                // variables set above.
                var schedulePunch = new SchedulePunch
                {
                    ADPFileNo = emp.ADPFileNo,
                    Schtr = false,
                    ExpID = 42,
                    PnCnt = 2,
                    Dept1 = _context.Departments.Find(currentPunch.DepartmentId)?.ADPCode,
                    Dept2 = "00",
                    Origin = "No Data",
                    ADate = currentPunch.PunchDateTime.Date,
                    Rdate = currentPunch.PunchDateTime.Date,
                    SDate = currentPunch.PunchDateTime.Date,
                    Edate = currentPunch.PunchDateTime.Date,
                    ATime = Convert.ToInt32(currentPunch.PunchDateTime.TimeOfDay.TotalMinutes),
                    Rtime = Convert.ToInt32(currentPunch.PunchDateTime.TimeOfDay.TotalMinutes),
                    ShID = newShID,
                    PunchOrder = punchOrder,
                    PType = pTyp,
                    ShHrs = solve,
                    Categ1 = cat,
                    Categ2 = ovt,
                    Total1 = sh1,
                    Total2 = sh2
                };


                _context.SchedulePunches.Add(schedulePunch);
                // Saving inside the loop keeps previousSchedulePunch pointing at a stored row, and
                // a failure part-way leaves the rows for earlier punches saved.
                _context.SaveChanges();
                previousSchedulePunch = schedulePunch;
            }

            return returnResult;
        }


        /// <summary>
        /// IsNewShift
        /// </summary>
        /// <param name="punchData">Punch Data</param>
        /// <param name="previousSchedulePunch">Previous Schedule Punch</param>
        /// <returns>True/False</returns>
        private bool IsNewShift(Punch punchData, SchedulePunch previousSchedulePunch)
        {
            // The checks run in this order. Any punch other than OUT on the pay-period start
            // weekday opens a new shift, even with no previous row or on a second IN that day.
            if (punchData.PunchDateTime.DayOfWeek == CommonSettings.PayPeriodStart &&
                punchData.PunchDirection != "OUT")
                return true;
            // With no previous row every punch starts a shift; otherwise an OUT never does, so it
            // stays with the shift of its IN.
            if (previousSchedulePunch == null) return true;
            if (punchData.PunchDirection == "OUT") return false;
            // Measured from the previous row's date at midnight, ignoring ATime, so the value is
            // fractional; a Friday row and a Monday 09:00 punch give 3.375 days.
            var daysDiff = (punchData.PunchDateTime - previousSchedulePunch.ADate.Value).TotalDays;
            if (daysDiff > 7) return true;
            // Checks each whole day after the previous date up to daysDiff. In the example these
            // are Saturday, Sunday and Monday, so a Sunday period start returns true. A punch on
            // the same date gives less than 1 and skips the loop.
            for (double i = 1; i <= daysDiff; i++)
            {
                if (previousSchedulePunch.ADate.Value.AddDays(i).DayOfWeek == CommonSettings.PayPeriodStart)
                    return true;
            }
            // Within seven days and no period start crossed, so the caller keeps the pay-period
            // total and gives the punch the next shift number.
            return false;
        }

        #endregion
    }
}
