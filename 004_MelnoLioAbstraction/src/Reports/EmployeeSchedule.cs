/*
 * Printable schedule for one employee: a name, an array of department names, a home-department
 * name, a week-range string and seven day slots.
 */
namespace MelnoLio.Abstraction.Reports
{
    public class EmployeeSchedule : IEmployeeSchedule
    {
        public string EmployeeName { get; set; }
        public string[] DepartmentNames { get; set; }
        public string HomeDepartmentName { get; set; }
        public string WeekRange { get; set; }
        /// <summary>
        /// Slots are named only by position 1 to 7 and carry no weekday of their own.
        /// </summary>
        public string ScheduleDay1 { get; set; }
        public string ScheduleDay2 { get; set; }
        public string ScheduleDay3 { get; set; }
        public string ScheduleDay4 { get; set; }
        public string ScheduleDay5 { get; set; }
        public string ScheduleDay6 { get; set; }
        public string ScheduleDay7 { get; set; }
    }
}
