/*
 * A per-employee weekly grid row. For each of the seven days it holds a shift label, an hours
 * string and a background colour string. It also carries a numeric week total and a
 * consecutive-days figure held as text.
 */
namespace MelnoLio.Abstraction.Reports
{
    public interface IDepartmentalScheduleSummary
    {
        int DepartmentID { get; set; }
        int EmployeeID { get; set; }
        string EmployeeFullName { get; set; }
        /// <summary>
        /// Days run Friday first through Thursday, the same order ILaborAnalysisItem uses, and the
        /// hours and colour groups below repeat that order.
        /// </summary>
        string Fridayshift { get; set; }
        string Satuardayshift { get; set; }
        string Sundayshift { get; set; }
        string Mondayshift { get; set; }
        string Tuesdayshift { get; set; }
        string Wednesdayshift { get; set; }
        string Thursdayshift { get; set; }

        /// <summary>
        /// Day hours are strings while totalWeekHours is a double, so the total cannot be checked
        /// against them without parsing.
        /// </summary>
        string Fridayhours { get; set; }
        string Satuardayhours { get; set; }
        string Sundayhours { get; set; }
        string Mondayhours { get; set; }
        string Tuesdayhours { get; set; }
        string Wednesdayhours { get; set; }
        string Thursdayhours { get; set; }
        double totalWeekHours { get; set; }

        string FridayBackgroundColor { get; set; }
        string SatuardayBackgroundColor { get; set; }
        string SundayBackgroundColor { get; set; }
        string MondayBackgroundColor { get; set; }
        string TuesdayBackgroundColor { get; set; }
        string WednesdayBackgroundColor { get; set; }
        string ThursdayBackgroundColor { get; set; }

        /// <summary>
        /// A string rather than a number, so any comparison needs parsing first.
        /// </summary>
        string TotalConsicutiveDays { get; set; }

    }
}
