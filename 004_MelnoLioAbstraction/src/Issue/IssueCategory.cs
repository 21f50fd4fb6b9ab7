/*
 * Issue category tied to a ShiftTypeId, with internal and display names and nullable HasDetail and
 * IsActive flags.
 */
namespace MelnoLio.Abstraction.Issue
{
    public class IssueCategory : IIssueCategory
    {
        public int IssueCategoryId { get; set; }
        public int ShiftTypeId { get; set; }
        public string TypeName { get; set; }
        public string DisplayName { get; set; }
        public bool? HasDetail { get; set; }
        public bool? IsActive { get; set; }
    }
}
