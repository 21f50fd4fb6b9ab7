/*
 * Builds a weekly labor analysis spreadsheet for all departments and saves it as an .xlsx file in
 * a folder named in app settings. Main stores the report service in a static field and then runs
 * Generatelaboranalysisreportexcel. That method picks the most recent completed Friday-to-Thursday
 * week and calls ExportToExcel, which fetches the report items and flattens them into a table of
 * five rows per employee plus four summary rows. The sheet writer then walks that table and
 * chooses each row's styling from the text in its first cell, so the row labels written by
 * ExportToExcel must match the labels the writer tests for. Errors while building the report are
 * logged and not rethrown.
 */
using ClosedXML.Excel;
using MelnoLio;
using MelnoLio.Abstraction.Reports;
using MelnoLio.Repository;
using MelnoLio.Web.Controllers;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

using NLog;

namespace EmployeeLaborAnalysisSchedular
{
    /// <summary>
    /// All members are static and run once per process, so the service and logger are shared static
    /// state rather than instance fields.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Assigned once in Main before the report runs; ExportToExcel reads it, so calling
        /// ExportToExcel before Main has set it would throw a NullReferenceException.
        /// </summary>
        private static ReportsService _reportsService;
        private static readonly ILogger Logger;

        /// <summary>
        /// The static constructor runs before Main touches any static member, so Logger is ready
        /// for the very first log call.
        /// </summary>
        static Program()
        {
            Logger = LogManager.GetCurrentClassLogger();
        }

        static void Main(string[] args)
        {
            // Makes NLog raise its own logging errors instead of swallowing them, so a broken
            // logging configuration stops the job at the first log call.
            LogManager.ThrowExceptions = true;
            Logger.Error("This is an error message");
            Console.WriteLine("EmployeeLaborAnalysisSchedular Started");
            Logger.Info("EmployeeLaborAnalysisSchedular Started");
            // The context and repository last for the whole run; only the service built on them is
            // kept, in the static field that ExportToExcel reads.
            var _dbContext = new HRMSEntities();
            var reportsRepository = new ReportsRepository(_dbContext);
            _reportsService = new ReportsService(reportsRepository);
            Logger.Info("Generate Excel of Labor Analysis Report started");
            // Blocks Main until the report method completes, so the process cannot exit before the
            // workbook is saved. The method catches its own exceptions, so Main goes on to log
            // "finish" even when no file was written.
            Generatelaboranalysisreportexcel().Wait();
            Logger.Info("Generate Excel of Labor Analysis Report finish");
            Console.WriteLine("EmployeeLaborAnalysisSchedular finish");
            Logger.Info("EmployeeLaborAnalysisSchedular finish");
        }

