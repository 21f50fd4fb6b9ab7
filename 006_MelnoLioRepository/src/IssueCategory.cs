/*
 * Holds one issue category: its id, its shift type via ShiftTypeId, its names and optional flags,
 * plus the IssueCategoryReason join rows and PunchIssue records tied to it.
 */
using System;
using System.Collections.Generic;
 
namespace MelnoLio.Repository
{
    public partial class IssueCategory
    {
        public IssueCategory()
        {
            // Both collections start empty rather than null, so new instances can be enumerated or
            // added to at once.
            this.IssueCategoryReasons = new HashSet<IssueCategoryReason>();
            this.PunchIssues = new HashSet<PunchIssue>();
        }
    
        public int IssueCategoryId { get; set; }
        public int ShiftTypeId { get; set; }
        public string TypeName { get; set; }
        public string DisplayName { get; set; }
        public Nullable<bool> HasDetail { get; set; }
        public Nullable<bool> IsActive { get; set; }
    
        public virtual ShiftType ShiftType { get; set; }
        public virtual ICollection<IssueCategoryReason> IssueCategoryReasons { get; set; }
        public virtual ICollection<PunchIssue> PunchIssues { get; set; }
    }

}
