/*
 * Row-shaped holder behind ISchedulePunch in which every field except SchedulePunchID is nullable.
 * A missing value therefore stays null instead of collapsing to 0, false or DateTime.MinValue.
 */
using System;

namespace MelnoLio.Abstraction.PunchManager
{
    public class SchedulePunch : ISchedulePunch
    {
        /// <summary>
        /// The only non-nullable field here; it reads 0 until assigned.
        /// </summary>
        public int SchedulePunchID { get; set; }
        public int? ADPFileNo { get; set; }
        public int? ShID { get; set; }
        public int? PunchOrder { get; set; }
        public int? ATime { get; set; }
        public int? Rtime { get; set; }
        /// <summary>
        /// Three-valued: null is neither true nor false, so checks for == true and != false
        /// disagree when it is null.
        /// </summary>
        public bool? Schtr { get; set; }
        public string PType { get; set; }
        public int? ExpID { get; set; }
        public string Origin { get; set; }
        public DateTime? ADate { get; set; }
        public DateTime? Rdate { get; set; }
        public int? ShHrs { get; set; }
        public int? PnCnt { get; set; }
        public DateTime? SDate { get; set; }
        public DateTime? Edate { get; set; }
        public string Dept1 { get; set; }
        public string Dept2 { get; set; }
        public string Categ1 { get; set; }
        public string Categ2  { get; set; }
        public int? Total1 { get; set; }
        public int? Total2 { get; set; }
    }
}
