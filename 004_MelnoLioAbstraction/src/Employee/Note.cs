/*
 * One note attached to an employee, with the author's user ID, a required date, the note text and
 * a free-text NoteFrom.
 */
using System;

namespace MelnoLio.Abstraction.Employee
{
    public class Note : INote
    {
        public int NoteID { get; set; }
        public string NoteText { get; set; }
        public int UserID { get; set; }
        public int EmployeeID { get; set; }
        public DateTime NoteDate { get; set; }
        public string NoteFrom { get; set; }
    }
}
