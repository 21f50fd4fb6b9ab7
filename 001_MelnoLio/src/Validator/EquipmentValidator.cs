/*
 * Checks equipment with FluentValidation: a name of 1 to 255 characters and a positive category
 * id. IsValid throws ArgumentNullException for null, otherwise ValidateAndThrow throws when a rule
 * fails.
 */
using MelnoLio.Abstraction.Equipment;
using FluentValidation;
using FluentValidation.Results;
using System;

namespace MelnoLio.Validator
{
    public class EquipmentValidator : AbstractValidator<IEquipment>, IValidator<IEquipment>
    {
        public EquipmentValidator()
        {
            RuleFor(p => p.EquipmentName).NotEmpty().Length(1, 255);
            RuleFor(p => p.CategoryId).NotEmpty().NotNull().GreaterThan(0);
        }

        public void IsValid(IEquipment equipment)
        {
            if (equipment == null)
                throw new ArgumentNullException("equipment");
            this.ValidateAndThrow(equipment);
        }
    }
}
