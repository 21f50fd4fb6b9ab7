/*
 * Join row linking one issue category to one issue reason.
 */
namespace MelnoLio.Abstraction.Issue
{
    public class IssueCategoryReason : IIssueCategoryReason
    {
        public int Id { get; set; }
        public int IssueCategoryId { get; set; }
        public int IssueReasonId { get; set; }
    }
}
