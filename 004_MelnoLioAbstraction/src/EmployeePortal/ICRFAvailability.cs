/*
 * Contract for one CRF record's availability: flags for which shifts can be worked, an optional
 * availability window, and bool and string pairs such as IsDaysCantWork with DaysCantWork.
 */
using System;

namespace MelnoLio.Abstraction.EmployeePortal
{
    public interface ICRFAvailability
    {
        int Id { get; set; }


        int CRFId { get; set; }
        bool IsAvailWeekends { get; set; }
        bool IsWorkNights { get; set; }
        bool IsWorkDays { get; set; }
        bool IsWorkOvernights { get; set; }
        /// <summary>
        /// Both window dates are nullable, so either end may be absent.
        /// </summary>
        DateTime? FirstDateAvailable { get; set; }
        DateTime? LastDateAvailable { get; set; }
        string Desire { get; set; }
        bool IsDaysCantWork { get; set; }
        string DaysCantWork { get; set; }
        string HSAvailability { get; set; }
        bool IsReqTimeOff { get; set; }
        string ReqTimeOff { get; set; }
        bool IsCLGInFall { get; set; }
        string Commitment { get; set; }
    }
    
}
