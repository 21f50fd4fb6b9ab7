/*
 * Applies labor-law rules to employee clock punches: two methods send notification mails around a
 * punch in or out, and two decide whether a punch is allowed, record a punch issue when it is
 * blocked and report the shift time it was measured against. The notification methods total the
 * employee's hours since the pay period start through PunchCalculator and keep them in the two
 * week-hours fields. The validation methods read those fields later for their weekly thresholds,
 * so on an instance where no notification method has run those checks see 0. Validation runs only
 * with no rain delay master, an ADPFileNo above 900 and Full deployment mode, and lets salaried
 * employees through at once. It then picks a reference time from the day's approved schedules and
 * schedule deviations, blocks on unresolved punch issues, applies the age-group weekly rules and
 * finally the per-shift early and late thresholds, saving each added row at once and mailing
 * through MailHandler.
 */
using MelnoLio.Abstraction.AdminConfiguration;
using MelnoLio.Abstraction.Employee;
using MelnoLio.Abstraction.EmailService;
using MelnoLio.Abstraction.Issue;
using MelnoLio.Abstraction.PunchManager;
using MelnoLio.Repository.Common;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using static MelnoLio.Repository.Common.CommonEnums;

namespace MelnoLio.Repository
{
    /// <summary>
    /// Implements ILaborLawsRepository. All queries and writes go through the injected context. The
    /// helper in objCommon supplies the labor rules, named rule columns, ages and school-session
    /// state that the checks use.
    /// </summary>
    public class LaborLawsRepository : ILaborLawsRepository
    {
        #region Variables

        /// <summary>
        /// Entity Framework context used for every query and SaveChanges here, and also passed on
        /// to the AdminConfigurationRepository instances built in the validation methods.
        /// </summary>
        private readonly HRMSEntities _context;
        private readonly IEmailService EmailService;
        /// <summary>
        /// Created once per instance. It provides GetLaborRulesForEmployee, GetColumn, GetAge and
        /// IsSchoolInSession to every rule check below.
        /// </summary>
        CommonMethods objCommon = new CommonMethods();

        /// <summary>
        /// Set by ProcessPuchInMailNotifications and read by ValidatePunchIn for its thresholds and
        /// mails. It keeps the value from the last call on this instance and starts at 0, so a
        /// validation before any notification call compares 0 hours.
        /// </summary>
        private double _currentWeekHoursPunchIn = 0;
        /// <summary>
        /// Set by ProcessPuchOutMailNotifications, including the open span since the last IN, and
        /// read by ValidatePunchOut. Like the punch-in figure, it stays 0 until that method has run
        /// on this instance.
        /// </summary>
        private double _currentWeekHoursPunchOut = 0;


        #endregion

        #region Constructor

        /// <summary>
        /// Stores both dependencies as given, without null checks. The email service is handed to
        /// every MailHandler this class creates.
        /// </summary>
        public LaborLawsRepository(HRMSEntities context, IEmailService emailService)
        {
            _context = context;
            EmailService = emailService;
        }

        #endregion

        #region Public Method(s)

        /// <summary>
        /// Method to process and send notifications to the employee on punch IN
        /// </summary>
        /// <param name="e"></param>
        /// <param name="now"></param>
        /// <returns></returns>
        public bool ProcessPuchInMailNotifications(MelnoLio.Abstraction.Employee.Employee e, DateTime now, int userid, int deptid)
        {
            // Always returns true, because IsOkayToPunch is never changed. Callers get only side
            // effects from this method: a reason note row and mails. A null employee throws
            // ArgumentNullException.
            bool IsOkayToPunch = true;

            if (e == null)
            {
                throw new ArgumentNullException("e", "Employee Details should not be null.");
            }

            //get the labor laws to be applied for the current employee
            var _laborLawMaster = objCommon.GetLaborRulesForEmployee(e);

            // Only the first applicable rule is used. A null or empty rule list skips every
            // notification, and the method still returns true.
            var laborLawMaster = (_laborLawMaster != null && _laborLawMaster.Count > 0) ? _laborLawMaster.FirstOrDefault() : null;

            //Process notifications only if labor rule(s) applicable for this employee
            if (laborLawMaster != null)
            {
                //get the week starting date
                DateTime weekStart = DateTime.Today;
                // Steps back one day at a time from today until the configured pay period start
                // weekday; if today is that weekday, the loop does not run. Example: with a Sunday
                // start and today a Wednesday, it steps back three days. It uses DateTime.Today
                // rather than the now argument, so a backdated punch still counts the current
                // week.
                while (weekStart.DayOfWeek != CommonSettings.PayPeriodStart)
                {
                    weekStart = weekStart.AddDays(-1);
                }

                //all punches in the week
                var punchListofEmployee = _context.Punches.Where(p => p.EmployeeID == e.EmployeeID && p.PunchDateTime >= weekStart).ToList();
                // HoursWorked over all punches since weekStart becomes the punch-in week figure.
                // ValidatePunchIn reads it later, and the mails report it rounded to three places.
                PunchCalculator calc = new PunchCalculator(punchListofEmployee);
                _currentWeekHoursPunchIn = calc.HoursWorked;

                //last punch in to compare for multiple swipe notifications 24 hours
                var LastPunchTimePunchIn = _context.Punches
                            .Where(p => p.EmployeeID == e.EmployeeID).OrderByDescending(p => p.PunchDateTime).FirstOrDefault();

                // The mail's department is the schedule running at now, else the home department,
                // else the first linked department; see GetCurrentDepartmentOfEmployee.
                var mailHandler = new MailHandler(e, GetCurrentDepartmentOfEmployee(e, now), this.EmailService);

                mailHandler.CurrentHours = Math.Round(_currentWeekHoursPunchIn, 3);

                // A punch-in is early when the time of day half an hour after now is still before
                // WorkingFromTimeLimit, with both values passed through Format24Hours. Example:
                // with a 07:00 limit, a punch at 06:25 gives 06:55 and mails, while 06:35 gives
                // 07:05 and does not. AddMinutes moves the date, so a punch at 23:45 yields 00:15
                // as its time of day.
                if (now.AddMinutes(30).TimeOfDay.Format24Hours() < laborLawMaster.WorkingFromTimeLimit.Format24Hours())
                {
                    // Writes a reason note with an empty reason and saves it before the mail goes
                    // out. deptid must match a Department row, a PrematureCheckIn template must
                    // exist and ADPFileNo must have a value, since each is read directly.
                    CheckInOutReasonnote ck = new CheckInOutReasonnote();
                    ck.ADPFileNo = e.ADPFileNo.Value;
                    ck.CheckinTime = now;
                    ck.DepartmentId = deptid;
                    ck.DepartmentName = _context.Departments.Where(i => i.DepartmentId == deptid).FirstOrDefault().DepartmentName;
                    ck.EmployeeName = e.FirstName + " " + e.LastName;
                    ck.Emailsubject = _context.EmailTemplates.Where(i => i.TemplateName == "PrematureCheckIn").FirstOrDefault().EmailSubject;
                    ck.UserId = userid;
                    ck.CreatedDate = (System.DateTime?)(System.DateTime.Now);
                    ck.Reasonnote = null;
                    _context.CheckInOutReasonnotes.Add(ck);  
                    _context.SaveChanges();
                    // CheckDate is today's date from DateTime.Now, not the date of now, formatted
                    // as yyyy-MM-dd.
                    mailHandler.Send(LaborNotificationType.PunchInTooEarly, new { EmployeeName = e.FirstName + " " + e.LastName, EmployeeADPID = e.ADPFileNo, CurrentHours = Math.Round(_currentWeekHoursPunchIn, 3),  deptid = deptid, CheckDate  = DateTime.Now.ToString("yyyy-MM-dd") });
                }

                // LastPunchTimePunchIn is the employee's latest punch of either direction, with no
                // date bound. The multi-swipe check therefore also compares against a punch from
                // an earlier week.
                if (LastPunchTimePunchIn != null)
                {
                    DateTime punchintime = now;
                    // Seconds and smaller parts are dropped from both times, so the gap counts
                    // whole minutes only.
                    punchintime = new DateTime(punchintime.Year, punchintime.Month, punchintime.Day, punchintime.Hour, punchintime.Minute, 0);
                    DateTime lastpunch = LastPunchTimePunchIn.PunchDateTime;
                    lastpunch = new DateTime(lastpunch.Year, lastpunch.Month, lastpunch.Day, lastpunch.Hour, lastpunch.Minute, 0);

                    TimeSpan Difference = punchintime - lastpunch;
                    // The whole hours of the gap, days included: 1 day 2 hours 10 minutes gives
                    // Hours 26 and Minutes 10.
                    var Hoursdf = (int)Difference.TotalHours;
                    Difference = punchintime - lastpunch;
                    var Minutesdf = Difference.Minutes;
                    // The gap is written as hours.minutes text and parsed back, with minutes
                    // padded to two digits. For example, 4 h 5 min gives 4.05 and 4 h 59 min gives
                    // 4.59. The value is not decimal hours, but the comparison with 5 still works
                    // as a five-hour cut.
                    double lastpunchdiff = Convert.ToDouble(Hoursdf.ToString() + "." + (Minutesdf < 10 ? "0" + Minutesdf.ToString() : Minutesdf.ToString()));
                    // A gap under five hours since the previous punch sends the multi-swipe mail.
                    // A gap of 5 h 0 min gives 5.00 and sends nothing.
                    if (lastpunchdiff < 5)
                    {
                        mailHandler.Send(LaborNotificationType.MultiSwipNotification, new { EmployeeName = e.FirstName + " " + e.LastName, EmployeeADPID = e.ADPFileNo, CurrentHours = Math.Round(_currentWeekHoursPunchIn, 3) });
                    }
                }
            }

            return IsOkayToPunch;
        }

