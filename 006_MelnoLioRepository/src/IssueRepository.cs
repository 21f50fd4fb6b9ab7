using MelnoLio.Abstraction.Issue;
using MelnoLio.Repository.Common;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace MelnoLio.Repository
{
    /// <summary>
    /// Repository class for the issue desk: punch issues, the schedule deviations filed with them
    /// and the week lists the desk picks from. A schedule entry is an approved proposed entry
    /// (Original, ID = ProposedScheduleEntryID) or a deviation row (EntryType = its
    /// ScheduleDeviationTypeId, ID = ScheduleDeviationId); a deviation that names a shift through
    /// ScheduleId stands in that shift's place.
    /// </summary>
    public class IssueRepository : IIssueRepository
    {
        /// <summary>
        /// Context object
        /// </summary>
        private readonly HRMSEntities _context;
        private CommonMethods objCommon = new CommonMethods();

        /// <summary>
        /// Initializes a new instance of the <see cref="IssueRepository" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public IssueRepository(HRMSEntities context)
        {
            _context = context;
        }

        /// <summary>
        /// Every punch issue of the employees in the user's departments, newest first.
        /// </summary>
        public List<IPunchIssueSummary> GetIssues(int userId)
        {
            if (userId <= 0)
                throw new KeyNotFoundException("UserId should not be less than equal to 0.");

            return GetIssueSummaries(objCommon.GetDepartmentwiseEmployeesForLoggedInUser(userId));
        }

        /// <summary>
        /// GetIssues narrowed to the employees mapped to the one department.
        /// </summary>
        public List<IPunchIssueSummary> GetIssuesForReport(int userId, int departmentid)
        {
            if (userId <= 0)
                throw new KeyNotFoundException("UserId should not be less than equal to 0.");
            if (departmentid <= 0)
                throw new KeyNotFoundException("DepartmentId should not be less than equal to 0.");

            var departmentEmployeeIds = _context.EmployeeDepartments.Where(x => x.DepartmentID == departmentid).Select(x => x.EmployeeID).ToList();
            return GetIssueSummaries(objCommon.GetDepartmentwiseEmployeesForLoggedInUser(userId).Where(x => departmentEmployeeIds.Contains(x)).ToList());
        }

        /// <summary>
        /// Always adds a new issue, whatever PunchIssueId the caller sent; otherwise as SaveIssue.
        /// </summary>
        public bool AddPunchIssue(IPunchIssue punchIssue, List<ScheduleEntry> scheduleEntries, int userId, string selectedWeekStart)
        {
            if (punchIssue == null)
                throw new ArgumentNullException(nameof(punchIssue), "PunchIssue should not be null.");

            punchIssue.PunchIssueId = 0;
            return SaveIssue(punchIssue, scheduleEntries, userId, selectedWeekStart);
        }

        /// <summary>
        /// Adds the issue when PunchIssueId is 0, else updates it; the generated id is written back
        /// into punchIssue. A resolved issue gets userId and now when it brings no resolver or date;
        /// an open one has neither. Each entry of the week (M/d/yyyy, seven days) other than an
        /// Original is stored as a deviation: one that carries the id of a deviation of the
        /// employee in that week updates it when changed, any other becomes a new deviation of this
        /// issue, naming the approved shift its id belongs to unless it is a NewChange (a shift of
        /// its own). userId is kept as the last editor.
        /// </summary>
        public bool SaveIssue(IPunchIssue punchIssue, List<ScheduleEntry> scheduleEntries, int userId, string weekStart)
        {
            if (punchIssue == null)
                throw new ArgumentNullException(nameof(punchIssue), "PunchIssue should not be null.");
            if (userId <= 0)
                throw new KeyNotFoundException("UserId should not be less than equal to 0.");
            if (_context.Employees.Find(punchIssue.EmployeeId) == null)
                throw new KeyNotFoundException("No such employeeId exist in a system.");

            PunchIssue issue;
            if (punchIssue.PunchIssueId > 0)
            {
                issue = _context.PunchIssues.Find(punchIssue.PunchIssueId);
                if (issue == null)
                    throw new KeyNotFoundException("No such issue exist in a system.");
            }
            else
            {
                issue = new PunchIssue { CreatedOn = DateTime.Now };
                _context.PunchIssues.Add(issue);
            }
            issue.EmployeeId = punchIssue.EmployeeId;
            issue.NotificationTypeId = punchIssue.NotificationTypeId;
            issue.IssuesNotes = punchIssue.IssuesNotes;
            issue.IsResolved = punchIssue.IsResolved;
            issue.ResolvedBy = punchIssue.IsResolved ? (punchIssue.ResolvedBy ?? userId) : (int?)null;
            issue.ResolvedDate = punchIssue.IsResolved ? (punchIssue.ResolvedDate ?? DateTime.Now) : (DateTime?)null;
            issue.IssueReasonId = punchIssue.IssueReasonId;
            issue.IssueCategoryId = punchIssue.IssueCategoryId;
            issue.IssueCategoryDetail = punchIssue.IssueCategoryDetail;
            issue.ShiftTypeId = punchIssue.ShiftTypeId;

            if (scheduleEntries != null && scheduleEntries.Count > 0)
            {
                if (string.IsNullOrEmpty(weekStart))
                    throw new Exception("Select a Working Week");
                if (!DateTime.TryParseExact(weekStart, "M/d/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime start))
                    throw new Exception("Working Week is inappropriate");
                DateTime end = start.AddDays(7);

                var weekDeviations = _context.ScheduleDeviations.Where(d => d.PunchIssue.EmployeeId == issue.EmployeeId && d.ActualStart >= start && d.ActualStart < end).ToList();
                foreach (var entry in scheduleEntries.Where(e => e.EntryType != ScheduleEntryType.Original && e.StartTime >= start && e.StartTime < end))
                {
                    if (entry.DepartmentID <= 0)
                        throw new KeyNotFoundException("DepartmentId should not be less than equal to 0.");

                    var deviation = weekDeviations.FirstOrDefault(d => d.ScheduleDeviationId == entry.ID);
                    if (deviation == null)
                    {
                        bool isShift = entry.EntryType != ScheduleEntryType.NewChange && _context.ProposedScheduleEntries.Any(p => p.ProposedScheduleEntryID == entry.ID && p.EmployeeID == issue.EmployeeId && p.IsApproved == true);
                        deviation = new ScheduleDeviation { PunchIssue = issue, ScheduleId = isShift ? entry.ID : (int?)null };
                        _context.ScheduleDeviations.Add(deviation);
                    }
                    else if (deviation.DepartmentId == entry.DepartmentID && deviation.ActualStart == entry.StartTime && deviation.ActualEnd == entry.EndTime && deviation.ScheduleDeviationTypeId == (int)entry.EntryType)
                    {
                        // Unchanged, so it keeps its editor.
                        continue;
                    }
                    deviation.DepartmentId = entry.DepartmentID;
                    deviation.ActualStart = entry.StartTime;
                    deviation.ActualEnd = entry.EndTime;
                    deviation.ScheduleDeviationTypeId = (int)entry.EntryType;
                    deviation.LastEditedUserId = userId;
                    deviation.UpdatedOn = DateTime.Now;
                }
            }
            _context.SaveChanges();

            punchIssue.PunchIssueId = issue.PunchIssueId;
            return true;
        }

        /// <summary>
        /// The employee's entries of the week that starts on selectedWeekStart (M/d/yyyy) and runs
        /// seven days. Given entries are filtered to the employee and week; without any (null or
        /// empty), the approved shifts and deviations are read from the database.
        /// </summary>
        public List<ScheduleEntry> GetScheduleEntriesbyEmployee(List<ScheduleEntry> ScheduleEntries, int EmployeeId, string selectedWeekStart)
        {
            if (EmployeeId <= 0)
                throw new KeyNotFoundException("EmployeeId should not be less than equal to 0.");
            if (string.IsNullOrEmpty(selectedWeekStart))
                throw new Exception("Select a Working Week");
            if (!DateTime.TryParseExact(selectedWeekStart, "M/d/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime weekStart))
                throw new Exception("Working Week is inappropriate");
            DateTime weekEnd = weekStart.AddDays(7);

            if (ScheduleEntries != null && ScheduleEntries.Count > 0)
                return ScheduleEntries.Where(e => e.EmployeeID == EmployeeId && e.StartTime >= weekStart && e.StartTime < weekEnd).ToList();

            var shifts = _context.ProposedScheduleEntries.Where(x => x.EmployeeID == EmployeeId && x.IsApproved == true && x.StartDate >= weekStart && x.StartDate < weekEnd).ToList();
            var deviations = _context.ScheduleDeviations.Where(d => d.PunchIssue.EmployeeId == EmployeeId && d.ActualStart >= weekStart && d.ActualStart < weekEnd).ToList();
            return ToScheduleEntries(shifts, deviations);
        }

        public List<IScheduleDeviationType> GetDeviationTypes()
        {
            return _context.ScheduleDeviationTypes.OrderBy(x => x.ScheduleDeviationTypeID).ToList()
                .Select(x => (IScheduleDeviationType)new Abstraction.Issue.ScheduleDeviationType
                {
                    ScheduleDeviationTypeID = x.ScheduleDeviationTypeID,
                    Name = x.Name
                }).ToList();
        }

        /// <summary>
        /// The active categories of the shift type.
        /// </summary>
        public List<IIssueCategory> GetIssueCategories(int shiftTypeId)
        {
            if (shiftTypeId <= 0)
                throw new KeyNotFoundException("ShiftTypeId should not be less than equal to 0.");

            return _context.IssueCategories.Where(x => x.ShiftTypeId == shiftTypeId && x.IsActive == true).OrderBy(x => x.IssueCategoryId).ToList()
                .Select(x => (IIssueCategory)new Abstraction.Issue.IssueCategory
                {
                    IssueCategoryId = x.IssueCategoryId,
                    ShiftTypeId = x.ShiftTypeId,
                    TypeName = x.TypeName,
                    DisplayName = x.DisplayName,
                    HasDetail = x.HasDetail,
                    IsActive = x.IsActive
                }).ToList();
        }

        /// <summary>
        /// The active notification types; inactive ones stay only for the rows that point at them.
        /// </summary>
        public List<INotificationType> GetNotificationTypes()
        {
            return _context.NotificationTypes.Where(x => x.IsActive == true).OrderBy(x => x.NotificationTypeId).ToList()
                .Select(x => (INotificationType)new Abstraction.Issue.NotificationType
                {
                    NotificationTypeId = x.NotificationTypeId,
                    NotificationTypeName = x.NotificationTypeName,
                    NotificationDisplayName = x.NotificationDisplayName,
                    IsActive = x.IsActive
                }).ToList();
        }

        /// <summary>
        /// The issue with its employee's names; ResolvedDateDt carries the same date as
        /// ResolvedDate.
        /// </summary>
        public IPunchIssue GetIssueById(int issueId)
        {
            if (issueId <= 0)
                throw new KeyNotFoundException("IssueId should not be less than equal to 0.");

            var issue = _context.PunchIssues.Find(issueId);
            if (issue == null)
                throw new KeyNotFoundException("No such issue exist in a system.");
            var employee = _context.Employees.Find(issue.EmployeeId);
            if (employee == null)
                throw new KeyNotFoundException("No such employeeId exist in a system.");
            var user = issue.ResolvedBy == null ? null : _context.Users.Find(issue.ResolvedBy);

            return new Abstraction.Issue.PunchIssue
            {
                PunchIssueId = issue.PunchIssueId,
                EmployeeId = issue.EmployeeId,
                ADPFileNo = employee.ADPFileNo,
                EmployeeFullName = employee.FirstName + " " + employee.LastName,
                EmployeeHomeDepartment = _context.Departments.Where(x => x.ADPCode == employee.HomeDepartment).Select(x => x.DepartmentName).FirstOrDefault(),
                NotificationTypeId = issue.NotificationTypeId,
                CreatedOn = issue.CreatedOn,
                IssuesNotes = issue.IssuesNotes,
                IsResolved = issue.IsResolved,
                ResolvedBy = issue.ResolvedBy,
                ResolvedByName = user == null ? "" : user.FirstName + " " + user.LastName,
                ResolvedDate = issue.ResolvedDate,
                ResolvedDateDt = issue.ResolvedDate,
                IssueReasonId = issue.IssueReasonId,
                IssueCategoryId = issue.IssueCategoryId,
                IssueCategoryDetail = issue.IssueCategoryDetail,
                ShiftTypeId = issue.ShiftTypeId
            };
        }

        /// <summary>
        /// The reasons linked to the category.
        /// </summary>
        public List<IIssueReason> GetIssueReasonsByIssueCategoryId(int issueCategoryId)
        {
            if (issueCategoryId <= 0)
                throw new KeyNotFoundException("IssueCategoryId should not be less than equal to 0.");

            return _context.IssueCategoryReasons.Where(x => x.IssueCategoryId == issueCategoryId).Select(x => x.IssueReason).OrderBy(x => x.IssueReasonId).ToList()
                .Select(x => (IIssueReason)new Abstraction.Issue.IssueReason
                {
                    IssueReasonId = x.IssueReasonId,
                    Description = x.Description
                }).ToList();
        }

        /// <summary>
        /// The department's entries of the seven days from startDate: its approved shifts, the
        /// deviations filed in it, and the deviations that stand in for its shifts.
        /// </summary>
        public List<IScheduleEntry> LoadScheduleEntries(int departmentId, DateTime startDate)
        {
            if (departmentId <= 0)
                throw new KeyNotFoundException("DepartmentId should not be less than equal to 0.");
            if (_context.Departments.Find(departmentId) == null)
                throw new KeyNotFoundException("No such department exist in a system.");
            DateTime weekStart = startDate.Date;
            DateTime weekEnd = weekStart.AddDays(7);

            var shifts = _context.ProposedScheduleEntries.Where(x => x.Shift.ScheduleTemplate.DepartmentId == departmentId && x.IsApproved == true && x.StartDate >= weekStart && x.StartDate < weekEnd).ToList();
            var shiftIds = shifts.Select(x => (int?)x.ProposedScheduleEntryID).ToList();
            var deviations = _context.ScheduleDeviations.Where(d => (d.DepartmentId == departmentId || shiftIds.Contains(d.ScheduleId)) && d.ActualStart >= weekStart && d.ActualStart < weekEnd).ToList();
            return ToScheduleEntries(shifts, deviations).Cast<IScheduleEntry>().ToList();
        }

        /// <summary>
        /// Writes the department's week back: an Original entry sets the times of the approved
        /// shift of its id, any other entry the department, times, type and editor of the
        /// employee's deviation of its id in the week. Ids with no matching row are ignored; new
        /// changes are filed with a punch issue through SaveIssue.
        /// </summary>
        public bool SaveScheduleEntries(List<ScheduleEntry> scheduleEntries, int departmentId, DateTime weekStart)
        {
            if (scheduleEntries == null)
                throw new NullReferenceException("Schedule entries should not be null");
            if (departmentId <= 0)
                throw new KeyNotFoundException("DepartmentId should not be less than equal to 0.");
            if (_context.Departments.Find(departmentId) == null)
                throw new KeyNotFoundException("No such department exist in a system.");
            DateTime start = weekStart.Date;
            DateTime end = start.AddDays(7);

            foreach (var entry in scheduleEntries)
            {
                if (entry.EntryType == ScheduleEntryType.Original)
                {
                    var shift = _context.ProposedScheduleEntries.FirstOrDefault(x => x.ProposedScheduleEntryID == entry.ID && x.IsApproved == true && x.Shift.ScheduleTemplate.DepartmentId == departmentId && x.StartDate >= start && x.StartDate < end);
                    if (shift == null)
                        continue;
                    shift.StartDate = entry.StartTime;
                    shift.EndDate = entry.EndTime;
                }
                else
                {
                    var deviation = _context.ScheduleDeviations.FirstOrDefault(d => d.ScheduleDeviationId == entry.ID && d.PunchIssue.EmployeeId == entry.EmployeeID && d.ActualStart >= start && d.ActualStart < end);
                    if (deviation == null)
                        continue;
                    if (entry.DepartmentID > 0)
                        deviation.DepartmentId = entry.DepartmentID;
                    deviation.ActualStart = entry.StartTime;
                    deviation.ActualEnd = entry.EndTime;
                    deviation.ScheduleDeviationTypeId = (int)entry.EntryType;
                    deviation.LastEditedUserId = entry.LastEditedUserID ?? deviation.LastEditedUserId;
                    deviation.UpdatedOn = DateTime.Now;
                }
            }
            _context.SaveChanges();
            return true;
        }

        /// <summary>
        /// Every week from the first approved shift through the later of the last one and today.
        /// </summary>
        public List<IWeekEntry> GetAllWeekList()
        {
            var approvedStarts = _context.ProposedScheduleEntries.Where(x => x.IsApproved == true).Select(x => (DateTime?)x.StartDate);
            DateTime first = approvedStarts.Min() ?? DateTime.Today;
            DateTime last = approvedStarts.Max() ?? DateTime.Today;
            return GetWeekList(first, last > DateTime.Today ? last : DateTime.Today);
        }

        /// <summary>
        /// The weeks from the one holding ScheduleStart through the current week.
        /// </summary>
        public List<IWeekEntry> GetWorkingWeekList(DateTime ScheduleStart)
        {
            return GetWeekList(ScheduleStart, ScheduleStart > DateTime.Today ? ScheduleStart : DateTime.Today);
        }

        /// <summary>
        /// One row per issue of the employee created from startDate through endDate (whole days),
        /// oldest first. IssueType is the category's display name, or the notification type's for
        /// an issue without a category; IssueCount is the number of rows.
        /// </summary>
        public List<IssueHistoryItem> GetIssueHistory(DateTime startDate, DateTime endDate, int EmployeeId)
        {
            if (EmployeeId <= 0)
                throw new KeyNotFoundException("EmployeeId should not be less than equal to 0.");
            var employee = _context.Employees.Find(EmployeeId);
            if (employee == null)
                throw new KeyNotFoundException("No such employeeId exist in a system.");
            DateTime from = startDate.Date;
            DateTime to = endDate.Date.AddDays(1);

            var issues = _context.PunchIssues.Where(p => p.EmployeeId == EmployeeId && p.CreatedOn >= from && p.CreatedOn < to).OrderBy(p => p.CreatedOn).ToList();
            var history = new List<IssueHistoryItem>();
            foreach (var issue in issues)
            {
                var user = issue.ResolvedBy == null ? null : _context.Users.Find(issue.ResolvedBy);
                history.Add(new IssueHistoryItem
                {
                    EmployeeName = employee.FirstName + " " + employee.LastName,
                    EmployeeLastName = employee.LastName,
                    IssueType = issue.IssueCategory != null ? issue.IssueCategory.DisplayName : issue.NotificationType.NotificationDisplayName,
                    CreatedOn = issue.CreatedOn,
                    IssueReason = issue.IssueReason != null ? issue.IssueReason.Description : null,
                    ResolvedDate = issue.ResolvedDate,
                    ResolvedBy = user == null ? null : user.FirstName + " " + user.LastName,
                    IssueNotes = issue.IssuesNotes,
                    IssueCount = issues.Count
                });
            }
            return history;
        }

        /// <summary>
        /// The highest deviation id, 0 when there is none.
        /// </summary>
        public int GetLastScheduleDeviationId()
        {
            return _context.ScheduleDeviations.OrderByDescending(x => x.ScheduleDeviationId).Select(x => x.ScheduleDeviationId).FirstOrDefault();
        }

        /// <summary>
        /// The week holding ScheduleStart and the two after it.
        /// </summary>
        public List<IWeekEntry> GetThreeWeekList(DateTime ScheduleStart)
        {
            return GetWeekList(ScheduleStart, ScheduleStart.AddDays(14));
        }

        /// <summary>
        /// Summaries of the issues of the given employees, newest first.
        /// </summary>
        private List<IPunchIssueSummary> GetIssueSummaries(List<int> employeeIds)
        {
            var issues = _context.PunchIssues.Where(x => employeeIds.Contains(x.EmployeeId)).OrderByDescending(x => x.CreatedOn).ToList();
            var summaries = new List<IPunchIssueSummary>();
            foreach (var issue in issues)
            {
                var employee = _context.Employees.Find(issue.EmployeeId);
                summaries.Add(new PunchIssueSummary
                {
                    PunchIssueId = issue.PunchIssueId,
                    EmployeeID = employee.EmployeeID,
                    ADPFileNo = employee.ADPFileNo,
                    BadgeId = _context.EmployeeBadges.Where(b => b.ADPFileNo == employee.ADPFileNo).Select(b => b.BadgeID).FirstOrDefault(),
                    FullName = employee.FirstName + " " + employee.LastName,
                    EmployeeAge = employee.DOB.HasValue ? objCommon.GetAge(DateTime.Today, employee.DOB.Value) : 0,
                    NotificationType = issue.NotificationType.NotificationDisplayName,
                    CreateDate = issue.CreatedOn,
                    IsResolved = issue.IsResolved
                });
            }
            return summaries;
        }

        /// <summary>
        /// The approved shifts with the deviations laid over them, by start time. A deviation whose
        /// ScheduleId names one of the shifts takes its place, the newest deviation of a shift
        /// winning; any other deviation is an entry of its own. DepartmentName holds the department
        /// and, after "&lt;br /&gt;", the shift name, as the weekly employee schedule splits it;
        /// DepartmentNameTooltip holds the department alone.
        /// </summary>
        private List<ScheduleEntry> ToScheduleEntries(List<ProposedScheduleEntry> shifts, List<ScheduleDeviation> deviations)
        {
            var entries = new List<ScheduleEntry>();
            var entryOfShift = new Dictionary<int, ScheduleEntry>();
            foreach (var shift in shifts)
            {
                var entry = NewScheduleEntry(shift.Employee, shift.Shift.ScheduleTemplate.Department, shift.Shift.ShiftName);
                entry.Title = shift.Shift.ShiftName;
                entry.StartTime = shift.StartDate;
                entry.EndTime = shift.EndDate;
                entry.EntryType = ScheduleEntryType.Original;
                entry.ID = shift.ProposedScheduleEntryID;
                entryOfShift[shift.ProposedScheduleEntryID] = entry;
                entries.Add(entry);
            }
            foreach (var deviation in deviations.OrderBy(d => d.ScheduleDeviationId))
            {
                ScheduleEntry original = null;
                if (deviation.ScheduleId.HasValue && entryOfShift.TryGetValue(deviation.ScheduleId.Value, out original))
                    entries.Remove(original);
                var entry = NewScheduleEntry(_context.Employees.Find(deviation.PunchIssue.EmployeeId), deviation.Department, original?.ShiftName);
                entry.Title = deviation.ScheduleDeviationType != null ? deviation.ScheduleDeviationType.Name : original?.ShiftName;
                entry.StartTime = deviation.ActualStart.Value;
                entry.EndTime = deviation.ActualEnd ?? deviation.ActualStart.Value;
                entry.EntryType = (ScheduleEntryType)(deviation.ScheduleDeviationTypeId ?? (int)ScheduleEntryType.Deviation);
                entry.LastEditedUserID = deviation.LastEditedUserId;
                entry.ID = deviation.ScheduleDeviationId;
                if (original != null)
                    entryOfShift[deviation.ScheduleId.Value] = entry;
                entries.Add(entry);
            }
            return entries.OrderBy(e => e.StartTime).ThenBy(e => e.EmployeeName).ToList();
        }

        /// <summary>
        /// An entry with the employee's and the department's names filled in.
        /// </summary>
        private ScheduleEntry NewScheduleEntry(Employee employee, Department department, string shiftName)
        {
            string departmentName = department != null ? department.DepartmentName : string.Empty;
            return new ScheduleEntry
            {
                DepartmentID = department != null ? department.DepartmentId : 0,
                DepartmentName = string.IsNullOrEmpty(shiftName) ? departmentName : departmentName + "<br />" + shiftName,
                DepartmentNameTooltip = departmentName,
                ShiftName = shiftName,
                EmployeeID = employee.EmployeeID,
                EmployeeName = employee.FirstName + " " + employee.LastName,
                HomeDepartment = _context.Departments.Where(x => x.ADPCode == employee.HomeDepartment).Select(x => x.DepartmentName).FirstOrDefault()
            };
        }

        /// <summary>
        /// The weeks from the one holding scheduleStart through the one holding scheduleEnd, each
        /// starting on the pay-period start day as the week hours in ShiftRepository and
        /// LaborLawsRepository do. Value is the week start in M/d/yyyy, the form the week
        /// parameters take; Text is the range through the sixth day; the current week is Selected.
        /// </summary>
        private List<IWeekEntry> GetWeekList(DateTime scheduleStart, DateTime scheduleEnd)
        {
            DateTime WeekOf(DateTime day)
            {
                DateTime start = day.Date;
                while (start.DayOfWeek != CommonSettings.PayPeriodStart)
                    start = start.AddDays(-1);
                return start;
            }

            DateTime currentWeek = WeekOf(DateTime.Today);
            var weeks = new List<IWeekEntry>();
            for (DateTime weekStart = WeekOf(scheduleStart); weekStart <= scheduleEnd.Date; weekStart = weekStart.AddDays(7))
            {
                weeks.Add(new WeekEntry
                {
                    Value = weekStart.ToString("M/d/yyyy", CultureInfo.InvariantCulture),
                    Text = weekStart.ToString("M/d/yyyy", CultureInfo.InvariantCulture) + " - " + weekStart.AddDays(6).ToString("M/d/yyyy", CultureInfo.InvariantCulture),
                    Selected = weekStart == currentWeek
                });
            }
            return weeks;
        }
    }
}
