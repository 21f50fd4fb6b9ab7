/*
 * Mutable punch record behind IPunchManager that pairs a punch's id, direction and time with
 * employee, department and user-name fields.
 */
using System;

namespace MelnoLio.Abstraction.PunchManager
{
    public class PunchManager : IPunchManager
    {
        public int PunchId { get; set; }
        public int EmployeeID { get; set; }
        public string PunchDirection { get; set; }
        /// <summary>
        /// Not nullable, so a punch time that was never set reads as DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime PunchDateTime { get; set; }
        public int DepartmentId { get; set; }
        public string UserName { get; set; }
    }
}
