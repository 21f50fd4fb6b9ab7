/*
 * Labor analysis row for one employee. It holds twelve double totals and then six fields for each
 * day from Friday through Thursday. Each day repeats the same six: shift time text, original time
 * text, original hours, a background colour string, scheduled hours and actual hours. The class
 * only stores these values and derives no total from the daily fields.
 */
namespace MelnoLio.Abstraction.Reports
{
    public class LaborAnalysisItem : ILaborAnalysisItem
    {
        public string EmployeeName { get; set; }
        public string HomeDepartment { get; set; }
        /// <summary>
        /// The totals form a grid with Actual, Current and Original values for each of regular
        /// hours, regular wages, overtime hours and overtime wages, so each new series adds four
        /// fields.
        /// </summary>
        public double ActualRegularHourTotal { get; set; }
        public double CurrentRegularHourTotal { get; set; }
        public double OriginalRegularHourTotal { get; set; }
        public double ActualRegularWageTotal { get; set; }
        public double CurrentRegularWageTotal { get; set; }
        public double OriginalRegularWageTotal { get; set; }
        public double ActualOvertimeHourTotal { get; set; }
        public double CurrentOvertimeHourTotal { get; set; }
        public double OriginalOvertimeHourTotal { get; set; }
        public double ActualOvertimeWageTotal { get; set; }
        public double CurrentOvertimeWageTotal { get; set; }
        public double OriginalOvertimeWageTotal { get; set; }

        /// <summary>
        /// The day blocks begin with Friday, the same Friday-first order used in
        /// DepartmentalScheduleSummary.
        /// </summary>
        public string FridayShiftTime { get; set; }


        /// <summary>
        /// Times are text while the hour fields are doubles, so only the *Hours fields can be
        /// summed or compared numerically.
        /// </summary>
        public string FridayOriginalTime { get; set; }
        public double FridayOriginalHours { get; set; }
        public string FridayBackgroundColor { get; set; }
        /// <summary>
        /// The hour fields are non-nullable doubles, so a day with no data reads 0 and looks the
        /// same as a day with zero hours.
        /// </summary>
        public double FridayScheduledHours { get; set; }
        public double FridayActualHours { get; set; }




        public string SaturdayShiftTime { get; set; }
        public string SaturdayOriginalTime { get; set; }
        public double SaturdayOriginalHours { get; set; }
        public string SaturdayBackgroundColor { get; set; }
        public double SaturdayScheduledHours { get; set; }
        public double SaturdayActualHours { get; set; }



        public string SundayShiftTime { get; set; }

        public string SundayOriginalTime { get; set; }
        public double SundayOriginalHours { get; set; }
        public string SundayBackgroundColor { get; set; }
        public double SundayScheduledHours { get; set; }
        public double SundayActualHours { get; set; }




        public string MondayShiftTime { get; set; }

        public string MondayOriginalTime { get; set; }
        public double MondayOriginalHours { get; set; }
        public string MondayBackgroundColor { get; set; }
        public double MondayScheduledHours { get; set; }
        public double MondayActualHours { get; set; }



        public string TuesdayShiftTime { get; set; }

        public string TuesdayOriginalTime { get; set; }
        public double TuesdayOriginalHours { get; set; }
        public string TuesdayBackgroundColor { get; set; }
        public double TuesdayScheduledHours { get; set; }
        public double TuesdayActualHours { get; set; }


        public string WednesdayShiftTime { get; set; }



        public string WednesdayOriginalTime { get; set; }
        public double WednesdayOriginalHours { get; set; }
        public string WednesdayBackgroundColor { get; set; }
        public double WednesdayScheduledHours { get; set; }
        public double WednesdayActualHours { get; set; }


        public string ThursdayShiftTime { get; set; }




        public string ThursdayOriginalTime { get; set; }
        public double ThursdayOriginalHours { get; set; }
        public string ThursdayBackgroundColor { get; set; }
        public double ThursdayScheduledHours { get; set; }
        public double ThursdayActualHours { get; set; }
    }
}