        /// <summary>
        /// Method to process and send notifications to the employee on punch OUT
        /// </summary>
        /// <param name="e"></param>
        /// <param name="PunchTime"></param>
        /// <returns></returns>
        public bool ProcessPuchOutMailNotifications(MelnoLio.Abstraction.Employee.Employee e, DateTime PunchTime)
        {
            // As on punch in, the result is always true and the method only produces mails. A null
            // employee throws ArgumentNullException.
            bool IsOkayToPunch = true;

            if (e == null)
            {
                throw new ArgumentNullException("e", "Employee Details should not be null.");
            }

            //get the labor laws to be applied for the current employee
            var _laborLawMaster = objCommon.GetLaborRulesForEmployee(e);

            // Only the first rule is used. No rule means no mails at all.
            var laborLawMaster = (_laborLawMaster != null && _laborLawMaster.Count > 0) ? _laborLawMaster.FirstOrDefault() : null;

            //Process notifications only if labor rule(s) applicable for this employee
            if (laborLawMaster != null)
            {
                //get the week starting date
                DateTime weekStart = DateTime.Today;
                // Uses the same week start as punch in, again counted from today rather than from
                // PunchTime.
                while (weekStart.DayOfWeek != CommonSettings.PayPeriodStart)
                {
                    weekStart = weekStart.AddDays(-1);
                }

                //all punches in the week
                var punchListofEmployee = _context.Punches.Where(p => p.EmployeeID == e.EmployeeID && p.PunchDateTime >= weekStart).ToList();
                PunchCalculator calc = new PunchCalculator(punchListofEmployee);

                // Starts from the closed punches of the week. The span since the last IN is added
                // below only when an IN exists.
                _currentWeekHoursPunchOut = calc.HoursWorked;

                //last punch in to calculate hours for punch out
                var LastPunchTime = _context.Punches
                            .Where(p => p.EmployeeID == e.EmployeeID && p.PunchDirection == "IN")
                            .OrderByDescending(p => p.PunchDateTime)
                            .FirstOrDefault();

                // LastPunchTime is the employee's latest IN punch of any date. It serves both the
                // open-span addition and the overnight test in the late check.
                if (LastPunchTime != null)
                {
                    DateTime punchouttime = PunchTime;
                    // Both times are cut to whole minutes before the span is taken.
                    punchouttime = new DateTime(punchouttime.Year, punchouttime.Month, punchouttime.Day, punchouttime.Hour, punchouttime.Minute, 0);
                    DateTime lastpunch = LastPunchTime.PunchDateTime;
                    lastpunch = new DateTime(lastpunch.Year, lastpunch.Month, lastpunch.Day, lastpunch.Hour, lastpunch.Minute, 0);

                    TimeSpan Difference = punchouttime - lastpunch;

                    // The open span since the last IN is added to the week total in hours, so
                    // 7 h 30 min adds 7.5.
                    _currentWeekHoursPunchOut = _currentWeekHoursPunchOut + Difference.TotalHours;
                }

                // The handler is built after the span is added, so CurrentHours in every mail
                // already includes the open shift.
                var mailHandler = new MailHandler(e, GetCurrentDepartmentOfEmployee(e, PunchTime), this.EmailService);
                mailHandler.CurrentHours = Math.Round(_currentWeekHoursPunchOut, 3);

                // A late punch-out needs a WorkingToTimeLimit, plus either PunchTime minus 30
                // minutes falling after that limit or a last IN dated before the day of PunchTime
                // minus 30 minutes. Example: with a 21:00 limit and an IN the same day, out at
                // 21:40 gives 21:10 and mails, while 21:20 gives 20:50 and does not. IN Monday
                // 22:00 and OUT Tuesday 00:45 mails through the date test.
                if (laborLawMaster.WorkingToTimeLimit != null &&
                    (PunchTime.AddMinutes(-30).TimeOfDay.Format24Hours() > laborLawMaster.WorkingToTimeLimit.Format24Hours() ||
                    (LastPunchTime != null && LastPunchTime.PunchDateTime.Date < PunchTime.AddMinutes(-30).Date))
                    )
                {
                    mailHandler.Send(LaborNotificationType.PunchOutTooLate, new { EmployeeName = e.FirstName + " " + e.LastName, EmployeeADPID = e.ADPFileNo, CurrentHours = Math.Round(_currentWeekHoursPunchOut, 3) });
                }
                var maxWorkingHours = e.IsCollegeStudent == true ? DefaultFieldValues.MaxWorkingHoursForAmbassador : DefaultFieldValues.MaxWorkingHours;
                double collegeWorkingHours = (maxWorkingHours != null && maxWorkingHours != "") ? Convert.ToInt32(maxWorkingHours) : Convert.ToInt32(e.MaxHoursPerWeek);

                // WeeklyWorkingLimitHours is nullable, and a null limit never triggers. The test
                // is strict, so a 40-hour limit mails at 40.5 hours but not at exactly 40.
                var weeklyHoursExceeded = (laborLawMaster.WeeklyWorkingLimitHours != null && _currentWeekHoursPunchOut > laborLawMaster.WeeklyWorkingLimitHours);

                if (weeklyHoursExceeded)
                {
                    mailHandler.Send(LaborNotificationType.WeeklyTimelimitReached, new { EmployeeName = e.FirstName + " " + e.LastName, EmployeeADPID = e.ADPFileNo, CurrentHours = Math.Round(_currentWeekHoursPunchOut, 3), WeeklyLimit = laborLawMaster.WeeklyWorkingLimitHours });
                }
            }

            return IsOkayToPunch;
        }

