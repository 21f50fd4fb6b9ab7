using MelnoLio.Abstraction.EmailService;
using System;
using System.Collections.Generic;
using MelnoLio.Validator;
using HandlebarsDotNet;

namespace MelnoLio
{
    /// <summary>
    ///  This class contains methods for managing email templete
    /// </summary>
    public class TemplateService : ITemplateService
    {
        /// <summary>
        /// Unlike the other services, this field is not readonly, but it is only assigned in the
        /// constructor.
        /// </summary>
        private ITemplateRepository _repository;

        /// <summary>
        /// This constructor initialises a new instance of TemplateService.
        /// </summary>
        public TemplateService(ITemplateRepository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// This is shared by all instances and used only by UpdateEmailTemplate.
        /// </summary>
        private static EmailTemplateValidator EmailTemplateValidator { get; } = new EmailTemplateValidator();

        /// <summary>
        /// This method is use to get details about email template
        /// </summary>
        /// <param name="templateId"></param>
        /// <returns></returns>
        public ITemplate Get(int templateId)
        {
            if (templateId <= 0)
            {
                throw new ArgumentException("TemplateId should not be less then or equal to 0");
            }

            return _repository.Get(templateId);
        }

        /// <summary>
        /// This method is use to add email template
        /// </summary>
        /// <param name="template"></param>
        public void Add(ITemplate template)
        {
            _repository.Add(template);
        }

        /// <summary>
        /// This method is use to process email template
        /// </summary>
        /// <param name="templateId"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public ITemplate Process(int templateId, object data)
        {
            // This repeats the check in Get, so the ArgumentException is raised before any
            // repository call.
            if (templateId <= 0)
            {
                throw new ArgumentException("TemplateId should not be less then or equal to 0");
            }

            // The template returned by Get is changed in place and handed back. If the repository
            // caches instances, the cached copy would hold the filled text.
            ITemplate template = Get(templateId);
            // A blank subject is left as it is, not compiled. The body is compiled regardless, so
            // a null body reaches Handlebars.Compile.
            if (!string.IsNullOrWhiteSpace(template.Subject))
                template.Subject = Handlebars.Compile(template.Subject)(data);
            // Placeholders are filled from the properties of data. Handlebars renders names
            // missing from data as empty text.
            template.Body = Handlebars.Compile(template.Body)(data);
            return template;
        }

        /// <summary>
        /// This methos is use to get list of all email templates
        /// </summary>
        /// <returns></returns>
        public List<ITemplate> GetEmailTemplates()
        {
            return _repository.GetEmailTemplates();
        }

        /// <summary>
        /// This method is use to update details about email template
        /// </summary>
        /// <param name="templateId"></param>
        /// <param name="template"></param>
        /// <returns></returns>
        public ITemplate UpdateEmailTemplate(int templateId, Template template)
        {
            // A null template is reported before a bad id. Both use KeyNotFoundException.
            if (template == null)
            {
                throw new KeyNotFoundException("EmailTemplate should not be null.");
            }
            if (templateId <= 0)
            {
                throw new KeyNotFoundException("EmailTemplateId should not be less than equal to 0.");
            }

            // The validator also requires EmailTemplateId above 0 on the object itself, separate
            // from the templateId argument.
            EmailTemplateValidator.IsValid(template);

            return _repository.UpdateEmailTemplate(templateId, template);
        }

        /// <summary>
        /// This method is use to reset email template
        /// </summary>
        /// <param name="templateId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public bool ResetTemplate(int templateId, int userId)
        {
            return _repository.ResetTemplate(templateId, userId);
        }

    }
}
