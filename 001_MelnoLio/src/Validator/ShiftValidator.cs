/*
 * Checks a shift: a name of 1 to 255 characters, a positive template id, a rating and a non-empty
 * DaysOfWeek. IsValid throws ArgumentNullException for null, then lets ValidateAndThrow throw on
 * any failed rule.
 */
using MelnoLio.Abstraction.Shift;
using FluentValidation;
using FluentValidation.Results;
using System;

namespace MelnoLio.Validator
{
    public class ShiftValidator : AbstractValidator<IShift>, IValidator<IShift>
    {
        public ShiftValidator()
        {
            RuleFor(p => p.ShiftName).NotEmpty().NotNull().Length(1,255).WithMessage("Shift name is mandatory and should be between length of 1 and 255");
            // The message attaches only to NotNull, so a template id of 0 fails GreaterThan with
            // the library's default text.
            RuleFor(p => p.TemplateId).GreaterThan(0).NotNull().WithMessage("Template is mandatory");
            RuleFor(p => p.Rating).NotEmpty().NotNull().WithMessage("Rating is mandatory");
            RuleFor(p => p.DaysOfWeek).NotEmpty().NotNull().WithMessage("Provide at least one day of week");
        }
        
        private bool IsValidTimeRange(IShift shift)
        {
            return true;
        }

        public void IsValid(IShift shift)
        {
            if (shift == null)
                throw new ArgumentNullException("shift");
            this.ValidateAndThrow(shift);
        }
    }
}
