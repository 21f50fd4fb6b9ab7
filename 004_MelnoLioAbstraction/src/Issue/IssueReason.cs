/*
 * Lookup pair of an issue reason ID and its description.
 */
namespace MelnoLio.Abstraction.Issue
{
  public class IssueReason : IIssueReason
    {
        public int IssueReasonId { get; set; }
        public string Description { get; set; }
    }
}
