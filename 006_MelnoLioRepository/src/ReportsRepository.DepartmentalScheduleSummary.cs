using MelnoLio.Abstraction.Reports;
using MelnoLio.Abstraction.Employee;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Linq;
using MelnoLio.Abstraction.Issue;
using System.Globalization;

namespace MelnoLio.Repository
{
    public partial class ReportsRepository : IReportsRepository
    {
        #region shift search
        /// <summary>
        /// One row per active employee of the department for the week that starts on selectedWeek
        /// (M/d/yyyy, as in the other weekly reports) and runs through the sixth day after it:
        /// each day's shift times, hours and colour, or Vacation, Unavailable or Off, and for the
        /// current week the consecutive days worked. Employees with no scheduled hours in the
        /// week are left out.
        /// </summary>
        public List<IDepartmentalScheduleSummary> GetDepartmentalScheduleSummary(int departmentId, string selectedWeek)
        {
            return GetDepartmentalScheduleSummary(departmentId, selectedWeek, false);
        }

        /// <summary>
        /// The schedule summary with its per-employee step AddEmployeeSummary. With
        /// callAvailability every active employee of the department keeps a row, so the days
        /// they are off show who can be called in.
        /// </summary>
        private List<IDepartmentalScheduleSummary> GetDepartmentalScheduleSummary(int departmentId, string selectedWeek, bool callAvailability)
        {
            if (departmentId <= 0)
            {
                throw new KeyNotFoundException("DepartmentId should not be less than equal to 0.");
            }
            if (!DateTime.TryParseExact(selectedWeek, "M/d/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime ScheduleStart))
            {
                throw new Exception("Working Week is inappropriate");
            }
            DateTime ScheduleEnd = ScheduleStart.AddDays(6);
            DateTime currentDate = DateTime.Now;
            bool pastWeek = ScheduleEnd.Date < currentDate.Date;
            bool currentWeek = ScheduleStart.Date <= currentDate.Date && !pastWeek;
            ReportsRepository repository = this;
            // Each employee's schedule entries for the week, held per employee; this shadows the
            // list field that LoadReport uses.
            Dictionary<Employee, List<MelnoLio.Abstraction.Issue.ScheduleEntry>> _scheduleEntries = new Dictionary<Employee, List<MelnoLio.Abstraction.Issue.ScheduleEntry>>();
            List<IDepartmentalScheduleSummary> lstAbstractDepartmentalScheduleSummary = new List<IDepartmentalScheduleSummary>();
            // Which of the day's entries the next addRows call handles.
            int entryOfDay = 0;

            _context.Employees.Where(e => e.IsActive == true && e.EmployeeDepartments.Any(d => d.DepartmentID == departmentId)).OrderBy(e => e.LastName).ToList().ForEach(AddEmployeeSummary);
            if (!callAvailability)
            {
                lstAbstractDepartmentalScheduleSummary.RemoveAll(s => s.totalWeekHours == 0);
            }
            return lstAbstractDepartmentalScheduleSummary;

			void AddEmployeeSummary(Employee employee)
			{
				List<PunchIssue> pl = new List<PunchIssue>();
				pl = repository._context.PunchIssues.Where(i => DbFunctions.TruncateTime(i.CreatedOn)== DbFunctions.TruncateTime(ScheduleEnd)).ToList();

				List<MelnoLio.Abstraction.Issue.ScheduleEntry> lstscheduleentries;
				lstscheduleentries = repository.issueRepository.GetScheduleEntriesbyEmployee(null, employee.EmployeeID, selectedWeek);
				if (lstscheduleentries.Count == 0)
				{
					lstscheduleentries = new List<Abstraction.Issue.ScheduleEntry>();
				}
	            if(!_scheduleEntries.ContainsKey(employee)) _scheduleEntries.Add(employee, lstscheduleentries);
				// Age is the time since DOB added to 1 January 1900, minus 1900, so leap days are
				// counted. Under 16 gets "** " and 16 or 17 gets "* "; a null DOB gives age zero
				// and the double star.
				string str = string.Empty; DateTime dt = new DateTime(1900, 1, 1); dt = dt.AddDays(DateTime.Now.Subtract(employee.DOB.GetValueOrDefault()).TotalDays); int age = dt.Year - 1900; if (age < 16) str = "** "; else if (age < 18) str = "* ";
				string employeefullname = "";
				employeefullname = string.Format("<b>{0}{1}</b>", str, employee.LastName + " " + employee.FirstName);
				DateTime beginningOfWeek = ScheduleStart;

				DateTime runningDate = beginningOfWeek;
				List<MelnoLio.Abstraction.Issue.ScheduleEntry> empScheduleEntries = _scheduleEntries[employee];

				List<Blackout> blackouts = repository._context.Blackouts.Where(b => b.EmployeeID == employee.EmployeeID).ToList();
				List<Vacation> vacations = repository._context.Vacations.Where(v => v.EmployeeId==employee.EmployeeID && v.IsActive == true && (v.StartDate >= beginningOfWeek || v.EndDate >= beginningOfWeek)).ToList();
				double totalWeekHours = 0;
				double Forecast = 0; double empForecasth = 0;
				string backgroundcolorss = "";
				string backgroundcolors = "", shifttiming1 = "", totalHoursList = "";
				List<double> waskung = new List<double>(new double[7]); List<double> waskcount = new List<double>(new double[7]);

				for (int i = 0; i < 7; i++)
				{
	                runningDate = beginningOfWeek.AddDays(i);
	                List<MelnoLio.Abstraction.Issue.ScheduleEntry> lstscheduleentry = empScheduleEntries.Where(e => e.StartTime >= runningDate && e.StartTime.Date <= runningDate).OrderBy(e => e.StartTime).ToList();
					double totalHours = 0; double dcount = lstscheduleentry.Count;
					// addRows runs once per entry and ignores the entry itself; it adds to
					// totalHours and sets backgroundcolorss through the refs.
					lstscheduleentry.ForEach(e => addRows(ref backgroundcolorss, ref totalHours));
					// A day with no scheduled hours shows vacation first, then unavailable, then
					// off, and its hours column reads XX with an empty colour.
					if (totalHours == 0)
					{
						// A vacation matches every day from its StartDate through its EndDate. Commas
						// in its notes show as semicolons, since a comma ends the day's value.
						List<Vacation> vex = vacations.Where(v => v.StartDate.Date <= runningDate && v.EndDate >= runningDate).ToList();
						List<Blackout> blx = blackouts.Where(b => b.UnAvilableDate >= runningDate && b.UnAvilableDate <= runningDate).ToList();
						if (vex.Count > 0)
						{
							shifttiming1 = shifttiming1 + string.Format("Vacation - {0}", vex[0].Notes?.Replace(',', ';')) + ',';
						}
						else if (blx.Count > 0)
						{
							shifttiming1 = shifttiming1 + "Unavailable" + ',';
						}
						else
							shifttiming1 = shifttiming1 + "Off" + ',';
						totalHoursList += "XX" + ',';
						backgroundcolors = backgroundcolors + ',';
					}
					else
					{
						backgroundcolors = backgroundcolors + backgroundcolorss + ',';
						// A total that rounds to 0.01 is shown and summed as 0.00; any other value
						// is kept at two decimals, so 7.499 gives "7.50".
						totalHoursList += totalHours.ToString("#0.00") == "0.01" ? totalHours.ToString("#0.00").Replace("0.01", "0.00") + "," : totalHours.ToString("#0.00") + ',';
						Forecast += Convert.ToDouble(totalHours.ToString("#0.00").Replace("0.01", "0.00"));
						totalWeekHours += Convert.ToDouble(totalHours.ToString("#0.00").Replace("0.01", "0.00"));
						if (totalHours > 0.01)
						{
							// Days of 6 hours or more lose half an hour in the forecast, so 8
							// hours counts as 7.5.
							if (totalHours >= 6) empForecasth += totalHours - 0.5; else empForecasth += totalHours;
						}
					}
				}
				// Every day appends exactly one comma, so each split gives seven values plus an
				// empty eighth, and indexes 0 to 6 are Friday to Thursday.
				string[] shifttimings = shifttiming1.Split(new char[] { ',' });
				string[] totalhours = totalHoursList.Split(new char[] { ',' });
				string[] backgroundcolor = backgroundcolors.Split(new char[] { ',' });
				int consecutivedaysworked = 0; int inccndwd = 0;
				if (currentWeek && !pastWeek)
				{
					// Punch times are made distinct and then sorted newest first, so the walk back
					// from currentDate sees each date as a block.
					List<DateTime> punchdates = repository._context.Punches.Where(p => p.EmployeeID == employee.EmployeeID && DbFunctions.TruncateTime(p.PunchDateTime) <= DbFunctions.TruncateTime(currentDate) && p.PunchDirection == "IN").Select(p => new { PunchDateTime = p.PunchDateTime }).Distinct().ToList().OrderByDescending(p => p.PunchDateTime).Select(p => p.PunchDateTime).ToList();
					List<string> lstpunches = new List<string>();

					DateTime startDate = currentDate;
					foreach (var item in punchdates)
					{
						// Once a date has been counted, further punches on that date are skipped;
						// the first punch on any other date ends the streak.
						if (!lstpunches.Contains(item.Date.ToString()))
						{
							if (item.Date == startDate.Date)
							{
								lstpunches.Add(startDate.Date.ToString());
								startDate = startDate.AddDays(-1);
							}
							else break;
						}
					}
					consecutivedaysworked = lstpunches.Count;
					// since the added vacations on current week also need to show and not consider as consecutive days
					List<DateTime?> lstvacationsstartsdatetime = new List<DateTime?>();
					// Approved proposed entries after today count as upcoming time off unless a
					// deviation of type 3 starts at the same moment.
					var lstvacationsqueries = repository._context.ProposedScheduleEntries.Where(ps => ps.EmployeeID == employee.EmployeeID &&  DbFunctions.TruncateTime(ps.StartDate) > DbFunctions.TruncateTime(currentDate) && ps.IsApproved == true).Select(ps => new { StartDate = ps.StartDate }).Distinct().OrderBy(ps => ps.StartDate).ToList();
					var jointest = (from pi in repository._context.PunchIssues
									join sd in repository._context.ScheduleDeviations
									on pi.PunchIssueId equals sd.PunchIssueId
									where pi.EmployeeId == employee.EmployeeID && DbFunctions.TruncateTime(sd.ActualStart) > DbFunctions.TruncateTime(currentDate)
									select sd).OrderBy(x => x.ActualStart);

					foreach (var item in lstvacationsqueries)
					{
						if (jointest.Where(x => x.ActualStart == item.StartDate && x.ScheduleDeviationTypeId == (int)MelnoLio.Abstraction.Issue.ScheduleEntryType.Deletion).FirstOrDefault() == null)
						{
							lstvacationsstartsdatetime.Add(item.StartDate);
						}
					}
					// Deviations after today of any type other than 3 also count as time off.
					foreach (var item in jointest)
					{
						if (item.ScheduleDeviationTypeId != (int)MelnoLio.Abstraction.Issue.ScheduleEntryType.Deletion)
						{
							if (item.ActualStart != null)
							{
								lstvacationsstartsdatetime.Add((DateTime)item.ActualStart);
							}
						}
					}
					lstvacationsstartsdatetime.Sort();
					List<string> lstconsecutivevacations = new List<string>();
					DateTime nextDate = currentDate.AddDays(1);
					// Counts unbroken days from tomorrow onward. A gap stops the count; a repeated
					// date is skipped once that day is already counted.
					foreach (var item in lstvacationsstartsdatetime)
					{
						if (!lstconsecutivevacations.Contains(item.Value.Date.ToString()))
						{
							if (item.Value.Date == nextDate.Date)
							{
								lstconsecutivevacations.Add(nextDate.Date.ToString());
								nextDate = nextDate.AddDays(1);
							}
							else break;
						}
					}
					inccndwd = lstconsecutivevacations.Count;
				}
				MelnoLio.Abstraction.Reports.DepartmentalScheduleSummary depsumm = new DepartmentalScheduleSummary
				{
					DepartmentID = departmentId,
					EmployeeID = employee.EmployeeID,
					EmployeeFullName = employeefullname,
					Backgroundcolor = backgroundcolor[0],
					Fridayshift = shifttimings[0],
					Fridayhours = totalhours[0],
					FridayBackgroundColor = backgroundcolor[0],
					Satuardayshift = shifttimings[1],
					Satuardayhours = totalhours[1],
					SatuardayBackgroundColor = backgroundcolor[1],
					Sundayshift = shifttimings[2],
					Sundayhours = totalhours[2],
					SundayBackgroundColor = backgroundcolor[2],
					Mondayshift = shifttimings[3],
					Mondayhours = totalhours[3],
					MondayBackgroundColor = backgroundcolor[3],
					Tuesdayshift = shifttimings[4],
					Tuesdayhours = totalhours[4],
					TuesdayBackgroundColor = backgroundcolor[4],
					Wednesdayshift = shifttimings[5],
					Wednesdayhours = totalhours[5],
					WednesdayBackgroundColor = backgroundcolor[5],
					Thursdayshift = shifttimings[6],
					Thursdayhours = totalhours[6],
					ThursdayBackgroundColor = backgroundcolor[6],
					totalWeekHours = totalWeekHours,
					TotalConsicutiveDays = pastWeek == false ? (consecutivedaysworked + inccndwd).ToString() : "N/A"
				};
				lstAbstractDepartmentalScheduleSummary.Add(depsumm);

                // The entry is not handed in, so addRows takes the day's entries again with the
                // filter and order of the ForEach that calls it, and entryOfDay tells which one this
                // call is. After the day's last entry the shift times go into shifttiming1 with the
                // day's one comma, unless the day's hours come to 0 and the caller writes the day.
                void addRows(ref string dayColor, ref double hours)
                {
                    List<MelnoLio.Abstraction.Issue.ScheduleEntry> dayEntries = empScheduleEntries.Where(x => x.StartTime >= runningDate && x.StartTime.Date <= runningDate).OrderBy(x => x.StartTime).ToList();
                    MelnoLio.Abstraction.Issue.ScheduleEntry entry = dayEntries[entryOfDay++];
                    // A deleted shift adds no hours. Any entry other than an original shift colours
                    // the day as an issue, as in the labour analysis.
                    if (entry.EntryType != MelnoLio.Abstraction.Issue.ScheduleEntryType.Deletion) hours += (entry.EndTime - entry.StartTime).TotalHours;
                    if (entryOfDay == 1 || entry.EntryType != MelnoLio.Abstraction.Issue.ScheduleEntryType.Original) dayColor = entry.EntryType == MelnoLio.Abstraction.Issue.ScheduleEntryType.Original ? "Transparent" : "#ffd7d7";
                    if (entryOfDay < dayEntries.Count) return;
                    entryOfDay = 0;
                    if (hours != 0) shifttiming1 = shifttiming1 + string.Join("<br />", dayEntries.Where(x => x.EntryType != MelnoLio.Abstraction.Issue.ScheduleEntryType.Deletion).Select(x => string.Format("{0} - {1}", x.StartTime.ToShortTimeString(), x.EndTime.ToShortTimeString()))) + ',';
                }
			}
        }
        #endregion
    }
}
