/*
 * Checks a schedule template: a name of 1 to 255 characters, a positive department id and an end
 * date not before the start. IsValid throws on null or a failed rule.
 */
using MelnoLio.Abstraction.ScheduleTemplate;
using FluentValidation;
using FluentValidation.Results;
using System;

namespace MelnoLio.Validator
{
    public class ScheduleTemplateValidator : AbstractValidator<IScheduleTemplate>, IValidator<IScheduleTemplate>
    {
        public ScheduleTemplateValidator()
        {
            // WithMessage binds to the check just before it, so only a Length failure shows this
            // text.
            RuleFor(p => p.TemplateName).NotEmpty().Length(1, 255).WithMessage("Template name is mandatory and should be between length of 1 and 255");
            RuleFor(p => p.DepartmentId).GreaterThan(0);
            RuleFor(p => p.EndDate).GreaterThanOrEqualTo(p => p.StartDate);
        }

        public void IsValid(IScheduleTemplate template)
        {
            if (template == null)
                throw new ArgumentNullException("template");
            this.ValidateAndThrow(template);
        }
    }
}
