/*
 * Declares template storage: get by id, add, list, update by id with a concrete Template, and
 * reset by id for a given user.
 */
using System.Collections.Generic;

namespace MelnoLio.Abstraction.EmailService
{
    public interface ITemplateRepository
    {
        ITemplate Get(int templateId);
        void Add(ITemplate template);
        List<ITemplate> GetEmailTemplates();
        ITemplate UpdateEmailTemplate(int templateId, Template template);
        bool ResetTemplate(int templateId, int userId);
    }
}
