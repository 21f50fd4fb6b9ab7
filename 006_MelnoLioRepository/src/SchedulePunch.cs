/*
 * Plain data class for a punch record: an int key plus file number, shift reference, punch order,
 * two int times, several dates and two department, category and total slots. Apart from
 * SchedulePunchID, every value-type member is nullable and the strings may be null, so any of them
 * can be absent.
 */
namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// A punch row matched against a scheduled shift, with its times and totals.
    /// </summary>
    public class SchedulePunch
    {
        public int SchedulePunchID { get; set; }
        public Nullable<int> ADPFileNo { get; set; }
        public Nullable<int> ShID { get; set; }
        public Nullable<int> PunchOrder { get; set; }
        /// <summary>
        /// ATime and Rtime are plain ints rather than TimeSpan or DateTime, so the type carries no
        /// unit.
        /// </summary>
        public Nullable<int> ATime { get; set; }
        public Nullable<int> Rtime { get; set; }
        public Nullable<bool> Schtr { get; set; }
        public string PType { get; set; }
        public Nullable<int> ExpID { get; set; }
        public string Origin { get; set; }
        public Nullable<System.DateTime> ADate { get; set; }
        public Nullable<System.DateTime> Rdate { get; set; }
        public Nullable<int> ShHrs { get; set; }
        public Nullable<int> PnCnt { get; set; }
        public Nullable<System.DateTime> SDate { get; set; }
        public Nullable<System.DateTime> Edate { get; set; }
        /// <summary>
        /// Dept1, Categ1 and Total1 parallel Dept2, Categ2 and Total2 as two slots; nothing here
        /// ties a slot together or checks it.
        /// </summary>
        public string Dept1 { get; set; }
        public string Dept2 { get; set; }
        public string Categ1 { get; set; }
        public string Categ2 { get; set; }
        public Nullable<int> Total1 { get; set; }
        public Nullable<int> Total2 { get; set; }
    }
}
