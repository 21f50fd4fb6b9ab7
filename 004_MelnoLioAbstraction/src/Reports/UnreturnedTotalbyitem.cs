/*
 * Pairs an equipment name with a nullable item total.
 */
namespace MelnoLio.Abstraction.Reports
{
    public class UnreturnedTotalbyitem : IUnreturnedTotalbyitem
    {
        public string EquipmentName { get; set; }
        public int? ItemTotal { get; set; }
    }
}
