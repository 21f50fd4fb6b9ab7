/*
 * Pairs one day's label with the list of IShifts rows that fall on it.
 */
using System.Collections.Generic;

namespace MelnoLio.Abstraction.Reports
{
    public interface IDaysOfWeeklstValues
    {
        string DayName { get; set; }
        List<IShifts> DayValue { get; set; }
    }
}
