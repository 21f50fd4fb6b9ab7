/*
 * Names a shift type by id and name and collects the issue categories and punch issues that refer
 * to it. The constructor starts both collections empty, so additions need no null check.
 */
namespace MelnoLio.Repository
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Whether an issue concerns checking in or checking out.
    /// </summary>
    public class ShiftType
    {
        public ShiftType()
        {
            this.IssueCategories = new HashSet<IssueCategory>();
            this.PunchIssues = new HashSet<PunchIssue>();
        }

        public int ShiftTypeId { get; set; }
        public string ShiftTypeName { get; set; }

        public virtual ICollection<IssueCategory> IssueCategories { get; set; }
        public virtual ICollection<PunchIssue> PunchIssues { get; set; }
    }
}
