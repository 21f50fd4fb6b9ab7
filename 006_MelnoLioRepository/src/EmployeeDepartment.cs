namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// Links an employee to a department.
    /// </summary>
    public class EmployeeDepartment
    {
        public int ID { get; set; }
        public int EmployeeID { get; set; }
        public int DepartmentID { get; set; }

        public virtual Department Department { get; set; }
        public virtual Employee Employee { get; set; }
    }
}
