/*
 * Contract for an issue category tied to a shift type. It has a type name, a display name and
 * nullable HasDetail and IsActive flags.
 */
using System;

namespace MelnoLio.Abstraction.Issue
{
    public interface IIssueCategory
    {
        int IssueCategoryId { get; set; }

        int ShiftTypeId { get; set; }

        string TypeName { get; set; }

        string DisplayName { get; set; }

        Nullable<bool> HasDetail { get; set; }

        Nullable<bool> IsActive { get; set; }
    }
}
