namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// Row shape returned by SP_GetEmpShiftsByAllDepartment: an employee's shift on a day, or the
    /// employee alone.
    /// </summary>
    public class SP_GetEmpShiftsByAllDepartment_Result
    {
        public int DepartmentId { get; set; }
        public string DepartmentName { get; set; }
        public Nullable<int> EmployeeID { get; set; }
        public string Name { get; set; }
        public string ShiftSpecificationName { get; set; }
        public Nullable<System.DateTime> StartDate { get; set; }
        public Nullable<System.TimeSpan> StartTime { get; set; }
        public Nullable<System.TimeSpan> EndTime { get; set; }
    }
}
