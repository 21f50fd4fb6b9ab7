/*
 * Validates a proposed schedule entry: the shift and user ids must be set and both dates present.
 * IsValid rejects null before running the rules.
 */
using MelnoLio.Abstraction.ScheduleProposal;
using FluentValidation;
using FluentValidation.Results;
using System;

namespace MelnoLio.Validator
{
    public class ScheduleProposalValidator : AbstractValidator<IProposedScheduleEntry>, IValidator<IProposedScheduleEntry>
    {
        public ScheduleProposalValidator()
        {
            RuleFor(p => p.ShiftID).NotEmpty();
            RuleFor(p => p.UserID).NotEmpty();
            // The end date is read from the same entry, and equal dates pass, so an entry starting
            // and ending on one day is accepted.
            RuleFor(p => p.StartDate).NotEmpty().LessThanOrEqualTo(p => p.EndDate);
            RuleFor(p => p.EndDate).NotEmpty();
        }

        public void IsValid(IProposedScheduleEntry proposedScheduleEntry)
        {
            if (proposedScheduleEntry == null)
                throw new ArgumentNullException("proposedScheduleEntry");
            this.ValidateAndThrow(proposedScheduleEntry);
        }
    }
}
