/*
 * A count tallied against one equipment name for equipment statistics.
 */
namespace MelnoLio.Abstraction.Reports
{
    public interface IEquipmentStatistics
    {
        string EquipmentName { get; set; }
        int Count { get; set; }
    }
}
