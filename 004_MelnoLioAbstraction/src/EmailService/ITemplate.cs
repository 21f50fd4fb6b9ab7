/*
 * Defines an email template with a name, subject and body. Its updater is held twice: as a
 * nullable user id and as a string UpdatedBy.
 */
using System;

namespace MelnoLio.Abstraction.EmailService
{
    public interface ITemplate
    {
        int EmailTemplateId { get; set; }
        string TemplateName { get; set; }
        string Subject { get; set; }
        string Body { get; set; }
        Nullable<int> UserId { get; set; }
        string UpdatedBy { get; set; }
        Nullable<System.DateTime> UpdatedOn { get; set; }
        Nullable<bool> IsActive { get; set; }
    }
}
