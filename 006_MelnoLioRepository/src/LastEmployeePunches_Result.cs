/*
 * Carries a flat row that pairs an employee name with last in and out punch times and a day given
 * as text.
 */
using System;

namespace MelnoLio.Repository
{
    using System;
    
    public class LastEmployeePunches_Result
    {
        public string EmployeeName { get; set; }
        public Nullable<System.DateTime> LastInPunch { get; set; }
        public Nullable<System.DateTime> LastOutPunch { get; set; }
        public string LastPunchDay { get; set; }
    }
}
