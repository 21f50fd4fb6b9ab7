/*
 * Joins one role to one right by their ids, with references to both objects.
 */
namespace MelnoLio.Repository
{
    public class RoleWiseRight
    {

        public int ID { get; set; }

        public int RoleId { get; set; }

        public int RightId { get; set; }



        public virtual RightsMaster RightsMaster { get; set; }

        public virtual Role Role { get; set; }

    }
}
