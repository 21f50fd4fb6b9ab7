using System;

namespace MelnoLio.Abstraction.AdminConfiguration
{
    /// <summary>
    /// None is -1, so WeeklyHourThreshold starts at 0 and each later member counts up by one.
    /// Inserting or reordering members shifts every value after it, so stored values stop matching.
    /// </summary>
    public enum LaborNotificationType
    {
        None = -1,
        WeeklyHourThreshold,
        WeeklyHourMax,
        DoubleShiftAttempt,
        PrematureCheckIn,
        OverdueCheckOut,
        NotScheduled,
        LateCheckIn,
        EarlyCheckOut,
        ExistingPunchIssues,
        ScheduleChange,
        CallIn,
        AdultsPrematureCheckIn,
        PrematureCheckOut,
        NotPunchWithin15Minutes,
        PunchIn15MinWindow
    }

   
    /// <summary>
    /// Result of a punch check.
    /// </summary>
    public class PunchValidity
    {
        /// <summary>
        /// A new instance starts valid with no notification type; a check has to set both IsValid
        /// and PunchResult to report a problem.
        /// </summary>
        public PunchValidity()
        {
            PunchResult = LaborNotificationType.None;
            IsValid = true;
        }

        public bool IsValid { get; set; }
        public LaborNotificationType PunchResult { get; set; }
        /// <summary>
        /// Stays default(DateTime) unless a check sets it.
        /// </summary>
        public DateTime ScheduledTime { get; set; }
    }
}