        //to validate if punch IN is okay or to be blocked
        public PunchValidity ValidatePunchIn(MelnoLio.Abstraction.Employee.Employee e, DateTime now, int userid, int deptid)
        {
            // Built on the same context and used only to read the rain delay master that gates the
            // whole check.
            AdminConfigurationRepository _objAdminConfigurationRepository = new AdminConfigurationRepository(_context);
            List<ProposedScheduleEntry> todaysScheduledShifts = new List<ProposedScheduleEntry>();
            List<ScheduleDeviation> deviations = new List<ScheduleDeviation>();
            int unresolvedPunchErr = 0;

            // An in-memory punch used for the time comparisons and the minor test. It is not added
            // to the context here.
            MelnoLio.Abstraction.PunchManager.PunchManager punch = new MelnoLio.Abstraction.PunchManager.PunchManager()
            {
                EmployeeID = e.EmployeeID,
                PunchDateTime = now,
                PunchDirection = "IN"
            };


            // The default outcome is valid and OK. Every return before the threshold block leaves
            // ScheduledTime unset.
            PunchValidity result = new PunchValidity()
            {
                IsValid = true,
                PunchResult = LaborNotificationType.OK
            };

            IRainDelayMaster _RainDelayMaster = _objAdminConfigurationRepository.GetRainDelayMaster();
            // Validation runs only when no rain delay master exists, ADPFileNo exceeds 900 and the
            // deployment mode is Full. Otherwise the punch passes as valid and OK. A null
            // ADPFileNo makes the lifted comparison false, so that punch passes too.
            if (_RainDelayMaster == null && e.ADPFileNo > 900 && AppSettingsManager.DeploymentMode == CommonEnums.DeploymentMode.Full)
            {
                //check if the employee is a salaried employee, if yes, there is no need to validate and re-direct to punch pages
                bool IsSalaried = IsSalariedEmployee(e);
                // Salaried employees, as decided by IsSalariedEmployee, skip every schedule and
                // labor check.
                if (IsSalaried)
                    return result;

                string adpFileNo = e.ADPFileNo.ToString();
                // Reads the employee's work assignment by payroll number without tracking. With no
                // row, a new empty instance is used, whose standard hours are 0 until they are
                // defaulted further down.
                TemptblWorkAssignment word = _context.TemptblWorkAssignments.AsNoTracking()
                                                    .Where(a => a.payrollFileNumber == adpFileNo)
                                                    .FirstOrDefault() ?? new TemptblWorkAssignment();

                // Approved schedules whose start date equals the punch date, compared without time
                // through DbFunctions.TruncateTime and sorted by earliest shift start. A shift
                // that started the previous day is not found.
                todaysScheduledShifts = _context.ProposedScheduleEntries.Where(s => s.IsApproved == true
                && s.EmployeeID == e.EmployeeID
                && DbFunctions.TruncateTime(s.StartDate) == DbFunctions.TruncateTime(punch.PunchDateTime)).OrderBy(s => s.Shift.ShiftTiming.StartTime).ToList();


                // Deviations for this employee whose actual start falls on the punch date and
                // whose span is positive, earliest first. A deviation whose ActualEnd is not after
                // ActualStart is ignored.
                deviations = _context.ScheduleDeviations.Where(d => DbFunctions.TruncateTime(d.ActualStart.Value) == DbFunctions.TruncateTime(punch.PunchDateTime)
                && d.PunchIssue.EmployeeId == e.EmployeeID && d.ActualStart < d.ActualEnd).OrderBy(d => d.ActualStart).ToList();

                // Counts every unresolved issue of the employee, from any date.
                unresolvedPunchErr = _context.PunchIssues.Where(i => i.EmployeeId == e.EmployeeID && i.IsResolved == false).Count();

                // Picked from the full list before overlapping schedules are removed below. Its
                // shift specification names the threshold columns read later, and an empty name
                // skips the early and late checks.
                var currentSchedule = todaysScheduledShifts.Where(s => s.EndDate > punch.PunchDateTime).FirstOrDefault();
                string shiftSpecification = (currentSchedule != null) ? currentSchedule.Shift.ShiftTiming.ShiftSpecification.ShiftSpecificationName : "";

                MailHandler mailHandler = new MailHandler(e, GetCurrentDepartmentOfEmployee(e, now), this.EmailService);
                // CurrentHours comes from the week-hours field set by
                // ProcessPuchInMailNotifications, which is 0 if that method has not run on this
                // instance.
                mailHandler.CurrentHours = Math.Round(_currentWeekHoursPunchIn, 3);


                //if no shift scheduled today
                if (deviations.Count == 0 && todaysScheduledShifts.Count == 0)
                {
                    // With neither schedules nor deviations today, the punch is blocked, a
                    // check-in issue is saved and a mail is sent. This runs before the
                    // unresolved-issue check, so such a punch records a new issue even when older
                    // ones are still open.
                    result.IsValid = false;
                    result.PunchResult = LaborNotificationType.PunchInNoSchedule;
                    MelnoLio.Abstraction.Issue.PunchIssue punchIssue = new MelnoLio.Abstraction.Issue.PunchIssue();
                    punchIssue.EmployeeId = e.EmployeeID;
                    punchIssue.NotificationTypeId = (int)result.PunchResult;
                    punchIssue.ShiftTypeId = (int)ShiftTypes.CheckInType;
                    SubmitPunchIssue(punchIssue);
                    mailHandler.Send(result.PunchResult, new { EmployeeName = e.FirstName + " " + e.LastName, EmployeeADPID = e.ADPFileNo, CurrentHours = Math.Round(_currentWeekHoursPunchIn, 3) });
                    return result;
                }

                //if unresolved punch issues exist
                if (unresolvedPunchErr > 0)
                {
                    // Open issues block the punch without a new issue row or mail.
                    result.IsValid = false;
                    result.PunchResult = LaborNotificationType.UnresolvedPunches;
                    return result;
                }

                //exclude deleted schedules from schedule deviations
                todaysScheduledShifts.RemoveAll(schedule =>
                {
                    // Each schedule that overlaps any of the day's deviations is dropped, whatever
                    // the deviation's type, so the deviation alone sets the time for that span.
                    // Touching ends count as overlap: a 09:00–13:00 schedule and a 13:00–15:00
                    // deviation meet at 13:00, and the schedule is removed.
                    var startTime = schedule.StartDate;
                    var endTime = schedule.EndDate;

                    bool isDeleted = deviations.Exists(d =>
                       (d.ActualStart == startTime && d.ActualEnd == endTime) ||
                       (d.ActualStart <= startTime && d.ActualEnd >= startTime) ||
                       (d.ActualStart <= endTime && d.ActualEnd >= endTime) ||
                       (startTime <= d.ActualStart && endTime >= d.ActualStart) ||
                       (startTime <= d.ActualEnd && endTime >= d.ActualEnd)
                    );

                    return isDeleted;
                });

                //check for partial schedules and if punch in is earlier/later
                ScheduleDeviation currentDeviation = null;
                // DateTime.MinValue marks that no reference start has been found yet.
                DateTime earliestShiftTime = DateTime.MinValue;

                if (deviations.Count > 0)
                {
                    // Takes the first deviation by actual start that is still running at the punch
                    // and is not of DeletedSchedule type. Its actual start becomes the reference.
                    currentDeviation = deviations.Where(d => d.ActualEnd > punch.PunchDateTime && d.ScheduleDeviationTypeId != (int)ScheduleDeviationTypes.DeletedSchedule).FirstOrDefault();
                    if (currentDeviation != null)
                    {
                        earliestShiftTime = (DateTime)currentDeviation.ActualStart;
                    }
                }

                if (todaysScheduledShifts.Count > 0)
                {
                    var currentShift = todaysScheduledShifts.Where(s => s.EndDate > punch.PunchDateTime).FirstOrDefault();
                    if (currentShift != null)
                    {
                        var upcoming = currentShift.StartDate;
                        // A surviving schedule still running at the punch replaces the deviation
                        // start only when it starts earlier. Example: a deviation from 10:00 and a
                        // schedule from 09:00 give 09:00.
                        if (earliestShiftTime == DateTime.MinValue || (earliestShiftTime != DateTime.MinValue && upcoming < earliestShiftTime))
                            earliestShiftTime = upcoming;
                    }
                }

                // With no reference start, the punch is treated as unscheduled: it is blocked, an
                // issue is saved and a mail is sent, as in the no-schedule case above.
                if (currentDeviation?.ScheduleDeviationTypeId == (int)ScheduleDeviationTypes.DeletedSchedule || earliestShiftTime == DateTime.MinValue)
                {
                    result.IsValid = false;
                    result.PunchResult = LaborNotificationType.PunchInNoSchedule;
                    MelnoLio.Abstraction.Issue.PunchIssue punchIssue = new MelnoLio.Abstraction.Issue.PunchIssue();
                    punchIssue.EmployeeId = e.EmployeeID;
                    punchIssue.NotificationTypeId = (int)result.PunchResult;
                    punchIssue.ShiftTypeId = (int)ShiftTypes.CheckInType;
                    SubmitPunchIssue(punchIssue);
                    mailHandler.Send(result.PunchResult, new { EmployeeName = e.FirstName + " " + e.LastName, EmployeeADPID = e.ADPFileNo, CurrentHours = Math.Round(_currentWeekHoursPunchIn, 3) });
                    return result;
                }


                // check labor laws
                var laborLawMaster = objCommon.GetLaborRulesForEmployee(e);

                // word is read untracked, and is empty without a work assignment row, so this
                // default of 40 stays in memory and is never written to the payroll row.
                word.standardHoursUnitQuantity = (word.standardHoursUnitQuantity != 0) ? word.standardHoursUnitQuantity : 40;
                // The weekly cap is the configured default for college students (or for everyone
                // else) when that default is not empty; otherwise it is the employee's
                // MaxHoursPerWeek. A non-numeric setting makes Convert.ToInt32 throw
                // FormatException.
                var collegeMaxHour = e.IsCollegeStudent == true ? DefaultFieldValues.MaxWorkingHoursForAmbassador : DefaultFieldValues.MaxWorkingHours;
                var CollegeWorkingHours = (collegeMaxHour != null && collegeMaxHour != "") ? Convert.ToInt32(collegeMaxHour) : Convert.ToInt32(e.MaxHoursPerWeek);

                string WorkingHoursAlotted = "";
                string AmbassadorWorkingHoursAlotted = "";
                double WorkingStartHours = 0;
                double WorkingStartHoursAmbassador = 0;

                var ageid = "";
                if (laborLawMaster != null && laborLawMaster.Count > 0)
                {
                    // GetColumn reads named values from the rule list as strings. The weekly
                    // overtime allowances are in minutes, and AgeMasterId stays empty when no rule
                    // applies.
                    WorkingHoursAlotted = objCommon.GetColumn(laborLawMaster, "ONThresholdweeklyhours");
                    AmbassadorWorkingHoursAlotted = objCommon.GetColumn(laborLawMaster, "ONThresholdweeklyAmbassadorhours");
                    ageid = objCommon.GetColumn(laborLawMaster, "AgeMasterId");
                    if (!string.IsNullOrEmpty(WorkingHoursAlotted))
                    {
                        // Overtime minutes are divided by 60 before they are added, so 40 standard
                        // hours and 90 minutes give 41.5.
                        WorkingStartHours = word.standardHoursUnitQuantity + Convert.ToDouble(WorkingHoursAlotted) / 60;
                    }
                    else
                    {
                        WorkingStartHours = word.standardHoursUnitQuantity;
                    }

                    if (!string.IsNullOrEmpty(AmbassadorWorkingHoursAlotted))
                    {
                        // College students use the same calculation on their cap: 48 hours and 30
                        // minutes give 48.5.
                        WorkingStartHoursAmbassador = CollegeWorkingHours + Convert.ToDouble(AmbassadorWorkingHoursAlotted) / 60;
                    }
                    else
                    {
                        WorkingStartHoursAmbassador = CollegeWorkingHours;
                    }
                }

                // Adults, age group 1, are never blocked in this block; every branch only mails
                // and returns valid. Each return also skips the early and late checks further
                // down. Without a labor rule neither age-group branch runs.
                if (ageid != "" && Convert.ToInt32(ageid) == 1) //adult group is 1
                {
                    // Both college branches also need a cap above 40. Otherwise neither fires, and
                    // the punch goes on to the shift thresholds.
                    if (e.IsCollegeStudent == true ? true : false)
                    {
                        // PunchResult is left at OK here, so this branch returns valid and OK like
                        // the others.
                        if (_currentWeekHoursPunchIn >= WorkingStartHoursAmbassador && CollegeWorkingHours > 40)
                        {
                            mailHandler.Send(LaborNotificationType.LaborRuleForBlock, new { EmployeeName = e.FirstName + " " + e.LastName, EmployeeADPID = e.ADPFileNo, CurrentHours = _currentWeekHoursPunchIn, ONThreshold = word.standardHoursUnitQuantity, DailyWorkingLimitHours = word.standardHoursUnitQuantity, messageType = 1 });
                            return result;
                        }
                        else if (_currentWeekHoursPunchIn >= CollegeWorkingHours && _currentWeekHoursPunchOut <= WorkingStartHoursAmbassador && CollegeWorkingHours > 40)
                        {
                            mailHandler.Send(LaborNotificationType.LaborRuleForBlock, new { EmployeeName = e.FirstName + " " + e.LastName, EmployeeADPID = e.ADPFileNo, CurrentHours = _currentWeekHoursPunchIn, ONThreshold = word.standardHoursUnitQuantity, DailyWorkingLimitHours = word.standardHoursUnitQuantity, messageType = 1 });
                            result.IsValid = true;
                            return result;
                        }
                    }
                    else
                    {
                        // Example with 40 standard hours and 41.5 start hours: 42 week hours takes
                        // this branch, 40.5 takes the next one, and 39 takes neither and goes on
                        // to the shift thresholds.
                        if (_currentWeekHoursPunchIn >= WorkingStartHours) //if employee exceeding the working hours.
                        {
                            mailHandler.Send(LaborNotificationType.LaborRuleForBlock, new { EmployeeName = e.FirstName + " " + e.LastName, EmployeeADPID = e.ADPFileNo, CurrentHours = _currentWeekHoursPunchIn, ONThreshold = word.standardHoursUnitQuantity, DailyWorkingLimitHours = word.standardHoursUnitQuantity, messageType = 1 });
                            result.IsValid = true;
                            result.PunchResult = LaborNotificationType.OK;
                            return result;
                        }
                        else if (_currentWeekHoursPunchIn >= word.standardHoursUnitQuantity && _currentWeekHoursPunchIn <= WorkingStartHours)
                        {
                            mailHandler.Send(LaborNotificationType.LaborRuleForBlock, new { EmployeeName = e.FirstName + " " + e.LastName, EmployeeADPID = e.ADPFileNo, CurrentHours = _currentWeekHoursPunchIn, ONThreshold = word.standardHoursUnitQuantity, DailyWorkingLimitHours = word.standardHoursUnitQuantity, messageType = 1 });
                            result.IsValid = true;
                            result.PunchResult = LaborNotificationType.OK;
                            return result;
                        }
                    }
                }
                else if (ageid != "" && word.standardHoursUnitQuantity > 0 && _currentWeekHoursPunchIn >= word.standardHoursUnitQuantity)
                {
                    // Any age group other than adult is blocked once week hours reach the standard
                    // hours, which are 40 when the work assignment has none. The issue is saved
                    // before the mail. ageid must be non-empty, so an employee without a rule is
                    // never blocked here.
                    result.IsValid = false;
                    result.PunchResult = LaborNotificationType.LaborRuleForBlock;
                    MelnoLio.Abstraction.Issue.PunchIssue punchIssue = new MelnoLio.Abstraction.Issue.PunchIssue();
                    punchIssue.EmployeeId = e.EmployeeID;
                    punchIssue.NotificationTypeId = (int)result.PunchResult;
                    punchIssue.ShiftTypeId = (int)ShiftTypes.CheckInType;
                    SubmitPunchIssue(punchIssue);
                    mailHandler.Send(result.PunchResult, new { EmployeeName = e.FirstName + " " + e.LastName, EmployeeADPID = e.ADPFileNo, CurrentHours = Math.Round(_currentWeekHoursPunchIn, 3), ONThreshold = word.standardHoursUnitQuantity, DailyWorkingLimitHours = word.standardHoursUnitQuantity });
                    return result;
                }

                // The rules are read again. Together with a non-empty shift specification, they
                // gate the early and late checks; without them, the punch keeps its earlier
                // outcome and only ScheduledTime is set.
                var laborLawMaster1 = objCommon.GetLaborRulesForEmployee(e);

                if (laborLawMaster1 != null && laborLawMaster1.Count > 0 && !string.IsNullOrEmpty(shiftSpecification))
                {
                    // Threshold column names join the shift specification name with a suffix. The
                    // values are in minutes.
                    string ThresholdCheckInEarly = objCommon.GetColumn(laborLawMaster1, shiftSpecification + "ThresholdCheckInEarly");
                    string ThresholdCheckInLate = objCommon.GetColumn(laborLawMaster1, shiftSpecification + "ThresholdCheckInLate");
                    // A punch is early when it is at or before the reference start minus the early
                    // threshold, or when IsMinorEarly holds. Example: with a 09:00 start and a
                    // threshold of 15, 08:45 and earlier count as early. An empty or zero
                    // threshold leaves only the minor test.
                    if ((!string.IsNullOrEmpty(ThresholdCheckInEarly)
                        && Convert.ToInt32(ThresholdCheckInEarly) != 0
                        && punch.PunchDateTime <= earliestShiftTime.AddMinutes(Convert.ToInt32(ThresholdCheckInEarly) * -1)) || IsMinorEarly(punch))
                    {
                        // ageid must hold a number here, since Convert.ToInt32 throws
                        // FormatException on an empty string.
                        if (Convert.ToInt32(ageid) == 1) //1 Adult Group Age
                        {
                            if (e.IsCollegeStudent == true ? true : false)
                            {
                                // An early college adult is recorded only above the ambassador
                                // threshold with a cap over 40. Otherwise nothing is written or
                                // mailed, and the result stays valid and OK.
                                if (_currentWeekHoursPunchIn >= WorkingStartHoursAmbassador && CollegeWorkingHours > 40)
                                {
                                    CheckInOutReasonnote ck = new CheckInOutReasonnote();
                                    ck.ADPFileNo = e.ADPFileNo.Value;
                                    ck.CheckinTime = punch.PunchDateTime;
                                    ck.DepartmentId = deptid;
                                    ck.DepartmentName = _context.Departments.Where(i => i.DepartmentId == deptid).FirstOrDefault().DepartmentName;
                                    ck.EmployeeName = e.FirstName + " " + e.LastName;
                                    ck.Emailsubject = _context.EmailTemplates.Where(i => i.TemplateName == "AdultsPrematureCheckIn").FirstOrDefault().EmailSubject;
                                    ck.UserId = userid;
                                    ck.CreatedDate = (System.DateTime?)(System.DateTime.Now);
                                    ck.Reasonnote = null;
                                    _context.CheckInOutReasonnotes.Add(ck);
                                    _context.SaveChanges();
                                    mailHandler.Send(LaborNotificationType.AdultCheckinEarly, new { EmployeeName = e.FirstName + " " + e.LastName, EmployeeADPID = e.ADPFileNo, CurrentHours = _currentWeekHoursPunchIn, deptid = deptid, CheckDate = DateTime.Now.ToString("yyyy-MM-dd") });
                                    result.IsValid = true;
                                    result.PunchResult = LaborNotificationType.AdultCheckinEarly;
                                }
                            }
                            else
                            {
                                // Other adults are always allowed. The note is saved under the
                                // adult template and mailed, and the result stays valid and OK.
                                CheckInOutReasonnote ck = new CheckInOutReasonnote();
                                ck.ADPFileNo = e.ADPFileNo.Value;
                                ck.CheckinTime = punch.PunchDateTime;
                                ck.DepartmentId = deptid;
                                ck.DepartmentName = _context.Departments.Where(i => i.DepartmentId == deptid).FirstOrDefault().DepartmentName;
                                ck.EmployeeName = e.FirstName + " " + e.LastName;
                                ck.Emailsubject = _context.EmailTemplates.Where(i => i.TemplateName == "AdultsPrematureCheckIn").FirstOrDefault().EmailSubject;
                                ck.UserId = userid;
                                ck.CreatedDate = (System.DateTime?)(System.DateTime.Now);
                                ck.Reasonnote = null;
                                _context.CheckInOutReasonnotes.Add(ck);
                                _context.SaveChanges();
                                mailHandler.Send(LaborNotificationType.AdultCheckinEarly, new { EmployeeName = e.FirstName + " " + e.LastName, EmployeeADPID = e.ADPFileNo, CurrentHours = _currentWeekHoursPunchIn, deptid = deptid, CheckDate = DateTime.Now.ToString("yyyy-MM-dd") });
                                result.IsValid = true;
                                result.PunchResult = LaborNotificationType.OK;
                            }
                        }
                        else
                        {
                            // Non-adult groups are blocked: a check-in issue and a reason note are
                            // both saved before the mail. No return follows, so ScheduledTime is
                            // still set below.
                            result.IsValid = false;
                            result.PunchResult = LaborNotificationType.PunchInTooEarly;
                            MelnoLio.Abstraction.Issue.PunchIssue punchIssue = new MelnoLio.Abstraction.Issue.PunchIssue();
                            punchIssue.EmployeeId = e.EmployeeID;
                            punchIssue.NotificationTypeId = (int)result.PunchResult;
                            punchIssue.ShiftTypeId = (int)ShiftTypes.CheckInType;
                            SubmitPunchIssue(punchIssue);
                            CheckInOutReasonnote ck = new CheckInOutReasonnote();
                            ck.ADPFileNo = e.ADPFileNo.Value;
                            ck.CheckinTime = punch.PunchDateTime;
                            ck.DepartmentId = deptid;
                            ck.DepartmentName = _context.Departments.Where(i => i.DepartmentId == deptid).FirstOrDefault().DepartmentName;
                            ck.EmployeeName = e.FirstName + " " + e.LastName;
                            ck.Emailsubject = _context.EmailTemplates.Where(i => i.TemplateName == "PrematureCheckIn").FirstOrDefault().EmailSubject;
                            ck.UserId = userid;
                            ck.CreatedDate = (System.DateTime?)(System.DateTime.Now);
                            ck.Reasonnote = null;
                            _context.CheckInOutReasonnotes.Add(ck);
                            _context.SaveChanges();
                            mailHandler.Send(result.PunchResult, new { EmployeeName = e.FirstName + " " + e.LastName, EmployeeADPID = e.ADPFileNo, CurrentHours = Math.Round(_currentWeekHoursPunchIn, 3), deptid = deptid, CheckDate = DateTime.Now.ToString("yyyy-MM-dd") });
                        }
                    }

                    else if (!string.IsNullOrEmpty(ThresholdCheckInLate)
                    && Convert.ToInt32(ThresholdCheckInLate) != 0
                    && punch.PunchDateTime >= earliestShiftTime.AddMinutes(Convert.ToInt32(ThresholdCheckInLate)))
                    {
                        // A punch is late when it is at or after the reference start plus the late
                        // threshold. With a 09:00 start and a threshold of 10, a punch at 09:10
                        // already counts.
                        if (Convert.ToInt32(ageid) == 1)//1 Adult Group Age
                        {
                            if (e.IsCollegeStudent == true ? true : false)
                            {
                                // College adults follow the early case. Only above the ambassador
                                // threshold with a cap over 40 is a note saved and PunchInTooLate
                                // returned, and the result is still valid.
                                if (_currentWeekHoursPunchIn >= WorkingStartHoursAmbassador && CollegeWorkingHours > 40)
                                {
                                    CheckInOutReasonnote ck = new CheckInOutReasonnote();
                                    ck.ADPFileNo = e.ADPFileNo.Value;
                                    ck.CheckinTime = punch.PunchDateTime;
                                    ck.DepartmentId = deptid;
                                    ck.DepartmentName = _context.Departments.Where(i => i.DepartmentId == deptid).FirstOrDefault().DepartmentName;
                                    ck.EmployeeName = e.FirstName + " " + e.LastName;
                                    ck.Emailsubject = _context.EmailTemplates.Where(i => i.TemplateName == "LateCheckIn").FirstOrDefault().EmailSubject;
                                    ck.UserId = userid;
                                    ck.CreatedDate = (System.DateTime?)(System.DateTime.Now);
                                    ck.Reasonnote = null;
                                    _context.CheckInOutReasonnotes.Add(ck);
                                    _context.SaveChanges();
                                    mailHandler.Send(LaborNotificationType.PunchInTooLate, new { EmployeeName = e.FirstName + " " + e.LastName, EmployeeADPID = e.ADPFileNo, CurrentHours = Math.Round(_currentWeekHoursPunchIn, 3), deptid = deptid, CheckDate = DateTime.Now.ToString("yyyy-MM-dd") });
                                    result.IsValid = true;
                                    result.PunchResult = LaborNotificationType.PunchInTooLate;
                                }
                            }
                            else
                            {
                                CheckInOutReasonnote ck = new CheckInOutReasonnote();
                                ck.ADPFileNo = e.ADPFileNo.Value;
                                ck.CheckinTime = punch.PunchDateTime;
                                ck.DepartmentId = deptid;
                                ck.DepartmentName = _context.Departments.Where(i => i.DepartmentId == deptid).FirstOrDefault().DepartmentName;
                                ck.EmployeeName = e.FirstName + " " + e.LastName;
                                ck.Emailsubject = _context.EmailTemplates.Where(i => i.TemplateName == "LateCheckIn").FirstOrDefault().EmailSubject;
                                ck.UserId = userid;
                                ck.CreatedDate = (System.DateTime?)(System.DateTime.Now);
                                ck.Reasonnote = null;
                                _context.CheckInOutReasonnotes.Add(ck);
                                _context.SaveChanges();
                                mailHandler.Send(LaborNotificationType.PunchInTooLate, new { EmployeeName = e.FirstName + " " + e.LastName, EmployeeADPID = e.ADPFileNo, CurrentHours = Math.Round(_currentWeekHoursPunchIn, 3), deptid = deptid, CheckDate = DateTime.Now.ToString("yyyy-MM-dd") });
                                result.IsValid = true;
                                result.PunchResult = LaborNotificationType.OK;
                            }
                        }
                        else
                        {
                            // Non-adults are blocked on a late punch-in, with a saved issue and
                            // reason note, as in the early case.
                            result.IsValid = false;
                            result.PunchResult = LaborNotificationType.PunchInTooLate;
                            MelnoLio.Abstraction.Issue.PunchIssue punchIssue = new MelnoLio.Abstraction.Issue.PunchIssue();
                            punchIssue.EmployeeId = e.EmployeeID;
                            punchIssue.NotificationTypeId = (int)result.PunchResult;
                            punchIssue.ShiftTypeId = (int)ShiftTypes.CheckInType;
                            SubmitPunchIssue(punchIssue);
                            CheckInOutReasonnote ck = new CheckInOutReasonnote();
                            ck.ADPFileNo = e.ADPFileNo.Value;
                            ck.CheckinTime = punch.PunchDateTime;
                            ck.DepartmentId = deptid;
                            ck.DepartmentName = _context.Departments.Where(i => i.DepartmentId == deptid).FirstOrDefault().DepartmentName;
                            ck.EmployeeName = e.FirstName + " " + e.LastName;
                            ck.Emailsubject = _context.EmailTemplates.Where(i => i.TemplateName == "LateCheckIn").FirstOrDefault().EmailSubject;
                            ck.UserId = userid;
                            ck.CreatedDate = (System.DateTime?)(System.DateTime.Now);
                            ck.Reasonnote = null;
                            _context.CheckInOutReasonnotes.Add(ck);
                            _context.SaveChanges();
                            mailHandler.Send(result.PunchResult, new { EmployeeName = e.FirstName + " " + e.LastName, EmployeeADPID = e.ADPFileNo, CurrentHours = Math.Round(_currentWeekHoursPunchIn, 3), deptid = deptid, CheckDate = DateTime.Now.ToString("yyyy-MM-dd") });
                        }
                    }
                    else if (punch.PunchDateTime > earliestShiftTime.AddMinutes(Convert.ToInt32(ThresholdCheckInLate)))
                    {
                        // Without a late threshold, adults pass as at check-out; others are late.
                        result.PunchResult = Convert.ToInt32(ageid) == 1 ? LaborNotificationType.OK : LaborNotificationType.PunchInTooLate;
                        // Unlike the branches above, this one records no issue, note or mail.
                        // Non-adults leave with IsValid false and adults with true.
                        result.IsValid = Convert.ToInt32(ageid) == 1;
                    }
                }
                // ScheduledTime is the reference start that the thresholds used. It is set on
                // every path that reaches here, whether blocked or not.
                result.ScheduledTime = earliestShiftTime;
            }
            return result;
        }

