/*
 * History row for one item: its text, employee, nullable sign-out date, return status and user.
 */
using System;

namespace MelnoLio.Abstraction.Reports
{
    public class FiniteItemHistory : IFiniteItemHistory
    {
        public string Text { get; set; }
        public string EmployeeName { get; set; }
        public DateTime? SignOutDate { get; set; }
        /// <summary>
        /// A string rather than a bool, so its allowed values are not fixed by this class.
        /// </summary>
        public string IsReturned { get; set; }
        public string User { get; set; }
    }
}
