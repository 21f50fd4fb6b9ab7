/*
 * Contract for a schedule deviation type: an id and a name.
 */
using System;

namespace MelnoLio.Abstraction.Issue
{
    public interface IScheduleDeviationType
    {
        int ScheduleDeviationTypeID { get; set; }
        String Name { get; set; }
    }
}
