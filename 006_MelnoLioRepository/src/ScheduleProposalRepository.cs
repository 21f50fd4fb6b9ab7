using MelnoLio.Repository.Common;
using System;
using System.Data.Entity;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Transactions;
using System.Web;
using System.Configuration;
using MelnoLio.Abstraction.EmailService;

namespace MelnoLio.Repository
{
    using Abstraction.ScheduleProposal;

    /// <summary>
    /// Every method runs against the one injected context, so an entity removed or changed by one
    /// step is written by whichever SaveChanges runs next on that context, including the one inside
    /// RemoveScheduleLog.
    /// </summary>
    public class ScheduleProposalRepository : IScheduleProposalRepository
    {
        /// <summary>
        /// Entity Framework context shared by all queries and saves in this class; the repository
        /// receives it from the caller and never creates or disposes it.
        /// </summary>
        private readonly HRMSEntities _context;
        /// <summary>
        /// Queues notification mails; used only by SendMailForApproval, SendApprovedMail and
        /// SendRejectedMail.
        /// </summary>
        private readonly IEmailService EmailService;
        /// <summary>
        /// Helper created together with the repository; it supplies the labor rules for an
        /// employee, reads a named rule column, and lists the employees of a user's departments.
        /// </summary>
        private CommonMethods objCommon = new CommonMethods();
        public ScheduleProposalRepository(HRMSEntities context, IEmailService emailService)
        {
            this._context = context;
            EmailService = emailService;
        }

