/*
 * Holds a named right and the roles it is linked to.
 */
namespace MelnoLio.Repository
{
    using System.Collections.Generic;
    
public class RightsMaster
{

    public RightsMaster()
    {

        // Starting the set empty instead of null lets callers add role links at once.
        this.RoleWiseRights = new HashSet<RoleWiseRight>();

    }


    public int RightId { get; set; }

    public string RightName { get; set; }



    public virtual ICollection<RoleWiseRight> RoleWiseRights { get; set; }

}

}
