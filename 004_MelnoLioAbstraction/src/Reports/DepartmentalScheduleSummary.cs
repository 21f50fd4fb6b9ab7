/*
 * Weekly schedule row for one employee in one department. It holds shift text, hour text and
 * background colour strings for each day, declared from Friday through Thursday. A double week
 * total and a string TotalConsicutiveDays sit alongside these day fields.
 */
using System;

namespace MelnoLio.Abstraction.Reports
{
   public  class DepartmentalScheduleSummary:IDepartmentalScheduleSummary
    {
        public int DepartmentID { get; set; }
        public int EmployeeID { get; set; }
        public string EmployeeFullName { get; set; }
        public string Fridayshift { get; set; }
        public string Satuardayshift { get; set; }
        public string Sundayshift { get; set; }
        public string Mondayshift { get; set; }
        public string Tuesdayshift { get; set; }
        public string Wednesdayshift { get; set; }
        public string Thursdayshift { get; set; }
        /// <summary>
        /// Hours per day are strings, so totalWeekHours is the only numeric hour field, and this
        /// class does not derive it from them.
        /// </summary>
        public string Fridayhours { get; set; }
        public string Satuardayhours { get; set; }
        public string Sundayhours { get; set; }
        public string Mondayhours { get; set; }
        public string Tuesdayhours { get; set; }
        public string Wednesdayhours { get; set; }
        public string Thursdayhours { get; set; }
        public string Backgroundcolor { get; set; }
        public Double totalWeekHours { get; set; }
       
        public string FridayBackgroundColor { get; set; }
        public string SatuardayBackgroundColor { get; set; }
        public string SundayBackgroundColor { get; set; }
        public string MondayBackgroundColor { get; set; }
        public string TuesdayBackgroundColor { get; set; }
        public string WednesdayBackgroundColor { get; set; }
        public string ThursdayBackgroundColor { get; set; }
        /// <summary>
        /// A string, unlike the double totalWeekHours.
        /// </summary>
        public string TotalConsicutiveDays { get; set; }




    }
}
