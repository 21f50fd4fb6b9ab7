/*
 * An equipment name with a nullable total of unreturned items.
 */
namespace MelnoLio.Abstraction.Reports
{
    public interface IUnreturnedTotalbyitem
    {
        string EquipmentName { get;  set; }
        int? ItemTotal { get;  set; }
    }
}
