/*
 * Pairs a day name with a list of IShifts; the list stays null until assigned.
 */
using System.Collections.Generic;

namespace MelnoLio.Abstraction.Reports
{
    public class DaysOfWeeklstValues : IDaysOfWeeklstValues
    {
        public string DayName { get; set; }
        public List<IShifts> DayValue { get; set; }
    }
}
