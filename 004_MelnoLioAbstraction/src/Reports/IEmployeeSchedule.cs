/*
 * One employee's week as text: the departments they appear in, the home department, a WeekRange
 * label and seven day cells.
 */
namespace MelnoLio.Abstraction.Reports
{
    public interface IEmployeeSchedule
    {
        string EmployeeName { get; set; }
        string[] DepartmentNames { get; set; }
        string HomeDepartmentName { get; set; }
        string WeekRange { get; set; }
        /// <summary>
        /// Days are numbered, not named, so which weekday ScheduleDay1 is rests with whoever fills
        /// WeekRange and the cells.
        /// </summary>
        string ScheduleDay1 { get; set; }
        string ScheduleDay2 { get; set; }
        string ScheduleDay3 { get; set; }
        string ScheduleDay4 { get; set; }
        string ScheduleDay5 { get; set; }
        string ScheduleDay6 { get; set; }
        string ScheduleDay7 { get; set; }
    }
}
