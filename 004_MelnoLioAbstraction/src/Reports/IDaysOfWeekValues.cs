/*
 * Pairs a day name and a day value string with a double schedhours.
 */
namespace MelnoLio.Abstraction.Reports
{
    public interface IDaysOfWeekValues
    {
        string DayName { get; set; }
        string DayValue { get; set; }
        double schedhours { get; set; }
    }
}
