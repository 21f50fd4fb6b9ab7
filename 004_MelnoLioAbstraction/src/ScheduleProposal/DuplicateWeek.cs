/*
 * Carries two week-start dates as strings plus a user id; implements no interface.
 */
namespace MelnoLio.Abstraction.ScheduleProposal
{
    public class DuplicateWeek
    {
        public string duplicateWeekStart { get; set; }
        public string approvedWeekStart { get; set; }
        public int userID { get; set; }
    }
}
