namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// The badge number held by the employee with the given ADP file number.
    /// </summary>
    public class EmployeeBadge
    {
        public int BID { get; set; }
        public string BadgeID { get; set; }
        public int ADPFileNo { get; set; }
    }
}