        //to validate if punch OUT is okay or to be blocked
        public PunchValidity ValidatePunchOut(MelnoLio.Abstraction.Employee.Employee e, DateTime now)
        {
            // Follows ValidatePunchIn for an OUT punch, but the reference is the end of the worked
            // shift, found through the last IN before this punch.
            AdminConfigurationRepository _objAdminConfigurationRepository = new AdminConfigurationRepository(_context);
            List<ProposedScheduleEntry> todaysScheduledShifts = new List<ProposedScheduleEntry>();
            List<ScheduleDeviation> deviations = new List<ScheduleDeviation>();
            int unresolvedPunchErr = 0;

            MelnoLio.Abstraction.PunchManager.PunchManager punch = new MelnoLio.Abstraction.PunchManager.PunchManager()
            {
                EmployeeID = e.EmployeeID,
                PunchDateTime = now,
                PunchDirection = "OUT"
            };

            PunchValidity result = new PunchValidity()
            {
                IsValid = true,
                PunchResult = LaborNotificationType.OK
            };

            IRainDelayMaster _RainDelayMaster = _objAdminConfigurationRepository.GetRainDelayMaster();
            if (_RainDelayMaster == null && e.ADPFileNo > 900 && AppSettingsManager.DeploymentMode == CommonEnums.DeploymentMode.Full)
            {
                //check if the employee is a salaried employee, if yes, there is no need to validate and re-direct to punch pages
                bool IsSalaried = IsSalariedEmployee(e);
                if (IsSalaried)
                    return result;

                string adpFileNo = e.ADPFileNo.ToString();
                TemptblWorkAssignment word = _context.TemptblWorkAssignments.AsNoTracking()
                                                    .Where(a => a.payrollFileNumber == adpFileNo)
                                                    .FirstOrDefault() ?? new TemptblWorkAssignment();

                // The latest IN at or before the OUT time. It anchors the schedule day, the
                // deviation window and the minor late test.
                var previousPunch = _context.Punches
                .Where(p => p.EmployeeID == e.EmployeeID
                && p.PunchDateTime <= punch.PunchDateTime
                && p.PunchDirection == "IN")
                .OrderByDescending(p => p.PunchDateTime)
                .FirstOrDefault();

                // Without an IN, the punch is invalid but PunchResult stays OK, and no issue or
                // mail is produced.
                if (previousPunch == null)
                {
                    result.IsValid = false;
                    return result;
                }


                // Schedules are matched to the date of the IN, so an OUT after midnight still
                // finds the shift that began the day before.
                todaysScheduledShifts = _context.ProposedScheduleEntries.Where(s => s.IsApproved == true
                && s.EmployeeID == e.EmployeeID
                && DbFunctions.TruncateTime(s.StartDate) == DbFunctions.TruncateTime(previousPunch.PunchDateTime)).OrderByDescending(s => s.Shift.ShiftTiming.EndTime).ToList();


                // Deviations that overlap the worked span: they end after the IN, start no later
                // than the OUT and have a positive span.
                deviations = _context.ScheduleDeviations.Where(d => d.ActualEnd.Value > previousPunch.PunchDateTime
                && d.ActualStart <= punch.PunchDateTime && d.PunchIssue.EmployeeId == e.EmployeeID && d.ActualStart < d.ActualEnd).OrderBy(d => d.ActualStart).ToList();

                unresolvedPunchErr = _context.PunchIssues.Where(i => i.EmployeeId == e.EmployeeID && i.IsResolved == false).Count();

                // The list is re-sorted by shift start, and the first schedule ending after the IN
                // supplies the shift specification.
                var currentSchedule = todaysScheduledShifts.OrderBy(s => s.Shift.ShiftTiming.StartTime).Where(s => s.EndDate > previousPunch.PunchDateTime).FirstOrDefault();
                string shiftSpecification = (currentSchedule != null) ? currentSchedule.Shift.ShiftTiming.ShiftSpecification.ShiftSpecificationName : "";

                MailHandler mailHandler = new MailHandler(e, GetCurrentDepartmentOfEmployee(e, now), this.EmailService);
                // Hours come from the field set by ProcessPuchOutMailNotifications, which is 0 if
                // that method has not run on this instance.
                mailHandler.CurrentHours = Math.Round(_currentWeekHoursPunchOut, 3);

                //if unresolved punch issues exist
                if (unresolvedPunchErr > 0)
                {
                    // No no-schedule check comes first here, so open issues block before anything
                    // else is tested.
                    result.IsValid = false;
                    result.PunchResult = LaborNotificationType.UnresolvedPunches;
                    return result;
                }

                // Start times of DeletedSchedule deviations in the same window, without
                // duplicates.
                List<DateTime> deletedShiftTimes = _context.ScheduleDeviations
                    .Where(d => d.ActualEnd.Value > previousPunch.PunchDateTime
                                && d.ActualStart <= punch.PunchDateTime
                                && d.PunchIssue.EmployeeId == e.EmployeeID
                                && (d.ScheduleDeviationTypeId.HasValue
                                    && d.ScheduleDeviationTypeId.Value == (int)ScheduleDeviationTypes.DeletedSchedule))
                    .Select(d => d.ActualStart.Value)
                    .Distinct()
                    .ToList();

                // A schedule is removed only when its start exactly equals a deleted deviation's
                // start; partial overlaps are kept, unlike the overlap rule at punch in. Example:
                // a 09:00 schedule is removed only if a deleted deviation starts at 09:00.
                todaysScheduledShifts.RemoveAll(
                                                   schedule =>
                                                   {
                                                       var startTime = schedule.StartDate;
                                                       return deletedShiftTimes.Contains(startTime);
                                                   }
                                               );

                // Here the reference is a shift end. MinValue means none has been found.
                DateTime earliestShiftTime = DateTime.MinValue;

                if (deviations.Count > 0)
                {
                    // Among the deviations, the latest-starting one that began before the OUT and
                    // ends after the IN supplies its actual end. A matching deviation takes
                    // priority, and schedules are consulted only when none matched.
                    var currentDeviation = deviations.OrderByDescending(d => d.ActualStart).Where(d => (d.ActualEnd > previousPunch.PunchDateTime) &&
                        (d.ActualStart < punch.PunchDateTime)).FirstOrDefault();

                    if (currentDeviation != null)
                        earliestShiftTime = currentDeviation.ActualEnd.GetValueOrDefault();
                }
                if (earliestShiftTime == DateTime.MinValue && todaysScheduledShifts.Count > 0)
                {
                    var currentShift = todaysScheduledShifts.OrderBy(s => s.Shift.ShiftTiming.StartTime).Where(s => s.EndDate > previousPunch.PunchDateTime).FirstOrDefault();
                    // The first schedule by start that ends after the IN gives its end time.
                    if (currentShift != null)
                        earliestShiftTime = currentShift.EndDate;
                }
                // With no end time, the OUT is blocked under PunchInNoSchedule with the check-out
                // issue type, and a mail is sent.
                if (earliestShiftTime == DateTime.MinValue)
                {
                    result.IsValid = false;
                    result.PunchResult = LaborNotificationType.PunchInNoSchedule;
                    MelnoLio.Abstraction.Issue.PunchIssue punchIssue = new MelnoLio.Abstraction.Issue.PunchIssue();
                    punchIssue.EmployeeId = e.EmployeeID;
                    punchIssue.NotificationTypeId = (int)result.PunchResult;
                    punchIssue.ShiftTypeId = (int)ShiftTypes.CheckOutType;
                    SubmitPunchIssue(punchIssue);
                    mailHandler.Send(result.PunchResult, new { EmployeeName = e.FirstName + " " + e.LastName, EmployeeADPID = e.ADPFileNo, CurrentHours = Math.Round(_currentWeekHoursPunchOut, 3) });
                    return result;
                }


                // check labor laws
                var laborLawMaster = objCommon.GetLaborRulesForEmployee(e);

                // The same 40-hour default as at punch in, kept in memory only.
                word.standardHoursUnitQuantity = (word.standardHoursUnitQuantity != 0) ? word.standardHoursUnitQuantity : 40;
                var collegeMaxHour = e.IsCollegeStudent == true ? DefaultFieldValues.MaxWorkingHoursForAmbassador : DefaultFieldValues.MaxWorkingHours;
                var CollegeWorkingHours = (collegeMaxHour != null && collegeMaxHour != "") ? Convert.ToInt32(collegeMaxHour) : Convert.ToInt32(e.MaxHoursPerWeek);

                string WorkingHoursAlotted = "";
                string AmbassadorWorkingHoursAlotted = "";
                double WorkingStartHours = 0;
                double WorkingStartHoursAmbassador = 0;

                var ageGroupid = "";

                if (laborLawMaster != null && laborLawMaster.Count > 0)
                {
                    WorkingHoursAlotted = objCommon.GetColumn(laborLawMaster, "ONThresholdweeklyhours");
                    AmbassadorWorkingHoursAlotted = objCommon.GetColumn(laborLawMaster, "ONThresholdweeklyAmbassadorhours");
                    ageGroupid = objCommon.GetColumn(laborLawMaster, "AgeMasterId");

                    if (!string.IsNullOrEmpty(WorkingHoursAlotted))
                    {
                        WorkingStartHours = word.standardHoursUnitQuantity + Convert.ToDouble(WorkingHoursAlotted) / 60;
                    }
                    else
                    {
                        WorkingStartHours = word.standardHoursUnitQuantity;
                    }

                    if (!string.IsNullOrEmpty(AmbassadorWorkingHoursAlotted))
                    {
                        WorkingStartHoursAmbassador = CollegeWorkingHours + Convert.ToDouble(AmbassadorWorkingHoursAlotted) / 60;
                    }
                    else
                    {
                        WorkingStartHoursAmbassador = CollegeWorkingHours;
                    }
                }

                // The age-group weekly rules repeat the punch-in logic using the punch-out week
                // hours. Adults get mails and a valid result, and each of these returns skips the
                // shift thresholds.
                if (ageGroupid != "" && Convert.ToInt32(ageGroupid) == 1) //adult group is 1
                {
                    if (e.IsCollegeStudent == true ? true : false)
                    {
                        if (_currentWeekHoursPunchOut >= WorkingStartHoursAmbassador && CollegeWorkingHours > 40)
                        {
                            mailHandler.Send(LaborNotificationType.LaborRuleForBlock, new { EmployeeName = e.FirstName + " " + e.LastName, EmployeeADPID = e.ADPFileNo, CurrentHours = _currentWeekHoursPunchOut, ONThreshold = word.standardHoursUnitQuantity, DailyWorkingLimitHours = word.standardHoursUnitQuantity, messageType = 1 });
                            return result;
                        }
                        else if (_currentWeekHoursPunchOut >= CollegeWorkingHours && _currentWeekHoursPunchOut <= WorkingStartHoursAmbassador && CollegeWorkingHours > 40)
                        {
                            mailHandler.Send(LaborNotificationType.LaborRuleForBlock, new { EmployeeName = e.FirstName + " " + e.LastName, EmployeeADPID = e.ADPFileNo, CurrentHours = _currentWeekHoursPunchOut, ONThreshold = word.standardHoursUnitQuantity, DailyWorkingLimitHours = word.standardHoursUnitQuantity, messageType = 1 });
                            result.IsValid = true;
                            return result;
                        }
                    }
                    else
                    {
                        if (_currentWeekHoursPunchOut >= WorkingStartHours) //if employee exceeding the working hours.
                        {
                            mailHandler.Send(LaborNotificationType.LaborRuleForBlock, new { EmployeeName = e.FirstName + " " + e.LastName, EmployeeADPID = e.ADPFileNo, CurrentHours = _currentWeekHoursPunchOut, ONThreshold = word.standardHoursUnitQuantity, DailyWorkingLimitHours = word.standardHoursUnitQuantity, messageType = 1 });
                            result.IsValid = true;
                            result.PunchResult = LaborNotificationType.OK;
                            return result;
                        }
                        else if (_currentWeekHoursPunchOut >= word.standardHoursUnitQuantity && _currentWeekHoursPunchOut <= WorkingStartHours)
                        {
                            mailHandler.Send(LaborNotificationType.LaborRuleForBlock, new { EmployeeName = e.FirstName + " " + e.LastName, EmployeeADPID = e.ADPFileNo, CurrentHours = _currentWeekHoursPunchOut, ONThreshold = word.standardHoursUnitQuantity, DailyWorkingLimitHours = word.standardHoursUnitQuantity, messageType = 1 });
                            result.IsValid = true;
                            result.PunchResult = LaborNotificationType.OK;
                            return result;
                        }
                    }
                }
                else if (ageGroupid != "" && word.standardHoursUnitQuantity > 0 && _currentWeekHoursPunchOut >= word.standardHoursUnitQuantity)
                {
                    // Non-adult groups at or over the standard hours are blocked, with a check-out
                    // issue saved before the mail.
                    result.IsValid = false;
                    result.PunchResult = LaborNotificationType.LaborRuleForBlock;
                    MelnoLio.Abstraction.Issue.PunchIssue punchIssue = new MelnoLio.Abstraction.Issue.PunchIssue();
                    punchIssue.EmployeeId = e.EmployeeID;
                    punchIssue.NotificationTypeId = (int)result.PunchResult;
                    punchIssue.ShiftTypeId = (int)ShiftTypes.CheckOutType;
                    SubmitPunchIssue(punchIssue);
                    mailHandler.Send(result.PunchResult, new { EmployeeName = e.FirstName + " " + e.LastName, EmployeeADPID = e.ADPFileNo, CurrentHours = Math.Round(_currentWeekHoursPunchOut, 3), ONThreshold = word.standardHoursUnitQuantity, DailyWorkingLimitHours = word.standardHoursUnitQuantity });
                    return result;
                }


                var labelaw = objCommon.GetLaborRulesForEmployee(e);

                // Threshold checks run only when there are rules and a shift specification from
                // the first schedule ending after the IN. Otherwise only ScheduledTime is set.
                if (labelaw != null && labelaw.Count > 0 && !string.IsNullOrEmpty(shiftSpecification))
                {

                    string ThresholdCheckOutEarly = objCommon.GetColumn(labelaw, shiftSpecification + "ThresholdCheckOutEarly");
                    string ThresholdCheckOutLate = objCommon.GetColumn(labelaw, shiftSpecification + "ThresholdCheckOutLate");
                    // A punch-out is early when it is strictly before the shift end minus the
                    // threshold. With a 17:00 end and a threshold of 15, 16:44 is early and 16:45
                    // is not.
                    if (!string.IsNullOrEmpty(ThresholdCheckOutEarly)
                        && Convert.ToInt32(ThresholdCheckOutEarly) != 0
                        && punch.PunchDateTime < earliestShiftTime.AddMinutes(Convert.ToInt32(ThresholdCheckOutEarly) * -1))
                    {
                        if (Convert.ToInt32(ageGroupid) == 1) //adult group is 1
                        {
                            if (e.IsCollegeStudent == true ? true : false)
                            {
                                // College adults are flagged only above the ambassador threshold
                                // with a cap over 40, and then return AdultCheckoutEarly, still
                                // valid.
                                if (_currentWeekHoursPunchOut >= WorkingStartHoursAmbassador && CollegeWorkingHours > 40)
                                {
                                    mailHandler.Send(LaborNotificationType.AdultCheckoutEarly, new { EmployeeName = e.FirstName + " " + e.LastName, EmployeeADPID = e.ADPFileNo, CurrentHours = Math.Round(_currentWeekHoursPunchOut, 3) });
                                    result.IsValid = true;
                                    result.PunchResult = LaborNotificationType.AdultCheckoutEarly;
                                }
                            }
                            else
                            {
                                // Other adults get the early mail but a valid OK result.
                                mailHandler.Send(LaborNotificationType.PunchOutTooEarly, new { EmployeeName = e.FirstName + " " + e.LastName, EmployeeADPID = e.ADPFileNo, CurrentHours = Math.Round(_currentWeekHoursPunchOut, 3) });
                                result.IsValid = true;
                                result.PunchResult = LaborNotificationType.OK;
                            }
                        }
                        else
                        {
                            // Non-adults are blocked, with a check-out issue and a mail. No reason
                            // note is written on punch out.
                            result.IsValid = false;
                            result.PunchResult = LaborNotificationType.PunchOutTooEarly;
                            MelnoLio.Abstraction.Issue.PunchIssue punchIssue = new MelnoLio.Abstraction.Issue.PunchIssue();
                            punchIssue.EmployeeId = e.EmployeeID;
                            punchIssue.NotificationTypeId = (int)result.PunchResult;
                            punchIssue.ShiftTypeId = (int)ShiftTypes.CheckOutType;
                            SubmitPunchIssue(punchIssue);
                            mailHandler.Send(result.PunchResult, new { EmployeeName = e.FirstName + " " + e.LastName, EmployeeADPID = e.ADPFileNo, CurrentHours = Math.Round(_currentWeekHoursPunchOut, 3) });
                        }
                    }
                    else if ((!string.IsNullOrEmpty(ThresholdCheckOutLate)
                        && Convert.ToInt32(ThresholdCheckOutLate) != 0
                        && punch.PunchDateTime > earliestShiftTime.AddMinutes(Convert.ToInt32(ThresholdCheckOutLate))) || IsMinorLate(punch, previousPunch, Convert.ToInt32(ThresholdCheckOutLate)))
                    {
                        // A punch-out is late when it falls after the end plus the threshold, or
                        // when IsMinorLate holds. IsMinorLate is evaluated whenever the threshold
                        // part is false, whatever the age group, and does its own age lookup.
                        // Example: with a 17:00 end and a threshold of 10, 17:11 is late and 17:10
                        // is not.
                        if (Convert.ToInt32(ageGroupid) == 1) //adult group is 1
                        {
                            if (e.IsCollegeStudent == true ? true : false)
                            {
                                if (_currentWeekHoursPunchOut >= WorkingStartHoursAmbassador && CollegeWorkingHours > 40)
                                {
                                    mailHandler.Send(LaborNotificationType.PunchOutTooLate, new { EmployeeName = e.FirstName + " " + e.LastName, EmployeeADPID = e.ADPFileNo, CurrentHours = Math.Round(_currentWeekHoursPunchOut, 3) });
                                    result.IsValid = true;
                                    result.PunchResult = LaborNotificationType.PunchOutTooLate;
                                }
                            }
                            else
                            {
                                mailHandler.Send(LaborNotificationType.PunchOutTooLate, new { EmployeeName = e.FirstName + " " + e.LastName, EmployeeADPID = e.ADPFileNo, CurrentHours = Math.Round(_currentWeekHoursPunchOut, 3) });
                                result.IsValid = true;
                                result.PunchResult = LaborNotificationType.OK;
                            }
                        }
                        else
                        {
                            // Non-adults are blocked, with a check-out issue saved before the
                            // mail.
                            result.IsValid = false;
                            result.PunchResult = LaborNotificationType.PunchOutTooLate;
                            MelnoLio.Abstraction.Issue.PunchIssue punchIssue = new MelnoLio.Abstraction.Issue.PunchIssue();
                            punchIssue.EmployeeId = e.EmployeeID;
                            punchIssue.NotificationTypeId = (int)result.PunchResult;
                            punchIssue.ShiftTypeId = (int)ShiftTypes.CheckOutType;
                            SubmitPunchIssue(punchIssue);
                            mailHandler.Send(result.PunchResult, new { EmployeeName = e.FirstName + " " + e.LastName, EmployeeADPID = e.ADPFileNo, CurrentHours = Math.Round(_currentWeekHoursPunchOut, 3) });
                        }
                    }
                    else if (punch.PunchDateTime > earliestShiftTime)
                    {
                        // The OUT is past the end but within the late threshold, or there is no
                        // threshold. Adults get OK, and others get PunchOutTooLate while IsValid
                        // stays true, unlike the matching punch-in branch.
                        if (Convert.ToInt32(ageGroupid) == 1) //adult group is 1
                        {
                            result.PunchResult = LaborNotificationType.OK;
                        }
                        else
                        {
                            result.PunchResult = LaborNotificationType.PunchOutTooLate;
                        }
                    }
                }
                // ScheduledTime reports the shift end that the thresholds used.
                result.ScheduledTime = earliestShiftTime;
            }
            return result;
        }

