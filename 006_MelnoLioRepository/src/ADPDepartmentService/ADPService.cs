using MelnoLio.Abstraction.EmailService;
using MelnoLio.Repository.ADPEmployeeService;
using MelnoLio.Repository.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Entity;
using System.Linq;
using System.Web;

namespace MelnoLio.Repository.ADPDepartmentService
{
    /// <summary>
    /// ADP Department Service which calls the ADP API and stores its departments: fetch, load into
    /// ADPStagingDepartment, then copy into Department. Each step records an ADPSyncHistory row.
    /// </summary>
    public class ADPService
    {
        private readonly IEmailService EmailService;
        protected Logger Log { get; private set; }
        /// <summary>
        /// A single context serves all steps.
        /// </summary>
        private readonly HRMSEntities _db = new HRMSEntities();
        /// <summary>
        /// Id of the history row of the step that is running.
        /// </summary>
        private long _adpSyncHistoryId = 0;

        /// <summary>
        /// ADPService constructor
        /// </summary>
        /// <param name="emailService">Email Service</param>
        public ADPService(IEmailService emailService)
        {
            this.Log = NLog.LogManager.GetLogger(this.GetType().FullName);
            EmailService = emailService;
        }

        /// <summary>
        /// Execute Service
        /// </summary>
        /// <returns>string</returns>
        public string ExecuteService()
        {
            ADPSyncHistory checkprocessedData = _db.ADPSyncHistories.Where(item => (DbFunctions.TruncateTime(item.StartDateTime) == DbFunctions.TruncateTime(DateTime.Today.Date))).OrderByDescending(x => x.ADPSyncHistoryId).FirstOrDefault();
            // As in the employee pull: when today's latest history row is a failed copy to
            // Department, only the copy reruns against the rows already in staging.
            if (checkprocessedData == null || checkprocessedData.ADPSyncTaskDetailId != (int)CommonEnums.TaskDescription.CopyAdpStagingDepartmentToDepartment
                || checkprocessedData.ProcessStatusId != (int)CommonEnums.ProcessStatus.Error)
            {
                List<ADPStagingDepartment> lstdepartments = GetDepartmentDataFromAdpServer();
                PushDepartmentIntoAdpStagingDepartment(lstdepartments);
            }
            CopyAdpStagingDepartmentToDepartment();
            return "Department staged.";
        }

