namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// The stock copy of a mail template, sharing its EmailTemplateId, used to reset it.
    /// </summary>
    public class EmailTemplateDefault
    {
        public int EmailTemplateId { get; set; }
        public string TemplateName { get; set; }
        public string EmailSubject { get; set; }
        public string EmailBody { get; set; }
        public Nullable<bool> IsActive { get; set; }
        public Nullable<int> UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedOn { get; set; }

        public virtual User User { get; set; }
    }
}
