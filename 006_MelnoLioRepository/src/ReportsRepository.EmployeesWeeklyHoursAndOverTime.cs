/*
 * Builds two weekly labor reports for one department over a seven-day window that starts on a date
 * parsed as M/d/yyyy. The first report goes through the department's membership rows and gets
 * scheduled and actual hours for each employee from GetShiftHours and GetActualHours. It then
 * splits the worked time into regular hours and overtime. The second report sums punch rows of
 * type "OP" filed under the department's ADP code and checks each employee against a 40-hour week.
 * Both read from the shared _context and return rows ordered by last name.
 */
using MelnoLio.Abstraction.Reports;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Globalization;
using System.Linq;

namespace MelnoLio.Repository
{
    public partial class ReportsRepository : IReportsRepository
    {
        /// <summary>
        /// Returns one row per employee of the department, in last-name order, with regular,
        /// overtime, worked, scheduled and difference hours. The department id is checked before
        /// the week string, so a bad id is reported even when the week is also bad.
        /// </summary>
        public List<EmployeesWeeklyHoursAnalysis> GetEmployeesWeeklyHoursAnalysis(int departmentId, string selectedWeek)
        {

            if (departmentId <= 0)
            {
                throw new KeyNotFoundException("DepartmentId should not be less than equal to 0.");
            }

            List<EmployeesWeeklyHoursAnalysis> lstempweeklyhrsanalysis = new List<EmployeesWeeklyHoursAnalysis>();
           

            // Sorting here fixes the output order, because rows are appended in this same
            // sequence.
            List<EmployeeDepartment> lstempdetails = _context.EmployeeDepartments.Where(items => items.DepartmentID == departmentId).OrderBy(x => x.Employee.LastName).ToList();
            DateTime startDate;
            // The format is exact, so a string with a time part or a different separator fails and
            // throws.
            if (!DateTime.TryParseExact(selectedWeek, "M/d/yyyy", CultureInfo.InvariantCulture,
           DateTimeStyles.None, out startDate))
            {
                throw new System.Exception("Working Week is inappropriate");
            }
            if (lstempdetails == null)
            {
                throw new KeyNotFoundException("No such DepartmentId exist in a system.");
            }

            double totreghours = 0.0;
            double totothours = 0.0;
            double totpayhours = 0.0;
            double totplanhours = 0.0;

            foreach (var employeedepartments in lstempdetails)
            {

                var emp = _context.Employees.Where(items => items.EmployeeID == employeedepartments.EmployeeID).FirstOrDefault();
                if (emp != null)
                {
                    double? totTime = 0.0;
                    // Adding six days gives an inclusive seven-day range, and .Date strips any
                    // time of day before the hour lookups.
                    var EndDate = startDate.AddDays(6);

                    var schedhrs = GetShiftHours(startDate.Date, EndDate.Date, Convert.ToInt32(emp.ADPFileNo), emp.EmployeeID);

                    var actualhrs = GetActualHours(startDate.Date, EndDate.Date, emp.EmployeeID);

                    // Regular hours are the smaller of scheduled and actual, and overtime is any
                    // actual time above the schedule. For example, 40 scheduled and 45 actual give
                    // 40 regular and 5 overtime, while 40 scheduled and 35 actual give 35 regular
                    // and 0 overtime.
                    var reghrs = schedhrs.TotalHours > actualhrs.TotalHours ? actualhrs.TotalHours : schedhrs.TotalHours;
                    totreghours += reghrs;
                    var othrs = schedhrs.TotalHours > actualhrs.TotalHours ? 0 : (actualhrs - schedhrs).TotalHours;
                    totothours += othrs;
                    totTime = actualhrs.TotalHours;
                    totpayhours += totTime.Value;
                    var schedTime = schedhrs.TotalHours;
                    totplanhours += schedTime;

                    // This can be negative; 35 worked against 40 scheduled gives -5.
                    var plusminus = totTime.Value - schedTime;

                    var resultListt = new EmployeesWeeklyHoursAnalysis
                    {
                        DepartmentID = departmentId,
                        EmployeeID = emp.EmployeeID,
                        EmployeeName = emp.FirstName + ' ' + emp.LastName,
                        RegHours = reghrs,
                        otHours = othrs,
                        WorkedHours = totTime.Value,
                        schedHours = schedTime,
                        plusminusHours = plusminus
                    };
                    // Employees with neither worked nor scheduled time are left out of the report.
                    if (totTime.Value > 0 || schedTime > 0)
                        lstempweeklyhrsanalysis.Add(resultListt);
                }
            }
            return lstempweeklyhrsanalysis;
        }

