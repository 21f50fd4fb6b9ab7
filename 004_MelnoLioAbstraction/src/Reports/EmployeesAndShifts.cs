/*
 * One employee row with age and department names, plus a Shifts list whose IDaysOfWeeklstValues
 * entries each pair a day name with that day's shifts.
 */
using System.Collections.Generic;

namespace MelnoLio.Abstraction.Reports
{
    public class EmployeesAndShifts : IEmployeesAndShifts
    {
        public int EmployeeID { get; set; }
        public string EmployeeName { get; set; }
        public int Age { get; set; }
        public List<IDaysOfWeeklstValues> Shifts { get; set; }
        public string DepartmentName { get; set; }
        public string HomeDepartmentName { get; set; }

    }
}