        /// <summary>
        /// To get Department data from ADP Server
        /// </summary>
        private List<ADPStagingDepartment> GetDepartmentDataFromAdpServer()
        {
            List<ADPStagingDepartment> lstdepartments = new List<ADPStagingDepartment>();
            try
            {
                Log.Info("Pulling department list from ADP started on " + DateTime.Now);
                StartHistory(CommonEnums.TaskDescription.GetDepartmentDataFromAdpServer);
                JObject result = FetchDepartmentsDataFromAdpServer();
                // A response without content leaves the list empty.
                if (result != null)
                {
                    DataObjects.OrganizationDepartments departments = JsonConvert.DeserializeObject<DataObjects.OrganizationDepartments>(result.ToString());
                    foreach (DataObjects.OrganizationDepartment department in departments.organizationDepartments)
                    {
                        lstdepartments.Add(new ADPStagingDepartment()
                        {
                            ADPCode = department.departmentCode.codeValue,
                            DepartmentName = department.departmentCode.longName,
                            DepartmentShortName = department.departmentCode.shortName,
                            UpdatedOn = DateTime.Now
                        });
                    }
                }
                EndHistory(CommonEnums.TaskDescription.GetDepartmentDataFromAdpServer, CommonEnums.ProcessStatus.Completed, "");
                return lstdepartments;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, "Exception occurred while pulling the department list");
                EndHistory(CommonEnums.TaskDescription.GetDepartmentDataFromAdpServer, CommonEnums.ProcessStatus.Error, ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Push Departments data into ADPStagingDepartment table; the table is rebuilt, so it holds
        /// the departments of this pull only.
        /// </summary>
        /// <param name="lstdepartment"></param>
        private void PushDepartmentIntoAdpStagingDepartment(List<ADPStagingDepartment> lstdepartment)
        {
            try
            {
                Log.Info("Started pushing data into ADPStagingDepartment table");
                StartHistory(CommonEnums.TaskDescription.PushDepartmentIntoAdpStagingDepartment);
                _db.ADPStagingDepartments.RemoveRange(_db.ADPStagingDepartments);
                _db.ADPStagingDepartments.AddRange(lstdepartment);
                _db.SaveChanges();
                EndHistory(CommonEnums.TaskDescription.PushDepartmentIntoAdpStagingDepartment, CommonEnums.ProcessStatus.Completed, "");
                Log.Info("Completed pushing data into ADPStagingDepartment table");
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, "Exception occurred during data pushing into ADPStagingDepartment table");
                EndHistory(CommonEnums.TaskDescription.PushDepartmentIntoAdpStagingDepartment, CommonEnums.ProcessStatus.Error, ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// To Copy Data From ADPStagingDepartment To Department Table: a staged department updates
        /// the department with its ADPCode, or is added as a new top-level department.
        /// </summary>
        private void CopyAdpStagingDepartmentToDepartment()
        {
            try
            {
                Log.Info("Started pushing data into Department table");
                StartHistory(CommonEnums.TaskDescription.CopyAdpStagingDepartmentToDepartment);
                List<Department> allDepartments = _db.Departments.ToList();
                foreach (ADPStagingDepartment adp in _db.ADPStagingDepartments.ToList())
                {
                    Department selected = allDepartments.FirstOrDefault(d => d.ADPCode == adp.ADPCode);
                    if (selected == null)
                    {
                        selected = new Department()
                        {
                            ADPCode = adp.ADPCode,
                            IsActive = true,
                            CreatedOn = DateTime.Now
                        };
                        _db.Departments.Add(selected);
                        allDepartments.Add(selected);
                    }
                    selected.DepartmentName = adp.DepartmentName;
                    selected.UpdatedOn = DateTime.Now;
                }
                _db.SaveChanges();
                EndHistory(CommonEnums.TaskDescription.CopyAdpStagingDepartmentToDepartment, CommonEnums.ProcessStatus.Completed, "");
                Log.Info("Completed pushing data into Department table");
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, "Exception occurred during data pushing into Department table");
                EndHistory(CommonEnums.TaskDescription.CopyAdpStagingDepartmentToDepartment, CommonEnums.ProcessStatus.Error, ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Gets the department list; a failure is mailed and rethrown.
        /// </summary>
        /// <returns>departments as object type, or null when ADP sends no content</returns>
        private JObject FetchDepartmentsDataFromAdpServer()
        {
            try
            {
                #region ADP Connection
                ADPConnection.NetworkUserName = ConfigurationManager.AppSettings["ADPNetworkUserName"];
                ADPConnection.NetworkUserPassword = ConfigurationManager.AppSettings["ADPNetworkUserPassword"];
                ADPConnection.SSLCertificateFilePath = HttpContext.Current != null ? HttpContext.Current.Server.MapPath(ConfigurationManager.AppSettings["ADPSSLCertificateFilePath"])
                : ConfigurationManager.AppSettings["ADPSSLCertificateFilePath"].ToString().Replace("~/", "");
                ADPConnection.SSLPassword = ConfigurationManager.AppSettings["ADPSSLPassword"];
                ADPConnection.ADPAuthenticationURL = ConfigurationManager.AppSettings["ADPAuthenticationURL"];
                #endregion

                ADPConnection connection = new ADPConnection();
                Log.Info("Fetching departments via " + departmentUrl);
                return connection.GetWorkers(departmentUrl, Convert.ToInt32(ConfigurationManager.AppSettings["MaxADPTimeout"].ToString()));
            }
            catch (Exception ex)
            {
                ADPErrorEmail errorMail = new ADPErrorEmail(EmailService);
                errorMail.SendADPErrorEmail(new Tuple<string, string>("Department", ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Opens a Started history row for the step and keeps its id.
        /// </summary>
        private void StartHistory(CommonEnums.TaskDescription task)
        {
            int taskDetailId = (int)task;
            _db.Database.ExecuteSqlCommand("INSERT INTO [dbo].[ADPSyncHistory]([ADPSyncTaskDetailId],[StartDateTime],[EndDateTime],[ProcessStatusId],[Remarks]) VALUES (@p0,GETDATE(),NULL,@p1,'')",
                taskDetailId, (int)CommonEnums.ProcessStatus.Started);
            _adpSyncHistoryId = _db.ADPSyncHistories.Where(items => items.ADPSyncTaskDetailId == taskDetailId).Max(items => items.ADPSyncHistoryId);
        }

        /// <summary>
        /// Closes the step's history row with its status; raw SQL, so it works even when the
        /// context holds changes that failed to save.
        /// </summary>
        private void EndHistory(CommonEnums.TaskDescription task, CommonEnums.ProcessStatus status, string remarks)
        {
            _db.Database.ExecuteSqlCommand("Update [dbo].[ADPSyncHistory] set EndDateTime=GetDate(),ProcessStatusId=@p0,Remarks=@p1 where ADPSyncTaskDetailId=@p2 and ADPSyncHistoryId=@p3",
                (int)status, remarks, (int)task, _adpSyncHistoryId);
        }

        #region constants

        /// <summary>
        /// ADP's organization departments resource.
        /// </summary>
        private static string departmentUrl = "https://api.adp.com/core/v1/organization-departments";
        #endregion
    }
}
