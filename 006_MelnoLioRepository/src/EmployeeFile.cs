namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// A process document on an employee's file, with the date it was completed.
    /// </summary>
    public class EmployeeFile
    {
        public int ID { get; set; }
        public Nullable<int> EmployeeID { get; set; }
        public Nullable<int> ProcessDocID { get; set; }
        public Nullable<System.DateTime> DateCompleted { get; set; }

        public virtual ProcessDoc ProcessDoc { get; set; }
    }
}
