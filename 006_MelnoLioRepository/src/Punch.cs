/*
 * Records one clock punch for an employee: a direction as free text, a timestamp, a department id
 * and a user name, linked to Employee through EmployeeID.
 */
namespace MelnoLio.Repository
{
    using System;
    
    public class Punch
    {
        public int PunchId { get; set; }
        public int EmployeeID { get; set; }
        public string PunchDirection { get; set; }
        public System.DateTime PunchDateTime { get; set; }
        public int DepartmentId { get; set; }
        public string UserName { get; set; }
    
        public virtual Employee Employee { get; set; }
    }
}
