/*
 * One employee's row in a weekly labor analysis. It compares three versions of the week, actual,
 * current and original, for regular and overtime hours and wages. It then breaks the week into
 * seven day blocks running Friday through Thursday. Every block repeats the same six members:
 * shift time and original time as display strings, original, scheduled and actual hours as
 * doubles, and a background colour string.
 */
namespace MelnoLio.Abstraction.Reports
{
    public interface ILaborAnalysisItem
    {
        string EmployeeName { get; set; }
        string HomeDepartment { get; set; }
        /// <summary>
        /// Totals come in Actual, Current and Original triples for hours and again for wages. A new
        /// measure should follow the same three-way pattern so the versions can be compared column
        /// by column.
        /// </summary>
        double ActualRegularHourTotal { get; set;}
        double CurrentRegularHourTotal {get;set;}
        double OriginalRegularHourTotal { get; set; }
        double ActualRegularWageTotal { get; set; }
        double CurrentRegularWageTotal { get; set; }
        double OriginalRegularWageTotal { get; set; }

        /// <summary>
        /// Overtime totals mirror the regular totals member for member.
        /// </summary>
        double ActualOvertimeHourTotal { get; set; }
        double CurrentOvertimeHourTotal { get; set; }
        double OriginalOvertimeHourTotal { get; set; }
        double ActualOvertimeWageTotal { get; set; }
        double CurrentOvertimeWageTotal { get; set; }
        double OriginalOvertimeWageTotal { get; set; }
        
        /// <summary>
        /// In each day block the two time members are text for display while the three hour members
        /// carry the numbers. Nothing in the interface links the text to the doubles, so a filler
        /// must keep them consistent.
        /// </summary>
        string FridayShiftTime { get; set; }
        string FridayOriginalTime { get; set; }
        double FridayOriginalHours { get; set; }
         /// <summary>
         /// A colour as a string; its format is whatever the filler writes and the reader expects.
         /// </summary>
         string FridayBackgroundColor { get; set; } 
        double FridayScheduledHours { get; set; }
        double FridayActualHours { get; set; }       
     
        /// <summary>
        /// Same six members as Friday; keep every day block identical when changing any one of
        /// them.
        /// </summary>
        string SaturdayShiftTime { get; set; }
        string SaturdayOriginalTime { get; set; }
        double SaturdayOriginalHours { get; set; }
         string SaturdayBackgroundColor { get; set; }
        double SaturdayScheduledHours { get; set; }
        double SaturdayActualHours { get; set; }

        string SundayShiftTime { get; set; }
        string SundayOriginalTime { get; set; }
        double SundayOriginalHours { get; set; }
         string SundayBackgroundColor { get; set; }
        double SundayScheduledHours { get; set; }
        double SundayActualHours { get; set; }
     
        string MondayShiftTime { get; set; }
        string MondayOriginalTime { get; set; }
        double MondayOriginalHours { get; set; }
         string MondayBackgroundColor { get; set; }
        double MondayScheduledHours { get; set; }
        double MondayActualHours { get; set; }
     
        string TuesdayShiftTime { get; set; }
        string TuesdayOriginalTime { get; set; }
        double TuesdayOriginalHours { get; set; }
         string TuesdayBackgroundColor { get; set; }
        double TuesdayScheduledHours { get; set; }
        double TuesdayActualHours { get; set; }
     
        string WednesdayShiftTime { get; set; }
        string WednesdayOriginalTime { get; set; }
        double WednesdayOriginalHours { get; set; }
         string WednesdayBackgroundColor { get; set; }
        double WednesdayScheduledHours { get; set; }
        double WednesdayActualHours { get; set; }

        string ThursdayShiftTime { get; set; }
        string ThursdayOriginalTime { get; set; }
        double ThursdayOriginalHours { get; set; }
         string ThursdayBackgroundColor { get; set; }
        double ThursdayScheduledHours { get; set; }
        double ThursdayActualHours { get; set; }

    }
}
