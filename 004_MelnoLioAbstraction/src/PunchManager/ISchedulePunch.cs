/*
 * Contract for a schedule punch row in which every field except SchedulePunchID is nullable or a
 * string.
 */
using System;

namespace MelnoLio.Abstraction.PunchManager
{
    public interface ISchedulePunch
    {
        int SchedulePunchID { get; set; }
        Nullable<int> ADPFileNo { get; set; }
        Nullable<int> ShID { get; set; }
        Nullable<int> PunchOrder { get; set; }
        /// <summary>
        /// ATime and Rtime are nullable ints, separate from the DateTime members ADate and Rdate.
        /// </summary>
        Nullable<int> ATime { get; set; }
        Nullable<int> Rtime { get; set; }
        Nullable<bool> Schtr { get; set; }
        string PType { get; set; }
        Nullable<int> ExpID { get; set; }
        string Origin { get; set; }
        Nullable<System.DateTime> ADate { get; set; }
        Nullable<System.DateTime> Rdate { get; set; }
        Nullable<int> ShHrs { get; set; }
        Nullable<int> PnCnt { get; set; }
        Nullable<System.DateTime> SDate { get; set; }
        Nullable<System.DateTime> Edate { get; set; }
        /// <summary>
        /// Two parallel sets follow: Dept1, Categ1 and Total1 beside Dept2, Categ2 and Total2.
        /// </summary>
        string Dept1 { get; set; }
        string Dept2 { get; set; }
        string Categ1 { get; set; }
        string Categ2 { get; set; }
        Nullable<int> Total1 { get; set; }
        Nullable<int> Total2 { get; set; }
    }
}
