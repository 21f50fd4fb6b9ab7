/*
 * Pairs an equipment name with an integer count.
 */
namespace MelnoLio.Abstraction.Reports
{
   public  class EquipmentStatistics : IEquipmentStatistics
    {
        public string EquipmentName { get; set; }
        public int Count { get; set; }
    }
}
