using MelnoLio.Abstraction.EmailService;
using FluentValidation;
using System;

namespace MelnoLio.Validator
{
    /// <summary>
    /// This class contains methods for email template validator
    /// </summary>
    public class EmailTemplateValidator : AbstractValidator<ITemplate>, IValidator<ITemplate>
    {
        /// <summary>
        /// This constructor initialiaze instance of Email Template
        /// </summary>
        public EmailTemplateValidator()
        {
            // Subject must be 1 to 250 characters. The message says 500, but the limit enforced is
            // 250. The same message is used for the empty case and the length case.
            RuleFor(p => p.Subject).NotEmpty().NotNull().WithMessage("Email subject is mandatory and should be between length of 1 and 500 characters").Length(1, 250).WithMessage("Email subject is mandatory and should be between length of 1 and 500 characters");
            RuleFor(p => p.Body).NotEmpty().NotNull().WithMessage("Email body is a mandatory field and cannot be empty");
            // NotEmpty already fails on 0, and GreaterThan(0) also rejects negative ids. NotNull
            // adds nothing for a non-null id.
            RuleFor(p => p.EmailTemplateId).NotEmpty().NotNull().WithMessage("EmailTemplateId is a mandatory field").GreaterThan(0).WithMessage("EmailTemplateId is a mandatory field");
        }

        /// <summary>
        /// This method is used to validate email template
        /// </summary>
        /// <param name="emailTemplate"></param>
        public void IsValid(ITemplate emailTemplate)
        {
            // Null is rejected before validation. UpdateEmailTemplate has already checked for null
            // by this point.
            if (emailTemplate == null) throw new ArgumentNullException(nameof(emailTemplate));
            this.ValidateAndThrow(emailTemplate);
        }

    }
}
