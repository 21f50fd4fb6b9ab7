/*
 * Has the same members as the template repository plus Process. Process takes a template id and a
 * data object and returns an ITemplate.
 */
using System.Collections.Generic;

namespace MelnoLio.Abstraction.EmailService
{
    public interface ITemplateService
    {
        ITemplate Get(int templateId);
        void Add(ITemplate template);
        ITemplate UpdateEmailTemplate(int templateId, Template template);
       
        ITemplate Process(int templateId, object data);
        List<ITemplate> GetEmailTemplates();
        bool ResetTemplate(int templateId, int userId);
    }
}
