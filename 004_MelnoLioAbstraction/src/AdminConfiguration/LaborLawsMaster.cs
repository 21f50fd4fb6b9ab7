/*
 * Mutable class implementing ILaborLawsMaster. UpdateLaborLawsMaster takes it, and the age and
 * gender lookup returns it as the interface. Its properties match the interface one for one, so a
 * new field must be added in both places.
 */
using System;

namespace MelnoLio.Abstraction.AdminConfiguration
{
    public class LaborLawsMaster : ILaborLawsMaster
    {
        public int LaborLawsMasterId { get; set; }
        public int AgeMasterId { get; set; }
        public string Gender { get; set; }
        /// <summary>
        /// Hour limits are nullable, so an unset limit stays distinct from a limit of zero.
        /// </summary>
        public Nullable<int> DailyWorkingLimitHours { get; set; }
        public Nullable<int> WeeklyWorkingLimitHours { get; set; }
        /// <summary>
        /// Dates and times of the working window are separate pairs: dates as DateTime, times as
        /// TimeSpan.
        /// </summary>
        public Nullable<System.DateTime> WorkingFromDateLimit { get; set; }
        public Nullable<System.DateTime> WorkingToDateLimit { get; set; }
        public Nullable<System.TimeSpan> WorkingFromTimeLimit { get; set; }
        public Nullable<System.TimeSpan> WorkingToTimeLimit { get; set; }
        public string SchoolDays { get; set; }
        /// <summary>
        /// The school-day and non-school-day limits sit beside the general daily limit; this class
        /// holds no logic, so the caller chooses which one applies.
        /// </summary>
        public Nullable<int> DailyWorkingLimitHoursOnSchoolDay { get; set; }
        public Nullable<int> DailyWorkingLimitHoursOnNonSchoolDay { get; set; }
        /// <summary>
        /// There is one nullable allow flag per shift, in the order AM, MID, PM, ON, matching the
        /// threshold groups below.
        /// </summary>
        public Nullable<bool> IsAMShiftAllowed { get; set; }
        public Nullable<bool> IsMIDShiftAllowed { get; set; }
        public Nullable<bool> IsPMShiftAllowed { get; set; }
        public Nullable<bool> IsONShiftAllowed { get; set; }
        /// <summary>
        /// Each shift has four thresholds in a fixed order: check-in early, check-in late,
        /// check-out early, check-out late; every group repeats this order.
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
        /// These carry the ON prefix but are weekly figures, not check-in or check-out thresholds.
        /// </summary>
        public Nullable<int> ONThresholdweeklyhours { get; set; }
        public Nullable<int> ONThresholdweeklyAmbassadorhours { get; set; }

        /// <summary>
        /// The audit fields are nullable, so a record built in code can leave them unset.
        /// </summary>
        public Nullable<bool> IsActive { get; set; }
        public Nullable<int> CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedOn { get; set; }
        public Nullable<int> UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedOn { get; set; }
    }
}
