/*
 * Stores dated note text tied to one employee and one user, with EmployeeID and UserID matched by
 * the virtual Employee and User properties.
 */
namespace MelnoLio.Repository
{
    using System;
    
    public class Note
    {
        public int NoteID { get; set; }
        public string NoteText { get; set; }
        public int UserID { get; set; }
        public int EmployeeID { get; set; }
        public System.DateTime NoteDate { get; set; }
    
        public virtual Employee Employee { get; set; }
        public virtual User User { get; set; }
    }
}
