namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// A proposed week of a department template waiting for approval.
    /// </summary>
    public class ApprovalQueue
    {
        public int ID { get; set; }
        public System.DateTime WeekStart { get; set; }
        public int TemplateId { get; set; }
        public int DepartmentId { get; set; }
        public int CreatedBy { get; set; }
        public System.DateTime CreatedDateTime { get; set; }

        public virtual User User { get; set; }
    }
}
