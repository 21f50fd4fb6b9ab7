/*
 * Checks a vacation request: both dates set, neither before today, and the end not before the
 * start's day. IsValid throws on null or any failed rule.
 */
using MelnoLio.Abstraction.Employee;
using FluentValidation;
using FluentValidation.Results;
using System;

namespace MelnoLio.Validator
{
    public class VacationValidator : AbstractValidator<IVacation>, IValidator<IVacation>
    {
        public VacationValidator()
        {
            // Today's date is read when each request is checked.
            RuleFor(p => p.StartDate).NotEmpty().GreaterThanOrEqualTo(p => DateTime.Now.Date);
            // Comparing with StartDate.Date lets an end earlier on the same day pass, e.g. a start
            // at 15:00 and an end at 09:00 on that date.
            RuleFor(p => p.EndDate).NotEmpty().GreaterThanOrEqualTo(p => DateTime.Now.Date).GreaterThanOrEqualTo(p => p.StartDate.Date);
        }

        public void IsValid(IVacation vacation)
        {
            if (vacation == null)
                throw new ArgumentNullException("vacation");
            this.ValidateAndThrow(vacation);
        }
    }
}
