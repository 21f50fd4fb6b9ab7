/*
 * Contract for one reference in a CRF record, with the phone as a nullable long and a free-text
 * RefType.
 */
namespace MelnoLio.Abstraction.EmployeePortal
{
    public interface ICRFReferenceList
    {
        int Id { get; set; }
        int CRFId { get; set; }
        string Name { get; set; }
        long? Phone { get; set; }
        string HowLongKnow { get; set; }
        string Occupation { get; set; }
        string RefType { get; set; }
    }
}
