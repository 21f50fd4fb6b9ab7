using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Reflection;

namespace MelnoLio.Repository.Common
{
    /// <summary>
    /// Helpers the repositories share. A lookup that needs the database opens its own context and
    /// disposes it, so one instance can serve a repository for its whole life.
    /// </summary>
    public class CommonMethods
    {
        /// <summary>
        /// Reads the process documents and the employee's files, then applies the overload below.
        /// </summary>
        public bool CheckEmployeeFilesProcessed(Employee employee)
        {
            using (var context = new HRMSEntities())
            {
                // Only id and title are read, so the document images stay in the database.
                var docs = context.ProcessDocs.Select(d => new { d.ProcessDocID, d.Title }).ToList()
                    .Select(d => new ProcessDoc { ProcessDocID = d.ProcessDocID, Title = d.Title });
                var files = context.EmployeeFiles.Where(f => f.EmployeeID == employee.EmployeeID);
                return CheckEmployeeFilesProcessed(employee, new ConcurrentBag<ProcessDoc>(docs), new ConcurrentBag<EmployeeFile>(files));
            }
        }

        /// <summary>
        /// True when every process document the employee must hand in has a file of that employee.
        /// As on the employee's file list, a document whose title contains "14-17" is asked only of
        /// employees under 18; one without a DOB counts as an adult. Reads only the lists given, so
        /// it can run on several threads at once.
        /// </summary>
        public bool CheckEmployeeFilesProcessed(Employee employee, ConcurrentBag<ProcessDoc> processDocs, ConcurrentBag<EmployeeFile> employeeFiles)
        {
            bool isMinor = employee.DOB.HasValue && GetAge(DateTime.Today, employee.DOB.Value) < 18;
            return processDocs.Where(doc => isMinor || !doc.Title.Contains("14-17"))
                .All(doc => employeeFiles.Any(f => f.EmployeeID == employee.EmployeeID && f.ProcessDocID == doc.ProcessDocID));
        }

        /// <summary>
        /// Reads the seasons and the employee's wages, then applies the overload below.
        /// </summary>
        public decimal CalculateBaseRateForEmployee(Employee employee)
        {
            using (var context = new HRMSEntities())
            {
                return CalculateBaseRateForEmployee(employee, new ConcurrentBag<Season>(context.Seasons),
                    new ConcurrentBag<Wage>(context.Wages.Where(w => w.EmployeeID == employee.EmployeeID)));
            }
        }

        /// <summary>
        /// The base rate of the employee's wage for a season starting this year, the season the ADP
        /// sync writes rates to. No such wage, or one without a rate, gives 0.
        /// </summary>
        public decimal CalculateBaseRateForEmployee(Employee employee, ConcurrentBag<Season> seasons, ConcurrentBag<Wage> wages)
        {
            var seasonIds = seasons.Where(s => s.StartDate.Year == DateTime.Now.Year).Select(s => s.SeasonID).ToList();
            var wage = wages.FirstOrDefault(w => w.EmployeeID == employee.EmployeeID && w.BaseRate.HasValue
                && w.SeasonID.HasValue && seasonIds.Contains(w.SeasonID.Value));
            return wage != null ? wage.BaseRate.Value : 0;
        }

        /// <summary>
        /// Whole years from dob to today; the year is counted once its birthday is reached.
        /// </summary>
        public int GetAge(DateTime today, DateTime dob)
        {
            int age = today.Year - dob.Year;
            if (dob.Date > today.Date.AddYears(-age))
                age--;
            return age;
        }

