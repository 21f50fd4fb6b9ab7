/*
 * A notice row naming an employee by ADPFileNumber and name, with its creation time, hours worked
 * and a reason.
 */
using System;

namespace MelnoLio.Abstraction.Reports
{
    public interface ILaborNotificationItem
    {
        int ADPFileNumber { get; set; }
        string EmployeeName { get; set; }
        DateTime CreateDate { get; set; }
        double HoursWorked { get; set; }
        string Reason { get; set; }
    }
}
