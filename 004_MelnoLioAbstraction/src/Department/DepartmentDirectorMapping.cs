/*
 * Links one user to one department as a director, and IsPrimaryDirector marks the primary one.
 */
namespace MelnoLio.Abstraction.Department
{
    public class DepartmentDirectorMapping : IDepartmentDirectorMapping
    {
        public int DDMappingId { get; set; }
        public int DepartmentId { get; set; }
        public int UserId { get; set; }
        public bool IsPrimaryDirector { get; set; }
    }
}
