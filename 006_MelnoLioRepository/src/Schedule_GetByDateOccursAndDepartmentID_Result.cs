namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// Row shape returned by Schedule_GetByDateOccursAndDepartmentID: one scheduled shift on the
    /// day.
    /// </summary>
    public class Schedule_GetByDateOccursAndDepartmentID_Result
    {
        public Nullable<int> EmployeeID { get; set; }
        public System.DateTime StartDate { get; set; }
        public System.DateTime EndDate { get; set; }
    }
}
