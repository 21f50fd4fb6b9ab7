/*
 * Holds one row of a stored procedure's result, pairing department and template names with a
 * shift's id, name, times, specification name and day list. Its members match
 * SP_GetShiftsByAllDepartment_Result one for one, but the two are separate types and do not
 * convert into each other.
 */
namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// Row shape returned by SP_GetScheduleTemplateShiftsByDepartment: one template shift of a
    /// department.
    /// </summary>
    public class SP_GetScheduleTemplateShiftsByDepartment_Result
    {
        public int DepartmentId { get; set; }
        public string DepartmentName { get; set; }
        public string TemplateName { get; set; }
        public int ShiftId { get; set; }
        public string ShiftName { get; set; }
        public Nullable<System.TimeSpan> StartTime { get; set; }
        public Nullable<System.TimeSpan> EndTime { get; set; }
        public string ShiftSpecificationName { get; set; }
        public string DaysOfWeek { get; set; }
    }
}
