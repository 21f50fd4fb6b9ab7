/*
 * A named right. IRoleWiseRight links it to a role through RightId.
 */
namespace MelnoLio.Abstraction.UserManagement
{
    public interface IRightsMaster
    {
        int RightId { get; set; }
        string RightName { get; set; }
    }
}
