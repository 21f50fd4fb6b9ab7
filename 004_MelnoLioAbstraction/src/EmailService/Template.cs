/*
 * An e-mail template row: its name, subject and body, and who last updated it and when; IsActive
 * is nullable.
 */
using System;

namespace MelnoLio.Abstraction.EmailService
{
    public class Template : ITemplate
    {
        public int EmailTemplateId { get; set; }
        public string TemplateName { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public Nullable<int> UserId { get; set; }
        public string UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedOn { get; set; }
        /// <summary>
        /// Three states: null, true or false.
        /// </summary>
        public Nullable<bool> IsActive { get; set; }
    }
}
