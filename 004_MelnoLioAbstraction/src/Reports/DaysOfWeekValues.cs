/*
 * Pairs a day name with a string value and a double count in schedhours.
 */
namespace MelnoLio.Abstraction.Reports
{
    public class DaysOfWeekValues : IDaysOfWeekValues
    {
        public string DayName { get; set; }
        public string DayValue { get; set; }
        public double schedhours { get; set; }

    }
}
