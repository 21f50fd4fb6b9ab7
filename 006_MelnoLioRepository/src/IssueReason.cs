/*
 * Holds one issue reason's text and reaches its categories through IssueCategoryReason join rows
 * and the PunchIssue records that cite it.
 */
using System.Collections.Generic;
 
namespace MelnoLio.Repository
{
    public partial class IssueReason
    {
        public IssueReason()
        {
            // Both sets start empty rather than null.
            this.IssueCategoryReasons = new HashSet<IssueCategoryReason>();
            this.PunchIssues = new HashSet<PunchIssue>();
        }
    
        public int IssueReasonId { get; set; }
        public string Description { get; set; }
    
        public virtual ICollection<IssueCategoryReason> IssueCategoryReasons { get; set; }
        public virtual ICollection<PunchIssue> PunchIssues { get; set; }
    }

}
