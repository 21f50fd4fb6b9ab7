/*
 * One punch record with its ID, the employee's names and ADPFileNo, direction as text, time and
 * department.
 */
using System;

namespace MelnoLio.Abstraction.Reports
{
    public interface IPunchHistory
    {
        int PunchId { get; set; }
        string FirstName { get; set; }
        string LastName { get; set; }
        int ADPFileNo { get; set; }
        string PunchDirection { get; set; }
        DateTime PunchDateTime { get; set; }
        string DepartmentName { get; set; }
    }
}
