/*
 * Id and name of one right.
 */
namespace MelnoLio.Abstraction.UserManagement

{
    public class RightsMaster : IRightsMaster
    {
        public int RightId { get; set; }
        public string RightName { get; set; }
    }
}
