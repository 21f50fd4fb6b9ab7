/*
 * Availability answers of one CRF record, joined by CRFId: yes/no flags for kinds of work time, an
 * optional first and last available date, and free-text fields that start as string.Empty rather
 * than null.
 */
using System;

namespace MelnoLio.Abstraction.EmployeePortal
{
    public class CRFAvailability : ICRFAvailability
    {
        #region properties

        public int Id { get; set; }
        public int CRFId { get; set; }
        public bool IsAvailWeekends { get; set; }
        public bool IsWorkNights { get; set; }
        public bool IsWorkDays { get; set; }
        public bool IsWorkOvernights { get; set; }
        public string Desire { get; set; } = string.Empty;
        public DateTime? FirstDateAvailable { get; set; }
        public DateTime? LastDateAvailable { get; set; }
        /// <summary>
        /// IsDaysCantWork and IsReqTimeOff each have a matching string beneath them for details,
        /// and that string stays empty when it is not filled in.
        /// </summary>
        public bool IsDaysCantWork { get; set; }
        public string DaysCantWork { get; set; } = string.Empty;
        public string HSAvailability { get; set; } = string.Empty;
        public bool IsReqTimeOff { get; set; }
        public string ReqTimeOff { get; set; } = string.Empty;
        public bool IsCLGInFall { get; set; }
        public string Commitment { get; set; } = string.Empty;
        #endregion
    }
}
