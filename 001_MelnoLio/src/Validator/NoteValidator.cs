/*
 * Requires a note to have text, an employee id and a user id. IsValid throws ArgumentNullException
 * for null, then lets ValidateAndThrow throw for any rule that fails.
 */
using MelnoLio.Abstraction.Employee;
using FluentValidation;
using FluentValidation.Results;
using System;

namespace MelnoLio.Validator
{
    public class NoteValidator : AbstractValidator<INote>, IValidator<INote>
    {
        public NoteValidator()
        {
            RuleFor(p => p.NoteText).NotEmpty();
            RuleFor(p => p.EmployeeID).NotEmpty();
            RuleFor(p => p.UserID).NotEmpty();
        }

        public void IsValid(INote note)
        {
            if (note == null)
                throw new ArgumentNullException("note");
            this.ValidateAndThrow(note);
        }
    }
}
