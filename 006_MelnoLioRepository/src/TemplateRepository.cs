/*
 * Reads active email templates from the HRMSEntities context, resets a template's subject and body
 * to its stored default, and overwrites a template with edited values. Each read copies the stored
 * row into a Template and resolves the UpdatedBy user id to a "FirstName LastName" display string.
 * All methods share the one injected context, and the write methods persist through its
 * SaveChanges.
 */
using System.Collections.Generic;
using System.Linq;
using MelnoLio.Abstraction.EmailService;
using System;

namespace MelnoLio.Repository
{
    public class TemplateRepository : ITemplateRepository
    {
        /// <summary>
        /// Every query and save in this repository goes through this one context.
        /// </summary>
        private readonly HRMSEntities _context;

        public TemplateRepository(HRMSEntities context)
        {
            _context = context;
        }

        public void Add(ITemplate template)
        {
            // Templates can only be read, reset or updated here, so this always throws.
            throw new NotSupportedException("Adding email templates is not supported.");
        }

        public ITemplate Get(int templateId)
        {
            if (templateId <= 0)
            {
                throw new ArgumentException("TemplateId should not be less then or equal to 0");
            }
            //load email template
            EmailTemplate template = _context.EmailTemplates.FirstOrDefault(t => t.EmailTemplateId == templateId && t.IsActive == true);

            if (template == null)
            {
                throw new NullReferenceException("No such template found in a system");
            }

            User user = _context.Users.FirstOrDefault(u => u.UserID == template.UpdatedBy);
            // Stays empty when the UpdatedBy id matches no user, so a missing user never causes an
            // exception.
            string updatedBy = string.Empty;
            if (user != null)
            {
                updatedBy = user.FirstName + " " + user.LastName;
            }

            Template emailTemplate = new Template
            {
                EmailTemplateId = template.EmailTemplateId,
                TemplateName = template.TemplateName,
                Body = template.EmailBody,
                Subject = template.EmailSubject,
                UserId = template.UpdatedBy,
                UpdatedBy = updatedBy,
                UpdatedOn = template.UpdatedOn,
                IsActive = template.IsActive
            };

            return emailTemplate;
        }

        public List<ITemplate> GetEmailTemplates()
        {
            List<ITemplate> templates = new List<ITemplate>();

            List<EmailTemplate> emailTemplates = _context.EmailTemplates.Where(t => t.IsActive == true).ToList();

            // An empty result throws instead of returning an empty list, so callers must expect an
            // exception when no template is active.
            if (emailTemplates == null || emailTemplates.Count == 0)
            {
                throw new NullReferenceException("No email templates available");
            }

            foreach (EmailTemplate template in emailTemplates)
            {
                // Each template runs its own user lookup, so n active templates mean n extra
                // queries.
                User user = _context.Users.FirstOrDefault(u => u.UserID == template.UpdatedBy);
                string updatedBy = string.Empty;
                if (user != null)
                {
                    updatedBy = user.FirstName + " " + user.LastName;
                }


                Template emailTemplate = new Template
                {
                    EmailTemplateId = template.EmailTemplateId,
                    TemplateName = template.TemplateName,
                    Body = template.EmailBody,
                    Subject = template.EmailSubject,
                    UserId = template.UpdatedBy,
                    UpdatedBy = updatedBy,
                    UpdatedOn = template.UpdatedOn,
                    IsActive = template.IsActive
                };

                templates.Add(emailTemplate);
            }

            return templates;
        }

        public bool ResetTemplate(int templateId, int userId)
        {
            //result variable
            bool result = false;

            if (templateId <= 0)
            {
                // Both keys reject zero and negatives before any query is made.
                throw new KeyNotFoundException("EmailTemplateId should not be less than equal to 0.");
            }

            if (userId <= 0)
            {
                throw new KeyNotFoundException("UserId should not be less than equal to 0.");
            }


            //fetch the template
            EmailTemplate template = _context.EmailTemplates.Find(templateId);

            if (template == null)
            {
                throw new NullReferenceException("No such template found in a system");
            }


            // The default row is looked up with the same key as the template, so the two tables
            // must share EmailTemplateId values.
            EmailTemplateDefault emailTemplateDefault = _context.EmailTemplateDefaults.Find(templateId);

            if (emailTemplateDefault == null)
            {
                throw new NullReferenceException("No such template found in a system");
            }

            template.EmailSubject = emailTemplateDefault.EmailSubject;
            template.EmailBody = emailTemplateDefault.EmailBody;
            template.UpdatedBy = userId;
            template.UpdatedOn = DateTime.Now;

            _context.SaveChanges();
            // Reached only after a successful save; every failure path throws, so this method
            // never returns false.
            result = true;

            return result;
        }

        public ITemplate UpdateEmailTemplate(int templateId, Template template)
        {
            // The null check runs before the id check, so a null template with id 0 reports the
            // null template.
            if (template == null)
            {
                throw new KeyNotFoundException("Template should not be null.");
            }

            if (templateId <= 0)
            {
                throw new KeyNotFoundException("TemplateId should not be less than equal to 0.");
            }

            //fetch the template
            EmailTemplate emailTemplate = _context.EmailTemplates.FirstOrDefault(t => t.EmailTemplateId == templateId);

            // When no row matches, nothing changes, yet SaveChanges still runs and the input is
            // returned as if the update worked.
            if (emailTemplate != null)
            {
                emailTemplate.EmailSubject = template.Subject;
                emailTemplate.EmailBody = template.Body;
                emailTemplate.UpdatedBy = template.UserId;
                emailTemplate.UpdatedOn = DateTime.Now;
                emailTemplate.IsActive = template.IsActive;
            }
            _context.SaveChanges();

            // Returns the caller's object, not the stored row, so its UpdatedOn is not the time
            // just written.
            return template;
        }
    }
}
