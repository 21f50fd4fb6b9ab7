namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// A named mail template; UpdatedBy is the user who last edited it.
    /// </summary>
    public class EmailTemplate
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
