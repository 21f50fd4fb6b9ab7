/*
 * A note on a CRF record. The author is held both as an optional user ID and as text in
 * strCreatedBy, and Note has no empty default, unlike Value.
 */
using System;

namespace MelnoLio.Abstraction.EmployeePortal
{
    public class CRFNote : ICRFNote
    {
        public int Id { get; set; }
        public int CRFId { get; set; }
        public string Value { get; set; } = string.Empty;
        public string Note { get; set; }
        public DateTime? CreatedOn { get; set; }
        public string strCreatedBy { get; set; }
        public int? CreatedBy { get; set; }
    }
}