        /// <summary>
        /// Get List of Entity
        /// </summary>
        /// <returns></returns>
        public List<IProposedScheduleEntry> GetProposedScheduleEntry(int templateId, string selectedWeekStart, bool isApproved)
        {
            // Returns the proposed entries of every shift in the template whose StartDate falls in
            // the week. With isApproved true only approved entries are kept; otherwise approved
            // and unapproved entries both come back. Invalid ids and unknown templates surface as
            // KeyNotFoundException, while week errors surface as plain Exception carrying
            // user-facing text.
            if (templateId <= 0)
                throw new KeyNotFoundException("TemplateId should not be less than equal to 0.");

            var template = _context.ScheduleTemplates.FirstOrDefault(x => x.TemplateId == templateId);
            if (template == null)
                throw new KeyNotFoundException("No such template exist in a system");
            if (string.IsNullOrEmpty(selectedWeekStart))
                throw new Exception("Select a Working Week");
            // TryParseExact with M/d/yyyy accepts a one- or two-digit month and day and a
            // four-digit year; any time part, other separator or other field order rejects the
            // input.
            if (!DateTime.TryParseExact(selectedWeekStart, "M/d/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime weekStart))
                throw new Exception("Working Week is inappropriate");

            // The window is half-open: an entry starting exactly at weekEnd midnight belongs to
            // the next week, not this one.
            var weekEnd = weekStart.AddDays(7);

            // No IsActive filter is applied, so entries on inactive shifts of the template still
            // come back.
            var shifts = _context.Shifts.Where(x => x.TemplateId == templateId).ToList();

            List<IProposedScheduleEntry> lstProposedScheduleEntry = new List<IProposedScheduleEntry>();
            if (shifts != null)
            {
                foreach (var shift in shifts)
                {
                    // Typed as dynamic so both query shapes can share one variable; each
                    // enumeration below runs one database query per shift, and results come
                    // grouped by shift in the order the shifts were loaded.
                    dynamic scheduleEntries = null;
                    if(isApproved)
                        scheduleEntries = _context.ProposedScheduleEntries.Where(x => x.ShiftID == shift.ShiftId && x.StartDate >= weekStart && x.StartDate < weekEnd && x.IsApproved == true);
                    else
                        scheduleEntries = _context.ProposedScheduleEntries.Where(x => x.ShiftID == shift.ShiftId && x.StartDate >= weekStart && x.StartDate < weekEnd);
                    if (scheduleEntries != null)
                    {
                        foreach (var scheduledEntry in scheduleEntries)
                        {
                            // Copies the entity into the abstraction type field by field, so
                            // callers get new abstraction objects rather than the context's own
                            // entities.
                            Abstraction.ScheduleProposal.ProposedScheduleEntry iProposedScheduleEntry = new Abstraction.ScheduleProposal.ProposedScheduleEntry();
                            {
                                iProposedScheduleEntry.ProposedScheduleEntryID = scheduledEntry.ProposedScheduleEntryID;
                                iProposedScheduleEntry.EmployeeID = scheduledEntry.EmployeeID;
                                iProposedScheduleEntry.ShiftID = scheduledEntry.ShiftID;
                                iProposedScheduleEntry.UserID = scheduledEntry.UserID;
                                iProposedScheduleEntry.StartDate = scheduledEntry.StartDate;
                                iProposedScheduleEntry.EndDate = scheduledEntry.EndDate;
                                iProposedScheduleEntry.IsApproved = scheduledEntry.IsApproved;
                                iProposedScheduleEntry.CreateDate = scheduledEntry.CreateDate;
                            }
                            lstProposedScheduleEntry.Add(iProposedScheduleEntry);
                        }
                    }
                }
            }
            return lstProposedScheduleEntry;
        }

        /// <summary>
        /// Get List of Entity
        /// </summary>
        /// <returns></returns>
        public List<IApprovalScheduleEntry> GetApprovedScheduleEntry(int templateId)
        {
            // Returns one approval record per distinct ProposedWeekStart of the template;
            // approvals of other templates and records with no TemplateID are left out. Both an
            // invalid id and an unknown template throw KeyNotFoundException.
            if (templateId <= 0)
                throw new KeyNotFoundException("TemplateId should not be less than equal to 0.");

            var template = _context.ScheduleTemplates.FirstOrDefault(x => x.TemplateId == templateId);
            if (template == null)
                throw new KeyNotFoundException("No such template exist in a system");

            List<IApprovalScheduleEntry> lstApprovalScheduleEntry = new List<IApprovalScheduleEntry>();

            // GroupBy compares the full DateTime, so two approvals on the same day with different
            // times form two groups. No ordering is applied inside a group, so which record
            // represents it is up to the database.
            var result = _context.ApprovalScheduleEntries.Where(x => x.TemplateID != null && x.TemplateID == templateId)
                .GroupBy(y => y.ProposedWeekStart)
                .Select(z => z.FirstOrDefault());

            if (result != null)
            {
                foreach (var approvalScheduleEntry in result)
                {
                    Abstraction.ScheduleProposal.ApprovalScheduleEntry iProposedScheduleEntry = new Abstraction.ScheduleProposal.ApprovalScheduleEntry()
                    {
                        ApprovalHistoryID = approvalScheduleEntry.ApprovalHistoryID,
                        ApproverUserID = approvalScheduleEntry.ApproverUserID,
                        ApprovalDate = approvalScheduleEntry.ApprovalDate,
                        Comments = approvalScheduleEntry.Comments,
                        ProposedWeekStart = approvalScheduleEntry.ProposedWeekStart,
                        TemplateID = approvalScheduleEntry.TemplateID
                    };
                    lstApprovalScheduleEntry.Add(iProposedScheduleEntry);
                }
            }
            return lstApprovalScheduleEntry;
        }

        /// <summary>
        /// Duplicate last week's schedule into current week without changing or adding any staff in it
        /// </summary>
        /// <returns></returns>
        public bool DuplicateSchedule(string selectedWeekStart, string selectedDuplicateWeekStart, int userID)
        {
            // Copies every entry of the duplicate week into the selected week as unapproved
            // entries owned by userID, shifted by the gap between the two week starts. No template
            // filter is applied, so entries of every template in those weeks take part.
            if (userID <= 0)
                throw new System.Exception("Invalid User Id");
            if (string.IsNullOrEmpty(selectedWeekStart))
                throw new Exception("Select a Working Week");
            if (!DateTime.TryParseExact(selectedWeekStart, "M/d/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime weekStart))
                throw new Exception("Working Week is inappropriate");
            if (string.IsNullOrEmpty(selectedDuplicateWeekStart))
                throw new Exception("Select a Duplicate Week");
            if (!DateTime.TryParseExact(selectedDuplicateWeekStart, "M/d/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime duplicateWeekStart))
                throw new Exception("Duplicate Week is inappropriate");

            List<Abstraction.ScheduleProposal.ScheduleLog> scheduleLogs = new List<Abstraction.ScheduleProposal.ScheduleLog>();

            bool status = false;
            // RequiresNew opens a transaction of its own even when the caller already has one,
            // with a two-hour timeout. All deletes, inserts and count updates below commit or roll
            // back together.
            using (TransactionScope transaction = new TransactionScope(TransactionScopeOption.RequiresNew, new TimeSpan(2, 0, 0)))
            {
                // Example: copying the previous week gives a gap of seven days, so an entry from
                // 08:00 to 16:00 on that week's Tuesday lands on this week's Tuesday with the same
                // times.
                var timeDifference = weekStart - duplicateWeekStart;
                DateTime weekEnd = weekStart.AddDays(7);
                DateTime duplicateWeekEnd = duplicateWeekStart.AddDays(7);

                // An entry is taken only if it starts on or after the week start and ends strictly
                // before the next week's start, so an entry ending past that boundary is skipped
                // in both weeks.
                var selectedDuplicateWeekSchedule = _context.ProposedScheduleEntries.Where(e => e.StartDate >= duplicateWeekStart && e.EndDate < duplicateWeekEnd).ToList();
                var selectedWeekSchedule = _context.ProposedScheduleEntries.Where(e => e.StartDate >= weekStart && e.EndDate < weekEnd).ToList();

                // The selected week is cleared only when both weeks hold entries. With an empty
                // source week nothing changes; with an empty target week the copies are simply
                // added.
                if (selectedWeekSchedule.Count > 0 && selectedDuplicateWeekSchedule.Count > 0)
                {
                    selectedWeekSchedule.ForEach(entry =>
                    {
                        // Employee, shift and timing are looked up before the entry is removed, so
                        // the log text can still name them.
                        var employee = _context.Employees.Find(entry.EmployeeID);
                        var shift = _context.Shifts.Find(entry.ShiftID);
                        var shiftTiming = _context.ShiftTimings.Find(shift.ShiftTimingId);

                        // Adding the TimeSpan to today's midnight turns a time of day into a
                        // DateTime just for formatting. A StartTime of 13:30 prints as 01:30 PM,
                        // with the AM/PM text taken from the current culture.
                        DateTime startTimeOn = DateTime.Today.Add(shiftTiming.StartTime);
                        string startTime = startTimeOn.ToString("hh:mm tt");
                        DateTime endTimeOn = DateTime.Today.Add(shiftTiming.EndTime);
                        string endTime = endTimeOn.ToString("hh:mm tt");
                        // Produces text like "ShiftName [08:00 AM - 04:00 PM]", the same shape
                        // used in every log description of this class.
                        string shiftTimings = string.Format("{0} [{1} - {2}]", shift.ShiftName, startTime, endTime);

                        // The log keeps no entry id because the entry is deleted below and the log
                        // must outlive it.
                        Abstraction.ScheduleProposal.ScheduleLog log = new Abstraction.ScheduleProposal.ScheduleLog()
                        {
                            UserId = userID,
                            ProposedScheduleEntryID = null,
                            ShiftId = entry.ShiftID,
                            CreateDate = DateTime.Now,
                            Description = string.Format("Deleted {0} from {1} for {2}.",
                            employee.FirstName + " " + employee.LastName, shiftTimings, entry.StartDate.ToString("M/d/yyyy", CultureInfo.InvariantCulture))
                        };
                        scheduleLogs.Add(log);

                        // Detaches earlier logs from the entry before it is removed, so no log is
                        // left pointing at a deleted row. The SaveChanges inside RemoveScheduleLog
                        // also writes the removals queued in earlier iterations.
                        RemoveScheduleLog(entry.ProposedScheduleEntryID);
                        _context.ProposedScheduleEntries.Remove(entry);
                    });
                    // Writes the removals still pending, at least the last one queued, which
                    // RemoveScheduleLog's own save ran too early to include.
                    _context.SaveChanges();
                }

                // Copies keep the shift and employee, take userID as owner, and start unapproved
                // whatever the source entry's approval state was.
                selectedDuplicateWeekSchedule.ForEach(entry =>
                {
                    var proposedScheduleEntry = new ProposedScheduleEntry
                    {
                        ShiftID = entry.ShiftID,
                        UserID = userID,
                        EmployeeID = entry.EmployeeID,
                        StartDate = entry.StartDate.Add(timeDifference),
                        EndDate = entry.EndDate.Add(timeDifference),
                        IsApproved = false,
                        CreateDate = DateTime.Now
                    };
                    _context.ProposedScheduleEntries.Add(proposedScheduleEntry);

                    // Saved one at a time so that the database-generated ProposedScheduleEntryID
                    // is known before the log below records it.
                    _context.SaveChanges();

                    // ChildAssociationCount is set to the shift's total number of entries across
                    // all weeks, not just this week. Both branches store that number, which is
                    // zero when there are none.
                    int childAssociationCount = _context.ProposedScheduleEntries.Where(x => x.ShiftID == entry.ShiftID).Count();
                    // The shift is looked up with IsActive true, and the result is used without a
                    // null check, so the copied shift is expected to be active.
                    if (childAssociationCount > 0)
                        _context.Shifts.Where(x => x.ShiftId == entry.ShiftID && x.IsActive == true).FirstOrDefault().ChildAssociationCount = childAssociationCount;
                    else
                        _context.Shifts.Where(x => x.ShiftId == entry.ShiftID && x.IsActive == true).FirstOrDefault().ChildAssociationCount = 0;
                    _context.SaveChanges();

                    var employee = _context.Employees.Find(proposedScheduleEntry.EmployeeID);
                    var shift = _context.Shifts.Find(proposedScheduleEntry.ShiftID);
                    var shiftTiming = _context.ShiftTimings.Find(shift.ShiftTimingId);

                    DateTime startTimeOn = DateTime.Today.Add(shiftTiming.StartTime);
                    string startTime = startTimeOn.ToString("hh:mm tt");
                    DateTime endTimeOn = DateTime.Today.Add(shiftTiming.EndTime);
                    string endTime = endTimeOn.ToString("hh:mm tt");
                    string shiftTimings = string.Format("{0} [{1} - {2}]", shift.ShiftName, startTime, endTime);

                    Abstraction.ScheduleProposal.ScheduleLog log = new Abstraction.ScheduleProposal.ScheduleLog()
                    {
                        UserId = userID,
                        ProposedScheduleEntryID = proposedScheduleEntry.ProposedScheduleEntryID,
                        ShiftId = proposedScheduleEntry.ShiftID,
                        CreateDate = DateTime.Now,
                        Description = string.Format("Assigned {0} to {1} for {2}.",
                        employee.FirstName + " " + employee.LastName, shiftTimings, proposedScheduleEntry.StartDate.ToString("M/d/yyyy", CultureInfo.InvariantCulture))
                    };
                    scheduleLogs.Add(log);
                });

                // Marks the scope for commit; the commit itself happens when the using block
                // disposes the scope.
                transaction.Complete();

            }

            // Logs are written after the transaction, so they describe work already committed. The
            // count check is needed because SaveScheduleLog throws on an empty array.
            if (scheduleLogs != null && scheduleLogs.Count > 0)
                SaveScheduleLog(scheduleLogs.ToArray());

            // Reaching this line means every step succeeded; failures come back as exceptions,
            // never as false.
            status = true;
            return status;
        }

        /// <summary>
        /// Assign / Remove Employees to the selected schedule
        /// </summary>
        /// <returns></returns>
        public bool AssignEmployeesToSchedule(Abstraction.ScheduleProposal.ProposedScheduleEntry[] scheduleEntryList)
        {
            // Replaces all entries of one shift on one calendar day with the submitted list,
            // stored as unapproved. The deletion, the logging user and the count update use the
            // first element's shift, day and UserID, while each inserted row takes its own
            // element's values.
            bool status = false;


            // Null and empty arrays are both rejected with the same message.
            if (scheduleEntryList == null || (scheduleEntryList != null && scheduleEntryList.Count() == 0))
            {
                throw new Exception("Invalid Schedule details");
            }

            List<Abstraction.ScheduleProposal.ScheduleLog> scheduleLogs = new List<Abstraction.ScheduleProposal.ScheduleLog>();

            // Required joins the caller's ambient transaction if there is one; otherwise it starts
            // its own with the default timeout.
            using (var transaction = new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Required))
            {
                int shiftId = scheduleEntryList.FirstOrDefault().ShiftID;
                DateTime startDate = scheduleEntryList.FirstOrDefault().StartDate;
                int userId = scheduleEntryList.FirstOrDefault().UserID;
                // TruncateTime compares dates only, so every entry of the shift on that day is
                // removed, whether approved or not and whatever its time of day.
                var scheduleEntries = _context.ProposedScheduleEntries.Where(x => x.ShiftID == shiftId && DbFunctions.TruncateTime(x.StartDate) == DbFunctions.TruncateTime(startDate));
                foreach (var scheduleEntry in scheduleEntries)
                {
                    var employee = _context.Employees.Find(scheduleEntry.EmployeeID);
                    var shift = _context.Shifts.Find(scheduleEntry.ShiftID);
                    var shiftTiming = _context.ShiftTimings.Find(shift.ShiftTimingId);

                    DateTime startTimeOn = DateTime.Today.Add(shiftTiming.StartTime);
                    string startTime = startTimeOn.ToString("hh:mm tt");
                    DateTime endTimeOn = DateTime.Today.Add(shiftTiming.EndTime);
                    string endTime = endTimeOn.ToString("hh:mm tt");
                    string shiftTimings = string.Format("{0} [{1} - {2}]", shift.ShiftName, startTime, endTime);

                    Abstraction.ScheduleProposal.ScheduleLog log = new Abstraction.ScheduleProposal.ScheduleLog()
                    {
                        UserId = userId,
                        ProposedScheduleEntryID = null,
                        ShiftId = scheduleEntry.ShiftID,
                        CreateDate = DateTime.Now,
                        Description = string.Format("Deleted {0} from {1} for {2}.",
                        employee.FirstName + " " + employee.LastName, shiftTimings, scheduleEntry.StartDate.ToString("M/d/yyyy", CultureInfo.InvariantCulture))
                    };
                    scheduleLogs.Add(log);

                    RemoveScheduleLog(scheduleEntry.ProposedScheduleEntryID);
                    _context.ProposedScheduleEntries.Remove(scheduleEntry);
                }

                // Flushes the removal of the last entry, which the save inside RemoveScheduleLog
                // ran too early to include.
                _context.SaveChanges();

                foreach (var entry in scheduleEntryList)
                {
                    // An element with EmployeeID 0 inserts nothing. Sending only such elements
                    // clears the shift for that day while still logging each deletion.
                    if(entry.EmployeeID != 0)
                    {
                        var proposedScheduleEntry = new ProposedScheduleEntry
                        {
                            ShiftID = entry.ShiftID,
                            UserID = entry.UserID,
                            EmployeeID = entry.EmployeeID,
                            StartDate = entry.StartDate,
                            EndDate = entry.EndDate,
                            IsApproved = false,
                            CreateDate = DateTime.Now
                        };
                        _context.ProposedScheduleEntries.Add(proposedScheduleEntry);
                        // Saved per entry so that the generated id can go into the log built
                        // below.
                        _context.SaveChanges();

                        var employee = _context.Employees.Find(proposedScheduleEntry.EmployeeID);
                        var shift = _context.Shifts.Find(proposedScheduleEntry.ShiftID);
                        var shiftTiming = _context.ShiftTimings.Find(shift.ShiftTimingId);

                        DateTime startTimeOn = DateTime.Today.Add(shiftTiming.StartTime);
                        string startTime = startTimeOn.ToString("hh:mm tt");
                        DateTime endTimeOn = DateTime.Today.Add(shiftTiming.EndTime);
                        string endTime = endTimeOn.ToString("hh:mm tt");
                        string shiftTimings = string.Format("{0} [{1} - {2}]", shift.ShiftName, startTime, endTime);

                        // The log names the first element's user even when this element carries a
                        // different UserID.
                        Abstraction.ScheduleProposal.ScheduleLog log = new Abstraction.ScheduleProposal.ScheduleLog()
                        {
                            UserId = userId,
                            ProposedScheduleEntryID = proposedScheduleEntry.ProposedScheduleEntryID,
                            ShiftId = proposedScheduleEntry.ShiftID,
                            CreateDate = DateTime.Now,
                            Description = string.Format("Assigned {0} to {1} for {2}.",
                            employee.FirstName + " " + employee.LastName, shiftTimings, proposedScheduleEntry.StartDate.ToString("M/d/yyyy", CultureInfo.InvariantCulture))
                        };
                        scheduleLogs.Add(log);
                    }
                }

                // Counted after all inserts, so the shift's ChildAssociationCount covers the new
                // entries and those of every other week.
                int childAssociationCount = _context.ProposedScheduleEntries.Where(x => x.ShiftID == shiftId).Count();
                if (childAssociationCount > 0)
                    _context.Shifts.Where(x => x.ShiftId == shiftId && x.IsActive == true).FirstOrDefault().ChildAssociationCount = childAssociationCount;
                else
                    _context.Shifts.Where(x => x.ShiftId == shiftId && x.IsActive == true).FirstOrDefault().ChildAssociationCount = 0;
                _context.SaveChanges();

                transaction.Complete();

            }

            if (scheduleLogs != null && scheduleLogs.Count > 0)
                SaveScheduleLog(scheduleLogs.ToArray());

            status = true;
            return status;

        }

        #region Schedule Approval

        /// <summary>
        /// Lists the distinct week starts queued for approval in an active department, formatted as
        /// M/d/yyyy strings in the invariant culture. An inactive or unknown department throws
        /// before any queue row is read.
        /// </summary>
        public List<IApprovalQueue> WorkingWeeksForScheduleApproval(int departmentId)
        {
            if (departmentId <= 0)
                throw new KeyNotFoundException("DepartmentId should not be less than equal to 0.");

            var departments = _context.Departments.FirstOrDefault(x => x.DepartmentId == departmentId && x.IsActive == true);
            if (departments == null)
                throw new ArgumentNullException("No such department found");


            List<IApprovalQueue> lstApprovalQueue = new List<IApprovalQueue>();
            // Distinct runs on the full DateTime before formatting, so two queue rows on the same
            // day with different times yield the same string twice.
            var WeekStarts = _context.ApprovalQueues.Where(x => x.DepartmentId == departmentId).OrderBy(a => a.WeekStart).Select(x => x.WeekStart).Distinct().ToList();
            foreach(var w in WeekStarts)
            {
                Abstraction.ScheduleProposal.ApprovalQueue approvalQueue = new Abstraction.ScheduleProposal.ApprovalQueue()
                {
                    ProposedWorkingWeek = w.ToString("M/d/yyyy", CultureInfo.InvariantCulture),
                };
                lstApprovalQueue.Add(approvalQueue);
            }
            return lstApprovalQueue;
        }


        /// <summary>
        /// Adds a queue row for the department, template and week if none exists for that day, then
        /// mails the active distribution-group users. The mail goes out on every call, even when
        /// the row already existed.
        /// </summary>
        public bool SubmitSchedule(Abstraction.ScheduleProposal.ApprovalQueue approvalQueue)
        {
            bool status = false;
            if (approvalQueue == null)
            {
                throw new Exception("Invalid Approval details");
            }


            // The lookup matches the week by date only, while a new row stores WeekStart with
            // whatever time of day the caller passed.
            var approvalQueues = _context.ApprovalQueues.Where(q=>q.DepartmentId == approvalQueue.DepartmentId
            && q.TemplateId == approvalQueue.TemplateId && DbFunctions.TruncateTime(q.WeekStart) == DbFunctions.TruncateTime(approvalQueue.WeekStart)).FirstOrDefault();
            if(approvalQueues == null)
            {
                ApprovalQueue queue = new ApprovalQueue()
                {
                    DepartmentId = approvalQueue.DepartmentId,
                    TemplateId = approvalQueue.TemplateId,
                    WeekStart = approvalQueue.WeekStart,
                    CreatedBy = approvalQueue.CreatedBy,
                    CreatedDateTime = DateTime.Now,
                };
                _context.ApprovalQueues.Add(queue);
                _context.SaveChanges();
            }
            status = true;

            if (status)
            {
                // Only users who are active and flagged for the scheduler distribution group
                // receive the proposal mail; with none, nothing is queued and the method still
                // returns true.
                var users = _context.Users.Where(u => u.IsSchedulerDistributionGroup == true && u.IsActive == true);
                if (users != null && users.Count() > 0)
                    SendMailForApproval(approvalQueue, users);
            }

            return status;

        }

        /// <summary>
        /// Gathers the names for the proposal mail and queues one message addressed to all the
        /// given users, using the active email template whose name matches the ScheduleProposal
        /// enum member.
        /// </summary>
        private void SendMailForApproval(Abstraction.ScheduleProposal.ApprovalQueue approvalQueue, System.Linq.IQueryable<User> users)
        {
            // The department and template names are read directly off the first match, so both
            // rows are expected to exist.
            string departmentName = _context.Departments.Where(d => d.DepartmentId == approvalQueue.DepartmentId).FirstOrDefault().DepartmentName;
            string templateName = _context.ScheduleTemplates.Where(d => d.TemplateId == approvalQueue.TemplateId).FirstOrDefault().TemplateName;
            User proposedBy = _context.Users.Where(x => x.UserID == approvalQueue.CreatedBy).FirstOrDefault();
            DateTime proposedWeek = approvalQueue.WeekStart;


            System.Text.StringBuilder toEmails = new System.Text.StringBuilder();
            foreach (var user in users)
            {
                // Joins the addresses with commas. The caller has already checked that at least
                // one user exists, so there is always a trailing comma for the next line to drop.
                toEmails.Append(user.Email + ",");
            }
            toEmails.Remove(toEmails.Length - 1, 1);

            // Enum.GetName returns the member name as text, which must equal the TemplateName of
            // an active EmailTemplates row for anything to be sent.
            string strScheduleProposal = Enum.GetName(typeof(CommonEnums.EmailTemplates), CommonEnums.EmailTemplates.ScheduleProposal).ToString();
            var emailTemplate = _context.EmailTemplates.Where(t => t.TemplateName == strScheduleProposal && t.IsActive == true).FirstOrDefault();

            if (emailTemplate != null && !string.IsNullOrEmpty(toEmails.ToString()))
            {
                // Proposal mails have no copy recipients; the empty string is passed on as null.
                var cc = "";

                // The sender address comes from the MailFrom application setting. The anonymous
                // object hands the proposer's full name, template name, department name and week
                // start to AddEmailQueue.
                EmailService.AddEmailQueue(toEmails.ToString(), ConfigurationManager.AppSettings["MailFrom"].ToString(),
                    emailTemplate.EmailTemplateId, new { ProposedBy = proposedBy.FirstName + " " + proposedBy.LastName, TemplateName = templateName, DepartmentName = departmentName, ProposedWeek = proposedWeek },
                    string.IsNullOrEmpty(cc) ? null : cc);
            }
        }


        /// <summary>
        /// Queues the approval mail to the proposer and the approver, copying every
        /// distribution-group user whether active or not.
        /// </summary>
        private void SendApprovedMail(Abstraction.ScheduleProposal.ApprovalScheduleEntry approvalScheduleEntry, ApprovalQueue approvalQueue)
        {
            string departmentName = _context.Departments.Where(d => d.DepartmentId == approvalQueue.DepartmentId).FirstOrDefault().DepartmentName;
            DateTime proposedWeek = approvalQueue.WeekStart;

            User proposedBy = _context.Users.Where(x => x.UserID == approvalQueue.CreatedBy).FirstOrDefault();
            User approver = _context.Users.Where(x => x.UserID == approvalScheduleEntry.ApproverUserID).FirstOrDefault();
            // The proposer comes from the queue row's CreatedBy and the approver from the entry
            // passed in; both addresses go into one comma-joined recipient string.
            var toEmails = proposedBy.Email + "," + approver.Email;
            string templateName = _context.ScheduleTemplates.Where(d => d.TemplateId == approvalQueue.TemplateId).FirstOrDefault().TemplateName;

            string strApproveSchedule = Enum.GetName(typeof(CommonEnums.EmailTemplates), CommonEnums.EmailTemplates.ApproveSchedule).ToString();
            var emailTemplate = _context.EmailTemplates.Where(t => t.TemplateName == strApproveSchedule && t.IsActive == true).FirstOrDefault();

            if (emailTemplate != null && !string.IsNullOrEmpty(toEmails))
            {
                // The copy list holds every user flagged for the distribution group, comma-joined;
                // with no such user it is passed on as null.
                string cc = string.Join(",", _context.Users.Where(x => x.IsSchedulerDistributionGroup == true).Select(x => x.Email).ToArray());

                EmailService.AddEmailQueue(toEmails.ToString(), ConfigurationManager.AppSettings["MailFrom"].ToString(),
                    emailTemplate.EmailTemplateId, new { ApprovedBy = approver.FirstName + " " + approver.LastName, TemplateName = templateName, DepartmentName = departmentName, ProposedWeek = proposedWeek },
                    string.IsNullOrEmpty(cc) ? null : cc);
            }
        }

        /// <summary>
        /// Same flow as SendApprovedMail, but it uses the RejectSchedule template and passes a
        /// RejectedBy value naming the approver from the entry.
        /// </summary>
        private void SendRejectedMail(Abstraction.ScheduleProposal.ApprovalScheduleEntry approvalScheduleEntry, ApprovalQueue approvalQueue)
        {
            string departmentName = _context.Departments.Where(d => d.DepartmentId == approvalQueue.DepartmentId).FirstOrDefault().DepartmentName;
            DateTime proposedWeek = approvalQueue.WeekStart;

            User proposedBy = _context.Users.Where(x => x.UserID == approvalQueue.CreatedBy).FirstOrDefault();
            User rejectedBy = _context.Users.Where(x => x.UserID == approvalScheduleEntry.ApproverUserID).FirstOrDefault();
            var toEmails = proposedBy.Email + "," + rejectedBy.Email;

            string templateName = _context.ScheduleTemplates.Where(d => d.TemplateId == approvalQueue.TemplateId).FirstOrDefault().TemplateName;

            string strRejectSchedule = Enum.GetName(typeof(CommonEnums.EmailTemplates), CommonEnums.EmailTemplates.RejectSchedule).ToString();
            var emailTemplate = _context.EmailTemplates.Where(t => t.TemplateName == strRejectSchedule && t.IsActive == true).FirstOrDefault();

            if (emailTemplate != null && !string.IsNullOrEmpty(toEmails.ToString()))
            {
                string cc = string.Join(",", _context.Users.Where(x => x.IsSchedulerDistributionGroup == true).Select(x => x.Email).ToArray());

                EmailService.AddEmailQueue(toEmails.ToString(), ConfigurationManager.AppSettings["MailFrom"].ToString(),
                    emailTemplate.EmailTemplateId, new { RejectedBy = rejectedBy.FirstName + " " + rejectedBy.LastName, TemplateName = templateName, DepartmentName = departmentName, ProposedWeek = proposedWeek },
                    string.IsNullOrEmpty(cc) ? null : cc);
            }
        }


        /// <summary>
        /// True when at least one approval record exists for the department and template on the
        /// given day; time of day is ignored on both sides of the comparison.
        /// </summary>
        public bool IsScheduleApproved(string selectedWeekStart, int departmentId, int templateId)
        {
            if (departmentId <= 0)
                throw new Exception("Invalid Department Id");
            if (templateId <= 0)
                throw new Exception("Invalid Template Id");
            if (string.IsNullOrEmpty(selectedWeekStart))
                throw new Exception("Select a Working Week");
            if (!DateTime.TryParseExact(selectedWeekStart, "M/d/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime weekStart))
                throw new Exception("Working Week is inappropriate");

            var isScheduleApproved = (_context.ApprovalScheduleEntries.Where(h => DbFunctions.TruncateTime(h.ProposedWeekStart) == DbFunctions.TruncateTime(weekStart)
            && h.DepartmentId != null && h.DepartmentId == departmentId && h.TemplateID != null && h.TemplateID == templateId).Count() > 0) ? true : false;
            return isScheduleApproved;
        }

        /// <summary>
        /// Approve Proposed Schedule
        /// </summary>
        /// <returns></returns>
        public bool ApproveProposedSchedule(Abstraction.ScheduleProposal.ApprovalScheduleEntry approvalScheduleEntry)
        {
            // Finds the proposal's queue row, runs the stored procedure with 'A', then queues the
            // approval mail. It returns true or throws.
            if (approvalScheduleEntry == null)
                throw new ArgumentNullException("approvalScheduleEntry", "ApprovalScheduleEntry should not be null");

            bool b;
            try
            {
                // The queue row must match the week start exactly, including the time of day. With
                // no match the id is 0, which answers KeyNotFoundException.
                var approvalQueueId = _context.ApprovalQueues
                    .FirstOrDefault(x => x.WeekStart == approvalScheduleEntry.ProposedWeekStart
                    && x.TemplateId == approvalScheduleEntry.TemplateID
                    && x.DepartmentId == approvalScheduleEntry.DepartmentId)?.ID ?? 0;
                if (approvalQueueId <= 0)
                    throw new KeyNotFoundException("ApprovalQueueId should not be less than equal to 0.");


                // Reloads the whole queue row so the mail can read its department, template,
                // creator and week start.
                var approvalQueue = _context.ApprovalQueues.FirstOrDefault(x => x.ID == approvalQueueId);
                
                // ExecuteSqlCommand turns the four {n} placeholders into SQL parameters. The
                // character 'A' is what separates this call from the reject path, which passes
                // 'R'.
                _context.Database.ExecuteSqlCommand("exec sp_ApproveRejectScheduleProposal {0}, {1}, {2}, {3}", approvalScheduleEntry.ApproverUserID, approvalScheduleEntry.Comments, approvalQueueId, 'A');

                // Mail is queued only after the procedure call has returned; this method opens no
                // transaction around the two steps.
                SendApprovedMail(approvalScheduleEntry, approvalQueue);

                b = true;
            }
            catch (Exception ex)
            {
                // The exception is written to the console and rethrown unchanged, so callers still
                // see the original error.
                Console.WriteLine(ex);
                b = false;
                throw;
            }
            return b;
        }

        /// <summary>
        /// Reject Proposed Schedule
        /// </summary>
        /// <returns></returns>
        public bool RejectProposedSchedule(Abstraction.ScheduleProposal.ApprovalScheduleEntry approvalScheduleEntry)
        {
            if (approvalScheduleEntry == null)
                throw new ArgumentNullException("approvalScheduleEntry", "ApprovalScheduleEntry should not be null");

            bool b;
            try
            {
                // Same steps as ApproveProposedSchedule: the queue lookup matches the week start
                // exactly, the procedure is called with 'R', and the rejection mail is queued
                // afterwards.
                var approvalQueueId = _context.ApprovalQueues
                    .FirstOrDefault(x => x.WeekStart == approvalScheduleEntry.ProposedWeekStart
                    && x.TemplateId == approvalScheduleEntry.TemplateID
                    && x.DepartmentId == approvalScheduleEntry.DepartmentId)?.ID ?? 0;
                if (approvalQueueId <= 0)
                    throw new KeyNotFoundException("ApprovalQueueId should not be less than equal to 0.");


                var approvalQueue = _context.ApprovalQueues.FirstOrDefault(x => x.ID == approvalQueueId);

                _context.Database.ExecuteSqlCommand("exec sp_ApproveRejectScheduleProposal {0}, {1}, {2}, {3}", approvalScheduleEntry.ApproverUserID, approvalScheduleEntry.Comments, approvalQueueId, 'R');

                SendRejectedMail(approvalScheduleEntry, approvalQueue);

                b = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                b = false;
                throw;
            }
            return b;
        }


        /// <summary>
        /// Check whether the schedule is already proposed or not
        /// </summary>
        /// <returns></returns>
        public bool IsScheduleProposed(string selectedWeekStart, int departmentId, int templateId)
        {
            // True when a queue row exists for the department and template on the given day.
            // Unlike the approve and reject lookups, time of day is ignored here.
            if (departmentId <= 0)
                throw new Exception("Invalid Department Id");
            if (templateId <= 0)
                throw new Exception("Invalid Template Id");
            if (string.IsNullOrEmpty(selectedWeekStart))
                throw new Exception("Select a Working Week");
            if (!DateTime.TryParseExact(selectedWeekStart, "M/d/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime weekStart))
                throw new Exception("Working Week is inappropriate");


            bool isScheduleProposed = (_context.ApprovalQueues.Where(h => DbFunctions.TruncateTime(h.WeekStart) == DbFunctions.TruncateTime(weekStart)
            && h.DepartmentId == departmentId && h.TemplateId == templateId).Count() > 0) ? true : false;
            return isScheduleProposed;
        }


        #endregion

        #region Schedule History

        /// <summary>
        /// Get Schdule History
        /// </summary>
        /// <returns></returns>
        /// 
        public List<IScheduleHistory> GetScheduleHistory(int templateId)
        {
            // Returns the history rows of every shift in the template, each with the name of the
            // user who created it, in ascending CreateDate order. Rows whose ShiftId matches no
            // shift of the template, including rows with no shift, are dropped by the join.
            if (templateId <= 0)
                throw new Exception("Invalid Template Id");
            List<IScheduleHistory> iScheduleHistory = new List<IScheduleHistory>();
            // ToList ends the database query. The projection that follows runs in memory and
            // issues one Users query per row to fill UserName, which stays null for an unknown
            // user; the last OrderBy leaves the list ascending by CreateDate.
            var scheduleHistories = _context.ScheduleTemplates.Where(t => t.TemplateId == templateId).SelectMany(t => t.Shifts)
                .Join(_context.ScheduleHistories, s => s.ShiftId, h => h.ShiftId, (s, h) => h)
                .OrderByDescending(h => h.CreateDate).ToList()
                .Select(h => new Abstraction.ScheduleProposal.ScheduleHistory
                {
                    ScheduleHistoryId = h.ScheduleHistoryId,
                    ShiftId = h.ShiftId,
                    UserId = h.UserId,
                    EmployeeId = h.EmployeeId,
                    WeekStart = h.WeekStart,
                    CreateDate = h.CreateDate,
                    Description = h.Description,
                    UserName = _context.Users.Where(u => u.UserID == h.UserId).Select(u => u.FirstName + " " + u.LastName).FirstOrDefault()
                }).OrderBy(x => x.CreateDate);

            foreach (var scheduleHistory in scheduleHistories)
            {
                iScheduleHistory.Add(scheduleHistory);
            }
            return iScheduleHistory;
        }

        /// <summary>
        /// Save Schedule History
        /// </summary>
        /// <returns></returns>
        /// 
        public bool SaveScheduleHistory(Abstraction.ScheduleProposal.ScheduleHistory[] scheduleHistory)
        {
            // Adds one ScheduleHistory row per element and saves them together. CreateDate is
            // stamped with the server's current time, not taken from the input; null and empty
            // input both throw ArgumentNullException.
            bool status = false;
            if (scheduleHistory == null || (scheduleHistory != null && scheduleHistory.Count() == 0))
            {
                throw new ArgumentNullException("scheduleHistory", "ScheduleHistory should not be null.");
            }

            foreach (var entry in scheduleHistory)
            {
                // A ShiftId or EmployeeId of zero is stored as null, so zero acts as "none" for
                // either link.
                ScheduleHistory shiftLog = new ScheduleHistory()
                {
                    ShiftId = entry.ShiftId == 0 ? null : entry.ShiftId,
                    UserId = entry.UserId,
                    EmployeeId = entry.EmployeeId == 0 ? null : entry.EmployeeId,
                    WeekStart = entry.WeekStart,
                    CreateDate = DateTime.Now,
                    Description = entry.Description
                };
                _context.ScheduleHistories.Add(shiftLog);
            }

            // A single SaveChanges covers the whole batch, so if it fails none of the rows are
            // stored.
            _context.SaveChanges();

            status = true;

            return status;

        }
        #endregion

        #region Employee Scheduled

        /// <summary>
        /// Gets the schedule dates for a particular employee between given dates
        /// </summary>
        /// <param name="employeeid"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public List<IProposedScheduleEntry> GetEmployeeScheduled(int employeeid, string startDate, string endDate)
        {
            // Returns the employee's entries whose start day lies between the two dates, both ends
            // inclusive and compared by date only. DateTime.Parse with the invariant culture reads
            // the month before the day; a null string throws ArgumentNullException and unreadable
            // text throws FormatException.
            DateTime dtStart = DateTime.Parse(startDate, CultureInfo.InvariantCulture);
            DateTime dtEnd = DateTime.Parse(endDate, CultureInfo.InvariantCulture);

            List<IProposedScheduleEntry> iProposedScheduleEntry = new List<IProposedScheduleEntry>();

            var employeeScheduled = _context.ProposedScheduleEntries
                .Where(x => x.EmployeeID == employeeid &&
                DbFunctions.TruncateTime(x.StartDate) >= DbFunctions.TruncateTime(dtStart) &&
                DbFunctions.TruncateTime(x.StartDate) <= DbFunctions.TruncateTime(dtEnd))
                .Select(x => x).ToList();

            foreach (var scheduledEntry in employeeScheduled)
            {
                Abstraction.ScheduleProposal.ProposedScheduleEntry p = new Abstraction.ScheduleProposal.ProposedScheduleEntry();
                {
                    p.ProposedScheduleEntryID = scheduledEntry.ProposedScheduleEntryID;
                    p.ShiftID = scheduledEntry.ShiftID;
                    p.UserID = scheduledEntry.UserID;
                    p.EmployeeID = scheduledEntry.EmployeeID;
                    p.StartDate = scheduledEntry.StartDate;
                    p.EndDate = scheduledEntry.EndDate;
                    p.IsApproved = scheduledEntry.IsApproved;
                    p.CreateDate = scheduledEntry.CreateDate;
                }
                iProposedScheduleEntry.Add(p);
            }

            return iProposedScheduleEntry;
        }
        /// <summary>
        /// Remove employee from Scheduled List
        /// </summary>
        /// <param name="scheduleEntryList"></param>
        /// <returns></returns>
        public bool RemoveEmployeeScheduled(Abstraction.ScheduleProposal.ProposedScheduleEntry[] scheduleEntryList)
        {
            // Deletes the entries with the given ids after detaching their logs, then saves once.
            // It writes no ScheduleLog entries and leaves ChildAssociationCount unchanged.
            foreach (Abstraction.ScheduleProposal.ProposedScheduleEntry item in scheduleEntryList)
            {
                List<ScheduleLog> schedulelog = _context.ScheduleLogs.Where(a => a.ProposedScheduleEntryID == item.ProposedScheduleEntryID).ToList();
                // Matched by primary key, so each id yields at most one entry; an unknown id
                // removes nothing.
                List<ProposedScheduleEntry> ScheduleData = _context.ProposedScheduleEntries.Where(a => a.ProposedScheduleEntryID == item.ProposedScheduleEntryID).ToList();
                // RemoveScheduleLog saves at once, which also writes the removals queued for
                // earlier items.
                RemoveScheduleLog(item.ProposedScheduleEntryID);
                foreach (ProposedScheduleEntry pse in ScheduleData)
                {
                    _context.ProposedScheduleEntries.Remove(pse);
                }
            }
            _context.SaveChanges();
            return true;
        }

        /// <summary>
        /// Detach the schedule logs from the given proposed schedule entry
        /// </summary>
        private void RemoveScheduleLog(int ProposedScheduleEntryID)
        {
            // Sets ProposedScheduleEntryID to null on every log that points at the entry. This
            // keeps the logs while letting the entry be deleted, and the change is saved at once.
            var scheduleLog = _context.ScheduleLogs.Where(x => x.ProposedScheduleEntryID == ProposedScheduleEntryID);
            foreach(var s in scheduleLog)
            {
                s.ProposedScheduleEntryID = null;
            }
            // This SaveChanges commits everything pending on the shared context, not just the log
            // updates, so removals a caller queued earlier are written here too.
            _context.SaveChanges();

        }

        /// <summary>
        /// Verify the schedule for employee and get the scheduling violations
        /// </summary>
        /// <returns></returns>
        /// 
        public List<IScheduleHistory> VerifyScheduleForEmployees(Abstraction.ScheduleProposal.ProposedScheduleEntry[] scheduleEntryList)
        {
            // Checks a proposed shift-day assignment and returns unsaved warnings per employee.
            // The warnings cover work past the season end, dates outside the labor limits, a
            // disallowed shift specification, weekly hours over the limit, and overlap with the
            // employee's other shifts that day. Shift and day come from the first element, and
            // elements with EmployeeID 0 are skipped.
            List<IScheduleHistory> lstScheduleHistory = new List<IScheduleHistory>();
            if (scheduleEntryList == null || (scheduleEntryList != null && scheduleEntryList.Count() == 0))
            {
                throw new Exception("Invalid Schedule details");
            }

            // Overlap threshold in minutes; an overlap is reported only when the smallest gap
            // computed further down exceeds it.
            int minutes = Convert.ToInt32(DefaultFieldValues.ShiftOverlappingMinutes);

            var shiftId = scheduleEntryList.FirstOrDefault().ShiftID;
            var newShift = _context.Shifts.Find(shiftId);
            string newShiftName = newShift.ShiftName;
            DateTime startDate = scheduleEntryList.FirstOrDefault().StartDate;
            // Hours are counted over seven days starting from the entry's own day, not from a
            // fixed week start; the label below shows the first and seventh day.
            DateTime endDate = startDate.AddDays(7);

            // The label runs from the first to the last day of the week.
            string newScheduleWeek = startDate.ToString("M/d/yyyy", CultureInfo.InvariantCulture) + " - " + endDate.AddDays(-1).ToString("M/d/yyyy", CultureInfo.InvariantCulture);
            string newScheduleLog = " (" + newShiftName + ", " + startDate.ToString("M/d/yyyy", CultureInfo.InvariantCulture) + ")";

            // Shift times become minutes after midnight, so 09:00 is 540 and 17:00 is 1020; the
            // overlap test below works in these units.
            double newshiftTimingStartDateTime = _context.ShiftTimings.FirstOrDefault(x => x.ShiftTimingId == newShift.ShiftTimingId).StartTime.TotalMinutes;
            double newshiftTimingEndDateTime = _context.ShiftTimings.FirstOrDefault(x => x.ShiftTimingId == newShift.ShiftTimingId).EndTime.TotalMinutes;

            // Maps each employee to the hours already stored for the seven-day window; the
            // submitted entries themselves are not added to the total.
            Dictionary<int, double> dicEmployeeWorkingHours = new Dictionary<int, double>();

            foreach (var localProposedScheduleEntry in scheduleEntryList)
            {
                if (localProposedScheduleEntry.EmployeeID != 0)
                {
                    // Compares by date only, so any entry starting on the first day counts
                    // whatever its time of day.
                    var scheduledEmployeeForWeek = _context.ProposedScheduleEntries.Where(x => x.EmployeeID == localProposedScheduleEntry.EmployeeID
                    && DbFunctions.TruncateTime(x.StartDate) >= DbFunctions.TruncateTime(startDate)
                          && DbFunctions.TruncateTime(x.StartDate) < DbFunctions.TruncateTime(endDate)).Select(x => x);
                    if (scheduledEmployeeForWeek != null && scheduledEmployeeForWeek.Count() > 0)
                    {
                        double totalScheduledHoursForWeek = 0;
                        foreach (var sch in scheduledEmployeeForWeek)
                        {
                            // Entries on inactive shifts add nothing to the total.
                            var sh = _context.Shifts.FirstOrDefault(x => x.ShiftId == sch.ShiftID && x.IsActive == true);
                            if (sh != null)
                            {
                                var stemplate = _context.ScheduleTemplates.FirstOrDefault(x => x.TemplateId == sh.TemplateId && x.IsActive == true);
                                // An entry counts toward the week only while its shift and
                                // template are active and the template's EndDate is on or after
                                // the entry's start day; a template without an EndDate counts
                                // nothing.
                                if (stemplate != null && stemplate.EndDate.HasValue && stemplate.EndDate.Value.Date >= sch.StartDate.Date)
                                {
                                    TimeSpan t;
                                    var shiftt = _context.ShiftTimings.Find(sh.ShiftTimingId);
                                    // Hours come from the shift's timing, not from the entry's own
                                    // StartDate and EndDate.
                                    t = shiftt.EndTime - shiftt.StartTime;

                                    double hoursTotal = t.TotalHours;

                                    // A timing whose end is before its start, such as 22:00 to
                                    // 06:00, gives -16 hours and is counted as 16.
                                    if (hoursTotal < 0)
                                        hoursTotal = hoursTotal * -1;
                                    totalScheduledHoursForWeek += hoursTotal;
                                }
                            }
                        }
                        // Dictionary.Add throws ArgumentException if the same employee appears
                        // twice in the list and has stored entries.
                        dicEmployeeWorkingHours.Add(localProposedScheduleEntry.EmployeeID, totalScheduledHoursForWeek);
                    }
                }
            }

            foreach (var localProposedScheduleEntry in scheduleEntryList)
            {
                if (localProposedScheduleEntry.EmployeeID != 0)
                {
                    var employee = _context.Employees.Find(localProposedScheduleEntry.EmployeeID);
                    string employeeName = employee.FirstName + " " + employee.LastName;
                    // Each check below is independent, so one employee can produce several
                    // warnings in one call.
                    if (IsScheduledPastAdministrativelySetLastDay(employee, localProposedScheduleEntry))
                    {
                        var scheduleHistory = new Abstraction.ScheduleProposal.ScheduleHistory();
                        scheduleHistory.EmployeeId = localProposedScheduleEntry.EmployeeID;
                        // Names the employee's own SeasonEndDate in the message, or the configured
                        // default when the employee has none.
                        DateTime seasonEndDate = employee.SeasonEndDate.HasValue ? employee.SeasonEndDate.Value : Convert.ToDateTime(DefaultFieldValues.SeasonEndDate);
                        string seasonEndDateWeek = " (" + newShiftName + ", " + seasonEndDate.ToString("M/d/yyyy", CultureInfo.InvariantCulture) + ")";
                        scheduleHistory.Description = "Scheduled past last day - " + seasonEndDateWeek + " for Employee " + employeeName + ".";
                        lstScheduleHistory.Add(scheduleHistory);
                    }

                    if (!IsWorkingInTheAllowedDates(employee, localProposedScheduleEntry))
                    {
                        var scheduleHistory = new Abstraction.ScheduleProposal.ScheduleHistory();
                        scheduleHistory.EmployeeId = localProposedScheduleEntry.EmployeeID;
                        scheduleHistory.Description = "Employee - " + employeeName + " is working outside the allowed Working Dates.";
                        lstScheduleHistory.Add(scheduleHistory);
                    }

                    if (!IsShiftAllowed(employee, newShift))
                    {
                        var scheduleHistory = new Abstraction.ScheduleProposal.ScheduleHistory();
                        scheduleHistory.EmployeeId = localProposedScheduleEntry.EmployeeID;
                        // The message reaches through ShiftTiming to ShiftSpecification, the same
                        // path IsShiftAllowed uses to build its rule column name.
                        scheduleHistory.Description = "Employee - " + employeeName + " is not allowed to work in the Shift -  " + newScheduleLog + " with Shift Specification " + newShift.ShiftTiming.ShiftSpecification.ShiftSpecificationName + ".";
                        lstScheduleHistory.Add(scheduleHistory);
                    }

                    // For an employee with no stored entries, FirstOrDefault on the dictionary
                    // yields a pair with Value 0, and the next test then skips the hour check.
                    var hoursInWeek = dicEmployeeWorkingHours.FirstOrDefault(x => x.Key == localProposedScheduleEntry.EmployeeID).Value;
                    if (hoursInWeek > 0)
                    {
                        // A result of -1 means within the limit; otherwise the result is the
                        // excess. For example, 46 hours against a limit of 40 reports 6.
                        double hoursAbovetheLimit = IsWorkingOverAdministrativelySetWorkingHourLimit(employee, Convert.ToDouble(hoursInWeek));
                        if (hoursAbovetheLimit > -1)
                        {
                            var scheduleHistory = new Abstraction.ScheduleProposal.ScheduleHistory();
                            scheduleHistory.EmployeeId = localProposedScheduleEntry.EmployeeID;
                            scheduleHistory.Description = "Employee - " + employeeName + " has exceeded his or her administratively set max hours week limit by " + hoursAbovetheLimit.ToString() + " for week " + newScheduleWeek + ".";
                            lstScheduleHistory.Add(scheduleHistory);
                        }
                    }

                    // Lists the shifts the employee already holds on the same day, across all
                    // templates and departments; the shift being assigned is skipped below.
                    var oldShiftWeek = _context.ProposedScheduleEntries.Where(x => x.EmployeeID == localProposedScheduleEntry.EmployeeID && DbFunctions.TruncateTime(x.StartDate) == DbFunctions.TruncateTime(startDate))
                    .Select(x => x.ShiftID);

                    foreach (int oldShiftId in oldShiftWeek)
                    {
                        if (shiftId != oldShiftId)
                        {
                            var oldShift = _context.Shifts.Find(oldShiftId);
                            var oldshiftTimingStartDateTime = _context.ShiftTimings.FirstOrDefault(x => x.ShiftTimingId == oldShift.ShiftTimingId).StartTime.TotalMinutes;
                            var oldshiftTimingEndDateTime = _context.ShiftTimings.FirstOrDefault(x => x.ShiftTimingId == oldShift.ShiftTimingId).EndTime.TotalMinutes;

                            // True when an end of either interval lies inside the other, with
                            // touching ends counted. For example, 540–1020 and 1020–1200 both
                            // contain 1020.
                            if ((newshiftTimingStartDateTime >= oldshiftTimingStartDateTime && newshiftTimingStartDateTime <= oldshiftTimingEndDateTime)
                                   || (newshiftTimingEndDateTime >= oldshiftTimingStartDateTime && newshiftTimingEndDateTime <= oldshiftTimingEndDateTime)
                                   || (oldshiftTimingStartDateTime >= newshiftTimingStartDateTime && oldshiftTimingStartDateTime <= newshiftTimingEndDateTime)
                                   || (oldshiftTimingEndDateTime >= newshiftTimingStartDateTime && oldshiftTimingEndDateTime <= newshiftTimingEndDateTime))
                            {
                                // The smallest of four absolute gaps decides: new length, new end
                                // to old start, old length, and old end to new start. For new
                                // 540–1020 and old 960–1200 these are 480, 60, 240 and 660, so 60
                                // minutes is compared with the threshold.
                                double Minute1 = newshiftTimingEndDateTime - newshiftTimingStartDateTime;
                                if (Minute1 < 0)
                                    Minute1 = Minute1 * -1;
                                double Minute2 = newshiftTimingEndDateTime - oldshiftTimingStartDateTime;
                                if (Minute2 < 0)
                                    Minute2 = Minute2 * -1;
                                double Minute3 = oldshiftTimingEndDateTime - oldshiftTimingStartDateTime;
                                if (Minute3 < 0)
                                    Minute3 = Minute3 * -1;
                                double Minute4 = oldshiftTimingEndDateTime - newshiftTimingStartDateTime;
                                if (Minute4 < 0)
                                    Minute4 = Minute4 * -1;

                                List<double> arrMinutes = new List<double>();
                                arrMinutes.Add(Minute1);
                                arrMinutes.Add(Minute2);
                                arrMinutes.Add(Minute3);
                                arrMinutes.Add(Minute4);

                                var minDuarion = arrMinutes.Min();

                                // Strictly greater: a smallest gap equal to the threshold is not
                                // reported.
                                if (minDuarion > minutes)
                                {
                                    var shiftTiming = _context.ShiftTimings.Find(oldShift.ShiftTimingId);

                                    DateTime startTimeOn = DateTime.Today.Add(shiftTiming.StartTime);
                                    string startTime = startTimeOn.ToString("hh:mm tt");
                                    DateTime endTimeOn = DateTime.Today.Add(shiftTiming.EndTime);
                                    string endTime = endTimeOn.ToString("hh:mm tt");
                                    string oldShiftTimings = string.Format("{0} [{1} - {2}]", oldShift.ShiftName, startTime, endTime);

                                    // The other shift's department and template are named so that
                                    // the warning shows where the conflict lies.
                                    var oldTemplate = _context.ScheduleTemplates.Find(oldShift.TemplateId);
                                    var oldTemplateName = oldTemplate.TemplateName;
                                    var oldDepartmentName = _context.Departments.Find(oldTemplate.DepartmentId).DepartmentName;


                                    var scheduleHistory = new Abstraction.ScheduleProposal.ScheduleHistory();
                                    scheduleHistory.EmployeeId = localProposedScheduleEntry.EmployeeID;
                                    scheduleHistory.Description = "Overlapping schedules found, " + employeeName + " - " + newScheduleLog + " overlaps with (" + oldDepartmentName + "/" + oldTemplateName + "/" + oldShiftTimings + ").";
                                    lstScheduleHistory.Add(scheduleHistory);
                                }
                            }
                        }
                    }
                }
            }
            return lstScheduleHistory;
        }

        /// <summary>
        /// Check whether the selected schedule end date falls under the admnistratively set last working date of the employee
        /// </summary>
        /// <param name="e"></param>
        /// <param name="s"></param>
        /// <returns></returns>
        public bool IsScheduledPastAdministrativelySetLastDay(Employee e, Abstraction.ScheduleProposal.ProposedScheduleEntry s)
        {
            // True when the entry's start day is after the season end. That end is the employee's
            // own SeasonEndDate if its year is after 1900, or the configured default if the
            // employee has none; an employee date in or before 1900 means no limit.
            DateTime? seasonEndDate = null;
            if (!e.SeasonEndDate.HasValue)
            {
                string seasonEnd = MelnoLio.Repository.Common.DefaultFieldValues.SeasonEndDate;
                // An empty or null default means no limit; Convert.ToDateTime reads the default
                // with the current culture.
                seasonEndDate = (seasonEnd != null && seasonEnd != "") ? (DateTime?)Convert.ToDateTime(seasonEnd) : null;
            }
            else
            {
                if (e.SeasonEndDate.HasValue && e.SeasonEndDate.Value != null && e.SeasonEndDate.Value.Year > 1900)
                    seasonEndDate = e.SeasonEndDate;
            }

            // Compares dates only, so starting on the season end day itself is allowed.
            if (seasonEndDate.HasValue && s.StartDate.Date > seasonEndDate.Value.Date)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Check whether the selected employee is qualified or over qualified to work in a selected shift
        /// </summary>
        /// <param name="e"></param>
        /// <param name="s"></param>
        /// <returns></returns>
        public bool IsQualifiedOrOverQualifiedByRating(Employee e, Shift s)
        {
            // True when both ratings are set and differ; when either rating is null the result is
            // false.
            if ((e.Rating != null && s.Rating != null) && e.Rating != s.Rating)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Check whether the selected employee is working more than the administratively set maximum number of hours per week limit
        /// </summary>
        /// <returns></returns>
        public double IsWorkingOverAdministrativelySetWorkingHourLimit(Employee e, double p_hoursInWeek)
        {
            // Returns the hours above the limit, or -1 when within it or when no limit applies.
            // The limit is the employee's MaxHoursPerWeek when above zero; otherwise it is the
            // college-student default if IsCollegeStudent is true, else the general default.
            int? administrativelySetHours = (int?)null;
            if (!e.MaxHoursPerWeek.HasValue || e.MaxHoursPerWeek == 0)
            {
                string maxWorkingHours = (e.IsCollegeStudent.HasValue && e.IsCollegeStudent == true) ? MelnoLio.Repository.Common.DefaultFieldValues.MaxWorkingHoursForAmbassador : MelnoLio.Repository.Common.DefaultFieldValues.MaxWorkingHours;
                // A blank default yields no limit, so the method then returns -1.
                administrativelySetHours = (maxWorkingHours != null && maxWorkingHours != "") ? (int?)Convert.ToInt32(maxWorkingHours) : null;
            }
            else
            {
                if (e.MaxHoursPerWeek.HasValue && e.MaxHoursPerWeek.Value > 0)
                    administrativelySetHours = e.MaxHoursPerWeek;
            }

            // Hours equal to the limit are not over it: 40 worked against a limit of 40 returns
            // -1.
            if (administrativelySetHours != null && administrativelySetHours > 0 && p_hoursInWeek > administrativelySetHours)
            {
                return p_hoursInWeek - Convert.ToDouble(administrativelySetHours);
            }
            else
                return -1;
        }

        /// <summary>
        /// Check whether the employee is allowed to work in the shift by labour laws
        /// </summary>
        /// <param name="e"></param>
        /// <param name="s"></param>
        /// <returns></returns>
        public bool IsShiftAllowed(Employee e, Shift s)
        {
            // Looks up a labor-rule column named after the shift's specification and returns true
            // only when that value is non-empty and reads as true. Only id, date of birth and
            // gender are handed to the labor-rule lookup.
            Abstraction.Employee.Employee employee = new Abstraction.Employee.Employee()
            {
                EmployeeID = e.EmployeeID,
                DOB = e.DOB,
                Gender = e.Gender
            };

            var employeeLaborRules = objCommon.GetLaborRulesForEmployee(employee);

            string shiftName = s.ShiftTiming.ShiftSpecification.ShiftSpecificationName;

            // For a specification named Night the column read is IsNightShiftAllowed;
            // Convert.ToBoolean below throws FormatException for any text other than true or
            // false.
            var isShiftAllowed = objCommon.GetColumn(employeeLaborRules, "Is" + shiftName + "ShiftAllowed");

            if (!string.IsNullOrEmpty(isShiftAllowed) && Convert.ToBoolean(isShiftAllowed))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Check whether the employee is working in the labor ages accepted dates
        /// </summary>
        /// <param name="e"></param>
        /// <param name="s"></param>
        /// <returns></returns>
        /// 
        public bool IsWorkingInTheAllowedDates(Employee e, Abstraction.ScheduleProposal.ProposedScheduleEntry s)
        {
            // Uses only the first labor rule returned for the employee. With no rule, or a rule
            // with neither limit, every date passes; otherwise the start day must lie within
            // whichever limits are set, both ends inclusive.
            Abstraction.Employee.Employee employee = new Abstraction.Employee.Employee()
            {
                EmployeeID = e.EmployeeID,
                DOB = e.DOB,
                Gender = e.Gender
            };

            var employeeLaborRules = objCommon.GetLaborRulesForEmployee(employee);

            LaborLawsMaster laborRule = (employeeLaborRules != null && employeeLaborRules.Count > 0) ? employeeLaborRules.FirstOrDefault() : null;
            if (laborRule != null)
            {
                DateTime? fromDate = laborRule.WorkingFromDateLimit;
                DateTime? toDate = laborRule.WorkingToDateLimit;
                if (!fromDate.HasValue && !toDate.HasValue)
                    return true;
                else
                {
                    if (fromDate.HasValue && toDate.HasValue && s.StartDate.Date >= fromDate.Value.Date && s.StartDate.Date <= toDate.Value.Date)
                        return true;
                    else if (fromDate.HasValue && !toDate.HasValue && s.StartDate.Date >= fromDate.Value.Date)
                        return true;
                    else if (!fromDate.HasValue && toDate.HasValue && s.StartDate.Date <= toDate.Value.Date)
                        return true;
                    else
                        return false;
                }
            }
            else
                return true;
        }

        /// <summary>
        /// Check whether the selected day is school day or not
        /// </summary>
        /// <param name="e"></param>
        /// <param name="s"></param>
        /// <returns></returns>
        /// 
        public bool IsSchoolDay(Employee e, Abstraction.ScheduleProposal.ProposedScheduleEntry s)
        {
            // True when the first labor rule's SchoolDays text contains the English weekday name
            // of the entry's start day, such as Monday.
            Abstraction.Employee.Employee employee = new Abstraction.Employee.Employee()
            {
                EmployeeID = e.EmployeeID,
                DOB = e.DOB,
                Gender = e.Gender
            };

            var employeeLaborRules = objCommon.GetLaborRulesForEmployee(employee);
            LaborLawsMaster laborRule = (employeeLaborRules != null && employeeLaborRules.Count > 0) ? employeeLaborRules.FirstOrDefault() : null;
            // Contains is a substring test on the stored text, so any text holding the weekday
            // name matches.
            if (laborRule != null && laborRule.SchoolDays != null && laborRule.SchoolDays.Contains(s.StartDate.DayOfWeek.ToString()))
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Check whether the school is in session as per default values in the system defined out of Repository
        /// </summary>    
        public bool IsSchoolInSession(Abstraction.ScheduleProposal.ProposedScheduleEntry s)
        {
            // True when the start day is before the configured vacation start or after its end, so
            // both boundary days count as vacation; the defaults are read with the current
            // culture.
            return (s.StartDate.Date < Convert.ToDateTime(MelnoLio.Repository.Common.DefaultFieldValues.SchoolVacationStartDate).Date
                || s.StartDate.Date > Convert.ToDateTime(MelnoLio.Repository.Common.DefaultFieldValues.SchoolVacationEndDate).Date);
        }

        #endregion

        /// <summary>
        /// Get Schdule Log
        /// </summary>
        /// <returns></returns>
        /// 
        public List<IScheduleLog> GetScheduleLog(int templateId)
        {
            // Same shape as GetScheduleHistory but over ScheduleLog rows: joined to the template's
            // shifts, materialized, with UserName filled by one query per row, and returned in
            // ascending CreateDate order.
            if (templateId <= 0)
                throw new Exception("Invalid Template Id");
            List<IScheduleLog> iScheduleLog = new List<IScheduleLog>();

            var scheduleLogs = _context.ScheduleTemplates.Where(t => t.TemplateId == templateId).SelectMany(t => t.Shifts)
                .Join(_context.ScheduleLogs, s => s.ShiftId, h => h.ShiftId, (s, h) => h)
                .OrderByDescending(h => h.CreateDate).ToList()
                .Select(h => new Abstraction.ScheduleProposal.ScheduleLog
                {
                    ScheduleLogId = h.ScheduleLogId,
                    UserId = h.UserId,
                    ProposedScheduleEntryID = h.ProposedScheduleEntryID,
                    ShiftId = h.ShiftId,
                    CreateDate = h.CreateDate,
                    Description = h.Description,
                    UserName = _context.Users.Where(u => u.UserID == h.UserId).Select(u => u.FirstName + " " + u.LastName).FirstOrDefault()
                }).OrderBy(x => x.CreateDate);

            foreach (var scheduleLog in scheduleLogs)
            {
                iScheduleLog.Add(scheduleLog);
            }
            return iScheduleLog;
        }

        /// <summary>
        /// Save Schedule Log
        /// </summary>
        /// <returns></returns>
        /// 
        public bool SaveScheduleLog(Abstraction.ScheduleProposal.ScheduleLog[] scheduleLog)
        {
            // Stores each log row with its own SaveChanges, so rows saved before a failure stay
            // saved. Zero ids become null, CreateDate is the server's current time, and null or
            // empty input throws ArgumentNullException.
            bool status = false;
            if (scheduleLog == null || (scheduleLog != null && scheduleLog.Count() == 0))
            {
                throw new ArgumentNullException("scheduleLog", "ScheduleLog should not be null.");
            }

            try
            {
                foreach (var entry in scheduleLog)
                {
                    ScheduleLog shiftLog = new ScheduleLog()
                    {
                        UserId = entry.UserId,
                        ProposedScheduleEntryID = entry.ProposedScheduleEntryID == 0 ? null : entry.ProposedScheduleEntryID,
                        ShiftId = entry.ShiftId == 0 ? null : entry.ShiftId,
                        CreateDate = DateTime.Now,
                        Description = entry.Description
                    };
                    _context.ScheduleLogs.Add(shiftLog);

                    _context.SaveChanges();
                }
                status = true;
            }
            catch (System.Data.Entity.Infrastructure.DbUpdateException)
            {
                // Only DbUpdateException is caught, and it is rethrown unchanged; other exceptions
                // pass through without being caught.
                throw;
            }
            return status;
        }

        /// <summary>
        /// Approve Propsed Schedule directly without sending for approval
        /// </summary>
        /// <returns></returns>
        public bool ApproveScheduleDirectly(Abstraction.ScheduleProposal.ProposedScheduleEntry[] scheduleEntryList, string selectedWeekStart, int templateId, int departmentId)
        {
            // Performs the same replacement as AssignEmployeesToSchedule, but stores the new
            // entries as approved. It then marks the week approved for the caller by adding or
            // updating an ApprovalScheduleEntry, all inside one transaction scope.
            bool status = false;

            if (scheduleEntryList == null || (scheduleEntryList != null && scheduleEntryList.Count() == 0))
            {
                throw new Exception("Invalid Schedule details");
            }

            if (departmentId <= 0)
                throw new Exception("Invalid Department Id");
            if (templateId <= 0)
                throw new Exception("Invalid Template Id");
            if (string.IsNullOrEmpty(selectedWeekStart))
                throw new Exception("Select a Working Week");
            if (!DateTime.TryParseExact(selectedWeekStart, "M/d/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime weekStart))
                throw new Exception("Working Week is inappropriate");


            List<Abstraction.ScheduleProposal.ScheduleLog> scheduleLogs = new List<Abstraction.ScheduleProposal.ScheduleLog>();

            using (var transaction = new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Required))
            {
                int shiftId = scheduleEntryList.FirstOrDefault().ShiftID;
                DateTime startDate = scheduleEntryList.FirstOrDefault().StartDate;
                // The first element's UserID serves both as the logging user and as the approver
                // recorded below.
                int loggedInUserId = scheduleEntryList.FirstOrDefault().UserID;

                var scheduleEntries = _context.ProposedScheduleEntries.Where(x => x.ShiftID == shiftId && DbFunctions.TruncateTime(x.StartDate) == DbFunctions.TruncateTime(startDate));
                foreach (var scheduleEntry in scheduleEntries)
                {
                    var employee = _context.Employees.Find(scheduleEntry.EmployeeID);
                    var shift = _context.Shifts.Find(scheduleEntry.ShiftID);
                    var shiftTiming = _context.ShiftTimings.Find(shift.ShiftTimingId);

                    DateTime startTimeOn = DateTime.Today.Add(shiftTiming.StartTime);
                    string startTime = startTimeOn.ToString("hh:mm tt");
                    DateTime endTimeOn = DateTime.Today.Add(shiftTiming.EndTime);
                    string endTime = endTimeOn.ToString("hh:mm tt");
                    string shiftTimings = string.Format("{0} [{1} - {2}]", shift.ShiftName, startTime, endTime);

                    Abstraction.ScheduleProposal.ScheduleLog log = new Abstraction.ScheduleProposal.ScheduleLog()
                    {
                        UserId = loggedInUserId,
                        ProposedScheduleEntryID = null,
                        ShiftId = scheduleEntry.ShiftID,
                        CreateDate = DateTime.Now,
                        Description = string.Format("Deleted {0} from {1} for {2}.",
                        employee.FirstName + " " + employee.LastName, shiftTimings, scheduleEntry.StartDate.ToString("M/d/yyyy", CultureInfo.InvariantCulture))
                    };
                    scheduleLogs.Add(log);

                    RemoveScheduleLog(scheduleEntry.ProposedScheduleEntryID);
                    _context.ProposedScheduleEntries.Remove(scheduleEntry);
                }

                _context.SaveChanges();

                foreach (var entry in scheduleEntryList)
                {
                    if (entry.EmployeeID != 0)
                    {
                        // New entries skip the approval queue and are stored with IsApproved true.
                        var proposedScheduleEntry = new ProposedScheduleEntry
                        {
                            ShiftID = entry.ShiftID,
                            UserID = entry.UserID,
                            EmployeeID = entry.EmployeeID,
                            StartDate = entry.StartDate,
                            EndDate = entry.EndDate,
                            IsApproved = true,
                            CreateDate = DateTime.Now
                        };
                        _context.ProposedScheduleEntries.Add(proposedScheduleEntry);
                        _context.SaveChanges();

                        var employee = _context.Employees.Find(proposedScheduleEntry.EmployeeID);
                        var shift = _context.Shifts.Find(proposedScheduleEntry.ShiftID);
                        var shiftTiming = _context.ShiftTimings.Find(shift.ShiftTimingId);

                        DateTime startTimeOn = DateTime.Today.Add(shiftTiming.StartTime);
                        string startTime = startTimeOn.ToString("hh:mm tt");
                        DateTime endTimeOn = DateTime.Today.Add(shiftTiming.EndTime);
                        string endTime = endTimeOn.ToString("hh:mm tt");
                        string shiftTimings = string.Format("{0} [{1} - {2}]", shift.ShiftName, startTime, endTime);

                        Abstraction.ScheduleProposal.ScheduleLog log = new Abstraction.ScheduleProposal.ScheduleLog()
                        {
                            UserId = loggedInUserId,
                            ProposedScheduleEntryID = proposedScheduleEntry.ProposedScheduleEntryID,
                            ShiftId = proposedScheduleEntry.ShiftID,
                            CreateDate = DateTime.Now,
                            Description = string.Format("Assigned {0} to {1} for {2}.",
                            employee.FirstName + " " + employee.LastName, shiftTimings, proposedScheduleEntry.StartDate.ToString("M/d/yyyy", CultureInfo.InvariantCulture))
                        };
                        scheduleLogs.Add(log);
                    }
                }

                // Recounts all of the shift's entries across weeks after the inserts, as the other
                // writers do.
                int childAssociationCount = _context.ProposedScheduleEntries.Where(x => x.ShiftID == shiftId).Count();
                if (childAssociationCount > 0)
                    _context.Shifts.Where(x => x.ShiftId == shiftId && x.IsActive == true).FirstOrDefault().ChildAssociationCount = childAssociationCount;
                else
                    _context.Shifts.Where(x => x.ShiftId == shiftId && x.IsActive == true).FirstOrDefault().ChildAssociationCount = 0;
                _context.SaveChanges();

                // The existing record is matched by template, department, approving user and day.
                // Another user's record for the same week is not found, so a second record is
                // added in that case.
                var approvalScheduleEntry = _context.ApprovalScheduleEntries.Where(x => x.TemplateID == templateId && x.DepartmentId == departmentId 
                && x.ApproverUserID == loggedInUserId && DbFunctions.TruncateTime(x.ProposedWeekStart) == DbFunctions.TruncateTime(weekStart)).FirstOrDefault();

                if (approvalScheduleEntry == null)
                {
                    var scheduleEntry = new ApprovalScheduleEntry
                    {
                        ApproverUserID = loggedInUserId,
                        ApprovalDate = DateTime.Now,
                        Comments = "Directly Approved from Manage Schedule",
                        ProposedWeekStart = weekStart,
                        TemplateID = templateId,
                        DepartmentId =departmentId
                    };
                    _context.ApprovalScheduleEntries.Add(scheduleEntry);
                }
                else
                {
                    // An update rewrites only these fields: ProposedWeekStart becomes the parsed
                    // week start at midnight, while ApprovalDate and Comments keep their earlier
                    // values.
                    approvalScheduleEntry.ApproverUserID = loggedInUserId;
                    approvalScheduleEntry.ProposedWeekStart = weekStart;
                    approvalScheduleEntry.TemplateID = templateId;
                    approvalScheduleEntry.DepartmentId = departmentId;
                }
                _context.SaveChanges();

                transaction.Complete();

            }

            if (scheduleLogs != null && scheduleLogs.Count > 0)
                SaveScheduleLog(scheduleLogs.ToArray());

            status = true;
            return status;

        }

        /// <summary>
        /// Duplicate last week's schedule into current week without changing or adding any staff in it in chained approved schedule
        /// </summary>
        /// <returns></returns>
        public bool DuplicateApprovedSchedule(string selectedWeekStart, string selectedDuplicateWeekStart, int templateId, int departmentId,int userID)
        {
            // Works like DuplicateSchedule but only on the template's shifts. Copies are stored as
            // approved, and an approval record for the target week is added.
            if (userID <= 0)
                throw new System.Exception("Invalid User Id");
            if (departmentId <= 0)
                throw new Exception("Invalid Department Id");
            if (templateId <= 0)
                throw new Exception("Invalid Template Id");
            if (string.IsNullOrEmpty(selectedWeekStart))
                throw new Exception("Select a Working Week");
            if (!DateTime.TryParseExact(selectedWeekStart, "M/d/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime weekStart))
                throw new Exception("Working Week is inappropriate");
            if (string.IsNullOrEmpty(selectedDuplicateWeekStart))
                throw new Exception("Select a Duplicate Week");
            if (!DateTime.TryParseExact(selectedDuplicateWeekStart, "M/d/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime duplicateWeekStart))
                throw new Exception("Duplicate Week is inappropriate");

            List<Abstraction.ScheduleProposal.ScheduleLog> scheduleLogs = new List<Abstraction.ScheduleProposal.ScheduleLog>();

            bool status = false;
            // Unlike DuplicateSchedule, this scope joins an ambient transaction if one exists and
            // uses the default timeout.
            using (TransactionScope transaction = new TransactionScope(TransactionScopeOption.Required))
            {
                var timeDifference = weekStart - duplicateWeekStart;
                DateTime weekEnd = weekStart.AddDays(7);
                DateTime duplicateWeekEnd = duplicateWeekStart.AddDays(7);

                // Filtering through the Shift navigation keeps entries of other templates in both
                // weeks untouched.
                var selectedDuplicateWeekSchedule = _context.ProposedScheduleEntries.Where(e => e.StartDate >= duplicateWeekStart && e.EndDate < duplicateWeekEnd && e.Shift.TemplateId == templateId).ToList();
                var selectedWeekSchedule = _context.ProposedScheduleEntries.Where(e => e.StartDate >= weekStart && e.EndDate < weekEnd && e.Shift.TemplateId == templateId).ToList();

                if (selectedWeekSchedule.Count > 0 && selectedDuplicateWeekSchedule.Count > 0)
                {
                    selectedWeekSchedule.ForEach(entry =>
                    {
                        var employee = _context.Employees.Find(entry.EmployeeID);
                        var shift = _context.Shifts.Find(entry.ShiftID);
                        var shiftTiming = _context.ShiftTimings.Find(shift.ShiftTimingId);

                        DateTime startTimeOn = DateTime.Today.Add(shiftTiming.StartTime);
                        string startTime = startTimeOn.ToString("hh:mm tt");
                        DateTime endTimeOn = DateTime.Today.Add(shiftTiming.EndTime);
                        string endTime = endTimeOn.ToString("hh:mm tt");
                        string shiftTimings = string.Format("{0} [{1} - {2}]", shift.ShiftName, startTime, endTime);

                        Abstraction.ScheduleProposal.ScheduleLog log = new Abstraction.ScheduleProposal.ScheduleLog()
                        {
                            UserId = userID,
                            ProposedScheduleEntryID = null,
                            ShiftId = entry.ShiftID,
                            CreateDate = DateTime.Now,
                            Description = string.Format("Deleted {0} from {1} for {2}.",
                            employee.FirstName + " " + employee.LastName, shiftTimings, entry.StartDate.ToString("M/d/yyyy", CultureInfo.InvariantCulture))
                        };
                        scheduleLogs.Add(log);

                        RemoveScheduleLog(entry.ProposedScheduleEntryID);
                        _context.ProposedScheduleEntries.Remove(entry);
                    });
                    _context.SaveChanges();
                }

                selectedDuplicateWeekSchedule.ForEach(entry =>
                {
                    var proposedScheduleEntry = new ProposedScheduleEntry
                    {
                        ShiftID = entry.ShiftID,
                        UserID = userID,
                        EmployeeID = entry.EmployeeID,
                        StartDate = entry.StartDate.Add(timeDifference),
                        EndDate = entry.EndDate.Add(timeDifference),
                        IsApproved = true,
                        CreateDate = DateTime.Now
                    };
                    _context.ProposedScheduleEntries.Add(proposedScheduleEntry);

                    _context.SaveChanges();

                    int childAssociationCount = _context.ProposedScheduleEntries.Where(x => x.ShiftID == entry.ShiftID).Count();
                    if (childAssociationCount > 0)
                        _context.Shifts.Where(x => x.ShiftId == entry.ShiftID && x.IsActive == true).FirstOrDefault().ChildAssociationCount = childAssociationCount;
                    else
                        _context.Shifts.Where(x => x.ShiftId == entry.ShiftID && x.IsActive == true).FirstOrDefault().ChildAssociationCount = 0;
                    _context.SaveChanges();

                    var employee = _context.Employees.Find(proposedScheduleEntry.EmployeeID);
                    var shift = _context.Shifts.Find(proposedScheduleEntry.ShiftID);
                    var shiftTiming = _context.ShiftTimings.Find(shift.ShiftTimingId);

                    DateTime startTimeOn = DateTime.Today.Add(shiftTiming.StartTime);
                    string startTime = startTimeOn.ToString("hh:mm tt");
                    DateTime endTimeOn = DateTime.Today.Add(shiftTiming.EndTime);
                    string endTime = endTimeOn.ToString("hh:mm tt");
                    string shiftTimings = string.Format("{0} [{1} - {2}]", shift.ShiftName, startTime, endTime);

                    Abstraction.ScheduleProposal.ScheduleLog log = new Abstraction.ScheduleProposal.ScheduleLog()
                    {
                        UserId = userID,
                        ProposedScheduleEntryID = proposedScheduleEntry.ProposedScheduleEntryID,
                        ShiftId = proposedScheduleEntry.ShiftID,
                        CreateDate = DateTime.Now,
                        Description = string.Format("Assigned {0} to {1} for {2}.",
                        employee.FirstName + " " + employee.LastName, shiftTimings, proposedScheduleEntry.StartDate.ToString("M/d/yyyy", CultureInfo.InvariantCulture))
                    };
                    scheduleLogs.Add(log);
                });

                // Added on every call without checking for an existing record, even when nothing
                // was copied.
                var approvalScheduleEntry = new ApprovalScheduleEntry
                {
                    ApproverUserID = userID,
                    ApprovalDate = DateTime.Now,
                    Comments = "Directly Approved from Manage Schedule",
                    ProposedWeekStart = weekStart,
                    TemplateID = templateId,
                    DepartmentId = departmentId
                };
                _context.ApprovalScheduleEntries.Add(approvalScheduleEntry);

                _context.SaveChanges();

                transaction.Complete();

            }

            if (scheduleLogs != null && scheduleLogs.Count > 0)
                SaveScheduleLog(scheduleLogs.ToArray());

            status = true;
            return status;
        }

        /// <summary>
        /// Clear all assigned schedules for the week
        /// </summary>
        /// <returns></returns>
        /// 
        public bool ClearSchedule(string selectedWeekStart, int templateId, int departmentId, int userID)
        {
            // Removes the week's approved entries on the template's shifts and the week's approval
            // records for the department and template, logging each removed entry. Unapproved
            // entries stay in place.
            bool status = false;
            if (userID <= 0)
                throw new System.Exception("Invalid User Id");
            if (departmentId <= 0)
                throw new Exception("Invalid Department Id");
            if (templateId <= 0)
                throw new Exception("Invalid Template Id");
            if (string.IsNullOrEmpty(selectedWeekStart))
                throw new Exception("Select a Working Week");
            if (!DateTime.TryParseExact(selectedWeekStart, "M/d/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime weekStart))
                throw new Exception("Working Week is inappropriate");


            DateTime weekEnd = weekStart.AddDays(7);

            List<Abstraction.ScheduleProposal.ScheduleLog> scheduleLogs = new List<Abstraction.ScheduleProposal.ScheduleLog>();

            using (var transaction = new System.Transactions.TransactionScope(System.Transactions.TransactionScopeOption.Required))
            {
                // Ids of all the template's shifts, active or not; the Contains below becomes an
                // IN list in the SQL query.
                var shifts = _context.Shifts.Where(x => x.TemplateId == templateId).Select(x => x.ShiftId).ToList();

                if (shifts != null && shifts.Count > 0)
                {
                    // The window applies to StartDate only and is half-open. Entries are removed
                    // and saved one at a time, each followed by a recount for its shift.
                    var scheduleEntries = _context.ProposedScheduleEntries.Where(x => shifts.Contains(x.ShiftID) && x.StartDate >= weekStart && x.StartDate < weekEnd && x.IsApproved == true);
                    foreach (var scheduleEntry in scheduleEntries)
                    {
                        var employee = _context.Employees.Find(scheduleEntry.EmployeeID);
                        var shift = _context.Shifts.Find(scheduleEntry.ShiftID);
                        var shiftTiming = _context.ShiftTimings.Find(shift.ShiftTimingId);

                        DateTime startTimeOn = DateTime.Today.Add(shiftTiming.StartTime);
                        string startTime = startTimeOn.ToString("hh:mm tt");
                        DateTime endTimeOn = DateTime.Today.Add(shiftTiming.EndTime);
                        string endTime = endTimeOn.ToString("hh:mm tt");
                        string shiftTimings = string.Format("{0} [{1} - {2}]", shift.ShiftName, startTime, endTime);

                        Abstraction.ScheduleProposal.ScheduleLog log = new Abstraction.ScheduleProposal.ScheduleLog()
                        {
                            UserId = userID,
                            ProposedScheduleEntryID = null,
                            ShiftId = scheduleEntry.ShiftID,
                            CreateDate = DateTime.Now,
                            Description = string.Format("Deleted {0} from {1} for {2}.",
                            employee.FirstName + " " + employee.LastName, shiftTimings, scheduleEntry.StartDate.ToString("M/d/yyyy", CultureInfo.InvariantCulture))
                        };
                        scheduleLogs.Add(log);

                        RemoveScheduleLog(scheduleEntry.ProposedScheduleEntryID);

                        _context.ProposedScheduleEntries.Remove(scheduleEntry);

                        _context.SaveChanges();

                        int childAssociationCount = _context.ProposedScheduleEntries.Where(x => x.ShiftID == scheduleEntry.ShiftID).Count();
                        if (childAssociationCount > 0)
                            _context.Shifts.Where(x => x.ShiftId == scheduleEntry.ShiftID && x.IsActive == true).FirstOrDefault().ChildAssociationCount = childAssociationCount;
                        else
                            _context.Shifts.Where(x => x.ShiftId == scheduleEntry.ShiftID && x.IsActive == true).FirstOrDefault().ChildAssociationCount = 0;
                        _context.SaveChanges();
                    }
                }

                // ProposedWeekStart must equal the parsed week start exactly, midnight included,
                // so a record stored with a time of day is not removed.
                var approvalScheduleEntries = _context.ApprovalScheduleEntries.Where(x => x.DepartmentId == departmentId && x.TemplateID == templateId && x.ProposedWeekStart == weekStart);
                    foreach (var approveScheduleEntry in approvalScheduleEntries)
                    {
                        _context.ApprovalScheduleEntries.Remove(approveScheduleEntry);
                        _context.SaveChanges();
                    }
                
                transaction.Complete();
            }

            if (scheduleLogs != null && scheduleLogs.Count > 0)
                SaveScheduleLog(scheduleLogs.ToArray());


            status = true;
            return status;

        }

        /// <summary>
        /// Check whether a shift exists in a schedule without an employee assigned to it
        /// </summary>
        /// <returns></returns>
        /// 
        public List<IScheduleHistory> CheckForEmptyShifts(string selectedWeekStart, int templateId)
        {
            // Returns one warning for each active, unsealed shift of the template that has no
            // entry at all in the week, approved or not.
            if (templateId <= 0)
                throw new KeyNotFoundException("Template Id should not be less than equal to 0.");
            if (string.IsNullOrEmpty(selectedWeekStart))
                throw new Exception("Select a Working Week");
            if (!DateTime.TryParseExact(selectedWeekStart, "M/d/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime weekStart))
                throw new Exception("Working Week is inappropriate");

            DateTime weekEnd = weekStart.AddDays(7);

            List<IScheduleHistory> lstScheduleHistory = new List<IScheduleHistory>();

            var shifts = _context.Shifts.Where(x => x.IsActive == true && x.DateSealed == null && x.TemplateId == templateId).ToList();
            // Compared by date only: an entry counts if it starts on or after the week's first day
            // and ends on a day before weekEnd.
            var scheduleEntryList = _context.ProposedScheduleEntries.Where(x => DbFunctions.TruncateTime(x.StartDate) >= DbFunctions.TruncateTime(weekStart) && 
            DbFunctions.TruncateTime(x.EndDate) < DbFunctions.TruncateTime(weekEnd) && x.Shift.ScheduleTemplate.TemplateId == templateId);

            // shifts is an in-memory list, so each test runs the entry query against the database.
            // The sequence is enumerated twice below, once by Count and once by foreach.
            var shiftsWithoutEmployees = shifts.Where(x => !scheduleEntryList.Select(s => s.ShiftID).Contains(x.ShiftId));

            if (shiftsWithoutEmployees.Count() > 0)
            {
                foreach (var shiftsWithoutEmployee in shiftsWithoutEmployees)
                {
                    var scheduleHistory = new Abstraction.ScheduleProposal.ScheduleHistory();
                    scheduleHistory.Description = "Shift " + shiftsWithoutEmployee.ShiftName + " needs staff.";
                    lstScheduleHistory.Add(scheduleHistory);
                }
            }
            return lstScheduleHistory;
        }
        #region Labor Violations

        /// <summary>
        /// Gets the latest labor violations of the employees in the departments of the logged in user
        /// </summary>     
        /// <param name="userId"></param>
        /// <returns></returns>
        /// 
        public List<IScheduleHistory> GetLaborViolationList(int userId)
        {
            // Returns the 50 newest ScheduleHistory rows of active employees in the user's
            // departments, newest first, each with the employee's picture.
            if (userId <= 0)
                throw new Exception("Invalid User Id");

            List<IScheduleHistory> lstScheduleHistory = new List<IScheduleHistory>();

            //Take values of multiple department of which logged in user is member of
            List<int> lstEmployeeIds = objCommon.GetDepartmentwiseEmployeesForLoggedInUser(userId);

            // Rows with no EmployeeId drop out of the inner join.
            var distinctScheduleHistories = _context.ScheduleHistories
                .Join(_context.Employees, s => s.EmployeeId, e => e.EmployeeID, (s, e) => new { s, e })
                .Where(h => lstEmployeeIds.Contains(h.e.EmployeeID) && h.e.IsActive == true)
                .Select(h => h.s)
                .OrderByDescending(x => x.CreateDate).Take(50).ToList();

            foreach (var scheduleHistory in distinctScheduleHistories)
            {
                string strData = string.Empty;
                var employee = _context.Employees.Find(scheduleHistory.EmployeeId);
                if (employee != null)
                {
                    var userImage = _context.Images.FirstOrDefault(x => x.ImageID == employee.MugshotID);
                    byte[] imageBytes = userImage != null ? userImage.Image1 : null;
                    if (imageBytes != null)
                    {
                        // The mugshot is cropped around its center and Base64-encoded. UserName
                        // carries that text, or an empty string when the employee has no image.
                        byte[] imageBytesCropped = Common.CommonMethods.Crop(imageBytes, 174, 184, Common.CommonEnums.AnchorPosition.Center).ToArray();
                        strData = Convert.ToBase64String(imageBytesCropped);
                    }
                }
                
                var scheduleHistories = new Abstraction.ScheduleProposal.ScheduleHistory
                {
                    ScheduleHistoryId = scheduleHistory.ScheduleHistoryId,
                    ShiftId = scheduleHistory.ShiftId,
                    UserId = scheduleHistory.UserId,
                    EmployeeId = scheduleHistory.EmployeeId,
                    WeekStart = scheduleHistory.WeekStart,
                    CreateDate = scheduleHistory.CreateDate,
                    Description = scheduleHistory.Description,
                    UserName = strData
                };
                lstScheduleHistory.Add(scheduleHistories);

            }
            return lstScheduleHistory;
        }



        #endregion
    }
}
