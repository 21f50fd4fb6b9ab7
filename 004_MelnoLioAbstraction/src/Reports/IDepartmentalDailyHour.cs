/*
 * Groups one department's list of IDailyHours rows with four decimal totals. Nothing here ties the
 * totals to the rows, so whoever fills one must fill the other.
 */
using System.Collections.Generic;

namespace MelnoLio.Abstraction.Reports
{
    public interface IDepartmentalDailyHour
    {
        string DepartmentName { get; set; }
        List<IDailyHours> DailyHours { get; set; }
        decimal REGTotal { get; set; }
        decimal OTTotal { get; set; }
        decimal APPRVDTotal { get; set; }
        decimal DIFFTotal { get; set; }
    }
}
