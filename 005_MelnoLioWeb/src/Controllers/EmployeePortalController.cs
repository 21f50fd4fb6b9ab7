/*
 * Web API endpoints for the employee portal: login, departments, schedule entries, employee
 * images, and the employment application (CRF) flow of submitting details, uploading a file,
 * listing, reading, updating status, downloading the stored file and exporting a filled PDF. The
 * constructor builds every service by hand. All repositories except the user and CRF ones share
 * one HRMSEntities context. Every action except login, CRF submission and CRF file upload carries
 * the JwtAuthentication filter. For PDF export, ExportPdf reads an HTML template, FeedHTML fills
 * its placeholders through GetMemberValue's reflection, and IronPdf renders the result into a
 * temporary file that is streamed back. IsInsideFolder keeps file reads and writes under the
 * CRFFiles folder.
 */
using MelnoLio.Abstraction.Department;
using MelnoLio.Abstraction.Employee;
using MelnoLio.Abstraction.EmailService;
using MelnoLio.Abstraction.EmployeePortal;
using MelnoLio.Abstraction.Issue;
using MelnoLio.Abstraction.UserManagement;
using MelnoLio.Repository;
using MelnoLio.Repository.Jwt.Filters;
using System;
using System.Collections.Generic;
using System.Web.Http;
using System.Threading.Tasks;
using System.Net;
using System.Web;
using System.IO;
using System.Net.Http.Headers;
using System.Net.Http;
using IronPdf;
using System.Text.RegularExpressions;
using System.Web.Hosting;

namespace MelnoLio.Web.Controllers
{
    public class EmployeePortalController : BaseController
    {
        /// <summary>
        /// Service fields are assigned once in the constructor and never replaced, so each
        /// controller instance keeps the contexts it built.
        /// </summary>
        private readonly EmployeePortalService _employeePortalService;
        private readonly IssueService _issueService;
        private readonly DepartmentService _departmentService;
        private readonly EmployeeService _employeeService;
        private readonly CRFService _CRFService;
        private readonly IUserRepository _userRepository;

        public EmployeePortalController()
        {
            // This one context is passed to the portal, template, email, department, issue and
            // employee repositories, so their changes are tracked together.
            HRMSEntities entities = new HRMSEntities();
            // The user repository gets its own HRMSEntities, so its entities are tracked apart
            // from the shared context above.
            _userRepository = new UserRepository(new HRMSEntities());
            EmployeePortalRepository employeePortalRepository =
                        new EmployeePortalRepository(entities, _userRepository);
            _employeePortalService = new EmployeePortalService(employeePortalRepository);

            TemplateRepository templateRepository = new TemplateRepository(entities);
            TemplateService templateService = new TemplateService(templateRepository);
            EmailRepository emailRepository = new EmailRepository(entities);
            // The same EmailService instance is handed to both the department and the employee
            // repositories.
            EmailService emailService = new EmailService(templateService, emailRepository);
            DepartmentRepository departmentRepository = new DepartmentRepository(entities,emailService);
            _departmentService = new DepartmentService(departmentRepository);

            IssueRepository issueRepository= new IssueRepository(entities);
            _issueService = new IssueService(issueRepository);

            EmployeeRepository employeeRepository = new EmployeeRepository(entities, emailService);
            _employeeService = new EmployeeService(employeeRepository);

            // The CRF repository also receives a separate context, not the shared one.
            CRFRepository cRFRepository = new CRFRepository(new HRMSEntities());
            _CRFService = new CRFService(cRFRepository);
        }

        /// <summary>
        /// To login employee.
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("api/EmployeePortal/LoginEmployee")]
        public  IHttpActionResult LoginEmployee([FromBody] Abstraction.UserManagement.User user)
        {
            // These checks run before Execute is called, so their exceptions are thrown straight
            // from the action rather than from inside the delegate.
            if (string.IsNullOrEmpty(user.UserName))
            {
                throw new Exception("Username cannot be null or empty.");
            }

            if (string.IsNullOrEmpty(user.Password))
            {
                throw new Exception("Password cannot be null or empty.");
            }
            return Execute(() =>  Ok(_employeePortalService.LoginEmployee(user)));
        }


