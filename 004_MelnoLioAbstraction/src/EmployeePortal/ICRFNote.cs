/*
 * Contract for a note on a CRF record. The creator appears both as the nullable int CreatedBy and
 * as the string strCreatedBy.
 */
using System;

namespace MelnoLio.Abstraction.EmployeePortal
{
   public interface ICRFNote
    {


        int Id { get; set; }
        int CRFId { get; set; }
        string Note { get; set; }
        string Value { get; set; }
        DateTime? CreatedOn { get; set; }
        string strCreatedBy { get; set; }
        int? CreatedBy { get; set; }
    }
}
