/*
 * An employee with age and department names, carrying a list of IDaysOfWeeklstValues so each day
 * holds that employee's IShifts rows.
 */
using System.Collections.Generic;

namespace MelnoLio.Abstraction.Reports
{
    public interface IEmployeesAndShifts
    {
        int EmployeeID { get; set; }
        string EmployeeName { get; set; }
        int Age { get; set; }
        List<IDaysOfWeeklstValues> Shifts { get; set; }
        string DepartmentName { get; set; }
        string HomeDepartmentName { get; set; }
    }
}
