/*
 * Exposes an Entity Framework 6 context for the HRMS database. It has one DbSet per mapped table
 * or view and one wrapper method per mapped stored procedure or function. The sets and the
 * wrappers share the single connection named by the HRMSEntities connection string. Each wrapper
 * turns its C# arguments into ObjectParameter objects and passes them by name to
 * ObjectContext.ExecuteFunction or CreateQuery on the underlying object context; a null argument
 * becomes a typed parameter with no value. Edits made through the sets reach the database only on
 * SaveChanges, while each wrapper runs its routine at once, separate from any pending edits.
 */
namespace MelnoLio.Repository
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Data.Entity.Core.Objects;
    using System.Linq;
    
    /// <summary>
    /// Database-first context: the model comes from mapping metadata named in the connection
    /// string, not from these classes, so a new table or routine has to be added to that model as
    /// well as here.
    /// </summary>
    public class HRMSEntities : DbContext
    {
        /// <summary>
        /// The "name=" form makes EF look the connection string up in the application config only,
        /// and throw if it is missing, instead of building a connection by convention. That string
        /// has to be an EntityClient string carrying the model metadata, or OnModelCreating below
        /// is reached.
        /// </summary>
        public HRMSEntities()
            : base("name=HRMSEntities")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // EF calls OnModelCreating only when it has to build the model by Code First, which
            // happens when no model metadata came with the connection. Throwing here stops it from
            // silently deriving a different model from the entity classes.
            throw new UnintentionalCodeFirstException();
        }
    
        /// <summary>
        /// Each set is a queryable, change-tracked view of one mapped table or view. The public
        /// setters let DbContext assign the set instances during construction, and being virtual
        /// lets a proxy or test double replace them.
        /// </summary>
        public virtual DbSet<C__MigrationHistory> C__MigrationHistory { get; set; }
        public virtual DbSet<ADPStaggingEmployee> ADPStaggingEmployees { get; set; }
        public virtual DbSet<ADPStagingDepartment> ADPStagingDepartments { get; set; }
        public virtual DbSet<ADPSyncHistory> ADPSyncHistories { get; set; }
        public virtual DbSet<ADPSyncTask> ADPSyncTasks { get; set; }
        public virtual DbSet<ADPSyncTaskDetail> ADPSyncTaskDetails { get; set; }
        public virtual DbSet<AgeMaster> AgeMasters { get; set; }
        public virtual DbSet<ApprovalQueue> ApprovalQueues { get; set; }
        public virtual DbSet<ApprovalScheduleEntry> ApprovalScheduleEntries { get; set; }
        public virtual DbSet<Blackout> Blackouts { get; set; }
        public virtual DbSet<CommonSetting> CommonSettings { get; set; }
        public virtual DbSet<DefaultFieldValue> DefaultFieldValues { get; set; }
        public virtual DbSet<Department> Departments { get; set; }
        public virtual DbSet<DepartmentDirectorMapping> DepartmentDirectorMappings { get; set; }
        public virtual DbSet<EmailTemplate> EmailTemplates { get; set; }
        public virtual DbSet<Employee> Employees { get; set; }
        public virtual DbSet<EmployeeBadge> EmployeeBadges { get; set; }
        public virtual DbSet<EmployeeDepartment> EmployeeDepartments { get; set; }
        public virtual DbSet<EmployeeFile> EmployeeFiles { get; set; }
        public virtual DbSet<Equipment> Equipments { get; set; }
        public virtual DbSet<EquipmentAssignmentLog> EquipmentAssignmentLogs { get; set; }
        public virtual DbSet<EquipmentCategory> EquipmentCategories { get; set; }
        public virtual DbSet<EquipmentTransaction> EquipmentTransactions { get; set; }
        public virtual DbSet<Image> Images { get; set; }
        public virtual DbSet<IssueCategory> IssueCategories { get; set; }
        public virtual DbSet<IssueCategoryReason> IssueCategoryReasons { get; set; }
        public virtual DbSet<IssueReason> IssueReasons { get; set; }
        public virtual DbSet<LaborNotification> LaborNotifications { get; set; }
        public virtual DbSet<Note> Notes { get; set; }
        public virtual DbSet<NotificationType> NotificationTypes { get; set; }
        public virtual DbSet<ProcessDoc> ProcessDocs { get; set; }
        public virtual DbSet<ProcessStatu> ProcessStatus { get; set; }
        public virtual DbSet<ProposedScheduleEntry> ProposedScheduleEntries { get; set; }
        public virtual DbSet<Punch> Punches { get; set; }
        public virtual DbSet<PunchIssue> PunchIssues { get; set; }
        public virtual DbSet<RainDelayMaster> RainDelayMasters { get; set; }
        public virtual DbSet<RightsMaster> RightsMasters { get; set; }
        public virtual DbSet<Role> Roles { get; set; }
        public virtual DbSet<RoleWiseRight> RoleWiseRights { get; set; }
        public virtual DbSet<ScheduleDeviationType> ScheduleDeviationTypes { get; set; }
        public virtual DbSet<ScheduleHistory> ScheduleHistories { get; set; }
        public virtual DbSet<ScheduleLog> ScheduleLogs { get; set; }
        public virtual DbSet<SchedulePunch> SchedulePunches { get; set; }
        public virtual DbSet<ScheduleTemplate> ScheduleTemplates { get; set; }
        public virtual DbSet<Season> Seasons { get; set; }
        public virtual DbSet<Shift> Shifts { get; set; }
        public virtual DbSet<ShiftSpecification> ShiftSpecifications { get; set; }
        public virtual DbSet<ShiftTiming> ShiftTimings { get; set; }
        public virtual DbSet<ShiftType> ShiftTypes { get; set; }
        public virtual DbSet<TemptblAdditionalRemuneration> TemptblAdditionalRemunerations { get; set; }
        public virtual DbSet<TemptblAddress> TemptblAddresses { get; set; }
        public virtual DbSet<TemptblBaseRemuneration> TemptblBaseRemunerations { get; set; }
        public virtual DbSet<TemptblCodeField> TemptblCodeFields { get; set; }
        public virtual DbSet<TemptblDateField> TemptblDateFields { get; set; }
        public virtual DbSet<TemptblEmail> TemptblEmails { get; set; }
        public virtual DbSet<TemptblGovernmentID> TemptblGovernmentIDs { get; set; }
        public virtual DbSet<TemptblHomeOrganizationalUnit> TemptblHomeOrganizationalUnits { get; set; }
        public virtual DbSet<TemptblLandline> TemptblLandlines { get; set; }
        public virtual DbSet<TemptblLegalAddress> TemptblLegalAddresses { get; set; }
        public virtual DbSet<TemptblMobile> TemptblMobiles { get; set; }
        public virtual DbSet<TemptblOccupationalClassification> TemptblOccupationalClassifications { get; set; }
        public virtual DbSet<TemptblPhoto> TemptblPhotoes { get; set; }
        public virtual DbSet<TemptblRaceCode> TemptblRaceCodes { get; set; }
        public virtual DbSet<TemptblSocialInsuranceProgram> TemptblSocialInsurancePrograms { get; set; }
        public virtual DbSet<TemptblWageLawCoverage> TemptblWageLawCoverages { get; set; }
        public virtual DbSet<TemptblWorkAssignment> TemptblWorkAssignments { get; set; }
        public virtual DbSet<TemptblWorkerGroup> TemptblWorkerGroups { get; set; }
        public virtual DbSet<TemptblWorker> TemptblWorkers { get; set; }
        public virtual DbSet<TransactionDispute> TransactionDisputes { get; set; }
        public virtual DbSet<User> Users { get; set; }
        public virtual DbSet<UserDepartment> UserDepartments { get; set; }
        public virtual DbSet<UserRole> UserRoles { get; set; }
        public virtual DbSet<Vacation> Vacations { get; set; }
        public virtual DbSet<Wage> Wages { get; set; }
        public virtual DbSet<EquipmentTransaction_Backup> EquipmentTransaction_Backup { get; set; }
        public virtual DbSet<punchissue_Backup> punchissue_Backup { get; set; }
        public virtual DbSet<EmailTemplateDefault> EmailTemplateDefaults { get; set; }
        public virtual DbSet<REPORTING_OUTSTANDING_ITEMS> REPORTING_OUTSTANDING_ITEMS { get; set; }
        public virtual DbSet<REPORTING_UNRETURNED_ITEMS_BYEMPLOYEE> REPORTING_UNRETURNED_ITEMS_BYEMPLOYEE { get; set; }
        public virtual DbSet<REPORTING_UNRETURNED_ITEMS_TOTALS> REPORTING_UNRETURNED_ITEMS_TOTALS { get; set; }
        public virtual DbSet<VW_OUTSTANDING_ITEMS> VW_OUTSTANDING_ITEMS { get; set; }
        public virtual DbSet<ScheduleDeviation> ScheduleDeviations { get; set; }
        public virtual DbSet<LaborLawsMaster> LaborLawsMasters { get; set; }
        public virtual DbSet<CRFAuthorization> CRFAuthorizations { get; set; }
        public virtual DbSet<CRFAvailability> CRFAvailabilities { get; set; }
        public virtual DbSet<CRFEducation> CRFEducations { get; set; }
        public virtual DbSet<CRFEmploymentHistory> CRFEmploymentHistories { get; set; }
        public virtual DbSet<CRFJobPreference> CRFJobPreferences { get; set; }
        public virtual DbSet<CRFMilitaryService> CRFMilitaryServices { get; set; }
        public virtual DbSet<CRFNote> CRFNotes { get; set; }
        public virtual DbSet<CRFPersonalDetail> CRFPersonalDetails { get; set; }
        public virtual DbSet<CRFReferenceList> CRFReferenceLists { get; set; }
        public virtual DbSet<tmptbl_EmployeeDepartment> tmptbl_EmployeeDepartment { get; set; }
        public virtual DbSet<tmptbl_Equipment> tmptbl_Equipment { get; set; }
        public virtual DbSet<tmptbl_ScheduleTemplate> tmptbl_ScheduleTemplate { get; set; }
        public virtual DbSet<tmptbl_Season> tmptbl_Season { get; set; }
        public virtual DbSet<tmptbl_Shift> tmptbl_Shift { get; set; }
        public virtual DbSet<tmptbl_ShiftTimings> tmptbl_ShiftTimings { get; set; }
        public virtual DbSet<RollCallSubmission> RollCallSubmissions { get; set; }
        public virtual DbSet<EmailQueue> EmailQueues { get; set; }
        public virtual DbSet<EmailQueueLog> EmailQueueLogs { get; set; }
        public virtual DbSet<CheckInOutReasonnote> CheckInOutReasonnotes { get; set; }
        public virtual DbSet<Equipmentfavourite> Equipmentfavourites { get; set; }
    
        /// <summary>
        /// Parameterless call to the FillDepartment function import. The int comes straight from
        /// ExecuteFunction, and the routine runs immediately, whatever is pending in the change
        /// tracker.
        /// </summary>
        public virtual int FillDepartment()
        {
            // The cast exposes the ObjectContext behind this DbContext. The string must match a
            // function import name in the model's container exactly, or the call fails at run
            // time, not at compile time.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("FillDepartment");
        }
    
        /// <summary>
        /// Same shape as FillDepartment, but it names a different function import, so it runs
        /// whatever routine the model maps to that name.
        /// </summary>
        public virtual int TestFillDepartment()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("TestFillDepartment");
        }
    
        public virtual int TestCopyTemplate()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("TestCopyTemplate");
        }
    
        /// <summary>
        /// For example, CopyTemplate(null, "12") sends year as an int-typed parameter with no
        /// value, so the database receives NULL for year and '12' for DepartmentID. A caller cannot
        /// tell "no year" from a failed lookup by the return value alone.
        /// </summary>
        public virtual int CopyTemplate(Nullable<int> year, string departmentID)
        {
            // The value constructor of ObjectParameter needs a non-null value to infer the
            // parameter type, so a missing year is sent through the type-only constructor instead.
            // The name "year" has to match the parameter name declared on the function import.
            var yearParameter = year.HasValue ?
                new ObjectParameter("year", year) :
                new ObjectParameter("year", typeof(int));
    
            // A null string is sent as a string-typed parameter with no value. An empty string is
            // not treated as null and is passed through as is.
            var departmentIDParameter = departmentID != null ?
                new ObjectParameter("DepartmentID", departmentID) :
                new ObjectParameter("DepartmentID", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("CopyTemplate", yearParameter, departmentIDParameter);
        }
    
        /// <summary>
        /// The attribute ties this method to the store function SplitString in the HRMSEntities
        /// namespace. When it appears inside a LINQ to Entities query, EF translates it to that
        /// function and never runs this body for each row.
        /// </summary>
        [DbFunction("HRMSEntities", "SplitString")]
        public virtual IQueryable<string> SplitString(string input, string character)
        {
            // Null input becomes a typed NULL parameter, so the query still builds; what rows come
            // back is then up to the database function.
            var inputParameter = input != null ?
                new ObjectParameter("Input", input) :
                new ObjectParameter("Input", typeof(string));
    
            var characterParameter = character != null ?
                new ObjectParameter("Character", character) :
                new ObjectParameter("Character", typeof(string));
    
            // CreateQuery builds an Entity SQL query whose @Input and @Character placeholders bind
            // to the two parameters by name. Nothing reaches the database until the result is
            // enumerated, and further LINQ operators compose into the same query.
            return ((IObjectContextAdapter)this).ObjectContext.CreateQuery<string>("[HRMSEntities].[SplitString](@Input, @Character)", inputParameter, characterParameter);
        }
    
        /// <summary>
        /// Takes the same arguments and builds the same two parameters as CopyTemplate. The only
        /// difference is the function import name, so which routine runs depends entirely on that
        /// string.
        /// </summary>
        public virtual int Fn_CopyTemplate(Nullable<int> year, string departmentID)
        {
            var yearParameter = year.HasValue ?
                new ObjectParameter("year", year) :
                new ObjectParameter("year", typeof(int));
    
            var departmentIDParameter = departmentID != null ?
                new ObjectParameter("DepartmentID", departmentID) :
                new ObjectParameter("DepartmentID", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("Fn_CopyTemplate", yearParameter, departmentIDParameter);
        }
    
        /// <summary>
        /// The whole change order travels as one string parameter. This method does no parsing or
        /// validation, so any format rules are enforced only by the database routine.
        /// </summary>
        public virtual int ReorderShifts(string changeOrder)
        {
            var changeOrderParameter = changeOrder != null ?
                new ObjectParameter("changeOrder", changeOrder) :
                new ObjectParameter("changeOrder", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("ReorderShifts", changeOrderParameter);
        }
    
        /// <summary>
        /// Same parameter handling as CopyTemplate, aimed at the CopyTemplate1 function import.
        /// </summary>
        public virtual int CopyTemplate1(Nullable<int> year, string departmentID)
        {
            var yearParameter = year.HasValue ?
                new ObjectParameter("year", year) :
                new ObjectParameter("year", typeof(int));
    
            var departmentIDParameter = departmentID != null ?
                new ObjectParameter("DepartmentID", departmentID) :
                new ObjectParameter("DepartmentID", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("CopyTemplate1", yearParameter, departmentIDParameter);
        }
    
        /// <summary>
        /// Same parameter handling as CopyTemplate, aimed at the CopyTemplate2 function import.
        /// </summary>
        public virtual int CopyTemplate2(Nullable<int> year, string departmentID)
        {
            var yearParameter = year.HasValue ?
                new ObjectParameter("year", year) :
                new ObjectParameter("year", typeof(int));
    
            var departmentIDParameter = departmentID != null ?
                new ObjectParameter("DepartmentID", departmentID) :
                new ObjectParameter("DepartmentID", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("CopyTemplate2", yearParameter, departmentIDParameter);
        }
    
        /// <summary>
        /// The caller owns the ObjectParameter and must create it with the name and type the
        /// function import declares for its output. After the call, the output is read from
        /// result.Value; the returned int is a separate value.
        /// </summary>
        public virtual int LastEmployeeSyncDate(ObjectParameter result)
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("LastEmployeeSyncDate", result);
        }
    
        /// <summary>
        /// Same output-parameter contract as LastEmployeeSyncDate: the caller builds the parameter
        /// beforehand and reads its Value afterwards.
        /// </summary>
        public virtual int LastDepartmentSyncDate(ObjectParameter result)
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("LastDepartmentSyncDate", result);
        }
    
        /// <summary>
        /// Both arguments go as strings, including the employee identifier. Any conversion or
        /// lookup happens in the database routine, and a null for either becomes a typed NULL.
        /// </summary>
        public virtual int UpdateEmployeeDepartment(string employeeid, string changeOrder)
        {
            var employeeidParameter = employeeid != null ?
                new ObjectParameter("employeeid", employeeid) :
                new ObjectParameter("employeeid", typeof(string));
    
            var changeOrderParameter = changeOrder != null ?
                new ObjectParameter("changeOrder", changeOrder) :
                new ObjectParameter("changeOrder", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("UpdateEmployeeDepartment", employeeidParameter, changeOrderParameter);
        }
    
        /// <summary>
        /// Same two-string shape as UpdateEmployeeDepartment, mapped to the UpdateEmployeeFile
        /// function import.
        /// </summary>
        public virtual int UpdateEmployeeFile(string employeeid, string changeOrder)
        {
            var employeeidParameter = employeeid != null ?
                new ObjectParameter("employeeid", employeeid) :
                new ObjectParameter("employeeid", typeof(string));
    
            var changeOrderParameter = changeOrder != null ?
                new ObjectParameter("changeOrder", changeOrder) :
                new ObjectParameter("changeOrder", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("UpdateEmployeeFile", employeeidParameter, changeOrderParameter);
        }
    
        /// <summary>
        /// All four values, the queue identifier and status among them, are passed as strings in
        /// the order the function import declares. The approve or reject decision is carried only
        /// by the status text, which this method does not check.
        /// </summary>
        public virtual int sp_ApproveRejectScheduleProposal(string approverUserId, string comments, string approvalQueueId, string status)
        {
            var approverUserIdParameter = approverUserId != null ?
                new ObjectParameter("ApproverUserId", approverUserId) :
                new ObjectParameter("ApproverUserId", typeof(string));
    
            var commentsParameter = comments != null ?
                new ObjectParameter("Comments", comments) :
                new ObjectParameter("Comments", typeof(string));
    
            var approvalQueueIdParameter = approvalQueueId != null ?
                new ObjectParameter("ApprovalQueueId", approvalQueueId) :
                new ObjectParameter("ApprovalQueueId", typeof(string));
    
            var statusParameter = status != null ?
                new ObjectParameter("Status", status) :
                new ObjectParameter("Status", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("sp_ApproveRejectScheduleProposal", approverUserIdParameter, commentsParameter, approvalQueueIdParameter, statusParameter);
        }
    
        /// <summary>
        /// A single equipment identifier is sent as a string; a null sends a typed NULL instead of
        /// skipping the call.
        /// </summary>
        public virtual int ReorderEquipments(string equipmentId)
        {
            var equipmentIdParameter = equipmentId != null ?
                new ObjectParameter("EquipmentId", equipmentId) :
                new ObjectParameter("EquipmentId", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("ReorderEquipments", equipmentIdParameter);
        }
    
        /// <summary>
        /// ExecuteFunction with a type argument returns an ObjectResult whose rows are mapped to
        /// SP_GetCheckedOutEquipments_Result. An ObjectResult can be enumerated only once, so
        /// callers needing the rows twice should copy them, for example with ToList.
        /// </summary>
        public virtual ObjectResult<SP_GetCheckedOutEquipments_Result> SP_GetCheckedOutEquipments()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SP_GetCheckedOutEquipments_Result>("SP_GetCheckedOutEquipments");
        }
    
        public virtual int UpdateRoleWiseRights(string roleid, string changeOrder)
        {
            // Role identifier and change order follow the same string-with-typed-NULL pattern used
            // by the other update wrappers.
            var roleidParameter = roleid != null ?
                new ObjectParameter("roleid", roleid) :
                new ObjectParameter("roleid", typeof(string));
    
            var changeOrderParameter = changeOrder != null ?
                new ObjectParameter("changeOrder", changeOrder) :
                new ObjectParameter("changeOrder", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("UpdateRoleWiseRights", roleidParameter, changeOrderParameter);
        }
    
        /// <summary>
        /// For example, dateOccurs set and deptID null sends a DateTime value and an int-typed
        /// NULL. The routine's result set is mapped to
        /// Schedule_GetByDateOccursAndDepartmentID_Result and can be enumerated once.
        /// </summary>
        public virtual ObjectResult<Schedule_GetByDateOccursAndDepartmentID_Result> Schedule_GetByDateOccursAndDepartmentID(Nullable<System.DateTime> dateOccurs, Nullable<int> deptID)
        {
            var dateOccursParameter = dateOccurs.HasValue ?
                new ObjectParameter("dateOccurs", dateOccurs) :
                new ObjectParameter("dateOccurs", typeof(System.DateTime));
    
            var deptIDParameter = deptID.HasValue ?
                new ObjectParameter("deptID", deptID) :
                new ObjectParameter("deptID", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Schedule_GetByDateOccursAndDepartmentID_Result>("Schedule_GetByDateOccursAndDepartmentID", dateOccursParameter, deptIDParameter);
        }
    
        public virtual ObjectResult<SP_GetEmpShiftsByAllDepartment_Result> SP_GetEmpShiftsByAllDepartment(Nullable<System.DateTime> startDate, Nullable<System.DateTime> addedDate, Nullable<bool> inActive)
        {
            var startDateParameter = startDate.HasValue ?
                new ObjectParameter("StartDate", startDate) :
                new ObjectParameter("StartDate", typeof(System.DateTime));
    
            var addedDateParameter = addedDate.HasValue ?
                new ObjectParameter("addedDate", addedDate) :
                new ObjectParameter("addedDate", typeof(System.DateTime));
    
            // A null inActive is sent as a bool-typed NULL, not as false, so the routine can tell
            // "not given" from an explicit false.
            var inActiveParameter = inActive.HasValue ?
                new ObjectParameter("InActive", inActive) :
                new ObjectParameter("InActive", typeof(bool));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SP_GetEmpShiftsByAllDepartment_Result>("SP_GetEmpShiftsByAllDepartment", startDateParameter, addedDateParameter, inActiveParameter);
        }
    
        /// <summary>
        /// One optional date; when it is null, the routine receives NULL and decides what that
        /// means.
        /// </summary>
        public virtual ObjectResult<SP_GetShiftsByAllDepartment_Result> SP_GetShiftsByAllDepartment(Nullable<System.DateTime> selectedDate)
        {
            var selectedDateParameter = selectedDate.HasValue ?
                new ObjectParameter("selectedDate", selectedDate) :
                new ObjectParameter("selectedDate", typeof(System.DateTime));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SP_GetShiftsByAllDepartment_Result>("SP_GetShiftsByAllDepartment", selectedDateParameter);
        }
    
        /// <summary>
        /// Parameterless query whose rows are mapped to LastEmployeePunches_Result. As with every
        /// ObjectResult here, the rows are read while enumerating and can be enumerated only once.
        /// </summary>
        public virtual ObjectResult<LastEmployeePunches_Result> LastEmployeePunches()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<LastEmployeePunches_Result>("LastEmployeePunches");
        }
    
        /// <summary>
        /// Both dates are passed as given. Nothing here checks that startDate is on or before
        /// endDate, and either one may go as NULL.
        /// </summary>
        public virtual ObjectResult<SP_DepartmentalDailyHour_Result> SP_DepartmentalDailyHour(Nullable<System.DateTime> startDate, Nullable<System.DateTime> endDate)
        {
            var startDateParameter = startDate.HasValue ?
                new ObjectParameter("StartDate", startDate) :
                new ObjectParameter("StartDate", typeof(System.DateTime));
    
            var endDateParameter = endDate.HasValue ?
                new ObjectParameter("EndDate", endDate) :
                new ObjectParameter("EndDate", typeof(System.DateTime));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SP_DepartmentalDailyHour_Result>("SP_DepartmentalDailyHour", startDateParameter, endDateParameter);
        }
    
        /// <summary>
        /// This and the next seven wrappers take no arguments. Each one is a separate database
        /// call, and EF6 runs a function import in its own transaction unless the caller already
        /// opened one, so a run of these calls is not atomic unless the caller wraps it.
        /// </summary>
        public virtual int SP_EmployeeIDUpdateBlackout_Tables()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("SP_EmployeeIDUpdateBlackout_Tables");
        }
    
        public virtual int SP_EmployeeIDUpdateEmployeeDepartment_Tables()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("SP_EmployeeIDUpdateEmployeeDepartment_Tables");
        }
    
        public virtual int SP_EmployeeIDUpdateEmployeeFile_Tables()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("SP_EmployeeIDUpdateEmployeeFile_Tables");
        }
    
        public virtual int SP_EmployeeIDUpdateNote_Tables()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("SP_EmployeeIDUpdateNote_Tables");
        }
    
        public virtual int SP_EmployeeIDUpdateProposedScheduleEntry_Tables()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("SP_EmployeeIDUpdateProposedScheduleEntry_Tables");
        }
    
        public virtual int SP_EmployeeIDUpdateScheduleHistory_Tables()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("SP_EmployeeIDUpdateScheduleHistory_Tables");
        }
    
        public virtual int SP_EmployeeIDUpdateVacation_Tables()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("SP_EmployeeIDUpdateVacation_Tables");
        }
    
        public virtual int SP_EmployeeIDUpdateWage_Tables()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("SP_EmployeeIDUpdateWage_Tables");
        }
    
        /// <summary>
        /// The start date is the only input; a null is sent as a DateTime-typed NULL and the mapped
        /// rows can be enumerated once.
        /// </summary>
        public virtual ObjectResult<SP_GetScheduleTemplateShiftsByDepartment_Result> SP_GetScheduleTemplateShiftsByDepartment(Nullable<System.DateTime> startDate)
        {
            var startDateParameter = startDate.HasValue ?
                new ObjectParameter("StartDate", startDate) :
                new ObjectParameter("StartDate", typeof(System.DateTime));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<SP_GetScheduleTemplateShiftsByDepartment_Result>("SP_GetScheduleTemplateShiftsByDepartment", startDateParameter);
        }
    
        /// <summary>
        /// Parameterless call that returns ExecuteFunction's int, like the other routines that take
        /// no arguments.
        /// </summary>
        public virtual int TestCopyEmployeeFile()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("TestCopyEmployeeFile");
        }
    }
}
