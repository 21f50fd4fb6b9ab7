/*
 * Stores an applicant's service answers, linked to CRFPersonalDetail by CRFId and held in its
 * CRFMilitaryServices collection.
 */
using System;

namespace MelnoLio.Repository
{
    public class CRFMilitaryService
    {
        public int Id { get; set; }
        public int CRFId { get; set; }
        /// <summary>
        /// Non-nullable, so a new row starts as false.
        /// </summary>
        public bool IsUSMilitary { get; set; }
        public string Branch { get; set; }
        public Nullable<System.DateTime> DateEntered { get; set; }
        public string TypeOfDischarge { get; set; }
        public string ADP { get; set; }
        public string DCJS { get; set; }
        public string LetterSent { get; set; }
    
        public virtual CRFPersonalDetail CRFPersonalDetail { get; set; }
    }
}
