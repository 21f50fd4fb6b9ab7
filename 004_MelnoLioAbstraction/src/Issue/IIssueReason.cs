/*
 * Contract for an issue reason: an id and its description.
 */
namespace MelnoLio.Abstraction.Issue
{
    public interface IIssueReason
    {
        int IssueReasonId { get; set; }

        string Description { get; set; }
    }
}
