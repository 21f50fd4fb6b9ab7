namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// Staging row for one department read from the payroll source.
    /// </summary>
    public class ADPStagingDepartment
    {
        public int ADPStagingDepartmentID { get; set; }
        public string ADPCode { get; set; }
        public string DepartmentName { get; set; }
        public string DepartmentShortName { get; set; }
        public Nullable<System.DateTime> UpdatedOn { get; set; }
    }
}
