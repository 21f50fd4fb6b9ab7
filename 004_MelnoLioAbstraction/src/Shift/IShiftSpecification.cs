/*
 * A named shift specification. IShiftTiming rows point to it through ShiftSpecificationId.
 */
namespace MelnoLio.Abstraction.Shift
{
    public interface IShiftSpecification
    {
        int ShiftSpecificationId { get; set; }
        string ShiftSpecificationName { get; set; }
    }
}
