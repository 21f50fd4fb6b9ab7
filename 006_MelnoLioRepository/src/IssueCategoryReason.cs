/*
 * Links one IssueCategory to one IssueReason, by id pair and navigation property, so categories
 * and reasons can relate many-to-many.
 */
namespace MelnoLio.Repository
{
    public partial class IssueCategoryReason
    {
        public int Id { get; set; }
        public int IssueCategoryId { get; set; }
        public int IssueReasonId { get; set; }
    
        public virtual IssueCategory IssueCategory { get; set; }
        public virtual IssueReason IssueReason { get; set; }
    }
}
