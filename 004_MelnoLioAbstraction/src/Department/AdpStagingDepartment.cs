/*
 * Plain data record for a staging department: an integer ID, an ADPCode, full and short names, and
 * an UpdatedOn time that may be null.
 */
using System;

namespace MelnoLio.Abstraction.Department
{
    public class AdpStagingDepartment : IADPStagingDepartment
    {
        public int ADPStagingDepartmentID { get; set; }
        public string ADPCode { get; set; }
        public string DepartmentName { get; set; }
        public string DepartmentShortName { get; set; }
        public DateTime? UpdatedOn { get; set; }

    }
}