        /// <summary>
        /// To get departments.
        /// </summary>
        /// <returns></returns>
        [JwtAuthentication]
        [HttpGet]
        [Route("api/EmployeePortal/GetDepartments")]
        public IHttpActionResult GetDepartments()
        {
            return Execute(() => Ok(_departmentService.GetDepartments()));
        }


        /// <summary>
        /// To get schedule entries by employee.
        /// </summary>
        /// <returns></returns>
        [JwtAuthentication]
        [HttpPost]
        [Route("api/EmployeePortal/GetScheduleEntriesbyEmployee")]
        public IHttpActionResult GetScheduleEntriesbyEmployee([FromBody] List<ScheduleEntry> ScheduleEntries, int EmployeeId, string selectedWeekStart)
        {
            // Only the list is read from the body; by Web API's default binding, EmployeeId and
            // selectedWeekStart come from the query string.
            return Execute(() => Ok(_issueService.GetScheduleEntriesbyEmployee(ScheduleEntries, EmployeeId, selectedWeekStart)));
        }

        /// <summary>
        /// ScheduleStart is a simple type, so it is bound from the query string and parsed as a
        /// DateTime.
        /// </summary>
        [JwtAuthentication]
        [HttpGet]
        [Route("api/EmployeePortal/GetThreeWeekList")]
        public IHttpActionResult GetThreeWeekList(DateTime ScheduleStart)
        {

            return Execute(() => Ok(_issueService.GetThreeWeekList(ScheduleStart)));
        }

        [JwtAuthentication]
        [HttpGet]
        [Route("api/EmployeePortal/GetEmployeeImage/{id}")]
        public IHttpActionResult GetEmployeeImage(int id)
        {
            // Ids of zero or below are rejected before any service call is made.
            if (id <= 0)
            {
                throw new KeyNotFoundException("EmployeeId should not be less than equal to 0.");
            }
            return Execute(() => Ok(_employeeService.GetEmployeeImage(id)));
        }

        /// <summary>
        /// Has no JwtAuthentication attribute, unlike the CRF read and update endpoints below.
        /// </summary>
        [HttpPost]
        [Route("api/EmployeePortal/CRF")]
        public async Task<IHttpActionResult> CRF([FromBody] CRFPersonalDetails cRFPersonalDetails)
        {
            if (cRFPersonalDetails == null)
            {
                throw new KeyNotFoundException("ID object should not be null.");
            }

            // Add reports success as a bool: false becomes a 400 with a text message and true
            // becomes a 201.
            bool result = await _CRFService.Add(cRFPersonalDetails);
            if (!result) 
                return this.Content(HttpStatusCode.BadRequest, "Error occured");
            return this.Content(HttpStatusCode.Created, "Employment application submitted successfully");
        }

        /// <summary>
        /// Reads the multipart request from HttpContext directly; the form field fileName decides
        /// the stored name, and only the first uploaded file is used.
        /// </summary>
        [HttpPost]
        [Route("api/EmployeePortal/CRF/File")]
        public IHttpActionResult CRFFile()
        {
            HttpRequest httpRequest = HttpContext.Current.Request;

            // Both an uploaded file and a non-empty fileName field are required; either missing
            // gives a KeyNotFoundException.
            if (httpRequest.Files.Count.Equals(0) || string.IsNullOrEmpty(httpRequest["fileName"]))
            {
                throw new KeyNotFoundException("File should not be null.");
            }

            string directoryPath = HttpContext.Current.Server.MapPath("~/CRFFiles/");
            // The name is appended as given, e.g. "a.pdf" gives <site>\CRFFiles\a.pdf, while a
            // name such as "..\x.pdf" resolves outside the folder and is rejected by the next
            // check.
            string FilePath = HttpContext.Current.Server.MapPath("~/CRFFiles/") + httpRequest["fileName"];
            if (!IsInsideFolder(directoryPath, FilePath))
                return this.Content(HttpStatusCode.BadRequest, false);
            // The folder is created only after the path check passes, and before FileAdd writes
            // into it.
            if (!Directory.Exists(directoryPath)) Directory.CreateDirectory(directoryPath);
            
            // FileAdd's bool maps to a false body with 400 or a true body with 201.
            bool result = _CRFService.FileAdd(httpRequest.Files[0], FilePath);
            if (!result)
                return this.Content(HttpStatusCode.BadRequest, false);
            return this.Content(HttpStatusCode.Created, true);
        }

