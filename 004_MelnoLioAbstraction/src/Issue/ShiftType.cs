/*
 * Lookup pair of a shift type ID and its name.
 */
namespace MelnoLio.Abstraction.Issue
{
    public class ShiftType : IShiftType
    {
        public int ShiftTypeId { get; set; }
        public string ShiftTypeName { get; set; }
    }
}
