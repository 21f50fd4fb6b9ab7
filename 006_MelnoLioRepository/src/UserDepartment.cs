namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// Gives a user access to a department.
    /// </summary>
    public class UserDepartment
    {
        public int ID { get; set; }
        public int UserId { get; set; }
        public int DepartmentId { get; set; }

        public virtual Department Department { get; set; }
        public virtual User User { get; set; }
    }
}
