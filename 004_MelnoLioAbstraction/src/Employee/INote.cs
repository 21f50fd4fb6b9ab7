/*
 * Shape of a dated note whose text carries both a user id and an employee id.
 */
using System;

namespace MelnoLio.Abstraction.Employee
{
    public interface INote
    {
        int NoteID { get; set; }
        string NoteText { get; set; }
        int UserID { get; set; }
        int EmployeeID { get; set; }
        DateTime NoteDate { get; set; }

        string NoteFrom { get; set; }

    }
}
