/*
 * Syncs employee records from a remote workers API into local tables in three logged stages that
 * share one database context and one history-id field. GetEmployeesDataFromAdpServer pulls workers
 * page by page into the Temptbl tables, then filters active assignments into ADPStaggingEmployee
 * objects. PushEmployeesIntoAdpStagingEmployee upserts those objects into the staging table and
 * marks staging rows missing from the active set as "T". CopyAdpStagingEmployeeToEmployee then
 * upserts Employee rows with department links and current-season wages, and deactivates employees
 * no longer staged. Each stage writes a Started row to ADPSyncHistory with raw SQL and closes it
 * as Completed or Error. ExecuteService picks whether to run all three stages or only the copy.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using MelnoLio.Abstraction.EmailService;
using MelnoLio.Repository.Common;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using NLog;
using System.Web;
using static MelnoLio.Repository.ADPEmployeeService.DataObjects;
using System.Data.Entity;

namespace MelnoLio.Repository.ADPEmployeeService
{
    /// <summary>
    /// ADP Employee Service Implementation which call the ADP API and Retrieve the Employee Information 
    /// </summary>
    public class AdpEmployeeService
    {
        /// <summary>
        /// Supplies PageSize, which sets both the $top of every request and the full-page test that
        /// drives paging.
        /// </summary>
        private readonly AdpAppSetting _appSetting;
        private readonly IEmailService EmailService;
        /// <summary>
        /// Logger named after the runtime type's full name, assigned once in the constructor.
        /// </summary>
        protected Logger Log { get; private set; }
        /// <summary>
        /// One context is shared by every stage, so entities loaded or added in one stage stay
        /// tracked and can be saved by a later SaveChanges in another.
        /// </summary>
        private readonly HRMSEntities _db = new HRMSEntities();
        private readonly DataObjectToEntityMapper _mapper = new DataObjectToEntityMapper();
        /// <summary>
        /// Set by FetchEmployeesDataFromAdpServer and read by GetEmployeesDataFromAdpServer, which
        /// checks this field rather than the method's return value.
        /// </summary>
        private JObject _result = null;
        /// <summary>
        /// Holds the ADPSyncHistory id of the stage running now; each stage overwrites it after
        /// inserting its own Started row, and that stage's Completed or Error update filters on it.
        /// </summary>
        public int AdPsynchistoryid = 0;
        /// <summary>
        /// AdpEmployeeService constructor
        /// </summary>
        /// <param name="emailService">Email Service</param>
        public AdpEmployeeService(IEmailService emailService)
        {
            this.Log = NLog.LogManager.GetLogger(this.GetType().FullName);
            _appSetting = new AdpAppSetting();
            EmailService = emailService;
        }
        /// <summary>
        /// Execute Service
        /// </summary>
        /// <returns>string</returns>
        public string ExecuteService()
        {

            // The whole history table is loaded only to see if it is empty; an empty table means
            // no sync has ever run, so all three stages run.
            List<ADPSyncHistory> lstItems = _db.ADPSyncHistories.ToList();
            if (lstItems.Count == 0)
            {

                List<ADPStaggingEmployee> lstemployeecollection = GetEmployeesDataFromAdpServer();
                PushEmployeesIntoAdpStagingEmployee(lstemployeecollection);
                CopyAdpStagingEmployeeToEmployee();

            }
            else
            {
                // TruncateTime strips the time part on the database side, so this finds the newest
                // history row whose start falls on today's date, or null if none started today.
                ADPSyncHistory checkprocessedData = _db.ADPSyncHistories.Where(item => (DbFunctions.TruncateTime(item.StartDateTime) == DbFunctions.TruncateTime(DateTime.Today.Date))).OrderByDescending(x => x.ADPSyncHistoryId).FirstOrDefault();
                // Only when today's newest row has task detail 6 and status 3 is the pull skipped
                // and the copy stage run alone; any other row, or no row today, runs the full
                // pull, push and copy.
                if (checkprocessedData != null && checkprocessedData.ADPSyncTaskDetailId == 6 && checkprocessedData.ProcessStatusId == 3)
                {

                    CopyAdpStagingEmployeeToEmployee();
                }
                else
                {
                    List<ADPStaggingEmployee> lstemployeecollection = GetEmployeesDataFromAdpServer();
                    PushEmployeesIntoAdpStagingEmployee(lstemployeecollection);
                    CopyAdpStagingEmployeeToEmployee();
                }

            }


            // The same text is returned on every path that finishes; a failing stage rethrows, so
            // an exception leaves this method instead of a value.
            return "Employee Stagged.";


        }

        /// <summary>
        /// To get Employee data from ADP Server
        /// </summary>
        private List<ADPStaggingEmployee> GetEmployeesDataFromAdpServer()
        {
            List<ADPStaggingEmployee> lstadpemployees = new List<ADPStaggingEmployee>();
            try
            {
                Log.Info("Pulling Json and serializing started on " + DateTime.Now);
                // GETDATE() stamps the start time with the database server's clock, and
                // EndDateTime stays NULL until the completed or error update below.
                string query = "INSERT INTO [dbo].[ADPSyncHistory]" +
                           "([ADPSyncTaskDetailId],[StartDateTime],[EndDateTime],[ProcessStatusId],[Remarks]) VALUES (" +
                           Convert.ToInt32(CommonEnums.TaskDescription.GetEmployeesDataFromAdpServer).ToString()
                           + ",GETDATE(),NULL," + Convert.ToInt32(CommonEnums.ProcessStatus.Started).ToString() + ",'')";
                _db.Database.ExecuteSqlCommand(query);
                // The raw INSERT returns no key, so the id is read back as the highest
                // ADPSyncHistoryId for this task; if none is found the result is 0 and the shared
                // id keeps its earlier value.
                long insertedRecordId = _db.ADPSyncHistories.Where(items => items.ADPSyncTaskDetailId == (long)CommonEnums.TaskDescription.GetEmployeesDataFromAdpServer).OrderByDescending(items => items.ADPSyncHistoryId).Select(items => items.ADPSyncHistoryId).FirstOrDefault();
                if (insertedRecordId != 0)
                {
                    AdPsynchistoryid = (int)insertedRecordId;
                }

                // The response is stored in _result rather than returned to this caller; a request
                // failure sends an error email and rethrows into the catch below.
                FetchEmployeesDataFromAdpServer();

                // With no response nothing is cleared or mapped, the returned list stays empty,
                // and the history row is still marked Completed.
                if (_result != null)
                {
                    TruncateTables();
                    
                    // The staging table is emptied only after a response has arrived, so it is
                    // rebuilt from this pull alone.
                    Log.Info("Clearing existing data of ADPStaggingEmployee..." + DateTime.Now);
                    _db.Database.ExecuteSqlCommand("TRUNCATE TABLE dbo.ADPStaggingEmployee");
                   
                    // The JObject is turned back into JSON text and bound to the worker type,
                    // whose workers list holds the first page.
                    worker result = JsonConvert.DeserializeObject<worker>(_result.ToString());
                    Log.Info("Json data serialized and assigned to list on " + DateTime.Now);
                    List<Worker> workers = new List<Worker>();
                    workers.AddRange(result.workers);

                    Log.Info("Updating database with new records...");

                    #region ADP Connection
                    ADPConnection.ADPAuthenticationURL = "";

                    ADPConnection.NetworkUserName = ConfigurationManager.AppSettings["ADPNetworkUserName"];
                    ADPConnection.NetworkUserPassword = ConfigurationManager.AppSettings["ADPNetworkUserPassword"];
                    // Within a web request the configured virtual path is resolved by MapPath;
                    // outside one, "~/" is removed so the path is taken relative to the working
                    // directory, e.g. "~/a/b.pfx" becomes "a/b.pfx".
                    ADPConnection.SSLCertificateFilePath = HttpContext.Current != null ? HttpContext.Current.Server.MapPath(ConfigurationManager.AppSettings["ADPSSLCertificateFilePath"])
                    : ConfigurationManager.AppSettings["ADPSSLCertificateFilePath"].ToString().Replace("~/", ""); ;
                    ADPConnection.SSLPassword = ConfigurationManager.AppSettings["ADPSSLPassword"];

                    ADPConnection.ADPAuthenticationURL = ConfigurationManager.AppSettings["ADPAuthenticationURL"];
                    #endregion

                    // The connection settings are static and are set above before this instance is
                    // created for the extra page requests.
                    ADPConnection connection = new ADPConnection();

                    int pageSize = _appSetting.PageSize;
                    // A full first page means more may follow. With pageSize 100 and 250 workers,
                    // page 1 gives 100, page 2 (skip 100) gives 100, page 3 (skip 200) gives 50
                    // and paging stops, for 250 in all.
                    if (result.workers.Count == pageSize)
                    {
                        FetchPage(connection, pageSize, workers, 2);
                    }

                    List<TemptblWorker> temptblWorkers = new List<TemptblWorker>();
                    foreach (var worker in workers)
                    {
                        // The mapper turns each deserialized Worker into a TemptblWorker entity
                        // graph; saving it fills the Temptbl tables that are read back just below.
                        var temp = _mapper.GetEntityObject(worker);
                        temptblWorkers.Add(temp);
                    }

                    _db.TemptblWorkers.AddRange(temptblWorkers);
                    _db.SaveChanges();

                    // The string includes load each assignment's worker, address, phones, IDs, org
                    // units and pay together, so the loop below can read all of them from the
                    // loaded objects.
                    List<TemptblWorkAssignment> assignments = _db.TemptblWorkAssignments
                        .Include("TemptblWorker")
                        .Include("TemptblHomeOrganizationalUnits")
                        .Include("TemptblBaseRemuneration")
                        .Include("TemptblWorker.TemptblLegalAddress")
                        .Include("TemptblWorker.TemptblLandlines")
                        .Include("TemptblWorker.TemptblMobiles")
                        .Include("TemptblWorker.TemptblGovernmentIDs")
                        .ToList();

                    // Keeps assignments whose worker is "Active", whose status code is "A" and
                    // whose payroll file number is at least 260000. Convert.ToInt64 turns a null
                    // number into 0, which fails the test, and throws on non-numeric text, which
                    // lands in the catch.
                    List<TemptblWorkAssignment> activeEmployees = assignments.Where(a => a.TemptblWorker.workerStatus == "Active" && Convert.ToInt64(a.payrollFileNumber) >= 260000 && a.assignmentStatusCode == "A").ToList();

                    foreach (TemptblWorkAssignment a in activeEmployees)
                    {
                        int adpFileNo;
                        // A file number that does not parse leaves adpFileNo at 0, and the next
                        // line skips it.
                        int.TryParse(a.payrollFileNumber, out adpFileNo);
                        if (adpFileNo < 260000) continue;
                        // A staging row found here is changed in place on the shared context and
                        // is not added to the returned list; only rows not found are created and
                        // returned.
                        ADPStaggingEmployee employee = _db.ADPStaggingEmployees.FirstOrDefault(e => e.ADPFileNo == adpFileNo);

                        if (employee == null)
                        {
                            employee = new ADPStaggingEmployee()
                            {
                                IsActive = true,
                            };
                            lstadpemployees.Add(employee);
                        }
                        DateTime dobDate;
                        DateTime doh;
                        // A date that does not parse leaves DateTime.MinValue, which is then
                        // stored as DOB or DateOfHire.
                        DateTime.TryParse(a.TemptblWorker.birthDate, out dobDate);
                        DateTime.TryParse(a.hireDate, out doh);

                        employee.FirstName = a.TemptblWorker.givenName;
                        employee.LastName = a.TemptblWorker.familyName1;
                        employee.MiddleName = a.TemptblWorker.middleName;

                        // Address fields come from the worker's legal address, which the include
                        // above loaded with the assignment.
                        employee.Address1 = a.TemptblWorker.TemptblLegalAddress.lineOne;
                        employee.Address2 = a.TemptblWorker.TemptblLegalAddress.lineTwo;
                        employee.City = a.TemptblWorker.TemptblLegalAddress.cityName;
                        employee.State = a.TemptblWorker.TemptblLegalAddress.subdivisionCodeValue;
                        employee.PostalCode = a.TemptblWorker.TemptblLegalAddress.postalCode;

                        employee.ADPFileNo = adpFileNo;
                        // Every row built here is marked "A", since only active assignments reach
                        // this loop.
                        employee.ADPStatus = "A";

                        employee.DOB = dobDate;
                        employee.DateOfHire = doh;

                        employee.Gender = a.TemptblWorker.genderCodeValue;
                        employee.MaritalStatus = Convert.ToString(a.TemptblWorker.maritalStatusCodeValue);
                        // The first landline and the first mobile number are used; either stays
                        // null when the worker has none.
                        employee.Phone = a.TemptblWorker.TemptblLandlines.Select(l => l.formattedNumber).FirstOrDefault();
                        employee.CellPhone = a.TemptblWorker.TemptblMobiles.Select(n => n.formattedNumber).FirstOrDefault();
                        // Takes the first non-empty government ID and removes its dashes, e.g.
                        // "12-34" becomes "1234".
                        employee.SSN = a.TemptblWorker.TemptblGovernmentIDs.Where(g => !string.IsNullOrEmpty(g.idValue)).Select(g => g.idValue.Replace("-", string.Empty)).FirstOrDefault();
                        employee.UpdatedOn = DateTime.Now;

                        // HomeDepartment is the name code of the first org unit typed
                        // "Department"; the copy stage matches it against Departments.ADPCode.
                        employee.HomeDepartment = a.TemptblHomeOrganizationalUnits.Where(u => u.typeCodeValue == "Department").Select(u => u.nameCodeValue).FirstOrDefault();

                        // Without a base remuneration the amount stays null, and the copy stage
                        // then leaves the wage's BaseRate as it is.
                        if (a.TemptblBaseRemuneration != null)
                        {
                            employee.BaseRemunerationsAmount = (decimal?)a.TemptblBaseRemuneration.amountValue;
                        }

                    }
                }

                Log.Info("Json data serialized and assigned to list on " + DateTime.Now);

                // Closes only the history row whose id this stage stored, marking it Completed
                // with an end time.
                query = "Update [dbo].[ADPSyncHistory] set EndDateTime=GetDate(),ProcessStatusId=" +
                            Convert.ToInt32(CommonEnums.ProcessStatus.Completed).ToString()
                            + ",Remarks='' where ADpSyncTaskDetailId="
                            + Convert.ToInt32(CommonEnums.TaskDescription.GetEmployeesDataFromAdpServer).ToString()
                            + " and ADPSyncHistoryID=" +
                            AdPsynchistoryid.ToString();
                _db.Database.ExecuteSqlCommand(query);
                return lstadpemployees;
              
            }

            catch (Exception ex)
            {
                // Single quotes in the exception text are doubled so the text can sit inside the
                // quoted SQL literal for Remarks.
                string query = "Update [dbo].[ADPSyncHistory] set EndDateTime=GetDate(),ProcessStatusId=" +
                        Convert.ToInt32(CommonEnums.ProcessStatus.Error).ToString()
                        + ",Remarks='" + ex.ToString().Replace("\'", "\'\'") + "' where ADpSyncTaskDetailId="
                        + Convert.ToInt32(CommonEnums.TaskDescription.GetEmployeesDataFromAdpServer).ToString() + " and ADPSyncHistoryID=" +
                        AdPsynchistoryid.ToString();
                Log.Error(ex.Message, "Exception occurred during data serialized and assigned to list");
                _db.Database.ExecuteSqlCommand(query);
                // The stage fails only after the history row is marked Error, and ExecuteService
                // does not run the later stages.
                throw ex;
            }

        }

        /// <summary>
        /// To Copy Data From ADPStagingEmployee To Employee Table
        /// </summary>
        private void CopyAdpStagingEmployeeToEmployee()
        {
            try
            {
                #region Push Data into ADPSyncHistory
                // Rows are matched on ADPFileNo, so the copy works the same whether the staging
                // table was just rebuilt or left from an earlier run.
                Log.Info("Started pushing data into Employee table");
                // This reads the status of the latest history row for this task. A new Started row
                // is inserted unless that row is still Started; the lookup below then picks up the
                // latest row for this task detail, and that row is the one updated at the end.
                int? status = _db.ADPSyncHistories.Where(x => x.ADPSyncTaskDetailId == (long)CommonEnums.TaskDescription.CopyAdpStagingEmployeeToEmployee).OrderByDescending(x => x.ADPSyncHistoryId).Select(x => x.ProcessStatusId).FirstOrDefault();

                if (status != Convert.ToInt32(CommonEnums.ProcessStatus.Started))
                {
                    string insertQuery = "INSERT INTO [dbo].[ADPSyncHistory]" +
                               "([ADPSyncTaskDetailId],[StartDateTime],[EndDateTime],[ProcessStatusId],[Remarks]) VALUES (" +
                               Convert.ToInt32(CommonEnums.TaskDescription.CopyAdpStagingEmployeeToEmployee).ToString()
                               + ",GETDATE(),NULL," + Convert.ToInt32(CommonEnums.ProcessStatus.Started).ToString() + ",'')";
                    _db.Database.ExecuteSqlCommand(insertQuery);
                }
                long insertedRecordId = _db.ADPSyncHistories.Where(items => items.ADPSyncTaskDetailId == (long)CommonEnums.TaskDescription.CopyAdpStagingEmployeeToEmployee).OrderByDescending(items => items.ADPSyncHistoryId).Select(items => items.ADPSyncHistoryId).FirstOrDefault();
                if (insertedRecordId != 0)
                {
                    AdPsynchistoryid = (int)insertedRecordId;
                }

                #endregion

                // Reads every staging row, including those marked "T" by the push stage, so
                // terminations reach Employee through the field copy below.
                List<ADPStaggingEmployee> lstemployeecollection = _db.ADPStaggingEmployees.ToList();
                if (lstemployeecollection != null)
                {
                    // All employees are loaded once and matched in memory, so the loop sends no
                    // per-row query to find an employee.
                    List<Employee> allEmployees = _db.Employees.ToList();
                    // Seasons starting in the current calendar year; only the first is used, and
                    // no ordering is applied before FirstOrDefault.
                    List<Season> currentSeasons = _db.Seasons.Where(s => s.StartDate.Year == DateTime.Now.Year).ToList();
                    Wage wage = null;
                    var addedEmployees = new List<Employee>();
                    foreach (var adp in lstemployeecollection)
                    {
                        Employee selected = allEmployees.FirstOrDefault(e => e.ADPFileNo == adp.ADPFileNo);
                        Season season = currentSeasons.FirstOrDefault();
                        // A new employee starts active with status "A" and a CreatedOn time; an
                        // existing one only gets UpdatedOn.
                        if (selected == null)
                        {
                            selected = new Employee()
                            {
                                IsActive = true,
                                ADPStatus = "A",
                                CreatedOn = DateTime.Now
                            };
                            addedEmployees.Add(selected);
                        }
                        else
                        {
                            selected.UpdatedOn = DateTime.Now;
                        }
                        selected.FirstName = adp.FirstName;
                        selected.LastName = adp.LastName;
                        selected.MiddleName = adp.MiddleName;
                        selected.Address1 = adp.Address1;
                        selected.Address2 = adp.Address2;
                        selected.City = adp.City;
                        selected.State = adp.State;
                        selected.PostalCode = adp.PostalCode;
                        selected.ADPFileNo = adp.ADPFileNo;
                        // Status and IsActive are copied from staging, so a staging row marked "T"
                        // and inactive deactivates the matching employee here.
                        selected.ADPStatus = adp.ADPStatus;
                        selected.IsActive = adp.IsActive;
                        selected.DOB = adp.DOB;
                        selected.DateOfHire = adp.DateOfHire;
                        selected.Gender = adp.Gender;
                        selected.MaritalStatus = adp.MaritalStatus;
                        selected.Phone = adp.Phone;
                        selected.CellPhone = adp.CellPhone;
                        selected.SSN = adp.SSN;
                        selected.HomeDepartment = adp.HomeDepartment;

                        // An EmployeeID below 1 means the entity was created in this run and has
                        // no database key yet; links for it are added through its navigation
                        // collections, so the key is filled in on save.
                        if (selected.EmployeeID < 1)
                        {
                            Department department = _db.Departments.FirstOrDefault(items => items.ADPCode == selected.HomeDepartment);
                            if (department != null)
                            {
                                // EmployeeID is still 0 here; the department link is attached
                                // through selected.EmployeeDepartments, which ties it to the new
                                // employee when saved.
                                selected.EmployeeDepartments.Add(new EmployeeDepartment()
                                {
                                    EmployeeID = selected.EmployeeID,
                                    DepartmentID = department.DepartmentId
                                });
                            }

                            // A new employee with a current-year season gets a wage row for that
                            // season, and its BaseRate is set below.
                            if (season != null)
                            {
                                wage = new Wage()
                                {
                                    SeasonID = season.SeasonID
                                };
                                selected.Wages.Add(wage);
                            }
                        }
                        else
                        {
                            if (season != null)
                            {
                                // An existing employee reuses its wage for the season, or gets one
                                // added when none matches, so each season gets one wage per
                                // employee.
                                Wage w = selected.Wages.FirstOrDefault(ww => ww.SeasonID == season.SeasonID && ww.EmployeeID == selected.EmployeeID);
                                if (w == null)
                                {
                                    w = new Wage();
                                    w.EmployeeID = selected.EmployeeID;
                                    w.SeasonID = season.SeasonID;
                                    selected.Wages.Add(w);
                                }
                                wage = w;
                            }
                        }

                        // BaseRate changes only when staging holds an amount; a null amount keeps
                        // any earlier rate.
                        if (wage != null && adp.BaseRemunerationsAmount.HasValue)
                        {
                            wage.BaseRate = adp.BaseRemunerationsAmount.Value;
                        }
                    }


                    // New employees are added here; the edits to existing tracked employees, wages
                    // and department links are written by the same SaveChanges.
                    _db.Employees.AddRange(addedEmployees);
                    _db.SaveChanges();
                    // allEmployees was loaded before the loop, so this pass covers only employees
                    // that existed before this run, not the ones just added.
                    allEmployees.ForEach(employee =>
                    {
                        string adpFileNo = Convert.ToString(employee.ADPFileNo);
                        // An employee with no staging row by file number is given status "T" and
                        // made inactive; the file number is compared as text in the query.
                        var stagedItems = _db.ADPStaggingEmployees.Where(items => items.ADPFileNo.ToString() == adpFileNo).ToList();
                        if (stagedItems.Count == 0)
                        {
                            employee.ADPStatus = "T";
                            employee.IsActive = false;
                        }

                        // A department link is added only for an employee that has none in the
                        // database, using the Departments row whose ADPCode equals HomeDepartment.
                        EmployeeDepartment employeeDepartment = _db.EmployeeDepartments.FirstOrDefault(ed => ed.EmployeeID == employee.EmployeeID);
                        if (employeeDepartment == null)
                        {
                            Department department = _db.Departments.FirstOrDefault(items => items.ADPCode == employee.HomeDepartment);
                            if (department != null)
                            {
                                _db.EmployeeDepartments.Add(new EmployeeDepartment()
                                {
                                    EmployeeID = employee.EmployeeID,
                                    DepartmentID = department.DepartmentId
                                });
                                _db.SaveChanges();
                            }
                        }
                    });

                    // Saves the status changes made in the pass above.
                    _db.SaveChanges();
                }
                // Marks this stage's own history row, found by the shared id, as Completed.
                string query = "Update [dbo].[ADPSyncHistory] set EndDateTime=GetDate(),ProcessStatusId=" +
                            Convert.ToInt32(CommonEnums.ProcessStatus.Completed).ToString()
                            + "where ADpSyncTaskDetailId="
                            + Convert.ToInt32(CommonEnums.TaskDescription.CopyAdpStagingEmployeeToEmployee).ToString()
                            + " and ADPSyncHistoryID=" +
                            AdPsynchistoryid.ToString();
                _db.Database.ExecuteSqlCommand(query);
                Log.Info("Completed pushing data into Employee table");
            }
            catch (Exception ex)
            {
                // The exception text is sent as parameter @p0 for Remarks instead of being placed
                // in the SQL string.
                string query = "Update [dbo].[ADPSyncHistory] set EndDateTime=GetDate(),ProcessStatusId=" +
                                 Convert.ToInt32(CommonEnums.ProcessStatus.Error).ToString()
                                 + ",Remarks=@p0 where ADpSyncTaskDetailId="
                                 + Convert.ToInt32(CommonEnums.TaskDescription.CopyAdpStagingEmployeeToEmployee).ToString() + " and ADPSyncHistoryID=" +
                                 AdPsynchistoryid.ToString();
                _db.Database.ExecuteSqlCommand(query, ex.ToString());
                Log.Error(ex.Message, "Exception occurred during data pushing into Employee table");
                throw ex;
            }
        }

        /// <summary>
        /// Push Employees data into ADPStaggingEmployee table
        /// </summary>
        /// <param name="lstemployee"></param>
        private void PushEmployeesIntoAdpStagingEmployee(List<ADPStaggingEmployee> lstemployee)
        {
            try
            {
                #region Push data into ADPSyncHistory
                Log.Info("Started pushing data into ADPStagingEmployee table");
                // Each push writes a new Started history row; unlike the copy stage it does not
                // check the status of an earlier row.
                string query = "INSERT INTO [dbo].[ADPSyncHistory]" +
                           "([ADPSyncTaskDetailId],[StartDateTime],[EndDateTime],[ProcessStatusId],[Remarks]) VALUES (" +
                           Convert.ToInt32(CommonEnums.TaskDescription.PushEmployeeIntoAdpStagingEmployee).ToString()
                           + ",GETDATE(),NULL," + Convert.ToInt32(CommonEnums.ProcessStatus.Started).ToString() + ",'')";
                _db.Database.ExecuteSqlCommand(query);
                long insertedRecordId = _db.ADPSyncHistories.Where(items => items.ADPSyncTaskDetailId == (long)CommonEnums.TaskDescription.PushEmployeeIntoAdpStagingEmployee).OrderByDescending(items => items.ADPSyncHistoryId).Select(items => items.ADPSyncHistoryId).FirstOrDefault();
                if (insertedRecordId != 0)
                {
                    AdPsynchistoryid = (int)insertedRecordId;
                }

                #endregion

                List<ADPStaggingEmployee> employees = new List<ADPStaggingEmployee>();

                foreach (var detail in lstemployee)
                {
                    // Each incoming row is matched to staging by ADPFileNo; a match is updated and
                    // saved at once, while unmatched rows are collected and inserted together
                    // after the loop.
                    var empFromFile = _db.ADPStaggingEmployees.Where(items => items.ADPFileNo == detail.ADPFileNo).FirstOrDefault();

                    if (empFromFile != null)
                    {
                        empFromFile.FirstName = detail.FirstName;
                        empFromFile.MiddleName = detail.MiddleName;
                        empFromFile.LastName = detail.LastName;
                        empFromFile.Address1 = detail.Address1;
                        empFromFile.Address2 = detail.Address2;
                        empFromFile.City = detail.City;
                        empFromFile.State = detail.State;
                        empFromFile.PostalCode = detail.PostalCode;
                        empFromFile.ADPFileNo = detail.ADPFileNo;
                        // Every row passed in is stored as active with status "A"; deactivation
                        // happens only in the pass below.
                        empFromFile.ADPStatus = "A";
                        empFromFile.DOB = detail.DOB;
                        empFromFile.DateOfHire = detail.DateOfHire;
                        empFromFile.Gender = detail.Gender;
                        empFromFile.MaritalStatus = detail.MaritalStatus;
                        empFromFile.Phone = detail.Phone;
                        empFromFile.CellPhone = detail.CellPhone;
                        empFromFile.SSN = detail.SSN;
                        empFromFile.HomeDepartment = detail.HomeDepartment;
                        empFromFile.IsActive = true;
                        empFromFile.BaseRemunerationsAmount = detail.BaseRemunerationsAmount;
                        empFromFile.UpdatedOn = DateTime.Now;
                        _db.SaveChanges();
                    }
                    else
                    {
                        ADPStaggingEmployee employee = new ADPStaggingEmployee()
                        {
                            FirstName = detail.FirstName,
                            MiddleName = detail.MiddleName,
                            LastName = detail.LastName,
                            Address1 = detail.Address1,
                            Address2 = detail.Address2,
                            City = detail.City,
                            State = detail.State,
                            PostalCode = detail.PostalCode,
                            ADPFileNo = detail.ADPFileNo,
                            ADPStatus = "A",
                            DOB = detail.DOB,
                            DateOfHire = detail.DateOfHire,
                            Gender = detail.Gender,
                            MaritalStatus = detail.MaritalStatus,
                            Phone = detail.Phone,
                            CellPhone = detail.CellPhone,
                            SSN = detail.SSN,
                            HomeDepartment = detail.HomeDepartment,
                            IsActive = true,
                            BaseRemunerationsAmount = detail.BaseRemunerationsAmount,
                            UpdatedOn = DateTime.Now
                        };
                        employees.Add(employee);
                    }
                }
                // The new rows are inserted in one SaveChanges after all updates.
                _db.ADPStaggingEmployees.AddRange(employees);
                _db.SaveChanges();
                List<TemptblWorkAssignment> assignments = _db.TemptblWorkAssignments
                      .Include(x => x.TemptblWorker)
                      .Include(x => x.TemptblHomeOrganizationalUnits)
                      .Include(x => x.TemptblBaseRemuneration)
                      .Include(x => x.TemptblWorker.TemptblLegalAddress)
                      .Include(x => x.TemptblWorker.TemptblLandlines)
                      .Include(x => x.TemptblWorker.TemptblMobiles)
                      .Include(x => x.TemptblWorker.TemptblGovernmentIDs)
                      .ToList();

                // Rebuilds the same active set as the pull stage from the Temptbl tables, so the
                // check below follows the latest pull.
                List<TemptblWorkAssignment> activeEmployees = assignments.Where(a => a.TemptblWorker.workerStatus == "Active" && Convert.ToInt64(a.payrollFileNumber) >= 260000 && a.assignmentStatusCode == "A").ToList();

                // below line is added terms the employee is missing on next run.
                List<ADPStaggingEmployee> employeestagging = _db.ADPStaggingEmployees.ToList();
                // Any staging row, including rows left from an earlier run, whose file number is
                // absent from the active set is marked "T" and inactive; it is kept, not deleted.
                employeestagging.ForEach(employeet =>
                {
                    string adpFileNo = Convert.ToString(employeet.ADPFileNo);
                    // The match is on exact text: staging file number 260123 becomes "260123" and
                    // matches only a payrollFileNumber of exactly "260123".
                    var items = activeEmployees.Exists(assignment => assignment.payrollFileNumber == adpFileNo);
                    if (!items)
                    {
                        employeet.ADPStatus = "T";
                        employeet.IsActive = false;
                    }
                });

                _db.SaveChanges();

                // Closes this stage's own history row as Completed.
                query = "Update [dbo].[ADPSyncHistory] set EndDateTime=GetDate(),ProcessStatusId=" +
                            Convert.ToInt32(CommonEnums.ProcessStatus.Completed).ToString()
                            + "  where ADpSyncTaskDetailId="
                            + Convert.ToInt32(CommonEnums.TaskDescription.PushEmployeeIntoAdpStagingEmployee).ToString()
                            + " and ADPSyncHistoryID=" +
                            AdPsynchistoryid.ToString();
                _db.Database.ExecuteSqlCommand(query);
                Log.Info("Completed pushing data into ADPStagingEmployee table");
            }
            catch (Exception ex)
            {
                string query = "Update [dbo].[ADPSyncHistory] set EndDateTime=GetDate(),ProcessStatusId=" +
                               Convert.ToInt32(CommonEnums.ProcessStatus.Error).ToString()
                               + ",Remarks=@p0 where ADpSyncTaskDetailId="
                               + Convert.ToInt32(CommonEnums.TaskDescription.PushEmployeeIntoAdpStagingEmployee).ToString() + " and ADPSyncHistoryID=" +
                               AdPsynchistoryid.ToString();
                // Records the exception text as a parameter before logging and rethrowing, so
                // ExecuteService stops before the copy stage.
                _db.Database.ExecuteSqlCommand(query, ex.ToString());
                Log.Error(ex.Message, "Exception occurred during data pushing into ADPStagingEmployee table");
                throw ex;
            }
        }

        /// <summary>
        /// To Truncate Temp tables
        /// </summary>
        private void TruncateTables()
        {
            // These tables are emptied with TRUNCATE, one command per table, in list order.
            List<string> tables1 = new List<string>()
            {
                "TemptblCodeFields","TemptblDateFields","TemptblGovernmentIDs","TemptblPhotoes",
                "TemptblLandlines","TemptblMobiles","TemptblHomeOrganizationalUnits","TemptblAdditionalRemunerations"
                ,"TemptblWorkerGroups","TemptblEmails","TemptblOccupationalClassifications","TemptblSocialInsurancePrograms"
            };

            foreach (string t in tables1)
            {
                _db.Database.ExecuteSqlCommand("TRUNCATE TABLE [" + t + "]");
            }

            // These tables are emptied with DELETE FROM instead, run in list order after the first
            // group.
            List<string> tables2 = new List<string>()
            {
                "TemptblWorkAssignments","TemptblWorkers","TemptblBaseRemunerations","TemptblAddresses"
                ,"TemptblLegalAddresses","TemptblRaceCodes","TemptblWageLawCoverages"
            };
            foreach (string t in tables2)
            {
                _db.Database.ExecuteSqlCommand("DELETE FROM [" + t + "]");
            }

            _db.SaveChanges();
        }

        /// <summary>
        /// get worker list
        /// </summary>
        /// <returns>worker as object type</returns>
        private Newtonsoft.Json.Linq.JObject FetchEmployeesDataFromAdpServer()
        {
            try
            {

                #region ADP Connection
                // Sets the static connection settings from app settings before the request;
                // FetchPage relies on them staying set.
                Log.Info("Pulling The Employee List using ADPService URL started on " + System.DateTime.Now);
                ADPConnection.ADPAuthenticationURL = "";
                ADPConnection.NetworkUserName = ConfigurationManager.AppSettings["ADPNetworkUserName"];
                ADPConnection.NetworkUserPassword = ConfigurationManager.AppSettings["ADPNetworkUserPassword"];
                ADPConnection.SSLCertificateFilePath = HttpContext.Current != null ? HttpContext.Current.Server.MapPath(ConfigurationManager.AppSettings["ADPSSLCertificateFilePath"])
                : ConfigurationManager.AppSettings["ADPSSLCertificateFilePath"].ToString().Replace("~/", ""); ;
                ADPConnection.SSLPassword = ConfigurationManager.AppSettings["ADPSSLPassword"];

                ADPConnection.ADPAuthenticationURL = ConfigurationManager.AppSettings["ADPAuthenticationURL"];

                #endregion
                Log.Info("Current time: " + System.DateTime.Now);
                Log.Info("Pulling the data, please wait...");
                ADPConnection connection = new ADPConnection();

                int pageSize = _appSetting.PageSize;
                // Builds the first-page URL, e.g. a page size of 100 gives "$top=100" with no
                // skip.
                string fetchUrl = string.Format(topUrl, pageSize);

                Log.Info("Fetching Page: via " + fetchUrl);
                // The timeout comes from the MaxADPTimeout app setting, converted to int; a
                // missing or non-numeric value throws and goes to the catch.
                _result = connection.GetWorkers(fetchUrl, Convert.ToInt32(ConfigurationManager.AppSettings["MaxADPTimeout"].ToString()));

            }
            catch (Exception ex)
            {

                // A failed request sends an error email tagged "Employee" with the exception
                // message, then rethrows so the pull stage marks its history row Error.
                ADPErrorEmail errorMail = new ADPErrorEmail(EmailService);
                errorMail.SendADPErrorEmail(new Tuple<string, string>("Employee", ex.Message));
                throw ex;

            }

            // Returns the same object stored in _result.
            return _result;
        }

        /// <summary>
        /// fetch page
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="pageSize"></param>
        /// <param name="workers"></param>
        /// <param name="page"></param>
        private void FetchPage(ADPConnection connection, int pageSize, List<Worker> workers, int page)
        {
            try
            {

                // The skip is pageSize times (page − 1), e.g. page 3 with pageSize 100 gives
                // $top=100&$skip=200.
                string fetchUrl = string.Format(rangeUrl, pageSize, pageSize * (page - 1));
                Log.Info(string.Format("Fetching Page: {0} via {1}", page, fetchUrl));

                JObject result = connection.GetWorkers(fetchUrl, Convert.ToInt32(ConfigurationManager.AppSettings["MaxADPTimeout"].ToString()));


                // A null response ends paging with no error, keeping the workers gathered so far.
                if (result != null)
                {

                    worker workerCollection = JsonConvert.DeserializeObject<worker>(result.ToString());
                    Log.Info("Page: " + page + " Total records returned = " + workerCollection.workers.Count);
                    workers.AddRange(workerCollection.workers);


                    // Recurses while pages come back full, so one call stack frame is added per
                    // page; a short or empty page stops it.
                    if (workerCollection.workers.Count == pageSize)
                    {
                        FetchPage(connection, pageSize, workers, page + 1);
                    }

                }
            }
            catch (Exception ex)
            {
                // Any failure on a later page sends the error email and rethrows, so none of the
                // pages fetched so far are saved.
                ADPErrorEmail errorMail = new ADPErrorEmail(EmailService);
                errorMail.SendADPErrorEmail(new Tuple<string, string>("Employee", ex.Message));
                throw ex;


            }
        }
        #region constants

        /// <summary>
        /// {0} is the page size; rangeUrl adds {1} as the number of workers to skip.
        /// </summary>
        private static string topUrl = "https://api.adp.com/hr/v2/workers?$top={0}";
        private static string rangeUrl = "https://api.adp.com/hr/v2/workers?$top={0}&$skip={1}";
        #endregion
    }
}
