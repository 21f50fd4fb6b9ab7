/*
 * Builds report rows from the data context and assembles and saves the daily roll call. Most
 * readers copy query rows one for one into report DTOs. GetDailyRollcall loads the schedules,
 * schedule deviations and punches for one day and builds one row per deviation or planned shift.
 * It pairs each row's punches into check-in, break and check-out times and then drops duplicate
 * rows per employee. SaveDailyRollcallsubmission stores such rows, first deleting any earlier
 * submission for the same department and day.
 */
using MelnoLio.Abstraction.Issue;
using MelnoLio.Abstraction.Reports;
using ScheduleEntryType = MelnoLio.Abstraction.Reports.ScheduleEntryType;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace MelnoLio.Repository
{
    public partial class ReportsRepository : IReportsRepository
    {
        /// <summary>
        /// Copies each row of the last-punch query into a LastEmployeePunch; an empty source gives
        /// an empty list. Enum.Parse needs LastPunchDay to hold a DayOfWeek name such as "Monday"
        /// in matching case, otherwise it throws and no list is returned.
        /// </summary>
        public List<ILastEmployeePunch> GetEmployeePunches()
        {
            var employeePunches=new List<ILastEmployeePunch>();
       
            var items = _context.LastEmployeePunches().ToList();
            if (items.Count != 0)
            {
                foreach (var item in items)
                {
                    var employeeProperties= new LastEmployeePunch
                    {
                        EmployeeName = item.EmployeeName,
                        InPunch = item.LastInPunch,
                        OutPunch = item.LastOutPunch,
                        LastPunchDay = (DayOfWeek)Enum.Parse(typeof(DayOfWeek), item.LastPunchDay)
                    };
                    employeePunches.Add(employeeProperties);
                }
            }
            return employeePunches;
          
        }
        /// <summary>
        /// Lists sign-outs of items marked finite, newest first, with the employee shown as "Last,
        /// First" and the return state as "Yes" or "No".
        /// </summary>
        public List<IFiniteItemHistory> GetFiniteItemHistory()
        {
            var itemHistory = new List<IFiniteItemHistory>();
           
            try
            {

                // The two joins link each transaction to its employee by ADP file number and to
                // its equipment by id. The query is deferred and only runs when AddRange
                // enumerates it below, so database errors surface inside the try.
                IEnumerable<FiniteItemHistory> result = _context.Employees     
   .Join(_context.EquipmentTransactions, e => e.ADPFileNo, 
       et => et.ADPFileNo, (e, et) => new { et, e }) 
   .Join(_context.Equipments, 
       et => et.et.EquipmentId, 
       eq => eq.EquipmentId, (et, eq) => new
       {
           et = et.et,
           e = et.e,
           EquipmentName = eq.EquipmentName,
           IsFinite = eq.IsFinite
       })         
   .Where(x => x.IsFinite == true).Select(x=> new FiniteItemHistory(){Text = x.EquipmentName, EmployeeName = x.e.LastName + ", " + x.e.FirstName, SignOutDate = x.et.CheckoutDate, IsReturned =  (bool) x.et.IsReturned ? "Yes" : "No", User = x.et.AssignedBy  })
   .OrderByDescending(x=> x.SignOutDate);
                itemHistory.AddRange(result); 
            }
            catch (Exception ex)
            {
                // Failures are written to the console and rethrown with their original stack, so
                // callers still see the exception.
                Console.WriteLine(ex);
                throw;
            }
        
               return itemHistory;
        }
        public List<IViewoutstandingitemsbyemployee> Getoutstandingitemsbyemployee()
        {
            var employeePunches = new List<IViewoutstandingitemsbyemployee>();
            // Only rows created before the current moment are kept; each is copied field for
            // field.
            List<REPORTING_UNRETURNED_ITEMS_BYEMPLOYEE> items = _context.REPORTING_UNRETURNED_ITEMS_BYEMPLOYEE.Where(i => i.CreatedOn < System.DateTime.Now).ToList();

            if (items.Count != 0)
            {
                foreach (var item in items)
                {
                    var employeeProperties = new Viewoutstandingitemsbyemployee
                    {
                        FirstName = item.FirstName,
                        LastName = item.LastName,
                        EquipmentName = item.EquipmentName,
                        CreatedOn = item.CreatedOn
                    };
                    employeePunches.Add(employeeProperties);
                }
            }
            return employeePunches;
        }

       /// <summary>
       /// Copies each per-item unreturned total into an UnreturnedTotalbyitem; no rows gives an
       /// empty list.
       /// </summary>
       public List<IUnreturnedTotalbyitem> GetUnreturnedTotalbyitem()
        {
            var unreturnedItemByTotal = new List<IUnreturnedTotalbyitem>();

            var items = _context.REPORTING_UNRETURNED_ITEMS_TOTALS.ToList();
            if (items.Count != 0)
            {
                foreach (var item in items)
                {
                    var itemByTotal = new UnreturnedTotalbyitem
                    {
                        EquipmentName = item.EquipmentName,
                        ItemTotal = item.ITEMTOTAL
                    };
                    unreturnedItemByTotal.Add(itemByTotal);
                }
            }
            return unreturnedItemByTotal;
        }
        



                /// <summary>
                /// Builds the roll call for the calendar day of reportTime. A negative department
                /// id skips the department filter, and that same id is stored on every row.
                /// </summary>
                public List<IDailyRollcallItem> GetDailyRollcall(int _departmentId, DateTime reportTime)
        {
            var rollCallItems = new List<IDailyRollcallItem>();
            StringComparison comparisonType = StringComparison.CurrentCultureIgnoreCase;

            IQueryable<ProposedScheduleEntry> pe = _context.ProposedScheduleEntries.AsQueryable();
            IQueryable<ScheduleDeviation> ed = _context.ScheduleDeviations.AsQueryable();

            if (_departmentId >= 0) 
            {
                pe = pe.Where(s => s.Shift.ScheduleTemplate.DepartmentId == _departmentId);
                ed = ed.Where(d => d.DepartmentId == _departmentId);
            }
            // TruncateTime compares only the date part in SQL, so any start time on the report day
            // matches.
            var proposedSchedules = pe.Where(s => DbFunctions.TruncateTime(s.StartDate) == DbFunctions.TruncateTime(reportTime))
                                       .ToList();
            var scheduleDeviations = ed.Where(d => DbFunctions.TruncateTime(d.ActualStart) == DbFunctions.TruncateTime(reportTime))
                                       .ToList();

            var dayBefore = reportTime.AddDays(-1).Date;
            // Punches are ordered by time so the pairing loops below can read them as an in/out
            // sequence.
            var punches = _context.Punches.Where(p => p.PunchDateTime >= dayBefore).OrderBy(p=>p.PunchDateTime)
                                          .ToList();
            var employeeIds = proposedSchedules
                              .Select(s => s.EmployeeID)
                              .Distinct()
                              .ToList();
            // An employee is included if they have either a planned shift or a deviation that day;
            // the second Distinct removes ids found in both.
            employeeIds.AddRange(scheduleDeviations
                              .Select(d => d.PunchIssue.EmployeeId)
                              .Distinct()
                              .ToList());
            employeeIds = employeeIds.Distinct().ToList();

            var employees = _context.Employees
                            .Where(e => employeeIds.Contains(e.EmployeeID))
                            .OrderBy(e => e.LastName)
                            .ToList();
            foreach (var employee in employees)
            {
                // Age is found by adding the days lived to 1 Jan 1900 and reading the year. For
                // example, 5,800 days lands in 1915, giving 15 and the "**" marker, while 16 or 17
                // gives "*". A missing DOB counts from DateTime.MinValue, so no marker is added.
                int age = new DateTime(1900, 1, 1).AddDays((DateTime.Now - (employee.DOB??DateTime.MinValue) ).TotalDays).Year - 1900;

                var employeeScheduleDeviations = scheduleDeviations.Where(d => d.PunchIssue.EmployeeId == employee.EmployeeID)
                                                 .ToList();
                List<int> newChangeIds = new List<int>();

                foreach (var item in employeeScheduleDeviations)
                {
                    // A NewChange deviation produces no row of its own. It only records the
                    // employee so that their planned shifts are labelled NewChange further down.
                    if (item.ScheduleDeviationTypeId == (int)ScheduleEntryType.NewChange)
                    {
                        newChangeIds.Add(employee.EmployeeID);
                    }
                    if (item.ScheduleDeviationTypeId != (int)ScheduleEntryType.NewChange)
                    {
                        var rollCall = new DailyRollcallItem
                        {
                            Employeename = employee.FirstName + " " + employee.LastName,
                        };

                        if (age < 16)
                            rollCall.Employeename = String.Format("** {0} ", rollCall.Employeename);
                        else if (age < 18)
                            rollCall.Employeename = String.Format("* {0} ", rollCall.Employeename);


                        var startDt = item.ActualStart.Value.AddMinutes(-15);
                        var endDt = item.ActualEnd.GetValueOrDefault().AddMinutes(15);
                        // Only this employee's punches on the report date and no later than
                        // reportTime are used.
                        var punchesList = new LinkedList<Punch>(punches.Where(p => p.EmployeeID == employee.EmployeeID &&
                                                                                   p.PunchDateTime <= reportTime &&
                                                                                   p.PunchDateTime.Date == reportTime.Date).ToList());

                        // A day that opens with an "out" punch has its first punch dropped, so a
                        // check-out carried over from an earlier shift is not treated as this
                        // day's.
                        if (punchesList.Count > 0 && punchesList.First.Value.PunchDirection.Equals("out", comparisonType))
                            punchesList.RemoveFirst();
                        rollCall.IsCheckedIn = (punchesList.Last != null) && punchesList.Last.Value.PunchDirection.Equals("in", comparisonType);

                        // The first "in" is the check-in and the second is the break return. An
                        // "out" followed by an "in" is the break start; any other "out" is the
                        // check-out. For example, in 8:00, out 12:00, in 12:30, out 16:00 gives
                        // CheckIn 8:00, BreakOut 12:00, BreakIn 12:30 and CheckOut 16:00. Times
                        // left at DateTime.MinValue mean no punch.
                        for (LinkedListNode<Punch> node = punchesList.First; node != null; node = node.Next)
                        {
                            if (node.Value.PunchDirection.Equals("in", comparisonType))
                            {
                                if (rollCall.CheckInTime == DateTime.MinValue)
                                    rollCall.CheckInTime = node.Value.PunchDateTime;

                                else if (rollCall.BreakInTime == DateTime.MinValue)
                                    rollCall.BreakInTime = node.Value.PunchDateTime;
                            }
                            else if (rollCall.CheckInTime != DateTime.MinValue)
                            {
                                if (node.Next != null && node.Next.Value.PunchDirection.Equals("in", comparisonType))
                                    rollCall.BreakOutTime = node.Value.PunchDateTime;
                                else
                                    rollCall.CheckOutTime = node.Value.PunchDateTime;
                            }
                        }
                        rollCall.Departmentname = item.Department.DepartmentName;
                        rollCall.DepartmentId = _departmentId;
                        // The row type is the enum member name that matches the deviation's type
                        // id.
                        rollCall.ShiftEntryType = Enum.GetName(typeof(ScheduleEntryType), item.ScheduleDeviationTypeId);

                        // Deleted entries show a fixed text in place of times; other deviations
                        // show their actual start and end.
                        if (item.ScheduleDeviationTypeId == (int)ScheduleEntryType.Deletion)
                        {
                            rollCall.ShiftTimes = "Entry deleted";
                        }
                        else
                        {
                            rollCall.ShiftTimes = String.Format("{0} - {1}", item.ActualStart.GetValueOrDefault().ToShortTimeString(), item.ActualEnd.GetValueOrDefault().ToShortTimeString());
                        }

                        if (!string.IsNullOrEmpty(rollCall.ShiftTimes))
                        {
                            rollCallItems.Add(rollCall);
                        }
                    }
                }

                // Each planned shift gets its own row, and its punches are paired by the same
                // rules as the deviation rows.
                var proposedEmployeeSchedules = proposedSchedules.Where(s => s.EmployeeID == employee.EmployeeID)
                                                .ToList();
                foreach (var schedule in proposedEmployeeSchedules)
                {
                    var rollCall = new DailyRollcallItem
                    {
                        Employeename = employee.FirstName + " " + employee.LastName,
                    };

                    if (age < 16)
                        rollCall.Employeename = String.Format("** {0} ", rollCall.Employeename);
                    else if (age < 18)
                        rollCall.Employeename = String.Format("* {0} ", rollCall.Employeename);

                    var punchesList = new LinkedList<Punch>(punches.Where(p => p.EmployeeID == employee.EmployeeID &&
                                                                               p.PunchDateTime <= reportTime &&
                                                                               p.PunchDateTime.Date == reportTime.Date).ToList());

                    if (punchesList.Count > 0 && punchesList.First.Value.PunchDirection.Equals("out", comparisonType))
                        punchesList.RemoveFirst();
                    // Every shift of an employee with a NewChange deviation that day is labelled
                    // NewChange; all others are labelled Scheduled.
                    var isNewChange =newChangeIds.Contains(schedule.EmployeeID);
                    rollCall.IsCheckedIn = (punchesList.Last != null) && punchesList.Last.Value.PunchDirection.Equals("in", comparisonType);
                    rollCall.ShiftEntryType = isNewChange
                        ? Enum.GetName(typeof(ScheduleEntryType), (int)ScheduleEntryType.NewChange)
                        : Enum.GetName(typeof(ScheduleEntryType), (int)ScheduleEntryType.Scheduled);
                    for (LinkedListNode<Punch> node = punchesList.First; node != null; node = node.Next)
                    {
                        if (node.Value.PunchDirection.Equals("in", comparisonType))
                        {
                            if (rollCall.CheckInTime == DateTime.MinValue)
                                rollCall.CheckInTime = node.Value.PunchDateTime;

                            else if (rollCall.BreakInTime == DateTime.MinValue)
                                rollCall.BreakInTime = node.Value.PunchDateTime;
                        }
                        else if (rollCall.CheckInTime != DateTime.MinValue)
                        {
                            if (node.Next != null && node.Next.Value.PunchDirection.Equals("in", comparisonType))
                                rollCall.BreakOutTime = node.Value.PunchDateTime;
                            else
                                rollCall.CheckOutTime = node.Value.PunchDateTime;
                        }

                    }

                    // Shift start and end are time-of-day offsets. They are added to today only so
                    // they can be formatted as short times.
                    var st = DateTime.Today.Add(schedule.Shift.ShiftTiming.StartTime);
                    var et = DateTime.Today.Add(schedule.Shift.ShiftTiming.EndTime);
                    rollCall.Departmentname = schedule.Shift.ScheduleTemplate.Department.DepartmentName;
                    rollCall.DepartmentId = _departmentId;
                    rollCall.ShiftTimes = String.Format("{0} - {1}", st.ToShortTimeString(), et.ToShortTimeString());

                    if (!string.IsNullOrEmpty(rollCall.ShiftTimes))
                    {
                        rollCallItems.Add(rollCall);
                    }
                }
            }
            // Rows are grouped by the displayed name, including any age marker. A name with one
            // row keeps it. A name with several rows keeps only its newest NewChange row if it has
            // one; otherwise every row of that name is kept. Contains stops the chosen row from
            // being added once per row in the group.
            List<IDailyRollcallItem> rollCallItemsUnique = new List<IDailyRollcallItem>();


            //Check if any duplicate employee shift entries exists
            foreach (var item in rollCallItems)
            {
                var temp = rollCallItems.Where(x => x.Employeename == item.Employeename).ToList();
                if (temp.Count > 1)
                {
                    // When several NewChange rows share a name, the one with the latest
                    // CreatedDate wins.
                    var x = temp.Where(t => t.ShiftEntryType.ToLower() == "newchange").OrderByDescending(t => t.CreatedDate).FirstOrDefault();
                    if (x == null)
                    {
                        if (!rollCallItemsUnique.Contains(item))
                            rollCallItemsUnique.Add(item);
                    }
                    else
                    {
                        if (!rollCallItemsUnique.Contains(x))
                        {
                            rollCallItemsUnique.Add(x);
                        }
                    }
                }
                else
                {
                    if (!rollCallItemsUnique.Contains(item))
                        rollCallItemsUnique.Add(item);
                }





            }

            return rollCallItemsUnique;
        }

        /// <summary>
        /// Saves roll call rows for a department and working day, and returns true once at least
        /// one entry has been saved. A null list throws; an empty list deletes nothing and returns
        /// false.
        /// </summary>
        public bool SaveDailyRollcallsubmission(List<DailyRollcallItem> dailyrollcallitems, int userId, DateTime Workingweek,int departmentId,bool Issubmitted)
        {
            bool iscsaved = false;
            if (dailyrollcallitems == null)
            {
                throw new NullReferenceException("Dailyrollcall submission entries should not be null");
            }


            // One RollCallSubmission instance is created here and filled and added again on each
            // pass of the loop.
            var item = new RollCallSubmission();
            foreach (DailyRollcallItem dailyrollcallitem in dailyrollcallitems)
            {
                #region deletion Logic
                // Runs only before the first save. It removes every earlier submission whose
                // CreatedDate falls on the same day for this department, so a resubmission
                // replaces the old one; each removal is saved at once.
                if (!iscsaved)
                {
                    var dailyrollcallsubmissionItems = _context.RollCallSubmissions.Where(i => DbFunctions.TruncateTime(i.CreatedDate) == DbFunctions.TruncateTime(Workingweek) && i.DepartmentId == departmentId).ToList();
                    if (dailyrollcallsubmissionItems.Count > 0)
                    {
                        foreach (RollCallSubmission rollcallsubmisionitem in dailyrollcallsubmissionItems)
                        {
                            _context.RollCallSubmissions.Remove(rollcallsubmisionitem);
                            _context.SaveChanges();
                        }
                    }
                }
                #endregion
                item.Userid = userId;
                item.Employeename = dailyrollcallitem.Employeename;
                item.Departmentname = dailyrollcallitem.Departmentname;
                item.DepartmentId = dailyrollcallitem.DepartmentId;
                item.IsCheckedIn = dailyrollcallitem.IsCheckedIn;
                item.ShiftTimes = dailyrollcallitem.ShiftTimes;
                // Times left at DateTime.MinValue, meaning no punch, are stored as null.
                item.CheckInTime = dailyrollcallitem.CheckInTime == DateTime.MinValue ? (DateTime?)null : dailyrollcallitem.CheckInTime;
                item.CheckOutTime = dailyrollcallitem.CheckOutTime == DateTime.MinValue ? (DateTime?)null : dailyrollcallitem.CheckOutTime;
                item.BreakInTime = dailyrollcallitem.BreakInTime == DateTime.MinValue ? (DateTime?)null : dailyrollcallitem.BreakInTime;
                item.BreakOutTime = dailyrollcallitem.BreakOutTime == DateTime.MinValue ? (DateTime?)null : dailyrollcallitem.BreakOutTime;
                item.ShiftEntryType = dailyrollcallitem.ShiftEntryType;
                item.IsSubmit = Issubmitted;
                // CreatedDate holds the working day, which is the value the deletion step matches
                // on at the next submission. SubmittedDate is stamped only when the batch is
                // marked submitted.
                item.CreatedDate = Workingweek;
                item.SubmittedDate = Issubmitted ? DateTime.Now : (DateTime?)null;
                _context.RollCallSubmissions.Add(item);
                _context.SaveChanges();
                iscsaved = true;

            }
            return iscsaved;


        }


    }
}
