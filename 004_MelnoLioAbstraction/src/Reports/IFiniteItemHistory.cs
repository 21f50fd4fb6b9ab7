/*
 * One sign-out record of an item: text, employee, optional sign-out date, user, and IsReturned
 * held as a string.
 */
using System;

namespace MelnoLio.Abstraction.Reports
{
    public interface IFiniteItemHistory
    {
        string Text { get;  set; }
        string EmployeeName { get;  set; }
        DateTime? SignOutDate { get;  set; }
        string IsReturned { get; set; }
        string User { get; set; }
    }
}