        [JwtAuthentication]
        [HttpGet]
        [Route("api/EmployeePortal/CRF")]
        public async Task<IHttpActionResult> GetCRF()
        {
            List<CRFPersonalDetails> result = await _CRFService.GetAll();
            // The full list is returned with status 201, not 200.
            return this.Content(HttpStatusCode.Created, result);
        }

        [JwtAuthentication]
        [HttpPut]
        [Route("api/EmployeePortal/CRF")]
        public async Task<IHttpActionResult> UpdateStatus([FromBody] CRFPersonalDetails cRFPersonalDetails)
        {
            if (cRFPersonalDetails == null)
            {
                throw new KeyNotFoundException("ID object should not be null.");
            }

            // A null list from UpdateStatus counts as failure; otherwise the returned notes go
            // back alongside the message.
            List<Abstraction.EmployeePortal.CRFNote> result = await _CRFService.UpdateStatus(cRFPersonalDetails);
            if (result == null) 
                return this.Content(HttpStatusCode.BadRequest, "Error occured");
            return this.Content(HttpStatusCode.Created, new { message = "Status updated successfully", data = result });
        }

        [JwtAuthentication]
        [HttpGet]
        [Route("api/EmployeePortal/CRF/{id}")]
        public async Task<IHttpActionResult> GetCRF(int id)
        {
            CRFPersonalDetails result = await _CRFService.GetCRF(id);
            return this.Content(HttpStatusCode.OK, result);
        }

        [JwtAuthentication]
        [HttpGet]
        [Route("api/EmployeePortal/CRFFile/{id}")]
        public async Task<HttpResponseMessage> GetCRFFile(int id)
        {
            // The service returns the stored file name, which is resolved under
            // BaseDirectory\CRFFiles.
            string result = await _CRFService.GetCRFFelonyFile(id);
            string filePath = "CRFFiles";
            string fullPath = AppDomain.CurrentDomain.BaseDirectory + filePath + "\\" + result;
            var response = new HttpResponseMessage(HttpStatusCode.OK);

            // If the name is empty, resolves outside the folder, or the file is missing, the
            // caller still gets a 200, but with no content.
            if (!string.IsNullOrEmpty(result)
                && IsInsideFolder(AppDomain.CurrentDomain.BaseDirectory + filePath, fullPath)
                && File.Exists(fullPath))
            {
                // The stream is not closed here; StreamContent owns it and disposes it along with
                // the content.
                var fileStream = new FileStream(fullPath, FileMode.Open);
                response.Content = new StreamContent(fileStream);
                response.Content.Headers.ContentType =
                     new MediaTypeHeaderValue("application/octet-stream");

                response.Content.Headers.ContentDisposition =
                         new ContentDispositionHeaderValue("attachment");
                response.Content.Headers.ContentDisposition.FileName = result;
            }

            return response;
        }

