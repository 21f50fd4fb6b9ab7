/*
 * Runs the two console programs in this process through their Main methods, after seeding
 * employees, shifts and punches with ExportTests helpers. It then checks what each leaves behind:
 * EmailSchedular's queue and log rows and the mail file, and the labor analysis workbook, read
 * back with ClosedXML.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using ClosedXML.Excel;
using MelnoLio.Repository;
using Xunit;

namespace MelnoLio.Tests
{
    /// <summary>
    /// The two console programs run through their own Main with the tests' configuration:
    /// EmailSchedular sends to the SMTP server that ./build.sh test starts (mail filed in
    /// /tmp/melnolio/mail/new), EmployeeLaborAnalysisSchedular writes into Reportexcelpath.
    /// </summary>
    public class ConsoleProgramTests
    {
        /// <summary>
        /// Loads the type by its assembly-qualified name, throwing if it isn't found, and calls its
        /// non-public static Main with an empty argument array, so the program runs under this test
        /// host's configuration.
        /// </summary>
        static void Run(string type)
        {
            Type.GetType(type, true).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new string[0] });
        }

        [Fact]
        public void EmailSchedularMailsAShiftWithoutPunchOnceAndSendsIt()
        {
            ExportTests.Employees("000101", 19011, "Flo", "Noon", 1901101, 19012, "Gus", "Oak", 1901102);
            // Both shifts started at midnight; only Gus punched in.
            ExportTests.Times(DateTime.Today, 1, "(19011, 0), (19012, 0)", "(19012, 'IN', 0)");
            // A second run checks that a shift already mailed is neither queued nor sent again:
            // Flo must end with exactly one Send log row.
            Run("EmailSchedular.Program, EmailSchedular");
            Run("EmailSchedular.Program, EmailSchedular");
            using (var db = new HRMSEntities())
            {
                Assert.Equal(new[] { "Send" }, db.EmailQueueLogs.Where(l => l.ADPFileNo == 1901101).Select(l => l.Status).ToArray());
                Assert.False(db.EmailQueueLogs.Any(l => l.ADPFileNo == 1901102));
                Assert.False(db.EmailQueues.Any(q => q.ADPFileNo == 1901101 || q.ADPFileNo == 1901102));
            }
            Assert.Contains(Directory.GetFiles("/tmp/melnolio/mail/new"), f => File.ReadAllText(f).Contains("Flo Noon (ADP file 1901101)"));
        }

        [Fact]
        public void LaborAnalysisSchedularWritesLastFridayToThursdayWeeksHours()
        {
            // Takes the Friday at least a week back. On Wednesday 2026-03-11, AddDays(-7) gives
            // Wednesday 2026-03-04, and the loop steps back to Friday 2026-02-27.
            var friday = DateTime.Today.AddDays(-7);
            while (friday.DayOfWeek != DayOfWeek.Friday) friday = friday.AddDays(-1);
            ExportTests.Employees("000101", 19021, "Hal", "Pike", 1902101);
            ExportTests.Assignment(19021, 1902101, 10, "H", 40);
            ExportTests.Times(friday, 1, "(19021, 7)", "(19021, 'IN', 7), (19021, 'OUT', 15.5)");
            // Starts one second early, so that workbooks this run writes still pass the
            // last-write-time filter when file timestamps are coarse.
            var start = DateTime.Now.AddSeconds(-1);
            try
            {
                Run("EmployeeLaborAnalysisSchedular.Program, EmployeeLaborAnalysisSchedular");
            }
            finally
            {
                // ThrowExceptions is NLog's global setting. Resetting it keeps later tests from
                // inheriting whatever the program set.
                NLog.LogManager.ThrowExceptions = false;
            }
            var books = Directory.GetFiles(ConfigurationManager.AppSettings["Reportexcelpath"], "Select All_LaborAnalysis_*.xlsx")
                .Where(f => File.GetLastWriteTime(f) >= start).Select(f => new XLWorkbook(f)).ToList();
            var ws = books.Select(b => b.Worksheet(1)).First(s => s.RowsUsed().Any(r => r.Cell(1).GetString() == "Pike, Hal "));
            Assert.Equal($"Week:{friday:MM/dd/yyyy} - {friday.AddDays(6):MM/dd/yyyy}", ws.Cell(5, 1).GetString());
            var hal = ExportTests.Row(ws, "Pike, Hal").RowNumber();
            Assert.Equal(7.5, ExportTests.Row(ws, "Scheduled Hours", hal).Cell(2).GetDouble());
            var actual = ExportTests.Row(ws, "Actual Hours", hal);
            Assert.Equal(new[] { 8.0, 8, 8, 0 }, new[] { 2, 9, 10, 11 }.Select(c => actual.Cell(c).GetDouble()));
            // $80.00 equals the 8 actual hours times the 10 passed to Assignment.
            Assert.Equal("$80.00", actual.Cell(14).GetString());
            books.ForEach(b => b.Dispose());
        }
    }
}
