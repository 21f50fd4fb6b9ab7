using FluentValidation;
using MelnoLio.Abstraction.ScheduleProposal;
using System;

namespace MelnoLio.Validator
{
    /// <summary>
    /// This class contains methods for approval queue validator
    /// </summary>
    public class ApprovalQueueValidator : AbstractValidator<IApprovalQueue>, IValidator<IApprovalQueue>
    {
        /// <summary>
        /// This constructor initialize instance of Approval queue
        /// </summary>
        public ApprovalQueueValidator()
        {
            // In FluentValidation, NotEmpty also rejects the default value, so an id of 0 fails.
            RuleFor(p => p.TemplateId).NotEmpty();
            RuleFor(p => p.DepartmentId).NotEmpty();
            // A WeekStart equal to default(DateTime) counts as empty and fails.
            RuleFor(p => p.WeekStart).NotEmpty();
        }

        /// <summary>
        /// This method is use to validate approval queue
        /// </summary>
        /// <param name="approvalQueue"></param>
        public void IsValid(IApprovalQueue approvalQueue)
        {
            // ValidateAndThrow cannot take a null instance, so null is caught here with a clear
            // parameter name.
            if (approvalQueue == null) throw new ArgumentNullException(nameof(approvalQueue));
            this.ValidateAndThrow(approvalQueue);
        }

    }
}
