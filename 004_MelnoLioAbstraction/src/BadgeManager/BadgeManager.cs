/*
 * Mutable implementation of IBadgeManager. BID and ADPFileNumber are nullable ints, while BadgeID
 * and EmployeeID are strings.
 */
namespace MelnoLio.Abstraction.BadgeManager
{
    public class BadgeManager : IBadgeManager
    {
        public int? BID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public int? ADPFileNumber { get; set; }
        public string BadgeID { get; set; }

        public string EmployeeID { get; set; }
    }
}
