/*
 * Contract for a punch record with employee and department ids, a direction string, its time and a
 * user name.
 */
using System;

namespace MelnoLio.Abstraction.PunchManager
{
    public interface IPunchManager
    {
        int PunchId { get; set; }
        int EmployeeID { get; set; }
        string PunchDirection { get; set; }
        DateTime PunchDateTime { get; set; }
        int DepartmentId { get; set; }
        string UserName { get; set; }
    }
}
