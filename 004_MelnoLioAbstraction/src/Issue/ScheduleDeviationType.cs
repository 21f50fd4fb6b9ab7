/*
 * Lookup pair of a deviation type ID and its name.
 */
namespace MelnoLio.Abstraction.Issue
{
  public class ScheduleDeviationType : IScheduleDeviationType
    {
        public int ScheduleDeviationTypeID { get; set; }
        public string Name { get; set; }
    }
}
