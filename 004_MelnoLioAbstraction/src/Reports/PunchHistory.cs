/*
 * Punch history row that joins a punch id, direction and time with the employee's names, ADPFileNo
 * and department name.
 */
using System;

namespace MelnoLio.Abstraction.Reports
{
    public class PunchHistory : IPunchHistory
    {
        public int PunchId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// Non-nullable here, unlike the int? ADPFileNo in SchedulePunch and RptEmailQueueLog.
        /// </summary>
        public int ADPFileNo { get; set; }
        public string PunchDirection { get; set; }
        public DateTime PunchDateTime { get; set; }
        public string DepartmentName { get; set; }

    }
}
