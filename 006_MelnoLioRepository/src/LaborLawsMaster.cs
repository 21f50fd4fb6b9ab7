/*
 * Holds one row of labor-law settings keyed by an age band and a gender: daily and weekly hour
 * caps, date and time-of-day windows, school-day caps, which of the AM, MID, PM and ON shifts may
 * be worked, per-shift check-in and check-out thresholds, and audit fields. It has no logic. Every
 * property except LaborLawsMasterId, AgeMasterId, Gender and SchoolDays is nullable, so any of
 * them may be absent.
 */
namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// Working-hour limits and punch thresholds for one age band and gender.
    /// </summary>
    public class LaborLawsMaster
    {
        public int LaborLawsMasterId { get; set; }
        /// <summary>
        /// The class holds only the key of the age band, not the band itself.
        /// </summary>
        public int AgeMasterId { get; set; }
        public string Gender { get; set; }
        public Nullable<int> DailyWorkingLimitHours { get; set; }
        public Nullable<int> WeeklyWorkingLimitHours { get; set; }
        public Nullable<System.DateTime> WorkingFromDateLimit { get; set; }
        public Nullable<System.DateTime> WorkingToDateLimit { get; set; }
        public Nullable<System.TimeSpan> WorkingFromTimeLimit { get; set; }
        public Nullable<System.TimeSpan> WorkingToTimeLimit { get; set; }
        public string SchoolDays { get; set; }
        /// <summary>
        /// These caps for school and non-school days sit beside the general cap in
        /// DailyWorkingLimitHours.
        /// </summary>
        public Nullable<int> DailyWorkingLimitHoursOnSchoolDay { get; set; }
        public Nullable<int> DailyWorkingLimitHoursOnNonSchoolDay { get; set; }
        public Nullable<bool> IsAMShiftAllowed { get; set; }
        public Nullable<bool> IsMIDShiftAllowed { get; set; }
        public Nullable<bool> IsPMShiftAllowed { get; set; }
        public Nullable<bool> IsONShiftAllowed { get; set; }
        /// <summary>
        /// Each of the four shift kinds has the same four thresholds, early and late for check-in
        /// and for check-out, all whole numbers.
        /// </summary>
        public Nullable<int> AMThresholdCheckInEarly { get; set; }
        public Nullable<int> AMThresholdCheckInLate { get; set; }
        public Nullable<int> AMThresholdCheckOutEarly { get; set; }
        public Nullable<int> AMThresholdCheckOutLate { get; set; }
        public Nullable<int> MIDThresholdCheckInEarly { get; set; }
        public Nullable<int> MIDThresholdCheckInLate { get; set; }
        public Nullable<int> MIDThresholdCheckOutEarly { get; set; }
        public Nullable<int> MIDThresholdCheckOutLate { get; set; }
        public Nullable<int> PMThresholdCheckInEarly { get; set; }
        public Nullable<int> PMThresholdCheckInLate { get; set; }
        public Nullable<int> PMThresholdCheckOutEarly { get; set; }
        public Nullable<int> PMThresholdCheckOutLate { get; set; }
        public Nullable<int> ONThresholdCheckInEarly { get; set; }
        public Nullable<int> ONThresholdCheckInLate { get; set; }
        public Nullable<int> ONThresholdCheckOutEarly { get; set; }
        public Nullable<int> ONThresholdCheckOutLate { get; set; }
        /// <summary>
        /// Only the ON shift has weekly thresholds: ONThresholdweeklyhours and
        /// ONThresholdweeklyAmbassadorhours.
        /// </summary>
        public Nullable<int> ONThresholdweeklyhours { get; set; }
        public Nullable<int> ONThresholdweeklyAmbassadorhours { get; set; }
        public Nullable<bool> IsActive { get; set; }
        public Nullable<int> CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedOn { get; set; }
        public Nullable<int> UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedOn { get; set; }
    }
}
