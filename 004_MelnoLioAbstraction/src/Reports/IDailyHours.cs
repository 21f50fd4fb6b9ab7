/*
 * Holds REGHours, OTHours, APPRVDHours and DIFFHours as decimals, with the day as a string.
 */
using System;

namespace MelnoLio.Abstraction.Reports
{
    public interface IDailyHours
    {
        String Day { get; set; }
        decimal REGHours { get; set; }
        decimal OTHours { get; set; }
        decimal APPRVDHours { get; set; }
        decimal DIFFHours { get; set; }
       
    }
}