        /// <summary>
        /// Reads the base remuneration linked to the employee's work assignment by payroll number.
        /// The employee counts as salaried when the first character of its pay period code,
        /// upper-cased, is S. No matching assignment or remuneration gives false.
        /// </summary>
        public bool IsSalariedEmployee(MelnoLio.Abstraction.Employee.Employee e)
        {
            bool Exists = false;
            string adpFileNo = e.ADPFileNo.ToString();

            TemptblBaseRemuneration basepay = _context.TemptblWorkAssignments
                                    .Where(a => a.payrollFileNumber == adpFileNo)
                                    .Select(x => x.TemptblBaseRemuneration)
                                    .FirstOrDefault();

            if (basepay != null)
            {
                if (Convert.ToString(basepay.payPeriodCodeValue.FirstOrDefault()).ToUpper() == "S")
                {
                    Exists = true;
                }
            }
            return Exists;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Copies only the employee, notification type and shift type, stamps CreatedOn with the
        /// current local time and saves at once. Callers therefore have the issue stored before
        /// their mail goes out, and any other value on the argument is ignored.
        /// </summary>
        private void SubmitPunchIssue(MelnoLio.Abstraction.Issue.PunchIssue punchIssue)
        {
            PunchIssue issue = new PunchIssue()
            {
                EmployeeId = punchIssue.EmployeeId,
                CreatedOn = DateTime.Now,
                NotificationTypeId = punchIssue.NotificationTypeId,
                ShiftTypeId = punchIssue.ShiftTypeId,
            };
            var returnValue = _context.PunchIssues.Add(issue);
            _context.SaveChanges();
        }

        /// <summary>
        /// Minor early test used by ValidatePunchIn alongside the threshold. It reloads the
        /// employee, works out today's age and takes the first active AgeMaster whose inclusive
        /// range contains it. Only groups whose name without spaces equals YoungerMinor or
        /// OlderMinor can return true.
        /// </summary>
        private bool IsMinorEarly(MelnoLio.Abstraction.PunchManager.PunchManager punch)
        {
            Employee employee = _context.Employees
                    .Where(x => x.EmployeeID == punch.EmployeeID)
                    .FirstOrDefault();

            // Only id, DOB and gender are set on the employee handed to GetLaborRulesForEmployee.
            MelnoLio.Abstraction.Employee.Employee e = new MelnoLio.Abstraction.Employee.Employee()
            {
                EmployeeID = employee.EmployeeID,
                DOB = employee.DOB,
                Gender = employee.Gender
            };

            // The employee must exist and have a DOB, since the row and the nullable DOB are used
            // directly. Age is measured at today, not at the punch date.
            int age = objCommon.GetAge(DateTime.Today, (DateTime)employee.DOB);
            var AgeMaster = _context.AgeMasters.Where(x => x.IsActive == true && age >= x.StartAge && age <= x.EndAge).FirstOrDefault();

            if (AgeMaster != null)
            {
                var laborLawMaster = objCommon.GetLaborRulesForEmployee(e);

                var laborLawMaster1 = (laborLawMaster != null && laborLawMaster.Count > 0) ? laborLawMaster.FirstOrDefault() : null;

                if (laborLawMaster1 != null
                    && laborLawMaster1.WorkingFromTimeLimit != null)
                {
                    if (AgeMaster.Name.Replace(" ", "") == (Enum.GetName(typeof(AgeGroup), AgeGroup.YoungerMinor)).ToString()
                    || AgeMaster.Name.Replace(" ", "") == (Enum.GetName(typeof(AgeGroup), AgeGroup.OlderMinor)).ToString()) //YoungerMinor OlderMinor
                    {
                        // There is no half-hour margin here, unlike the punch-in mail: with a
                        // 07:00 limit, 06:59 is early and 07:00 is not.
                        if (punch.PunchDateTime.TimeOfDay.Format24Hours() < laborLawMaster1.WorkingFromTimeLimit.Format24Hours())
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Minor late test at punch out, measured against the IN punch and the late threshold in
        /// minutes. Younger minors are late after WorkingToTimeLimit or past the daily limit. Older
        /// minors are judged on the daily limit, and are late outright when the OUT falls in the
        /// midnight hour of another weekday.
        /// </summary>
        private bool IsMinorLate(MelnoLio.Abstraction.PunchManager.PunchManager punch, Punch previousPunch, int LateCheckOutThreshold)
        {
            Employee employee = _context.Employees
                    .Where(x => x.EmployeeID == punch.EmployeeID)
                    .FirstOrDefault();

            MelnoLio.Abstraction.Employee.Employee e = new MelnoLio.Abstraction.Employee.Employee()
            {
                EmployeeID = employee.EmployeeID,
                DOB = employee.DOB,
                Gender = employee.Gender
            };

            DateTime dat1 = punch.PunchDateTime;
            dat1 = new DateTime(dat1.Year, dat1.Month, dat1.Day, dat1.Hour, dat1.Minute, 0);
            DateTime dat2 = previousPunch.PunchDateTime;
            dat2 = new DateTime(dat2.Year, dat2.Month, dat2.Day, dat2.Hour, dat2.Minute, 0);

            TimeSpan Difference = dat1 - dat2;
            // Hours is the 0–23 hours part of the gap, not its total, so a gap of 1 day 3 h 20 min
            // gives 3.20.
            var Hours = Difference.Hours;
            Difference = dat1 - dat2;
            var Minutes = Difference.Minutes;
            // The span since the IN uses the same hours.minutes form as elsewhere. IN 16:00 and
            // OUT 20:45 gives 4.45. The threshold in minutes is added in that form too: 15 is .15.
            double finalHours = Convert.ToDouble(Hours.ToString() + "." + (Minutes < 10 ? "0" + Minutes.ToString() : Minutes.ToString()));

            int age = objCommon.GetAge(DateTime.Today, (DateTime)employee.DOB);
            var AgeMaster = _context.AgeMasters.Where(x => x.IsActive == true && age >= x.StartAge && age <= x.EndAge).FirstOrDefault();

            if (AgeMaster != null)
            {
                var laborLawMaster = objCommon.GetLaborRulesForEmployee(e);

                var laborLawMaster1 = (laborLawMaster != null && laborLawMaster.Count > 0) ? laborLawMaster.FirstOrDefault() : null;

                if (laborLawMaster1 != null
                    && laborLawMaster1.WorkingToTimeLimit != null)
                {
                    // The daily limit is the school-day or non-school-day value, chosen by
                    // IsSchoolInSession. A value of 0 falls back to DailyWorkingLimitHours.
                    int WorkingHours = (objCommon.IsSchoolInSession() ? Convert.ToInt32(laborLawMaster1.DailyWorkingLimitHoursOnSchoolDay) : Convert.ToInt32(laborLawMaster1.DailyWorkingLimitHoursOnNonSchoolDay));

                    if (WorkingHours == 0)
                        WorkingHours = Convert.ToInt32(laborLawMaster1.DailyWorkingLimitHours);

                    if (AgeMaster.Name.Replace(" ", "") == (Enum.GetName(typeof(AgeGroup), AgeGroup.YoungerMinor)).ToString())
                    {
                        // The allowance joins whole hours and leftover minutes in hh.mm form using
                        // integer division. A threshold of 75 adds 75/60 = 1 and 15/100.0 = 0.15,
                        // so with an 8-hour limit the cut is 9.15, and 9 h 16 min, read as 9.16,
                        // is late.
                        if (punch.PunchDateTime.TimeOfDay.Format24Hours() > laborLawMaster1.WorkingToTimeLimit.Format24Hours() || finalHours > (WorkingHours + LateCheckOutThreshold / 60 + LateCheckOutThreshold % 60 / 100.0))
                        {
                            return true;
                        }
                    }
                    else if (AgeMaster.Name.Replace(" ", "") == (Enum.GetName(typeof(AgeGroup), AgeGroup.OlderMinor)).ToString())
                    {
                        // For older minors, an OUT in hour 0 on a different weekday than the IN is
                        // late at once, and every other OUT is judged by duration only. Example:
                        // IN Friday 18:00 and OUT Saturday 00:20 returns true.
                        if (punch.PunchDateTime.Hour != 0
                            || punch.PunchDateTime.DayOfWeek == previousPunch.PunchDateTime.DayOfWeek)
                        {
                            if (finalHours > (WorkingHours + LateCheckOutThreshold / 60 + LateCheckOutThreshold % 60 / 100.0))
                                return true;
                        }
                        else
                            return true;
                    }
                }
            }
            return false;
        }

        #endregion

        //for normal employee punch.
        public int GetCurrentDepartmentOfEmployee(MelnoLio.Abstraction.Employee.Employee e, DateTime now)
        {
            int dept = 0;
            // Finds the department in three steps. First comes the template department of the
            // earliest-starting approved schedule of that day still running at now. Next is the
            // department whose ADPCode equals the employee's HomeDepartment, and last the first
            // department linked to the employee.
            var proposedScheduleEntryStarted = _context.ProposedScheduleEntries.Where(s => s.IsApproved == true
            && s.EmployeeID == e.EmployeeID
            && DbFunctions.TruncateTime(s.StartDate) == DbFunctions.TruncateTime(now)).OrderBy(s => s.Shift.ShiftTiming.StartTime).ToList();

            var currentSchedule = proposedScheduleEntryStarted.Where(s => s.EndDate > now).FirstOrDefault();
            if (currentSchedule != null)
            {
                dept = Convert.ToInt32(currentSchedule.Shift.ScheduleTemplate.DepartmentId);
            }
            else
            {
                // The employee row must exist, as its HomeDepartment is read without a null check.
                var empHomedepartment = _context.Employees.Where(i => i.EmployeeID == e.EmployeeID).FirstOrDefault();

                var dept1 = _context.Departments.Where(i => i.ADPCode == empHomedepartment.HomeDepartment).FirstOrDefault();

                if (dept1 != null)
                {
                    dept = dept1.DepartmentId;
                }
                else
                {
                    // Find may return the entity the context already tracks. The employee needs at
                    // least one linked department, because the first link is read directly.
                    var employee = _context.Employees.Find(e.EmployeeID);
                    var employeeDepartment = employee.EmployeeDepartments.FirstOrDefault();
                    dept = employeeDepartment.DepartmentID;
                }

            }

            return dept;
        }

    }
}