        /// <summary>
        /// The active labor rules for the employee's gender and the active age band of the
        /// employee's age today, newest first. Only DOB and Gender are read. Without a DOB or a
        /// band the list is empty.
        /// </summary>
        public List<LaborLawsMaster> GetLaborRulesForEmployee(MelnoLio.Abstraction.Employee.Employee employee)
        {
            if (!employee.DOB.HasValue)
                return new List<LaborLawsMaster>();
            int age = GetAge(DateTime.Today, employee.DOB.Value);
            using (var context = new HRMSEntities())
            {
                var ageMaster = context.AgeMasters.Where(x => x.IsActive == true && age >= x.StartAge && age <= x.EndAge).FirstOrDefault();
                if (ageMaster == null)
                    return new List<LaborLawsMaster>();
                return context.LaborLawsMasters.OrderByDescending(x => x.CreatedOn)
                    .Where(x => x.AgeMasterId == ageMaster.AgeMasterId && x.IsActive == true && x.Gender == employee.Gender).ToList();
            }
        }

        /// <summary>
        /// The value of the named column of the first rule, as text ("True"/"False" for flags).
        /// The name ignores case. No rule, no such column or a null value gives an empty string.
        /// </summary>
        public string GetColumn(List<LaborLawsMaster> laborLaws, string column)
        {
            var property = typeof(LaborLawsMaster).GetProperty(column, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (laborLaws == null || laborLaws.Count == 0 || property == null)
                return string.Empty;
            return Convert.ToString(property.GetValue(laborLaws[0], null));
        }

        /// <summary>
        /// Ids of the employees mapped to the departments the user belongs to or directs, each
        /// once. The departments are those the department list for the user gives.
        /// </summary>
        public List<int> GetDepartmentwiseEmployeesForLoggedInUser(int userId)
        {
            using (var context = new HRMSEntities())
            {
                var departmentIds = new DepartmentRepository(context, null).GetDepartmentByUserId(userId).Select(d => d.DepartmentId).ToList();
                return context.EmployeeDepartments.Where(x => departmentIds.Contains(x.DepartmentID)).Select(x => x.EmployeeID).Distinct().ToList();
            }
        }

        /// <summary>
        /// Whether school is in session today, by the rule schedule proposals use for a shift
        /// date.
        /// </summary>
        public bool IsSchoolInSession()
        {
            return new ScheduleProposalRepository(null, null).IsSchoolInSession(new MelnoLio.Abstraction.ScheduleProposal.ProposedScheduleEntry { StartDate = DateTime.Today });
        }

        /// <summary>
        /// Scales the image so it covers width by height and cuts off what sticks out: Top, Bottom,
        /// Left or Right keep that edge, Center keeps the middle. The result is in the source's
        /// format.
        /// </summary>
        public static MemoryStream Crop(byte[] image, int width, int height, CommonEnums.AnchorPosition anchor)
        {
            using (var source = System.Drawing.Image.FromStream(new MemoryStream(image)))
            using (var target = new Bitmap(width, height))
            {
                // The part of the source with the target's shape; the other side is cut.
                float scale = Math.Max((float)width / source.Width, (float)height / source.Height);
                float cutWidth = width / scale, cutHeight = height / scale;
                float x = (source.Width - cutWidth) / 2, y = (source.Height - cutHeight) / 2;
                if (anchor == CommonEnums.AnchorPosition.Top) y = 0;
                if (anchor == CommonEnums.AnchorPosition.Bottom) y = source.Height - cutHeight;
                if (anchor == CommonEnums.AnchorPosition.Left) x = 0;
                if (anchor == CommonEnums.AnchorPosition.Right) x = source.Width - cutWidth;

                using (var graphics = Graphics.FromImage(target))
                {
                    graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    graphics.DrawImage(source, new Rectangle(0, 0, width, height), new RectangleF(x, y, cutWidth, cutHeight), GraphicsUnit.Pixel);
                }
                var result = new MemoryStream();
                target.Save(result, source.RawFormat);
                return result;
            }
        }

        /// <summary>
        /// An empty query whose element type is that of the prototype, so a variable can be typed
        /// by an anonymous shape before a query of that shape is assigned to it.
        /// </summary>
        public static IQueryable<T> GenericSequence<T>(T prototype)
        {
            return Enumerable.Empty<T>().AsQueryable();
        }
    }
}
