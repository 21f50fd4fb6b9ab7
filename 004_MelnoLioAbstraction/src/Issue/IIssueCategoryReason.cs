/*
 * Join row that links an issue category id to an issue reason id.
 */
namespace MelnoLio.Abstraction.Issue
{
    public interface IIssueCategoryReason
    {
        int Id { get; set; }

        int IssueCategoryId { get; set; }
        
        int IssueReasonId { get; set; }
    }
}
