namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// Links a user as a director of a department, flagging the primary one.
    /// </summary>
    public class DepartmentDirectorMapping
    {
        public int DDMappingId { get; set; }
        public int DepartmentId { get; set; }
        public int UserId { get; set; }
        public bool IsPrimaryDirector { get; set; }

        public virtual Department Department { get; set; }
        public virtual User User { get; set; }
    }
}
