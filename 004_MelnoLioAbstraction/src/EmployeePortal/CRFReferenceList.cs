/*
 * One reference person of a CRF record: name, numeric phone, how long known, occupation and a
 * RefType string.
 */
namespace MelnoLio.Abstraction.EmployeePortal
{
    public class CRFReferenceList : ICRFReferenceList
    {
        public int Id { get; set; }
        public int CRFId { get; set; }
        public string Name { get; set; }
        public long? Phone { get; set; }
        public string HowLongKnow { get; set; }
        public string Occupation { get; set; }
        public string RefType { get; set; }
    }
}