        [JwtAuthentication]
        [HttpGet]
        [Route("api/EmployeePortal/CRF/ExportPdf/{id}")]
        public async Task<IHttpActionResult> ExportPdf(int id)
        {
            try
            {
                // If the template folder is missing, htmlString stays empty and an empty document
                // is rendered instead of an error.
                string htmlString = string.Empty;
                var file = "Employment_Application.html";
                string templateDir = "/CRFFiles/Employment_Application";
                var path = HostingEnvironment.MapPath(templateDir);
                string Domain = HttpContext.Current.Request.Url.GetLeftPart(UriPartial.Authority);
                var response = new HttpResponseMessage(HttpStatusCode.OK);
                if (Directory.Exists(path))
                {
                    var result = await _CRFService.GetCRF(id);
                    htmlString = File.ReadAllText(Path.Combine(path, file));
                    htmlString = htmlString.Replace("{path}", Domain + "/CRFFiles/Employment_Application");
                    htmlString = FeedHTML(result, htmlString);
                }

                // The "N" format gives 32 hex digits without hyphens, so each request writes its
                // own temporary file.
                string filename = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");
                HtmlToPdf Renderer = new HtmlToPdf();
                Renderer.PrintOptions.MarginBottom = 15;
                Renderer.PrintOptions.MarginTop = 15;
                Renderer.PrintOptions.MarginRight = 5;
                Renderer.PrintOptions.MarginLeft = 5;
                var PDF = Renderer.RenderHtmlAsPdf(htmlString);
                PDF.SaveAs(filename);

                // DeleteOnClose removes the temporary PDF once the response stream is closed, so
                // nothing is left in the temp folder.
                FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.DeleteOnClose);
                response.Content = new StreamContent(stream);
                response.Content.Headers.ContentType = new MediaTypeHeaderValue("application/pdf");
                response.Content.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment")
                {
                    FileName = "File1.pdf"
                };
                return ResponseMessage(response);
            }
            catch (Exception ex)
            {
                Log.Warn(ex.ToString());
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Each regex matches a brace, the prefix, any one character, then a greedy run of
        /// non-whitespace that backtracks to the last "}" before whitespace. Placeholders therefore
        /// need whitespace between them, because "{crf.A}{crf.B}" is read as one token. Each prefix
        /// is filled from a different part of the CRF record.
        /// </summary>
        string FeedHTML(CRFPersonalDetails result, string html)
        {
            Regex regex = new Regex("{crf.\\S+}");
            html = GetMemberValue(result, regex, html);
            regex = new Regex("{CRFEducation.\\S+}");
            html = GetMemberValue(result.CRFEducations, regex, html);
            regex = new Regex("{CRFEmploymentHistory.\\S+}");
            html = GetMemberValue(result.CRFEmploymentHistories, regex, html);
            regex = new Regex("{CRFMilitaryServices.\\S+}");
            html = GetMemberValue(result.CRFMilitaryServices, regex, html);
            regex = new Regex("{CRFReferenceLists.\\S+}");
            html = GetMemberValue(result.CRFReferenceLists, regex, html);
            regex = new Regex("{CRFAvailabilities.\\S+}");
            html = GetMemberValue(result.CRFAvailabilities, regex, html);
            regex = new Regex("{CRFJobPreferences.\\S+}");
            html = GetMemberValue(result.CRFJobPreferences, regex, html);
            regex = new Regex("{CRFAuthorizations.\\S+}");
            html = GetMemberValue(result.CRFAuthorizations, regex, html);
            // When BelowOr18Years is false, every {display} token becomes "none;"; when it is
            // true, the tokens are left in the HTML as they are.
            if (!result.BelowOr18Years)
                html = html.Replace("{display}","none;");
            return html;
        }

        /// <summary>
        /// The result may be a single object or an indexable list. {Prefix.Name} reads Name from
        /// the object, and {Prefix.Name|n} reads Name from element n. For example,
        /// "{CRFEducation.Name|1}" gives "Name|1", which splits into Name and index 1. If Count is
        /// 1, then 1 &gt;= Count and the token becomes empty.
        /// </summary>
        string GetMemberValue(dynamic result, Regex regex, string html)
        {
            try
            {
                // Matches come from the input html as it was on entry, so earlier replacements do
                // not shift later matches. Each Replace removes every copy of the same token text.
                for (Match match = regex.Match(html); match.Success; match = match.NextMatch())
                {
                    string value = match.Value;
                    dynamic propertyValue;
                    // The property name is the second dot-separated segment with its closing brace
                    // removed; any further segment is ignored.
                    var propertyName = value.Split('.')[1].Replace("}", "");
                    string[] aPropertName = propertyName.Split('|');
                    // A null source, or an index at or past Count, yields an empty replacement
                    // instead of an exception.
                    if (result == null || aPropertName.Length > 1 && int.Parse(aPropertName[1]) >= result.Count)
                        propertyValue = null;
                    else if (aPropertName.Length > 1)
                    {
                        var index = int.Parse(aPropertName[1]);
                        dynamic property = result[index].GetType().GetProperty(aPropertName[0]);
                        propertyValue = property.GetValue(result[index], null);
                    }
                    else
                    {
                        // For a job preference object, the token names a preference value, and the
                        // output is its rank "1", "2" or "3" when it equals Preference1, 2 or 3,
                        // or an empty string otherwise.
                        if (result.GetType().Name == typeof(Abstraction.EmployeePortal.CRFJobPreference).Name)
                        {
                            if (propertyName == result.Preference1)
                                propertyValue = "1";
                            else if (propertyName == result.Preference2)
                                propertyValue = "2";
                            else if (propertyName == result.Preference3)
                                propertyValue = "3";
                            else
                                propertyValue = string.Empty;
                        }
                        else
                        {
                            // If no property has that name, GetProperty returns null and the
                            // dynamic GetValue call throws; the exception propagates up to
                            // ExportPdf's catch.
                            dynamic property = result.GetType().GetProperty(propertyName);
                            propertyValue = property.GetValue(result, null);
                        }
                    }

                    if (propertyValue != null && propertyValue.ToString() != string.Empty)
                    {
                        // Dates are printed as MM/dd/yyyy and booleans as "Yes" or "No"; null
                        // values and values that print as empty are left as they are.
                        if (propertyValue.GetType() == typeof(DateTime)) propertyValue = propertyValue.ToString("MM/dd/yyyy");
                        if (propertyValue.GetType() == typeof(bool)) if (propertyValue == false) propertyValue = "No"; else propertyValue = "Yes";
                    }
                    html = html.Replace(value, (propertyValue == null) ? string.Empty : propertyValue.ToString());
                }
                return html;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Both paths are made absolute before comparing. A trailing separator is added so that a
        /// sibling such as "CRFFiles2" does not count as inside "CRFFiles". The comparison ignores
        /// case.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            string root = Path.GetFullPath(baseFolder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Unlike ExportPdf, it renders with default print options into a fixed File1.pdf at the
        /// site root and opens it without DeleteOnClose, so the file stays on disk and is
        /// overwritten by the next call.
        /// </summary>
        IHttpActionResult DownloadPdf(string htmlString)
        {
            try
            {
                string filename = HostingEnvironment.MapPath("~") + "/File1.pdf";
                HtmlToPdf Renderer = new HtmlToPdf();
                var PDF = Renderer.RenderHtmlAsPdf(htmlString);
                PDF.SaveAs(filename);
                FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read);
                var response = new HttpResponseMessage(HttpStatusCode.OK);
                response.Content = new StreamContent(stream);
                response.Content.Headers.ContentType = new MediaTypeHeaderValue("application/pdf");
                response.Content.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment")
                {
                    FileName = "File1.pdf"
                };
                return ResponseMessage(response);
            }
            catch (Exception ex)
            {
                Log.Warn(ex.ToString());
                return BadRequest(ex.Message);
            }
        }
    }
}