        /// <summary>
        /// Unlike the weekly analysis, this method parses the week before it validates the
        /// department id. It also finds employees through their punches rather than through
        /// department membership.
        /// </summary>
        public List<IEmployeesOverTimeTracking> GetEmployeesOverTimeTracking(int departmentId, string selectedWeek)
        {
            DateTime startDate;
            if (!DateTime.TryParseExact(selectedWeek, "M/d/yyyy", CultureInfo.InvariantCulture,
            DateTimeStyles.None, out startDate))
            {
                throw new System.Exception("Working Week is inappropriate");
            }
            var endDate = startDate.AddDays(6);
            List<IEmployeesOverTimeTracking> lstempovertimetracking = new List<IEmployeesOverTimeTracking>();

            if (departmentId <= 0)
            {
                throw new KeyNotFoundException("DepartmentId should not be less than equal to 0.");
            }

            var lstdepartment = _context.Departments.Where(items => items.DepartmentId == departmentId).FirstOrDefault();
            if (lstdepartment == null)
            {
                throw new KeyNotFoundException("No such DepartmentId exist in a system.");
            }

            // TruncateTime compares only the date part in the database, so punches made late on
            // the last day still fall inside the range. Only distinct file numbers are kept,
            // giving at most one pass per employee.
            var employees = _context.SchedulePunches.Where(pd => pd.Dept1 == lstdepartment.ADPCode.ToString()
            && DbFunctions.TruncateTime(pd.SDate) >= DbFunctions.TruncateTime(startDate)
                                           && DbFunctions.TruncateTime(pd.SDate) <= DbFunctions.TruncateTime(endDate)
            && pd.PType == "OP").Select(pd => new
            {
                ADPFileNo = pd.ADPFileNo
            }).Distinct().ToList();

            // A week with no matching punches returns an empty list and does not raise an error.
            if (employees == null || employees.Count == 0)
                return lstempovertimetracking;

            employees = employees.Distinct().ToList();

            string Reghours = "";
            string Othours = "";
            string TimeLeft = "";
            var hourstotal = 0.0;
            int weekhrs = 40;

            foreach (var employeeadpfileno in employees)
            {
                // File numbers that match no employee are skipped without producing a row.
                var lstemployeedetails = _context.Employees.Where(items => items.ADPFileNo == employeeadpfileno.ADPFileNo).OrderBy(x => x.LastName).FirstOrDefault();
                if (lstemployeedetails != null)
                {
                    // The running total is declared outside the loop, so it must be reset here for
                    // each employee.
                    hourstotal = 0.0;
                    var paydata = _context.SchedulePunches.Where(items => items.Dept1 == lstdepartment.ADPCode.ToString()
                     && DbFunctions.TruncateTime(items.SDate) >= DbFunctions.TruncateTime(startDate)
                                           && DbFunctions.TruncateTime(items.SDate) <= DbFunctions.TruncateTime(endDate)
                    && items.PType == "OP" && items.ADPFileNo == lstemployeedetails.ADPFileNo).ToList();
                    if (paydata != null)
                    {
                        foreach (var employeepunchdata in paydata)
                        {
                            var Total1 = Convert.ToInt32(employeepunchdata.Total1);
                            int? Total2 = employeepunchdata.Total2.HasValue ? (Convert.ToInt32(employeepunchdata.Total2) > 0 ? Convert.ToInt32(employeepunchdata.Total2) : 0) : 0;

                            // ShHrs is treated as minutes, so 510 adds 8.5 hours.
                            hourstotal += ((Convert.ToDouble(employeepunchdata.ShHrs) / 60));
                        }

                        // At 42.5 hours, ot is -2.5, so TimeLeft becomes "OT" and Othours becomes
                        // "2.50". At 36 hours, TimeLeft is "4.00" and Othours is "0".
                        var ot = weekhrs - hourstotal;
                        Reghours = hourstotal == 0.0 ? "0" : string.Format("{0:F}", hourstotal);
                        TimeLeft = ot < 0 ? "OT" : string.Format("{0:F}", ot);
                        Othours = hourstotal > weekhrs ? string.Format("{0:F}", (hourstotal - weekhrs)) : "0";

                        var resultov = new
                        EmployeesOverTimeTracking
                        {
                            DepartmentID = lstdepartment.DepartmentId,
                            EmployeeID = lstemployeedetails.EmployeeID,
                            EmployeeName = lstemployeedetails.FirstName + ' ' + lstemployeedetails.LastName,
                            HoursToDate = Convert.ToDouble(Reghours),
                            TimeLeftToOverTime = TimeLeft,
                            OverTimeHours = Convert.ToDouble(Othours),
                            EmployeeLastName = lstemployeedetails.LastName
                        };
                        // Employees whose punches add up to zero hours are omitted.
                        if (hourstotal > 0)
                            lstempovertimetracking.Add(resultov);
                    }
                }
            }
            // The final sort by last name is needed because rows were added in the order of the
            // distinct file numbers.
            return lstempovertimetracking.OrderBy(x => x.EmployeeLastName).ToList();
        }      
    }
}
