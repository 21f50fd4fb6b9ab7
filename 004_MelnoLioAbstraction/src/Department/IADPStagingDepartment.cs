/*
 * Defines a staging row for a department with an ADP code, full and short names and an optional
 * update time.
 */
using System;

namespace MelnoLio.Abstraction.Department
{
    public interface IADPStagingDepartment
    {
        int ADPStagingDepartmentID { get; set; }
        string ADPCode { get; set; }
        string DepartmentName { get; set; }
        string DepartmentShortName { get; set; }
        Nullable<System.DateTime> UpdatedOn { get; set; }
    }

   

   

}
