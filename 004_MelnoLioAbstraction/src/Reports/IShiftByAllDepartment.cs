/*
 * Wraps one department's ID and name around its list of IShiftByDepartment rows, so a result can
 * span departments.
 */
using System.Collections.Generic;

namespace MelnoLio.Abstraction.Reports
{
    public interface IShiftByAllDepartment
    {
        int DepartmentID { get; set; }
        string DepartmentName { get; set; }
        List<IShiftByDepartment> lstShiftByDepartment { get; set; }
    }
}
