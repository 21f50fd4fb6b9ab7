/*
 * Notification row with an int ADPFileNumber, the employee name, a creation time, double hours
 * worked and a reason string.
 */
using System;

namespace MelnoLio.Abstraction.Reports
{
    public class LaborNotificationItem : ILaborNotificationItem
    {
        public int ADPFileNumber { get; set; }
        public string EmployeeName { get; set; }
        public DateTime CreateDate { get; set; }
        public double HoursWorked { get; set; }
        public string Reason { get; set; }
    }
}
