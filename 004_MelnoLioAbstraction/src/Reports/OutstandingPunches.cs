/*
 * One pending punch: employee name, direction string and a non-nullable punch time.
 */
using System;

namespace MelnoLio.Abstraction.Reports
{
    public class OutstandingPunches : IOutstandingPunches
    {
        public string  EmployeeName { get; set; }
        public string PunchDirection { get; set; }
        public DateTime PunchDateTime { get; set; }
    }
}