        /// <summary>
        /// Returns a display table, not the raw items. Each employee becomes five rows: a name row,
        /// then "Original Schedule", "Current Schedule", "Scheduled Hours" and "Actual Hours".
        /// These are followed by a "Total Employees," row and three grand-total rows. For example,
        /// 3 employees give 3 × 5 + 4 = 19 rows. Hours and wages are rounded to 2 places and
        /// written as "0.00" strings.
        /// </summary>
        public static DataTable ExportToExcel(int departmentId, string selectedWeek)
        {
            Logger.Info("ExportToExcel started");
           
            DataTable datasource = new DataTable();
            datasource.Columns.Add("EmployeeName", typeof(string));
            datasource.Columns.Add("HomeDepartment", typeof(string));
            datasource.Columns.Add("ActualRegularHourTotal", typeof(decimal));
            datasource.Columns.Add("CurrentRegularHourTotal", typeof(decimal));
            datasource.Columns.Add("OriginalRegularHourTotal", typeof(decimal));
            datasource.Columns.Add("ActualRegularWageTotal", typeof(decimal));
            datasource.Columns.Add("CurrentRegularWageTotal", typeof(decimal));
            datasource.Columns.Add("OriginalRegularWageTotal", typeof(decimal));
            datasource.Columns.Add("ActualOvertimeHourTotal", typeof(decimal));
            datasource.Columns.Add("CurrentOvertimeHourTotal", typeof(decimal));
            datasource.Columns.Add("OriginalOvertimeHourTotal", typeof(decimal));
            datasource.Columns.Add("ActualOvertimeWageTotal", typeof(decimal));
            datasource.Columns.Add("CurrentOvertimeWageTotal", typeof(decimal));
            datasource.Columns.Add("OriginalOvertimeWageTotal", typeof(decimal));
            datasource.Columns.Add("FridayShiftTime", typeof(decimal));
            datasource.Columns.Add("FridayOriginalTime", typeof(decimal));
            datasource.Columns.Add("FridayOriginalHours", typeof(decimal));
            datasource.Columns.Add("FridayBackgroundColor", typeof(string));
            datasource.Columns.Add("FridayScheduledHours", typeof(decimal));
            datasource.Columns.Add("FridayActualHours", typeof(decimal));
            datasource.Columns.Add("SaturdayShiftTime", typeof(string));
            datasource.Columns.Add("SaturdayOriginalTime", typeof(string));
            datasource.Columns.Add("SaturdayOriginalHours", typeof(decimal));
            datasource.Columns.Add("SaturdayBackgroundColor", typeof(string));
            datasource.Columns.Add("SaturdayScheduledHours", typeof(decimal));
            datasource.Columns.Add("SaturdayActualHours", typeof(decimal));
            datasource.Columns.Add("SundayShiftTime", typeof(string));
            datasource.Columns.Add("SundayOriginalTime", typeof(string));
            datasource.Columns.Add("SundayOriginalHours", typeof(decimal));
            datasource.Columns.Add("SundayBackgroundColor", typeof(string));
            datasource.Columns.Add("SundayScheduledHours", typeof(decimal));
            datasource.Columns.Add("SundayActualHours", typeof(decimal));
            datasource.Columns.Add("MondayShiftTime", typeof(string));
            datasource.Columns.Add("MondayOriginalTime", typeof(string));
            datasource.Columns.Add("MondayOriginalHours", typeof(decimal));
            datasource.Columns.Add("MondayBackgroundColor", typeof(string));
            datasource.Columns.Add("MondayScheduledHours", typeof(decimal));
            datasource.Columns.Add("MondayActualHours", typeof(decimal));
            datasource.Columns.Add("TuesdayShiftTime", typeof(string));
            datasource.Columns.Add("TuesdayOriginalTime", typeof(string));
            datasource.Columns.Add("TuesdayOriginalHours", typeof(decimal));
            datasource.Columns.Add("TuesdayBackgroundColor", typeof(string));
            datasource.Columns.Add("TuesdayScheduledHours", typeof(decimal));
            datasource.Columns.Add("TuesdayActualHours", typeof(decimal));
            datasource.Columns.Add("WednesdayShiftTime", typeof(string));
            datasource.Columns.Add("WednesdayOriginalTime", typeof(string));
            datasource.Columns.Add("WednesdayOriginalHours", typeof(decimal));
            datasource.Columns.Add("WednesdayBackgroundColor", typeof(string));
            datasource.Columns.Add("WednesdayScheduledHours", typeof(decimal));
            datasource.Columns.Add("WednesdayActualHours", typeof(decimal));
            datasource.Columns.Add("ThursdayShiftTime", typeof(string));
            datasource.Columns.Add("ThursdayOriginalTime", typeof(string));
            datasource.Columns.Add("ThursdayOriginalHours", typeof(decimal));
            datasource.Columns.Add("ThursdayBackgroundColor", typeof(string));
            datasource.Columns.Add("ThursdayScheduledHours", typeof(decimal));
            datasource.Columns.Add("ThursdayActualHours", typeof(decimal));
            // The week string is passed through unchanged, in the M/d/yyyy form built by the
            // caller.
            var items = new List<ILaborAnalysisItem>();
            items = _reportsService.GetReportItems(departmentId, selectedWeek);
            var converter = new ListtoDataTableConverter();
            // The converter builds the table from the item properties, replacing the table built
            // above. The loop below reads columns by name, such as "FridayOriginalHours", so each
            // of those names must come out of the conversion, or the DataRow indexer throws. Each
            // hour and wage cell must also convert to decimal through Convert.ToDecimal.
            datasource = converter.ToDataTable<ILaborAnalysisItem>(items);

            // Column positions matter to the sheet writer. Index 0 is the row label, 1 to 7 are
            // the days Friday to Thursday, 8 to 10 are hours, 11 to 13 are pay, and 14 to 20 are
            // the day background colors. A day column at index k finds its color at k + 13.
            DataTable dt = new DataTable();
            dt.Columns.Add("EmployeeName", typeof(string));
            dt.Columns.Add("Friday", typeof(string));
            dt.Columns.Add("Saturday", typeof(string));
            dt.Columns.Add("Sunday", typeof(string));
            dt.Columns.Add("Monday", typeof(string));
            dt.Columns.Add("Tuesday", typeof(string));
            dt.Columns.Add("Wednesday", typeof(string));
            dt.Columns.Add("Thursday", typeof(string));
            // These six columns are decimal but receive "0.00" strings, which the DataTable
            // converts when the row is added. A string that does not parse as a decimal would make
            // Rows.Add throw.
            dt.Columns.Add("Total Hours", typeof(decimal));
            dt.Columns.Add("Regular Hours", typeof(decimal));
            dt.Columns.Add("Overtime Hours", typeof(decimal));
            dt.Columns.Add("Regular Gross Pay", typeof(decimal));
            dt.Columns.Add("Overtime Gross Pay", typeof(decimal));
            dt.Columns.Add("Total Pay", typeof(decimal));
            // Only "Current Schedule" rows fill these colors. The other rows pass empty strings,
            // and the sheet writer reads them but never writes them to a cell.
            dt.Columns.Add("FridayBackgroundColor", typeof(string));
            dt.Columns.Add("SaturdayBackgroundColor", typeof(string));
            dt.Columns.Add("SundayBackgroundColor", typeof(string));
            dt.Columns.Add("MondayBackgroundColor", typeof(string));
            dt.Columns.Add("TuesdayBackgroundColor", typeof(string));
            dt.Columns.Add("WednesdayBackgroundColor", typeof(string));
            dt.Columns.Add("ThursdayBackgroundColor", typeof(string));

            // These six per-employee sums are recomputed from scratch for every source row; the
            // remaining variables accumulate across all rows for the summary lines.
            decimal CurrentHourtotal = 0;
            decimal CurrentWagetotal = 0;
            decimal OriginalHourtotal = 0;
            decimal OriginalWagetotal = 0;
            decimal ActualHourtotal = 0;
            decimal ActualWagetotal = 0;
            decimal Fridaytotal = 0;
            decimal Saturdaytotal = 0;
            decimal Sundaytotal = 0;
            decimal Mondaytotal = 0;
            decimal Tuesdaytotal = 0;
            decimal Wednesdaytotal = 0;
            decimal Thursdaytotal = 0;
            decimal TotalCurrentHourtotal = 0;
            decimal FridayScheduledtotal = 0;
            decimal SaturdayScheduledtotal = 0;
            decimal SundayScheduledtotal = 0;
            decimal MondayScheduledtotal = 0;
            decimal TuesdayScheduledtotal = 0;
            decimal WednesdayScheduledtotal = 0;
            decimal ThursdayScheduledtotal = 0;
            decimal TotalActualHourtotal = 0;
            decimal FridayActualtotal = 0;
            decimal SaturdayActualtotal = 0;
            decimal SundayActualtotal = 0;
            decimal MondayActualtotal = 0;
            decimal TuesdayActualtotal = 0;
            decimal WednesdayActualtotal = 0;
            decimal ThursdayActualtotal = 0;
            decimal Totaloriginalhoursinredformat = 0;
            decimal IndividualtotalRegularhoursOrigin = 0;
            decimal IndividualOvertimehoursOrigin = 0;
            decimal IndividualtotalGrossPayOrigin = 0;
            decimal IndividualtotalOvertimeGrossPayOrigin = 0;
            decimal Totalscheduledhoursinredformat = 0;
            decimal IndividualtotalRegularhoursCurrent = 0;
            decimal IndividualOvertimehoursCurrent = 0;
            decimal IndividualtotalGrossPayCurrent = 0;
            decimal IndividualtotalOvertimeGrossPayCurrent = 0;
            decimal Totalactualhoursinredformat = 0;
            decimal IndividualtotalRegularhoursActual = 0;
            decimal IndividualOvertimehoursActual = 0;
            decimal IndividualtotalGrossPayActual = 0;
            decimal IndividualtotalOvertimeGrossPayActual = 0;
            decimal IndividualTotalGrosspayOrigin = 0;
            decimal IndividualTotalGrossPayCurrent = 0;
            decimal IndividualTotalGrossPayActual = 0;


            // Each pass reads one employee's source row. It adds that row's values into the
            // running totals and then appends the employee's five display rows, so the order of
            // employees in the sheet follows the order of the items.
            foreach (DataRow dr in datasource.Rows)
            {
                // The sum is rounded after adding. For example, 32.5 regular + 4.25 overtime gives
                // 36.75 original hours, and the matching wage sum is formed the same way.
                OriginalHourtotal = Math.Round(Convert.ToDecimal(dr["OriginalRegularHourTotal"]) + Convert.ToDecimal(dr["OriginalOvertimeHourTotal"]), 2);
                OriginalWagetotal = Math.Round(Convert.ToDecimal(dr["OriginalRegularWageTotal"]) + Convert.ToDecimal(dr["OriginalOvertimeWageTotal"]), 2);
                CurrentHourtotal = Math.Round(Convert.ToDecimal(dr["CurrentRegularHourTotal"]) + Convert.ToDecimal(dr["CurrentOvertimeHourTotal"]), 2);
                CurrentWagetotal = Math.Round(Convert.ToDecimal(dr["CurrentRegularWageTotal"]) + Convert.ToDecimal(dr["CurrentOvertimeWageTotal"]), 2);
                ActualHourtotal = Math.Round(Convert.ToDecimal(dr["ActualRegularHourTotal"]) + Convert.ToDecimal(dr["ActualOvertimeHourTotal"]), 2);
                ActualWagetotal = Math.Round(Convert.ToDecimal(dr["ActualRegularWageTotal"]) + Convert.ToDecimal(dr["ActualOvertimeWageTotal"]), 2);
                // Grand totals add the already-rounded per-employee values, so each total equals
                // the sum of the figures shown on the employee rows.
                Totaloriginalhoursinredformat = Totaloriginalhoursinredformat + OriginalHourtotal;
                // Day totals add each day's hours after rounding it to 2 places. They use the
                // Original, Scheduled and Actual hour columns, so the three summary rows line up
                // with the three hour-based rows per employee.
                Fridaytotal = Fridaytotal + Math.Round(Convert.ToDecimal(dr["FridayOriginalHours"]), 2);
                Saturdaytotal = Saturdaytotal + Math.Round(Convert.ToDecimal(dr["SaturdayOriginalHours"]), 2);
                Sundaytotal = Sundaytotal + Math.Round(Convert.ToDecimal(dr["SundayOriginalHours"]), 2);
                Mondaytotal = Mondaytotal + Math.Round(Convert.ToDecimal(dr["MondayOriginalHours"]), 2);
                Tuesdaytotal = Tuesdaytotal + Math.Round(Convert.ToDecimal(dr["TuesdayOriginalHours"]), 2);
                Wednesdaytotal = Wednesdaytotal + Math.Round(Convert.ToDecimal(dr["WednesdayOriginalHours"]), 2);
                Thursdaytotal = Thursdaytotal + Math.Round(Convert.ToDecimal(dr["ThursdayOriginalHours"]), 2);
                TotalCurrentHourtotal = TotalCurrentHourtotal + CurrentHourtotal;
                FridayScheduledtotal = FridayScheduledtotal + Math.Round(Convert.ToDecimal(dr["FridayScheduledHours"]), 2);
                SaturdayScheduledtotal = SaturdayScheduledtotal + Math.Round(Convert.ToDecimal(dr["SaturdayScheduledHours"]), 2);
                SundayScheduledtotal = SundayScheduledtotal + Math.Round(Convert.ToDecimal(dr["SundayScheduledHours"]), 2);
                MondayScheduledtotal = MondayScheduledtotal + Math.Round(Convert.ToDecimal(dr["MondayScheduledHours"]), 2);
                TuesdayScheduledtotal = TuesdayScheduledtotal + Math.Round(Convert.ToDecimal(dr["TuesdayScheduledHours"]), 2);
                WednesdayScheduledtotal = WednesdayScheduledtotal + Math.Round(Convert.ToDecimal(dr["WednesdayScheduledHours"]), 2);
                ThursdayScheduledtotal = ThursdayScheduledtotal + Math.Round(Convert.ToDecimal(dr["ThursdayScheduledHours"]), 2);
                TotalActualHourtotal = TotalActualHourtotal + ActualHourtotal;
                FridayActualtotal = FridayActualtotal + Math.Round(Convert.ToDecimal(dr["FridayActualHours"]), 2);
                SaturdayActualtotal = SaturdayActualtotal + Math.Round(Convert.ToDecimal(dr["SaturdayActualHours"]), 2);
                SundayActualtotal = SundayActualtotal + Math.Round(Convert.ToDecimal(dr["SundayActualHours"]), 2);
                MondayActualtotal = MondayActualtotal + Math.Round(Convert.ToDecimal(dr["MondayActualHours"]), 2);
                TuesdayActualtotal = TuesdayActualtotal + Math.Round(Convert.ToDecimal(dr["TuesdayActualHours"]), 2);
                WednesdayActualtotal = WednesdayActualtotal + Math.Round(Convert.ToDecimal(dr["WednesdayActualHours"]), 2);
                ThursdayActualtotal = ThursdayActualtotal + Math.Round(Convert.ToDecimal(dr["ThursdayActualHours"]), 2);
                // Regular and overtime column totals round each employee's value before adding,
                // unlike the combined per-employee totals above, which round once after adding the
                // two parts.
                IndividualtotalRegularhoursOrigin = IndividualtotalRegularhoursOrigin + Math.Round(Convert.ToDecimal(dr["OriginalRegularHourTotal"]), 2);
                IndividualtotalRegularhoursCurrent = IndividualtotalRegularhoursCurrent + Math.Round(Convert.ToDecimal(dr["CurrentRegularHourTotal"]), 2);
                IndividualtotalRegularhoursActual = IndividualtotalRegularhoursActual + Math.Round(Convert.ToDecimal(dr["ActualRegularHourTotal"]), 2);
                IndividualOvertimehoursOrigin = IndividualOvertimehoursOrigin + Math.Round(Convert.ToDecimal(dr["OriginalOvertimeHourTotal"]), 2);
                IndividualOvertimehoursCurrent = IndividualOvertimehoursCurrent + Math.Round(Convert.ToDecimal(dr["CurrentOvertimeHourTotal"]), 2);
                IndividualOvertimehoursActual = IndividualOvertimehoursActual + Math.Round(Convert.ToDecimal(dr["ActualOvertimeHourTotal"]), 2);
                IndividualtotalGrossPayOrigin = IndividualtotalGrossPayOrigin + Math.Round(Convert.ToDecimal(dr["OriginalRegularWageTotal"]), 2);
                IndividualtotalGrossPayCurrent = IndividualtotalGrossPayCurrent + Math.Round(Convert.ToDecimal(dr["CurrentRegularWageTotal"]), 2);
                IndividualtotalGrossPayActual = IndividualtotalGrossPayActual + Math.Round(Convert.ToDecimal(dr["ActualRegularWageTotal"]), 2);
                IndividualtotalOvertimeGrossPayOrigin = IndividualtotalOvertimeGrossPayOrigin + Math.Round(Convert.ToDecimal(dr["OriginalOvertimeWageTotal"]), 2);
                IndividualtotalOvertimeGrossPayCurrent = IndividualtotalOvertimeGrossPayCurrent + Math.Round(Convert.ToDecimal(dr["CurrentOvertimeWageTotal"]), 2);
                IndividualtotalOvertimeGrossPayActual = IndividualtotalOvertimeGrossPayActual + Math.Round(Convert.ToDecimal(dr["ActualOvertimeWageTotal"]), 2);
                // Total pay per section accumulates the combined regular-plus-overtime wage of
                // each employee. For example, 600.00 + 90.00 adds 690.00.
                IndividualTotalGrosspayOrigin = IndividualTotalGrosspayOrigin + OriginalWagetotal;
                IndividualTotalGrossPayCurrent = IndividualTotalGrossPayCurrent + CurrentWagetotal;
                IndividualTotalGrossPayActual = IndividualTotalGrossPayActual + ActualWagetotal;
                // Only two values are given, so the department lands in the Friday column and
                // every later column stays null. The sheet writer shifts that department one
                // column right.
                dt.Rows.Add(dr["EmployeeName"].ToString(), dr["HomeDepartment"].ToString());
                // Day columns hold the original shift time text, not hours. Columns 8 to 13 carry
                // the original totals, and the seven color slots are left empty.
                dt.Rows.Add("Original Schedule", dr["FridayOriginalTime"].ToString(), dr["SaturdayOriginalTime"].ToString(), dr["SundayOriginalTime"].ToString(), dr["MondayOriginalTime"].ToString(), dr["TuesdayOriginalTime"].ToString(), dr["WednesdayOriginalTime"].ToString(), dr["ThursdayOriginalTime"].ToString(), string.Format("{0:0.00}", OriginalHourtotal), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(dr["OriginalRegularHourTotal"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(dr["OriginalOvertimeHourTotal"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(dr["OriginalRegularWageTotal"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(dr["OriginalOvertimeWageTotal"]), 2)), string.Format("{0:0.00}", OriginalWagetotal), "", "", "", "", "", "", "");   //original total hour and wages columns added
                // The numeric columns are set to 0 because the sheet writer shows only the day
                // columns for this row. The seven per-day colors go into indexes 14 to 20, where
                // the writer looks them up.
                dt.Rows.Add("Current Schedule", dr["FridayShiftTime"].ToString(), dr["SaturdayShiftTime"].ToString(), dr["SundayShiftTime"].ToString(), dr["MondayShiftTime"].ToString(), dr["TuesdayShiftTime"].ToString(), dr["WednesdayShiftTime"].ToString(), dr["ThursdayShiftTime"].ToString(), 0, 0, 0, 0, 0, 0, dr["FridayBackgroundColor"].ToString(), dr["SaturdayBackgroundColor"].ToString(), dr["SundayBackgroundColor"].ToString(), dr["MondayBackgroundColor"].ToString(), dr["TuesdayBackgroundColor"].ToString(), dr["WednesdayBackgroundColor"].ToString(), dr["ThursdayBackgroundColor"].ToString());

                // Day columns show scheduled hours per day, while the totals come from the
                // Current* fields, so this row pairs scheduled days with current-schedule totals.
                dt.Rows.Add("Scheduled Hours", string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(dr["FridayScheduledHours"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(dr["SaturdayScheduledHours"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(dr["SundayScheduledHours"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(dr["MondayScheduledHours"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(dr["TuesdayScheduledHours"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(dr["WednesdayScheduledHours"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(dr["ThursdayScheduledHours"]), 2)), string.Format("{0:0.00}", CurrentHourtotal), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(dr["CurrentRegularHourTotal"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(dr["CurrentOvertimeHourTotal"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(dr["CurrentRegularWageTotal"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(dr["CurrentOvertimeWageTotal"]), 2)), string.Format("{0:0.00}", CurrentWagetotal), "", "", "", "", "", "", "");
                dt.Rows.Add("Actual Hours", string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(dr["FridayActualHours"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(dr["SaturdayActualHours"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(dr["SundayActualHours"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(dr["MondayActualHours"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(dr["TuesdayActualHours"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(dr["WednesdayActualHours"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(dr["ThursdayActualHours"]), 2)), string.Format("{0:0.00}", ActualHourtotal), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(dr["ActualRegularHourTotal"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(dr["ActualOvertimeHourTotal"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(dr["ActualRegularWageTotal"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(dr["ActualOvertimeWageTotal"]), 2)), string.Format("{0:0.00}", ActualWagetotal), "", "", "", "", "", "", ""); ;

            }

            // The trailing comma marks this row for the sheet writer, which detects it by
            // searching for a comma. It then prints the count after a colon, for example "Total
            // Employees:12" for 12 source rows.
            dt.Rows.Add("Total Employees,", datasource.Rows.Count.ToString());

            // Each summary row keeps the same column layout as the employee rows: day totals in 1
            // to 7, total hours in 8, regular and overtime hours in 9 and 10, and pay in 11 to 13.
            dt.Rows.Add("Total Original Hours", string.Format("{0:0.00}", Fridaytotal), string.Format("{0:0.00}", Saturdaytotal), string.Format("{0:0.00}", Sundaytotal), string.Format("{0:0.00}", Mondaytotal), string.Format("{0:0.00}", Tuesdaytotal), string.Format("{0:0.00}", Wednesdaytotal), string.Format("{0:0.00}", Thursdaytotal), string.Format("{0:0.00}", Totaloriginalhoursinredformat), string.Format("{0:0.00}", IndividualtotalRegularhoursOrigin), string.Format("{0:0.00}", IndividualOvertimehoursOrigin), string.Format("{0:0.00}", IndividualtotalGrossPayOrigin), string.Format("{0:0.00}", IndividualtotalOvertimeGrossPayOrigin), string.Format("{0:0.00}", IndividualTotalGrosspayOrigin), "", "", "", "", "", "", "");

            dt.Rows.Add("Total Scheduled Hours", string.Format("{0:0.00}", FridayScheduledtotal), string.Format("{0:0.00}", SaturdayScheduledtotal), string.Format("{0:0.00}", SundayScheduledtotal), string.Format("{0:0.00}", MondayScheduledtotal), string.Format("{0:0.00}", TuesdayScheduledtotal), string.Format("{0:0.00}", WednesdayScheduledtotal), string.Format("{0:0.00}", ThursdayScheduledtotal), string.Format("{0:0.00}", TotalCurrentHourtotal), string.Format("{0:0.00}", IndividualtotalRegularhoursCurrent), string.Format("{0:0.00}", IndividualOvertimehoursCurrent), string.Format("{0:0.00}", IndividualtotalGrossPayCurrent), string.Format("{0:0.00}", IndividualtotalOvertimeGrossPayCurrent), string.Format("{0:0.00}", IndividualTotalGrossPayCurrent), "", "", "", "", "", "", "");

            dt.Rows.Add("Total Actual Hours", string.Format("{0:0.00}", FridayActualtotal), string.Format("{0:0.00}", SaturdayActualtotal), string.Format("{0:0.00}", SundayActualtotal), string.Format("{0:0.00}", MondayActualtotal), string.Format("{0:0.00}", TuesdayActualtotal), string.Format("{0:0.00}", WednesdayActualtotal), string.Format("{0:0.00}", ThursdayActualtotal), string.Format("{0:0.00}", TotalActualHourtotal), string.Format("{0:0.00}", IndividualtotalRegularhoursActual), string.Format("{0:0.00}", IndividualOvertimehoursActual), string.Format("{0:0.00}", IndividualtotalGrossPayActual), string.Format("{0:0.00}", IndividualtotalOvertimeGrossPayActual), string.Format("{0:0.00}", IndividualTotalGrossPayActual), "", "", "", "", "", "", "");
            Logger.Info("ExportToExcel finish");
            return dt;

        }


        /// <summary>
        /// Computes the report week, gets the table from ExportToExcel and writes it into a new
        /// workbook. Rows 1 to 5 hold a title and run details, row 7 holds the header, and data
        /// starts at row 8, with 14 columns wide throughout. Any exception, including a failed
        /// save, is logged by message only and not rethrown.
        /// </summary>
        private static async Task Generatelaboranalysisreportexcel()
        {
            try
            {
                Logger.Info("Generatelaboranalysisreportexcel started");
                // The week runs Friday to Thursday and always ends before today. On a Friday it
                // goes back a full week. Any other day walks back to the latest Friday and then one
                // more week. For example, Wednesday the 17th gives Friday the 5th, and Friday the
                // 12th also gives Friday the 5th.
                DateTime currdt = DateTime.Now;
                if (currdt.DayOfWeek.ToString() == "Friday")
                {
                    currdt = currdt.AddDays(-7);
                }
                else
                {
                    while (currdt.DayOfWeek.ToString() != "Friday")
                    {
                        currdt = currdt.AddDays(-1);
                    }
                    currdt = currdt.AddDays(-7);
                }
                // Both department values are fixed. deptname appears in the sheet header and at
                // the start of the file name.
                int departmentId = -1;
                // Built from the integer parts, so the fifth day of the third month gives "3/5/"
                // followed by the four-digit year, with no leading zeros. This matches the
                // "M/d/yyyy" pattern parsed below regardless of the current culture.
                string selectedWeek = currdt.Month.ToString() + "/" + currdt.Day.ToString() + "/" + currdt.Year.ToString();
                string deptname = "Select All";//Department ID = All


                // Parsing with the invariant culture turns the string back into the week's start
                // date, and the parse succeeds for strings built as above. On failure the
                // exception is caught and logged below, and no file is written.
                if (!DateTime.TryParseExact(selectedWeek, "M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime startDate))
                {
                    throw new Exception("Working Week is inappropriate");
                }
                // Friday plus 6 days is the Thursday that ends the week, which is shown in the
                // header.
                DateTime endDate = startDate.AddDays(6);

                DataTable dt = new DataTable();
                dt = ExportToExcel(departmentId, selectedWeek);
                // The workbook holds a single sheet, and all row and column numbers below are
                // 1-based ClosedXML positions.
                var workbook = new XLWorkbook();
                var ws = workbook.Worksheets.Add("Testsheet");

                // The title spans columns 1 to 14, the same width as the 14 table columns that are
                // written out.
                var range = ws.Range(1, 1, 1, 14);
                range.Merge();
                ws.Cell(1, 1).Value = "Labor Analysis Report";
                ws.Cell(1, 1).Style.Font.FontSize = 16;
                //Inside range
                range.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                range.Style.Alignment.Vertical = XLAlignmentVerticalValues.Top;
                range.Style.Font.Bold = true;

                // Rows 3 to 5 each merge columns 1 to 3, so the longer header texts fit in one
                // cell.
                range = ws.Range(3, 1, 3, 3);
                range.Merge();
                range = ws.Range(4, 1, 4, 3);
                range.Merge();
                range = ws.Range(5, 1, 5, 3);
                range.Merge();

                // The escaped slashes and colon are written literally. The week line below uses
                // "MM/dd/yyyy" unescaped, so its separator follows the current culture.
                ws.Cell(3, 1).Value = "Report run on " + DateTime.Now.ToString(@"MM\/dd\/yyyy h\:mm tt");
                ws.Cell(3, 1).Style.Font.Bold = true;
                ws.Cell(4, 1).Value = "Department: " + deptname;
                ws.Cell(4, 1).Style.Font.Bold = true;
                ws.Cell(5, 1).Value = "Week:" + startDate.ToString("MM/dd/yyyy") + " - " + endDate.ToString("MM/dd/yyyy");
                ws.Cell(5, 1).Style.Font.Bold = true;

                // The counter is raised before each row is written, so the first table row goes to
                // sheet row 8 and row 7 stays free for the header.
                int rowcount = 7;//From 7th row we are adding data
                foreach (DataRow dr in dt.Rows)
                {
                    rowcount = rowcount + 1;
                    // i runs from 1 to 21, covering every table column. The (i - 1) > 13 checks
                    // skip indexes 14 to 20, so the color columns are never written out.
                    for (int i = 1; i < (dt.Columns.Count) + 1; i++)
                    {
                        // The header is written only while the first table row is being processed,
                        // which puts the column names of indexes 0 to 13 into row 7.
                        if (rowcount == 8)//Inculding header row in 7th row only
                        {
                            if (!((i - 1) > 13))
                            {
                                ws.Cell(7, i).Value = dt.Columns[i - 1].ColumnName;
                                ws.Cell(7, i).Style.Font.FontColor = XLColor.Black;
                                ws.Cell(7, i).Style.Fill.BackgroundColor = XLColor.FromHtml("#d8f3d8");
                                ws.Cell(7, i).Style.Font.Bold = true;
                                ws.Cell(7, i).Style.Font.FontSize = 10; ;
                                // Sets Calibri on the whole header row every time a header cell is
                                // written.
                                range = ws.Range(7, 1, 7, 14);
                                range.Style.Font.FontName = "Calibri"; //setting the font name
                                ws.Cell(7, i).Style.Border.OutsideBorder = XLBorderStyleValues.Thick;
                                ws.Cell(7, i).Style.Border.OutsideBorderColor = XLColor.Black;
                                ws.Cell(7, i).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                                ws.Cell(7, i).Style.Alignment.Vertical = XLAlignmentVerticalValues.Top;
                            }
                        }
                        if (!((i - 1) > 13))
                        {
                            // Any cell whose text contains a comma takes this branch, not only the
                            // "Total Employees," marker. A name written as "Last, First" would
                            // also get the blue fill and the merge of columns 1 to 2.
                            if (dr[i - 1].ToString().Contains(","))//Total Employees
                            {
                                ws.Cell(rowcount, i).Value = dr[i - 1].ToString() == "Total Employees," ? dr[i - 1].ToString().Replace(",", ":") : dr[i - 1].ToString();
                                ws.Cell(rowcount, i).Style.Fill.BackgroundColor = XLColor.FromHtml("#D6EAF8");
                                ws.Cell(rowcount, i).Style.Font.FontSize = 11;
                                // Colors the whole row from column 1 to column 14 and left-aligns
                                // it, not just the current cell.
                                range = ws.Range(rowcount, 1, rowcount, 14);
                                range.Style.Font.FontName = "Calibri";
                                range.Style.Fill.BackgroundColor = XLColor.FromHtml("#D6EAF8");
                                range.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                                ws.Cell(rowcount, i).Style.Font.Bold = true;
                                if (dr[i - 1].ToString() == "Total Employees,")
                                {
                                    // Replaces the text set above with the label plus the count
                                    // from index 1. For example, a count of "12" shows as "Total
                                    // Employees:12".
                                    ws.Cell(rowcount, i).Value = "Total Employees:" + dr[1].ToString();
                                    range = ws.Range(rowcount, 1, rowcount, 14);
                                    range.Merge();
                                    range.Style.Border.OutsideBorder = XLBorderStyleValues.Thick;
                                    range.Style.Border.OutsideBorderColor = XLColor.Black;
                                    // Leaves the column loop for this row, so the later cells of
                                    // the row are never written and the merge across columns 1 to
                                    // 14 stays as set.
                                    break;
                                }
                                // For other comma-containing cells, columns 1 and 2 of the row are
                                // merged, and this is done again for each such cell.
                                range = ws.Range(rowcount, 1, rowcount, 2);
                                range.Merge();
                                range.Style.Border.OutsideBorder = XLBorderStyleValues.Thick;
                                range.Style.Border.OutsideBorderColor = XLColor.Black;
                            }
                            else if (Convert.ToInt32(i - 1) == 0)
                            {
                                ws.Cell(rowcount, i).Value = dr[i - 1].ToString();
                                ws.Cell(rowcount, i).Style.Font.Bold = true;
                                ws.Cell(rowcount, i).Style.Font.FontSize = 8.5;
                                ws.Cell(rowcount, i).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Right;
                                // The three grand-total labels keep the default fill. Every other
                                // label, including employee names, gets a gray fill with white
                                // text.
                                if (dr[i - 1].ToString() != "Total Original Hours" && dr[i - 1].ToString() != "Total Scheduled Hours" && dr[i - 1].ToString() != "Total Actual Hours")
                                {
                                    ws.Cell(rowcount, i).Style.Fill.BackgroundColor = XLColor.FromHtml("#808080");
                                    ws.Cell(rowcount, i).Style.Font.FontColor = XLColor.White;
                                }
                                ws.Cell(rowcount, i).Style.Border.OutsideBorder = XLBorderStyleValues.Thick;
                                ws.Cell(rowcount, i).Style.Border.OutsideBorderColor = XLColor.Black;
                            }
                            else
                            if (dr[0].ToString() == "Original Schedule")
                            {
                                // Selects the total columns 8 to 13, the only values outside the
                                // Friday-to-Thursday range 1 to 7.
                                if (Convert.ToInt32(i - 1) < 1 || Convert.ToInt32(i - 1) > 7)
                                {
                                    ws.Cell(rowcount, i).Value = dr[i - 1].ToString();
                                    ws.Cell(rowcount, i).Style.Font.FontSize = 11;
                                    ws.Cell(rowcount, i).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Right;
                                    ws.Cell(rowcount, i).Style.Alignment.Vertical = XLAlignmentVerticalValues.Top;
                                    // Sets hour formatting on sheet columns 9 to 11 and dollar
                                    // formatting on columns 12 to 14 for the whole row. This is
                                    // repeated for each total cell.
                                    range = ws.Range(rowcount, 9, rowcount, 11);
                                    range.Style.NumberFormat.Format = "#,##0.00";
                                    range = ws.Range(rowcount, 12, rowcount, 14);
                                    range.Style.NumberFormat.Format = "$#,##0.00";
                                    ws.Cell(rowcount, i).Style.Border.OutsideBorder = XLBorderStyleValues.Thick;
                                    ws.Cell(rowcount, i).Style.Border.OutsideBorderColor = XLColor.Black;
                                }
                                else
                                {
                                    // Shift time text in the day columns uses a 7-point font,
                                    // centered.
                                    ws.Cell(rowcount, i).Value = dr[i - 1].ToString();
                                    ws.Cell(rowcount, i).Style.Font.FontSize = 7;
                                    ws.Cell(rowcount, i).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                                    ws.Cell(rowcount, i).Style.Alignment.Vertical = XLAlignmentVerticalValues.Top;
                                    ws.Cell(rowcount, i).Style.Border.OutsideBorder = XLBorderStyleValues.Thick;
                                    ws.Cell(rowcount, i).Style.Border.OutsideBorderColor = XLColor.Black;
                                }
                            }
                            else
                            if (dr[0].ToString() == "Current Schedule")
                            {
                                // Only the seven day columns are written. The zero totals at
                                // indexes 8 to 13 are skipped, and a gray block covers their sheet
                                // columns.
                                if ((Convert.ToInt32(i - 1) >= 1 && Convert.ToInt32(i - 1) <= 7))
                                {
                                    ws.Cell(rowcount, i).Value = dr[i - 1].ToString();
                                    ws.Cell(rowcount, i).Style.Font.FontSize = 7;
                                    ws.Cell(rowcount, i).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                                    ws.Cell(rowcount, i).Style.Alignment.Vertical = XLAlignmentVerticalValues.Top;
                                    // Looks up the day's color 13 columns further on. For example,
                                    // Friday at index 1 reads index 14, FridayBackgroundColor.
                                    // Empty text and "Transparent" leave the default fill, and any
                                    // other value must be a color string that XLColor.FromHtml
                                    // accepts.
                                    if (dr[i - 1 + 13].ToString() != "" && dr[i - 1 + 13].ToString() != null && dr[i - 1 + 13].ToString() != "Transparent")//Background color
                                    {
                                        ws.Cell(rowcount, i).Style.Fill.BackgroundColor = XLColor.FromHtml(dr[i - 1 + 13].ToString());
                                    }
                                    // Merges and grays sheet columns 9 to 14 on this row. This is
                                    // repeated for each day column and yields the same block each
                                    // time.
                                    range = ws.Range(rowcount, 9, rowcount, 14);
                                    range.Merge();
                                    range.Style.Fill.BackgroundColor = XLColor.FromHtml("#808080");
                                    ws.Cell(rowcount, i).Style.Border.OutsideBorder = XLBorderStyleValues.Thick;
                                    ws.Cell(rowcount, i).Style.Border.OutsideBorderColor = XLColor.Black;
                                }
                            }
                            else
                            if (dr[0].ToString() == "Scheduled Hours")
                            {
                                // Indexes 11 to 13 are the pay columns and get a "$" prefix and a
                                // dollar format. The other indexes, 1 to 10, are hours.
                                if (Convert.ToInt32(i - 1) != 11 && Convert.ToInt32(i - 1) != 12 && Convert.ToInt32(i - 1) != 13)
                                {
                                    ws.Cell(rowcount, i).Value = dr[i - 1].ToString();
                                    ws.Cell(rowcount, i).Style.NumberFormat.Format = "#,##0.00";
                                    ws.Cell(rowcount, i).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Right;
                                    ws.Cell(rowcount, i).Style.Alignment.Vertical = XLAlignmentVerticalValues.Top;
                                    ws.Cell(rowcount, i).Style.Border.OutsideBorder = XLBorderStyleValues.Thick;
                                    ws.Cell(rowcount, i).Style.Border.OutsideBorderColor = XLColor.Black;
                                }
                                else
                                {
                                    // The value written is the text "$" followed by the formatted
                                    // number, for example "$600.00".
                                    ws.Cell(rowcount, i).Value = "$" + dr[i - 1].ToString();
                                    ws.Cell(rowcount, i).Style.NumberFormat.Format = "$#,##0.00";
                                    ws.Cell(rowcount, i).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Right;
                                    ws.Cell(rowcount, i).Style.Alignment.Vertical = XLAlignmentVerticalValues.Top;
                                    ws.Cell(rowcount, i).Style.Border.OutsideBorder = XLBorderStyleValues.Thick;
                                    ws.Cell(rowcount, i).Style.Border.OutsideBorderColor = XLColor.Black;
                                }
                                ws.Cell(rowcount, i).Style.Font.FontSize = 11;
                            }
                            else
                            if (dr[0].ToString() == "Actual Hours")
                            {
                                if (Convert.ToInt32(i - 1) != 11 && Convert.ToInt32(i - 1) != 12 && Convert.ToInt32(i - 1) != 13)
                                {
                                    ws.Cell(rowcount, i).Value = dr[i - 1].ToString();
                                    ws.Cell(rowcount, i).Style.NumberFormat.Format = "#,##0.00";
                                    ws.Cell(rowcount, i).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Right;
                                    ws.Cell(rowcount, i).Style.Alignment.Vertical = XLAlignmentVerticalValues.Top;
                                }
                                else
                                {
                                    ws.Cell(rowcount, i).Value = "$" + dr[i - 1].ToString();
                                    ws.Cell(rowcount, i).Style.NumberFormat.Format = "$#,##0.00";
                                    ws.Cell(rowcount, i).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Right;
                                    ws.Cell(rowcount, i).Style.Alignment.Vertical = XLAlignmentVerticalValues.Top;
                                }
                                ws.Cell(rowcount, i).Style.Font.FontSize = 11;
                                // Actual hours rows get a light cyan fill on every written cell.
                                // The "Total Actual Hours" row below uses the same fill.
                                ws.Cell(rowcount, i).Style.Fill.BackgroundColor = XLColor.FromHtml("#e0ffff");
                                ws.Cell(rowcount, i).Style.Border.OutsideBorder = XLBorderStyleValues.Thick;
                                ws.Cell(rowcount, i).Style.Border.OutsideBorderColor = XLColor.Black;
                            }
                            else
                            if (dr[0].ToString() == "Total Original Hours")
                            {
                                if (Convert.ToInt32(i - 1) != 11 && Convert.ToInt32(i - 1) != 12 && Convert.ToInt32(i - 1) != 13)
                                {
                                    ws.Cell(rowcount, i).Value = dr[i - 1].ToString();
                                    ws.Cell(rowcount, i).Style.NumberFormat.Format = "#,##0.00";
                                    ws.Cell(rowcount, i).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Right;
                                    ws.Cell(rowcount, i).Style.Alignment.Vertical = XLAlignmentVerticalValues.Top;
                                }
                                else
                                {
                                    ws.Cell(rowcount, i).Value = "$" + dr[i - 1].ToString();
                                    ws.Cell(rowcount, i).Style.NumberFormat.Format = "$#,##0.00";
                                    ws.Cell(rowcount, i).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Right;
                                    ws.Cell(rowcount, i).Style.Alignment.Vertical = XLAlignmentVerticalValues.Top;
                                }
                                ws.Cell(rowcount, i).Style.Font.FontSize = 11;
                                ws.Cell(rowcount, i).Style.Font.Bold = true;
                                ws.Cell(rowcount, i).Style.Border.OutsideBorder = XLBorderStyleValues.Thick;
                                ws.Cell(rowcount, i).Style.Border.OutsideBorderColor = XLColor.Black;
                            }
                            else
                            if (dr[0].ToString() == "Total Scheduled Hours")
                            {
                                if (Convert.ToInt32(i - 1) != 11 && Convert.ToInt32(i - 1) != 12 && Convert.ToInt32(i - 1) != 13)
                                {
                                    ws.Cell(rowcount, i).Value = dr[i - 1].ToString();
                                    ws.Cell(rowcount, i).Style.NumberFormat.Format = "#,##0.00";
                                    ws.Cell(rowcount, i).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Right;
                                    ws.Cell(rowcount, i).Style.Alignment.Vertical = XLAlignmentVerticalValues.Top;
                                }
                                else
                                {
                                    ws.Cell(rowcount, i).Value = "$" + dr[i - 1].ToString();
                                    ws.Cell(rowcount, i).Style.NumberFormat.Format = "$#,##0.00";
                                    ws.Cell(rowcount, i).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Right;
                                    ws.Cell(rowcount, i).Style.Alignment.Vertical = XLAlignmentVerticalValues.Top;
                                }
                                ws.Cell(rowcount, i).Style.Font.FontSize = 11;
                                ws.Cell(rowcount, i).Style.Font.Bold = true;
                                ws.Cell(rowcount, i).Style.Border.OutsideBorder = XLBorderStyleValues.Thick;
                                ws.Cell(rowcount, i).Style.Border.OutsideBorderColor = XLColor.Black;
                            }
                            else
                            if (dr[0].ToString() == "Total Actual Hours")
                            {
                                if (Convert.ToInt32(i - 1) != 11 && Convert.ToInt32(i - 1) != 12 && Convert.ToInt32(i - 1) != 13)
                                {
                                    ws.Cell(rowcount, i).Value = dr[i - 1].ToString();
                                    ws.Cell(rowcount, i).Style.NumberFormat.Format = "#,##0.00";
                                    ws.Cell(rowcount, i).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Right;
                                    ws.Cell(rowcount, i).Style.Alignment.Vertical = XLAlignmentVerticalValues.Top;
                                }
                                else
                                {
                                    ws.Cell(rowcount, i).Value = "$" + dr[i - 1].ToString();
                                    ws.Cell(rowcount, i).Style.NumberFormat.Format = "$#,##0.00";
                                    ws.Cell(rowcount, i).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Right;
                                    ws.Cell(rowcount, i).Style.Alignment.Vertical = XLAlignmentVerticalValues.Top;
                                }
                                ws.Cell(rowcount, i).Style.Font.FontSize = 11;
                                ws.Cell(rowcount, i).Style.Font.Bold = true;
                                ws.Cell(rowcount, i).Style.Fill.BackgroundColor = XLColor.FromHtml("#e0ffff");
                                ws.Cell(rowcount, i).Style.Border.OutsideBorder = XLBorderStyleValues.Thick;
                                ws.Cell(rowcount, i).Style.Border.OutsideBorderColor = XLColor.Black;
                            }
                            else
                            {
                                // Writes one column to the right. The department at index 1 (i =
                                // 2) goes to sheet column 3, which starts the merged block from
                                // column 3 to column 14.
                                ws.Cell(rowcount, i + 1).Value = dr[i - 1].ToString();
                                range = ws.Range(rowcount, 3, rowcount, 14);
                                range.Merge();
                                range.Style.Border.OutsideBorder = XLBorderStyleValues.Thick;
                                range.Style.Border.OutsideBorderColor = XLColor.Black;
                                range.Style.Font.Bold = true;
                            }

                        }
                    }

                }
                // Draws a thick border around everything from the title row down to the last
                // written row, across columns 1 to 14.
                range = ws.Range(1, 1, rowcount, 14);
                range.Style.Border.OutsideBorder = XLBorderStyleValues.Thick;
                range.Style.Border.OutsideBorderColor = XLColor.Black;

                // Widths are fitted after all values are written, so each column fits its widest
                // cell.
                ws.Columns().AdjustToContents();
                // Gives names like "Select All_LaborAnalysis_" + MMddyyyy + "_" + HHmmss +
                // ".xlsx". The time part keeps runs on the same day from overwriting each other
                // unless they start in the same second.
                string excelfilename = deptname + "_LaborAnalysis_" + DateTime.Now.ToString("MMddyyyy") + "_" + DateTime.Now.ToString("HHmmss") + ".xlsx";
                // The setting is joined to the file name with no separator added, so it must end
                // with a path separator. If the key is missing, ToString throws and the catch
                // below logs it.
                string filename = ConfigurationManager.AppSettings["Reportexcelpath"].ToString() + excelfilename;
                workbook.SaveAs(filename);

                Logger.Info("Generatelaboranalysisreportexcel finish");
            }

            catch (Exception ex)
            {
                // Only the message is logged, without the stack trace, and the method then returns
                // normally.
                Logger.Error(ex.Message);
            }

        }

    }
}
