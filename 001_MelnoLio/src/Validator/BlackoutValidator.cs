using System;
using MelnoLio.Abstraction.Employee;
using FluentValidation;

namespace MelnoLio.Validator
{
    /// <summary>
    /// This class contains methods for Blackout validator
    /// </summary>
    public class BlackoutValidator : AbstractValidator<IBlackout>, IValidator<IBlackout>
    {
        /// <summary>
        /// This constructor initialiaze instance of Blackout
        /// </summary>
        public BlackoutValidator()
        {
        }

        /// <summary>
        /// This method is use to validate Blackout
        /// </summary>
        /// <param name="blackout"></param>
        public void IsValid(IBlackout blackout)
        {
            // There are no rules, so any non-null blackout passes. Only null is rejected.
            if (blackout == null) throw new ArgumentNullException(nameof(blackout));
            // With no rules, this call can never throw a ValidationException.
            this.ValidateAndThrow(blackout);
        }
    }
}
