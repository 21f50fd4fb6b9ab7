using System;
using MelnoLio.Abstraction.Employee;
using FluentValidation;

namespace MelnoLio.Validator
{
    /// <summary>
    /// This class contains methods for employee validator
    /// </summary>
    public class EmployeeValidator : AbstractValidator<IEmployee>, IValidator<IEmployee>
    {
        /// <summary>
        /// This constructor is used to initialize instance of employee
        /// </summary>
        public EmployeeValidator()
        {
            // FirstName and LastName must be present, at most 255 characters, and not whitespace
            // only.
            RuleFor(p => p.FirstName).NotEmpty();
            RuleFor(p => p.FirstName).Length(1, 255);
            // A null MiddleName passes, because Length skips null. An empty string fails, because
            // the minimum is 1.
            RuleFor(p => p.MiddleName).Length(1,255);
            RuleFor(p => p.LastName).NotEmpty();
            RuleFor(p => p.LastName).Length(1, 255);
            RuleFor(p => p.Rating).NotEmpty();
            // NotEmpty is the only SSN rule. Format and length are not checked.
            RuleFor(p => p.SSN).NotEmpty();
            RuleFor(p => p.DOB).NotEmpty();
            RuleFor(p => p.DateOfHire).NotEmpty();
            // A MaxHoursPerWeek of 0 counts as empty and fails.
            RuleFor(p => p.MaxHoursPerWeek).NotEmpty();
            RuleFor(p => p.Gender).NotEmpty();
            // This repeats the earlier Rating rule, so an empty Rating is reported twice.
            RuleFor(p => p.Rating).NotEmpty();
            RuleFor(p => p.ADPFileNo).NotEmpty();
            RuleFor(p => p.ADPStatus).NotEmpty();

        }

        /// <summary>
        /// This method is use to validate employee
        /// </summary>
        /// <param name="employee"></param>
        public void IsValid(IEmployee employee)
        {
            if (employee == null) throw new ArgumentNullException(nameof(employee));
            this.ValidateAndThrow(employee);
        }

    }
}
