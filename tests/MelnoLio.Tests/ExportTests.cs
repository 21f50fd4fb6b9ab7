/*
 * Tests that call api/ExportPDF for a PDF made from posted HTML, an ADP payroll CSV and a
 * labor-analysis workbook, and check the files that come back. The CSV and workbook tests share
 * one week, W, which Setup builds lazily once per test process by writing a department, template,
 * shift, employees, ADP records, schedule entries and punches straight into the database. The
 * internal helpers Sql, Employees, Assignment, Times and Row hold that raw SQL and the sheet
 * lookup. Sql requires Api.Instance to be non-null before it opens the database.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using ClosedXML.Excel;
using MelnoLio.Repository;
using Xunit;

namespace MelnoLio.Tests
{
    /// <summary>
    /// The exports of api/ExportPDF over a department of their own in a Friday-to-Thursday
    /// week W months away from today: Ada Quill (hourly 20, 10 standard hours), Bo Reed (salaried 800),
    /// Cy Stone (punches, no ADP work assignment) and Dee Trent (a lone IN punch).
    /// </summary>
    public class ExportTests
    {
        /// <summary>
        /// Lazy runs Setup on the first read of W and caches its result, so the fixed-key rows are
        /// inserted only once however many tests use the week.
        /// </summary>
        static readonly Lazy<DateTime> week = new Lazy<DateTime>(Setup);
        static DateTime W => week.Value;
        /// <summary>
        /// Month/day/year with no leading zeros, in invariant culture; this is the form the export
        /// takes, while a yyyy-MM-dd week is refused.
        /// </summary>
        static string Wk => W.ToString("M/d/yyyy", CultureInfo.InvariantCulture);

        internal static void Sql(string sql, params object[] args)
        {
            // Api.Instance must be non-null before any SQL runs.
            Assert.NotNull(Api.Instance);
            // Each call uses its own context; EF's ExecuteSqlCommand sends {0}, {1} and so on as
            // parameters.
            using (var db = new HRMSEntities()) db.Database.ExecuteSqlCommand(sql, args);
        }

        /// <summary>Inserts one employee per (id, first, last, ADP file number) on the home department's ADP code.</summary>
        internal static void Employees(string homeDepartment, params object[] rows)
        {
            // Rows come flat in groups of four (id, first name, last name, file number), so the
            // length must be a multiple of four; the remaining columns get fixed values.
            for (int i = 0; i < rows.Length; i += 4)
                Sql(@"INSERT INTO dbo.employee (employeeid, firstname, lastname, rating, ssn, dob, dateofhire, maxhoursperweek, gender, adpfileno, adpstatus,
                      isactive, iscollegestudent, homedepartment, createdon, updatedon)
                      VALUES ({0}, {1}, {2}, '1', '1', current_date - interval '30 years', current_date, 40, 'F', {3}, 'A', true, false, {4}, localtimestamp, localtimestamp)",
                    rows[i], rows[i + 1], rows[i + 2], rows[i + 3], homeDepartment);
        }

        /// <summary>An active ADP worker, base pay and work assignment for a file number (ids = id).</summary>
        internal static void Assignment(int id, int fileNo, double rate, string payCode, double standardHours)
        {
            // The worker id is 'W' followed by the file number, which is passed as a string for
            // the || join. Base pay and work assignment share the given id, and the assignment
            // links to both. Payroll group 'ABC' becomes the CSV's Co Code.
            Sql(@"INSERT INTO dbo.temptblworkers (id, workerstatus) VALUES ('W' || {0}, 'Active');
                  INSERT INTO dbo.temptblbaseremunerations (id, amountvalue, payperiodcodevalue) VALUES ({1}, {2}, {3});
                  INSERT INTO dbo.temptblworkassignments (id, primaryindicator, payrollfilenumber, payrollgroupcode, standardhoursunitquantity,
                      temptblworker_id, baseremuneration_id) VALUES ({1}, true, {0}, 'ABC', {4}, 'W' || {0}, {1})",
                fileNo.ToString(), id, rate, payCode, standardHours);
        }

        /// <summary>Approved entries of shift 7:00-15:00 and punches, each at hours after {0}.</summary>
        internal static void Times(DateTime start, int shiftId, string entries, string punches)
        {
            // shiftId, entries and punches are pasted into the SQL text, and only start is a
            // parameter. Each (employee, h) entry runs from h to h+8 hours after start; each
            // (employee, direction, h) punch falls h hours after start in department 1.
            Sql(@"INSERT INTO dbo.proposedscheduleentry (shiftid, userid, employeeid, startdate, enddate, isapproved, createdate)
                  SELECT " + shiftId + @", 1, e, {0} + h * interval '1 hour', {0} + (h + 8) * interval '1 hour', true, localtimestamp
                  FROM (VALUES " + entries + @") AS s(e, h);
                  INSERT INTO dbo.punch (employeeid, punchdirection, punchdatetime, departmentid, username)
                  SELECT e, d, {0} + h * interval '1 hour', 1, 'admin' FROM (VALUES " + punches + ") AS p(e, d, h)", start);
        }

        static DateTime Setup()
        {
            // Starts from 1 October when today falls in January to June, otherwise from 1 April of
            // the same year, then steps forward to the first Friday.
            var w = new DateTime(DateTime.Today.Year, DateTime.Today.Month <= 6 ? 10 : 4, 1);
            while (w.DayOfWeek != DayOfWeek.Friday) w = w.AddDays(1);
            // The template covers W to W+6 days, Friday to Thursday, and its one shift runs on
            // Fri, Sat and Mon.
            Sql(@"INSERT INTO dbo.department (departmentid, departmentname, adpcode, createdon, updatedon, isactive)
                  VALUES (19001, 'Export Dept', 'X19001', localtimestamp, localtimestamp, true);
                  INSERT INTO dbo.scheduletemplate (templateid, templatename, departmentid, startdate, enddate, createdon, updatedon, isactive)
                  VALUES (19001, 'Export template', 19001, {0}, {0} + interval '6 days', localtimestamp, localtimestamp, true);
                  INSERT INTO dbo.shift (shiftid, shiftname, templateid, shifttimingid, daysofweek, rating, displayorder, childassociationcount,
                      createdon, updatedon, isactive) VALUES (19001, 'Export day', 19001, 1, 'Fri,Sat,Mon', '1', 1, 0, localtimestamp, localtimestamp, true)", w);
            // Four employees with ids 19001 to 19004 and file numbers 1900101 to 1900104, all on
            // the department's ADP code.
            Employees("X19001", 19001, "Ada", "Quill", 1900101, 19002, "Bo", "Reed", 1900102, 19003, "Cy", "Stone", 1900103, 19004, "Dee", "Trent", 1900104);
            // Only Ada (hourly, 20, 10 standard hours) and Bo (salaried, 800) get ADP records, so
            // Cy has punches but no work assignment.
            Assignment(19001, 1900101, 20, "H", 10);
            Assignment(19002, 1900102, 800, "S", 40);
            // Ada: Fri 7-15 (7.5 h) and Sat 7-13 (5.5 h); Bo: Mon 7-15 and Thu 23 - Fri 3 after the week (4 h);
            // Cy: Tue 8-12; Dee: an IN only.
            Times(w, 19001, "(19001, 7), (19001, 31), (19002, 79)",
                "(19001, 'IN', 7), (19001, 'OUT', 15), (19001, 'IN', 31), (19001, 'OUT', 37), (19002, 'IN', 79), (19002, 'OUT', 87), " +
                "(19002, 'IN', 167), (19002, 'OUT', 171), (19003, 'IN', 104), (19003, 'OUT', 108), (19004, 'IN', 80)");
            // The chosen Friday is what W returns.
            return w;
        }

        /// <summary>The row whose first cell is <paramref name="label"/>, counting from row <paramref name="after"/>.</summary>
        internal static IXLRow Row(IXLWorksheet ws, string label, int after = 0)
        {
            // First throws when no row matches, and that fails the calling test; after lets a
            // repeated label such as "Actual Hours" be found under a given employee.
            return ws.RowsUsed().First(r => r.RowNumber() > after && r.Cell(1).GetString().Trim() == label);
        }

        [Theory]
        [InlineData("<h1>Weekly schedule</h1><table><tr><td>Quill, Ada</td><td>7:00 AM</td></tr><tr><td>Reed, Bo</td><td>3:00 PM</td></tr></table>",
            "14.17 ", new[] { "(Weekly schedule)", "(Quill, Ada   7:00 AM)", "(Reed, Bo   3:00 PM)" })]
        [InlineData("<div><h2>Alert Details</h2><p>Ada Quill punched in late &amp; left early.</p></div>",
            "70.87 ", new[] { "(Alert Details)", "(Ada Quill punched in late & left early.)" })]
        public void PdfHoldsTheHtmlTextWithNarrowMarginsExceptForAlertDetails(string html, string left, string[] lines)
        {
            // A posted HTML body comes back as a PDF attachment named File1.pdf.
            var answer = Api.Post("api/ExportPDF", html).Is(HttpStatusCode.OK);
            Assert.Equal("application/pdf", answer.Response.Content.Headers.ContentType.MediaType);
            Assert.Equal("File1.pdf", answer.Response.Content.Headers.ContentDisposition.FileName);
            // ISO-8859-1 maps every byte to one character, so PDF operators and string literals
            // can be searched as text.
            var pdf = Encoding.GetEncoding("ISO-8859-1").GetString(answer.Bytes);
            Assert.StartsWith("%PDF-", pdf);
            // Alert details keep the renderer's 25 mm margins; other pages get 5 mm at the sides.
            Assert.Contains(" TL " + left, pdf);
            // Each expected line is a PDF string literal in parentheses; table cells are joined by
            // three spaces and &amp; comes out as &.
            foreach (var line in lines) Assert.Contains(line, pdf);
        }

        [Fact]
        public void PayrollCsvHasAnAdpLinePerEmployeeWithHoursSplitByPayCode()
        {
            // Passing only selectedWeek asks for the payroll CSV.
            var answer = Api.Get("api/ExportPDF?selectedWeek=" + Wk).Is(HttpStatusCode.OK);
            Assert.Equal("PRABCEPI.CSV", answer.Response.Content.Headers.ContentDisposition.FileName);
            // Splits on both CRLF and LF, so either line ending passes.
            var lines = answer.Text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            var batch = W.ToString("MMddyy");
            Assert.Equal("Co Code,Batch ID,File #,Reg Hours,O/T Hours", lines[0]);
            // Ada's 13 actual hours against 10 standard hours give 10.00 regular and 3.00
            // overtime.
            Assert.Contains($"ABC,{batch},1900101,10.00,3.00", lines);
            // Bo's 7.5 Monday hours plus 4 overnight hours give 11.50, all regular.
            Assert.Contains($"ABC,{batch},1900102,11.50,0.00", lines);
            // Cy has no work assignment, so the Co Code is empty and the line starts with a comma;
            // Tuesday 8 to 12 gives 4.00.
            Assert.Contains($",{batch},1900103,4.00,0.00", lines);
            // Dee's lone IN punch produces no line.
            Assert.DoesNotContain(lines, l => l.Contains(",1900104,"));
        }

        [Fact]
        public void LaborAnalysisWorkbookHasTheDepartmentsEmployeesHoursAndPay()
        {
            // Adding departmentId and deptname asks for the workbook; its file name starts with
            // deptname.
            var answer = Api.Get($"api/ExportPDF?departmentId=19001&selectedWeek={Wk}&deptname=Exports").Is(HttpStatusCode.OK);
            Assert.StartsWith("Exports_LaborAnalysis_", answer.Response.Content.Headers.ContentDisposition.FileName);
            using (var book = new XLWorkbook(new MemoryStream(answer.Bytes)))
            {
                var ws = book.Worksheet(1);
                // Row 5 shows the Friday-to-Thursday range of the week.
                Assert.Equal($"Week:{W:MM/dd/yyyy} - {W.AddDays(6):MM/dd/yyyy}", ws.Cell(5, 1).GetString());
                var ada = Row(ws, "Quill, Ada");
                Assert.Equal("Export Dept", ws.Cell(ada.RowNumber(), 3).GetString());
                var actual = Row(ws, "Actual Hours", ada.RowNumber());
                // Columns 2 to 8 are Friday to Thursday, then total, regular and overtime: 7.5 +
                // 5.5 = 13, split into 10 and 3.
                Assert.Equal(new[] { 7.5, 5.5, 0, 0, 0, 0, 0, 13, 10, 3 }, Enumerable.Range(2, 10).Select(c => actual.Cell(c).GetDouble()));
                // Pay columns: 10 h × 20 = $200, 3 h × 20 × 1.5 = $90, and $290 in total.
                Assert.Equal(new[] { "$200.00", "$90.00", "$290.00" }, Enumerable.Range(12, 3).Select(c => actual.Cell(c).GetString()));
                // Column 9 of the scheduled row shows 15 for Ada's two 8-hour entries.
                Assert.Equal(15, Row(ws, "Scheduled Hours", ada.RowNumber()).Cell(9).GetDouble());
                actual = Row(ws, "Actual Hours", Row(ws, "Reed, Bo").RowNumber());
                // Bo's Monday sits in column 5, and the Thursday 23:00 to Friday 3:00 shift counts
                // 4 h on Thursday, column 8.
                Assert.Equal(new[] { 0, 0, 0, 7.5, 0, 0, 4, 11.5, 11.5, 0 }, Enumerable.Range(2, 10).Select(c => actual.Cell(c).GetDouble()));
                // The salaried pay total is the flat 800.
                Assert.Equal("$800.00", actual.Cell(14).GetString());
                // Two employees are counted: Ada and Bo.
                Assert.Contains(ws.RowsUsed(), r => r.Cell(1).GetString() == "Total Employees:2");
                // 24.5 is Ada's 13 plus Bo's 11.5.
                Assert.Equal(24.5, Row(ws, "Total Actual Hours").Cell(9).GetDouble());
            }
        }

        [Theory]
        [InlineData("api/ExportPDF?selectedWeek=", HttpStatusCode.BadRequest, "Select a Working Week")]
        [InlineData("api/ExportPDF?selectedWeek=2030-01-04", HttpStatusCode.BadRequest, "Working Week is inappropriate")]
        [InlineData("api/ExportPDF?departmentId=19001&selectedWeek=2030-01-04&deptname=X", HttpStatusCode.BadRequest, "Working Week is inappropriate")]
        public void AWeekNotInMonthDayYearFormGivesNoExport(string url, HttpStatusCode status, string message)
        {
            // An empty week or one in yyyy-MM-dd form is refused with 400 on both the CSV and the
            // workbook routes.
            var answer = Api.Get(url).Is(status);
            // Every case here has a message, so the text is read from the JSON Message field.
            Assert.Equal(message, message == "" ? answer.Text : (string)answer.Json["Message"]);
        }

        [Fact]
        public void PdfWithoutHtmlIsABadRequest()
        {
            // Posting no HTML at all gives 400.
            Api.Post("api/ExportPDF", null).Is(HttpStatusCode.BadRequest);
        }
    }
}
