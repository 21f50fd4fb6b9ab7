/*
 * Base and incentive pay rates linking an employee to a season, plus when the incentive was
 * received. Every field except WageID is nullable.
 */
using MelnoLio.Abstraction;
using System;

namespace MelnoLio.Repository
{
    public class Wage
    {
        public int WageID { get; set; }
        public Nullable<int> EmployeeID { get; set; }
        public Nullable<int> SeasonID { get; set; }
        public Nullable<decimal> BaseRate { get; set; }
        public Nullable<decimal> IncentiveRate { get; set; }
        public Nullable<DateTime> IncentiveReceived { get; set; }

        public virtual Employee Employee { get; set; }
        public virtual Season Season { get; set; }
    }
}
