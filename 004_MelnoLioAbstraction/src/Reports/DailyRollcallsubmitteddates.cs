/*
 * Wraps a single nullable submitted date behind IDailyRollcallsubmitteddates.
 */
using System;

namespace MelnoLio.Abstraction.Reports
{
    public class DailyRollcallsubmitteddates : IDailyRollcallsubmitteddates
    {
        public DateTime? SubmittedDate { get; set; }

    }
}
