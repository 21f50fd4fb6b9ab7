/*
 * Stores one set of availability answers for an applicant, linked to its CRFPersonalDetail by
 * CRFId; the parent holds these in CRFAvailabilities.
 */
using System;

namespace MelnoLio.Repository
{
    public class CRFAvailability
    {
        public int Id { get; set; }
        public int CRFId { get; set; }
        /// <summary>
        /// The bool flags are non-nullable, so an unanswered flag reads as false, the same as an
        /// explicit no.
        /// </summary>
        public bool IsAvailWeekends { get; set; }
        public bool IsWorkNights { get; set; }
        public bool IsWorkDays { get; set; }
        public bool IsWorkOvernights { get; set; }
        public Nullable<System.DateTime> FirstDateAvailable { get; set; }
        public Nullable<System.DateTime> LastDateAvailable { get; set; }
        public string Desire { get; set; }
        /// <summary>
        /// Nothing here keeps this flag in step with DaysCantWork, nor IsReqTimeOff with
        /// ReqTimeOff.
        /// </summary>
        public bool IsDaysCantWork { get; set; }
        public string DaysCantWork { get; set; }
        public string HSAvailability { get; set; }
        public bool IsReqTimeOff { get; set; }
        public string ReqTimeOff { get; set; }
        public bool IsCLGInFall { get; set; }
        public string Commitment { get; set; }
    
        public virtual CRFPersonalDetail CRFPersonalDetail { get; set; }
    }
}
