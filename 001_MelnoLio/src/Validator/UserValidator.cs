/*
 * Validates a user's first and last name (up to 255 characters), username (up to 20) and email (up
 * to 200, in email form). Each check carries its own message. IsValid rejects null before
 * validating.
 */
using MelnoLio.Abstraction.UserManagement;
using FluentValidation;
using FluentValidation.Results;
using System;

namespace MelnoLio.Validator
{
    public class UserValidator : AbstractValidator<IUser>, IValidator<IUser>
    {
        public UserValidator()
        {
            RuleFor(p => p.FirstName).NotEmpty().WithMessage("First name is mandatory").Length(1, 255).WithMessage("First name length should be between 1 and 255 characters");
            RuleFor(p => p.LastName).NotEmpty().WithMessage("Last name is mandatory").Length(1, 255).WithMessage("Last name length should be between 1 and 255 characters");
            RuleFor(p => p.UserName).NotEmpty().WithMessage("Username is mandatory").Length(1, 20).WithMessage("Username length should be between 1 and 20 characters");
            // Each WithMessage follows its own check, so a 250-character email fails Length with
            // the 200-character text. By default, the later checks in the chain still run after
            // one fails.
            RuleFor(p => p.Email).NotEmpty().WithMessage("Email is mandatory").Length(1, 200).WithMessage("Email address must be less then 200 characters").EmailAddress().WithMessage("Not a valid email address");
        }

        public void IsValid(IUser user)
        {
            if (user == null)
                throw new ArgumentNullException("user");
            this.ValidateAndThrow(user);
        }
    }
}
