/*
 * Defines the shape of a labor law record tied to an age record and a gender;
 * GetLaborLawsMasterByAgeId returns it and LaborLawsMaster implements it. It groups daily and
 * weekly hour limits, date and time windows, and school-day limits. It also holds an allow flag
 * and four check-in and check-out thresholds for each of the AM, MID, PM and ON shifts.
 */
using System;

namespace MelnoLio.Abstraction.AdminConfiguration
{
    public interface ILaborLawsMaster
    {
        int LaborLawsMasterId { get; set; }
        /// <summary>
        /// AgeMasterId and Gender together form the key that the lookup uses.
        /// </summary>
        int AgeMasterId { get; set; }
        string Gender { get; set; }
        Nullable<int> DailyWorkingLimitHours { get; set; }
        Nullable<int> WeeklyWorkingLimitHours { get; set; }
        Nullable<System.DateTime> WorkingFromDateLimit { get; set; }
        Nullable<System.DateTime> WorkingToDateLimit { get; set; }
        /// <summary>
        /// The time window holds TimeSpan values, while the date window above holds DateTime
        /// values.
        /// </summary>
        Nullable<System.TimeSpan> WorkingFromTimeLimit { get; set; }
        Nullable<System.TimeSpan> WorkingToTimeLimit { get; set; }
        string SchoolDays { get; set; }
        Nullable<int> DailyWorkingLimitHoursOnSchoolDay { get; set; }
        Nullable<int> DailyWorkingLimitHoursOnNonSchoolDay { get; set; }
        /// <summary>
        /// Each shift flag is nullable, so a record can leave a shift neither allowed nor
        /// disallowed.
        /// </summary>
        Nullable<bool> IsAMShiftAllowed { get; set; }
        Nullable<bool> IsMIDShiftAllowed { get; set; }
        Nullable<bool> IsPMShiftAllowed { get; set; }
        Nullable<bool> IsONShiftAllowed { get; set; }
        /// <summary>
        /// Every threshold is a nullable int, so a shift can leave any of its four thresholds
        /// unset.
        /// </summary>
        Nullable<int> AMThresholdCheckInEarly { get; set; }
        Nullable<int> AMThresholdCheckInLate { get; set; }
        Nullable<int> AMThresholdCheckOutEarly { get; set; }
        Nullable<int> AMThresholdCheckOutLate { get; set; }
        Nullable<int> MIDThresholdCheckInEarly { get; set; }
        Nullable<int> MIDThresholdCheckInLate { get; set; }
        Nullable<int> MIDThresholdCheckOutEarly { get; set; }
        Nullable<int> MIDThresholdCheckOutLate { get; set; }
        Nullable<int> PMThresholdCheckInEarly { get; set; }
        Nullable<int> PMThresholdCheckInLate { get; set; }
        Nullable<int> PMThresholdCheckOutEarly { get; set; }
        Nullable<int> PMThresholdCheckOutLate { get; set; }
        Nullable<int> ONThresholdCheckInEarly { get; set; }
        Nullable<int> ONThresholdCheckInLate { get; set; }
        Nullable<int> ONThresholdCheckOutEarly { get; set; }
        Nullable<int> ONThresholdCheckOutLate { get; set; }
        /// <summary>
        /// These two weekly fields sit after the ON thresholds but are weekly figures rather than
        /// check-in or check-out thresholds.
        /// </summary>
        Nullable<int> ONThresholdweeklyhours { get; set; }
        Nullable<int> ONThresholdweeklyAmbassadorhours { get; set; }
        /// <summary>
        /// IsActive is nullable here, unlike the plain bool on the age record.
        /// </summary>
        Nullable<bool> IsActive { get; set; }
        Nullable<int> CreatedBy { get; set; }
        Nullable<System.DateTime> CreatedOn { get; set; }
        Nullable<int> UpdatedBy { get; set; }
        Nullable<System.DateTime> UpdatedOn { get; set; }
    }
}
