/*
 * Links a user to a department by id and flags whether that user is the primary director.
 */
namespace MelnoLio.Abstraction.Department
{
    public interface IDepartmentDirectorMapping
    {
        int DDMappingId { get; set; }
        int DepartmentId { get; set; }
        int UserId { get; set; }
        bool IsPrimaryDirector { get; set; }
    }
}
