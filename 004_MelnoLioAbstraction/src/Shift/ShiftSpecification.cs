/*
 * Id and name pair for a shift specification.
 */
namespace MelnoLio.Abstraction.Shift
{
    public class ShiftSpecification: IShiftSpecification
    {
        public int ShiftSpecificationId { get; set; }
        public string ShiftSpecificationName { get; set; }
    }
}
