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
        PunchIn15MinWindow,
        OK,
        Success,
        PremInShiftProcessed,
        PremInShift7days,

        // The names the punch checks and the check-in and check-out screens use. Each shares the
        // number of the kind above that it reports, so a punch issue or notification stores that
        // kind and its mail uses the template of that kind's name.
        LaborRuleForBlock = WeeklyHourThreshold,
        WeeklyTimelimitReached = WeeklyHourMax,
        MultiSwipNotification = DoubleShiftAttempt,
        PunchInTooEarly = PrematureCheckIn,
        PremInShift = PrematureCheckIn,
        PunchOutTooLate = OverdueCheckOut,
        LateDeparture = OverdueCheckOut,
        PunchInNoSchedule = NotScheduled,
        NoShift = NotScheduled,
        PunchInTooLate = LateCheckIn,
        LateArrival = LateCheckIn,
        PunchOutTooEarly = EarlyCheckOut,
        PostOutShift = EarlyCheckOut,
        UnresolvedPunches = ExistingPunchIssues,
        ExistingIssuesForEmployee = ExistingPunchIssues,
        AdultCheckinEarly = AdultsPrematureCheckIn,
        AdultCheckoutEarly = PrematureCheckOut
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
