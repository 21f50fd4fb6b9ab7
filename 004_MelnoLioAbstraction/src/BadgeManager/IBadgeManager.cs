/*
 * Defines the badge record shape; the lookup and verify calls take its string BadgeID.
 */
namespace MelnoLio.Abstraction.BadgeManager
{
    public interface IBadgeManager
    {
        int? BID { get; set; }
        string FirstName { get; set; }
        string LastName { get; set; }
        int? ADPFileNumber { get; set; }
        string BadgeID { get; set; }
        string EmployeeID { get; set; }
    }
}
