namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// Staging copy of an employee-to-department link.
    /// </summary>
    public class tmptbl_EmployeeDepartment
    {
        public int ID { get; set; }
        public int EmployeeID { get; set; }
        public int DepartmentID { get; set; }
    }
}
