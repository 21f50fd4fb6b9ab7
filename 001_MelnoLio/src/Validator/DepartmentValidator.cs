using System;
using MelnoLio.Abstraction.Department;
using FluentValidation;

namespace MelnoLio.Validator
{
    /// <summary>
    /// This class contains methods for department validation
    /// </summary>
    public class DepartmentValidator :  AbstractValidator<IDepartment>, IValidator<IDepartment>
    {
        /// <summary>
        /// This constructor initialiazes instance of Department
        /// </summary>
        public DepartmentValidator()
        {
            // NotEmpty rejects null, empty and whitespace-only names. The Length rule then caps
            // the name at 255 characters.
            RuleFor(p => p.DepartmentName).NotEmpty();
            RuleFor(p => p.DepartmentName).Length(1, 255);
            // The ADPCode may be any non-empty value, with no length limit.
            RuleFor(p => p.ADPCode).NotEmpty();

        }

        /// <summary>
        /// This method is used to validate deparment
        /// </summary>
        /// <param name="department"></param>
        public void IsValid(IDepartment department)
        {
            // This checks for null before ValidateAndThrow, as the other validators do.
            if (department == null) throw new ArgumentNullException(nameof(department));
            this.ValidateAndThrow(department);
        }

	}
}
