/*
 * Contract that holds one nullable submitted date for a rollcall.
 */
using System;

namespace MelnoLio.Abstraction.Reports
{
    public interface IDailyRollcallsubmitteddates
    {
        Nullable<System.DateTime> SubmittedDate { get; set; }
    }
}
