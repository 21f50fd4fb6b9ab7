/*
 * Builds a list of active employees with display names and base64-encoded cropped head-shot
 * images, either for the whole company or for one department. A null department id selects all
 * active employees; a positive id must match an existing department. Employee rows are loaded
 * first, then each row's image is looked up one at a time. Employees without a matching image get
 * "N/A" in place of image data.
 */
namespace MelnoLio.Repository
{
    using Common;

    using MelnoLio.Abstraction.Reports;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public partial class ReportsRepository : IReportsRepository
    {
        public List<IEmployeesHeadShotsByDepartment> GetEmployeesHeadShotsByDepartment(int? departmentId)
        {
            // A null id passes this check, because a lifted comparison with null is false, so null
            // reaches the all-employees branch.
            if (departmentId <= 0)
            {
                throw new KeyNotFoundException("DepartmentId should not be less than equal to 0.");
            }

            // The anonymous template fixes the shape of emps, so both query branches must project
            // the same property names, types and order to be assignable.
            var emps = CommonMethods.GenericSequence(new { EmployeeID = 0, FirstName = string.Empty, MiddleName = string.Empty, LastName = string.Empty, MugshotID = (int?)0 });

            if (!departmentId.HasValue)
            {
                // The inner join with Images leaves out employees whose MugshotID matches no
                // image, so this branch never produces "N/A" entries.
                emps = (from e in _context.Employees
                    join img in _context.Images on e.MugshotID equals img.ImageID
                    where e.IsActive == true
                    select new
                    {
                        e.EmployeeID,
                        e.FirstName,
                        e.MiddleName,
                        e.LastName,
                        e.MugshotID                       
                    }).OrderBy(x => x.LastName);
            }
            else
            {
                var departmentByID = _context.Departments.FirstOrDefault(x => x.DepartmentId == departmentId);

                if (departmentByID == null)
                {
                    throw new KeyNotFoundException("No such department exist in a system.");
                }

                emps = (from e in _context.Employees
                        join ed in _context.EmployeeDepartments on e.EmployeeID equals ed.EmployeeID
                        where ed.DepartmentID == departmentId
                        && e.IsActive == true
                        select new
                        {
                            e.EmployeeID,
                            e.FirstName,
                            e.MiddleName,
                            e.LastName,
                            e.MugshotID
                        }).OrderBy(x => x.LastName);
            }


            List<IEmployeesHeadShotsByDepartment> employees = new List<IEmployeesHeadShotsByDepartment>();
            // The query runs here, and the result is ordered by last name again in memory.
            var employeesData = emps.ToList().OrderBy(x => x.LastName);

            foreach (var employee in employeesData)
            {
                // For "Ann", "Marie", "Lee" the full name is "Ann Marie Lee"; with no middle name
                // it is "Ann Lee".
                string middleName = !string.IsNullOrEmpty(employee.MiddleName) ? " " + employee.MiddleName : string.Empty;;

                // This runs one image query per employee.
                var im = _context.Images.FirstOrDefault(i => i.ImageID == employee.MugshotID);

                if(im!=null)
                {
                    // The image is cropped to 174 by 184 around its center before being
                    // base64-encoded.
                    EmployeesHeadShotsByDepartment emp = new EmployeesHeadShotsByDepartment()
                    {
                        EmployeeID = employee.EmployeeID,
                        FullName = employee.FirstName + middleName + " " + employee.LastName,
                        Image = Convert.ToBase64String(im.Image1.Crop(174, 184, Common.CommonEnums.AnchorPosition.Center).ToArray()),
                    };
                     
                    employees.Add(emp);
                }
                else
                {
                    EmployeesHeadShotsByDepartment emp = new EmployeesHeadShotsByDepartment()
                    {
                        EmployeeID = employee.EmployeeID,
                        FullName = employee.FirstName + middleName + " " + employee.LastName,
                        Image = "N/A",
                    };

                    employees.Add(emp);
                }
            }

            return employees;
        }
    }    
}
