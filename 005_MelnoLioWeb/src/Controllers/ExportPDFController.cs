/*
 * Serves three authenticated downloads: an HTML string rendered to a PDF attachment, a payroll CSV
 * file produced for a validated week start, and a labor analysis workbook for a department and
 * week. For the workbook, ExportCSV calls ExportToExcel, which turns the report service's items
 * into a flat table of labeled rows, and then paints that table cell by cell with ClosedXML. The
 * two methods share a contract rather than state: the 21-column index layout, the first-column row
 * labels, and the "Total Employees," marker whose comma ExportCSV detects. Each action catches its
 * own exceptions, logs them and returns 400 with the exception message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web.Http;
using ClosedXML.Excel;
using IronPdf;
using MelnoLio.Abstraction.Reports;
using MelnoLio.Repository;
using MelnoLio.Repository.Jwt.Filters;
using MelnoLio.Repository.Payroll;
using System.Net.Http;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Formatting;
using System.Web.Hosting;
using MelnoLio.Web.Properties;

namespace MelnoLio.Web.Controllers
{
    /// <summary>
    /// Declared on the class, this filter attribute applies to every action below.
    /// </summary>
    [JwtAuthentication]
    public class ExportPDFController : BaseController
    {
        /// <summary>
        /// Built once per controller instance in the constructor and read only by ExportToExcel.
        /// </summary>
        private readonly ReportsService _reportsService;

        /// <summary>
        /// Parameterless, so the framework's default activator can create the controller; Web API
        /// creates a controller per request, so each request builds its own entities context,
        /// repository and service.
        /// </summary>
        public ExportPDFController()
        {
            // The context is passed into the repository and the repository into the service, so
            // all three work over this one context.
            var hrmsEntities = new HRMSEntities();
            var reportsRepository = new ReportsRepository(hrmsEntities);
            _reportsService = new ReportsService(reportsRepository);
        }

        /// <summary>
        /// Accepts the HTML as a raw string body and returns it rendered as a PDF attachment; a
        /// rendering failure or a null body (Contains throws on null) ends in the catch and a 400.
        /// </summary>
        [HttpPost]
        public IHttpActionResult DownloadPdf([FromBody] string htmlString)
        {
            try
            {
                // A fresh renderer per call, so the print options set below never carry over
                // between requests.
                var Renderer = new IronPdf.HtmlToPdf();
                // HTML containing the text "Alert Details" is rendered with print CSS and the
                // renderer's default margins; any other HTML keeps the default media type and gets
                // the explicit margins set in the else branch.
                if (htmlString.Contains("Alert Details"))
                {
                    // Makes the page's print-media CSS rules apply, so styles written for printing
                    // shape the PDF.
                    Renderer.PrintOptions.CssMediaType = PdfPrintOptions.PdfCssMediaType.Print;

                }
                else
                {
                    // The chained assignment sets top and bottom to the same value; left and right
                    // below share the narrower value 5.
                    Renderer.PrintOptions.MarginTop = Renderer.PrintOptions.MarginBottom = 26;
                    Renderer.PrintOptions.MarginLeft = Renderer.PrintOptions.MarginRight = 5;
                }
                // The whole HTML is rendered in memory; its bytes are read from BinaryData when
                // the response is built.
                IronPdf.PdfDocument Doc = Renderer.RenderHtmlAsPdf(htmlString);

                // Status is fixed at 200 here; any failure before this point has already jumped to
                // the catch.
                var result = new System.Net.Http.HttpResponseMessage(System.Net.HttpStatusCode.OK)
                {
                    Content = new ByteArrayContent(Doc.BinaryData)
                };
                result.Content.Headers.ContentType = new MediaTypeHeaderValue("application/pdf");
                // Every PDF is offered under the same file name, whatever the HTML contained.
                result.Content.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment") { FileName = "File1.pdf" };

                return ResponseMessage(result);
            }
            catch (Exception ex)
            {
                // The log keeps the full exception text including the stack trace, while the
                // client receives only the message.
                Log.Warn(ex.ToString());
                return BadRequest(ex.Message);
            }
        }
        /// <summary>
        /// Returns the payroll CSV for the week that starts on selectedWeek; validation failures
        /// are thrown as exceptions so that the single catch turns them into a 400 carrying the
        /// message text.
        /// </summary>
        [HttpGet]
        public IHttpActionResult Downloadcsv(string selectedWeek)
        {
            // Declared outside the try because TryParseExact needs an out target; it holds a
            // meaningful value only after a successful parse.
            DateTime firstDateOfWeek;
            try
            {
                // Created up front and returned even when no file is attached, which yields a 200
                // with no body.
                HttpResponseMessage response = new HttpResponseMessage(HttpStatusCode.OK);
                // Both null and "" take this path, so the client sees "Select a Working Week" as
                // the 400 message.
                if (string.IsNullOrEmpty(selectedWeek))
                {
                    throw new Exception("Select a Working Week");
                }
                // The exact pattern accepts a one- or two-digit month and day and a four-digit
                // year separated by slashes; leading or trailing spaces, a time part or a
                // two-digit year all fail, because DateTimeStyles.None allows no extra whitespace
                // and the invariant culture makes the separator a plain slash.
                if (!DateTime.TryParseExact(selectedWeek, "M/d/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out firstDateOfWeek))
                {
                    throw new Exception("Working Week is inappropriate");
                }

                var gen = new PayrollGenerator();
                // The generator receives the parsed date and returns a file path; this action only
                // reads that file and does not build the CSV content itself.
                string csvPath = gen.Generate(firstDateOfWeek);
                FileInfo filee = new FileInfo(csvPath);
                // When the returned path does not exist, the branch is skipped and the untouched
                // 200 response goes out with no content.
                if (filee.Exists)
                {

                    // Opened read-only and handed to StreamContent, which reads it while the body
                    // is written, so it is not closed here.
                    var stream = new FileStream(filee.FullName, FileMode.Open, FileAccess.Read);

                    response.Content = new StreamContent(stream);
                    response.Content.Headers.ContentType = new MediaTypeHeaderValue("text/csv");
                    // The download name wraps an uppercased settings value in fixed text; a
                    // company code "ab1", for example, gives "PRAB1EPI.CSV".
                    response.Content.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment") { FileName = $"PR{Settings.Default.AdpCompanyCode.ToUpper()}EPI.CSV" };
                }
                // Reached both with and without a file attached; see the Exists check above.
                return ResponseMessage(response);
            }
            catch (Exception ex)
            {
                // Same handling as DownloadPdf: the full text goes to the log, only the message to
                // the client.
                Log.Warn(ex.ToString());
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Despite its name this action returns an .xlsx workbook: it validates the week, gets the
        /// display table from ExportToExcel, writes a title block in rows 1 to 5, a header in row 7
        /// and one sheet row per table row from row 8, then streams the saved workbook. Only the
        /// first 14 table columns become sheet columns; the seven color columns are read as side
        /// data.
        /// </summary>
        [HttpGet]
        public IHttpActionResult ExportCSV(int departmentId, string selectedWeek, string deptname)
        {
            try
            {
                HttpResponseMessage response = new HttpResponseMessage(HttpStatusCode.OK);
                try
                {
                    DateTime firstDateOfWeek;
                    // Unlike Downloadcsv there is no separate empty check, so null or "" also
                    // fails here and produces "Working Week is inappropriate".
                    if (!DateTime.TryParseExact(selectedWeek, "M/d/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out firstDateOfWeek))
                    {
                        throw new Exception("Working Week is inappropriate");
                    }

                    // Six days after the start gives an inclusive seven-day span for the heading;
                    // the start date is not checked against a weekday, while the table columns run
                    // Friday to Thursday.
                    var lastdate = firstDateOfWeek.AddDays(6);

                    //Report
                    DataTable dt = new DataTable();
                    // The raw selectedWeek text, not the parsed date, is passed on, so the service
                    // receives exactly the string that passed the pattern check above.
                    dt = ExportToExcel(departmentId, selectedWeek);
                    var wb = new XLWorkbook();
                    // A single worksheet holds the whole report.
                    var ws = wb.Worksheets.Add("Testsheet");



                    // Row 1 is merged across columns 1 to 14, the same width as the data below, so
                    // the title spans the report.
                    var rngt = ws.Range(1, 1, 1, 14);
                    rngt.Merge();
                    ws.Cell(1, 1).Value = "Labor Analysis Report";
                    ws.Cell(1, 1).Style.Font.FontSize = 16;
                    rngt.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                    rngt.Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                    rngt.Style.Font.Bold = true;

                    // Rows 3, 4 and 5 each merge columns 1 to 3 so their longer text is not
                    // clipped by column 1; rows 2 and 6 stay empty as spacers.
                    rngt = ws.Range(3, 1, 3, 3);
                    rngt.Merge();
                    rngt = ws.Range(4, 1, 4, 3);
                    rngt.Merge();

                    rngt = ws.Range(5, 1, 5, 3);
                    rngt.Merge();

                    // The backslashes make the slash and colon literal, so the run time shows
                    // those characters regardless of the current culture's separators.
                    ws.Cell(3, 1).Value = "Report run on " + DateTime.Now.ToString("MM\\/dd\\/yyyy h\\:mm tt");
                    ws.Cell(3, 1).Style.Font.Bold = true;

                    ws.Cell(4, 1).Value = "Department: " + deptname;
                    ws.Cell(4, 1).Style.Font.Bold = true;

                    // The heading shows the parsed start and the date six days later, each as a
                    // two-digit month and day with a four-digit year.
                    ws.Cell(5, 1).Value = "Week:"+ firstDateOfWeek.ToString("MM/dd/yyyy") + " - " + lastdate.ToString("MM/dd/yyyy");
                    ws.Cell(5, 1).Style.Font.Bold = true;

                    // Row 7 is reserved for the header; because the counter is incremented before
                    // each row is written, the first table row lands on 8, and after the loop the
                    // counter holds the last sheet row used.
                    int insertRow = 7;
                    // Each table row becomes one sheet row in table order, so the five
                    // per-employee rows and the four summary rows from ExportToExcel keep their
                    // sequence.
                    foreach (DataRow row in dt.Rows)
                    {
                        insertRow = insertRow + 1;
                        int j = 1;
                        // j is the 1-based sheet column and j - 1 the 0-based table index, so
                        // table index 0 goes to column A and index 13 to column N.
                        for (; j < dt.Columns.Count + 1; j++)
                        {
                            // The header is written during the first row's pass, cell by cell, so
                            // a break in that pass also stops it: with no employees the first row
                            // is the "Total Employees," row, which breaks after column 1, leaving
                            // only the first heading.
                            if (insertRow == 8 && j - 1 <= 13)
                            {
                                // Header text is the table's column names: "EmployeeName",
                                // "Friday" through "Thursday", then the six total columns.
                                ws.Cell(7, j).Value = dt.Columns[j - 1].ColumnName;
                                ws.Cell(7, j).Style.Font.FontColor = XLColor.Black;
                                ws.Cell(7, j).Style.Fill.BackgroundColor = XLColor.FromHtml("#d8f3d8");
                                ws.Cell(7, j).Style.Font.Bold = true;
                                ws.Cell(7, j).Style.Font.FontSize = 10;
                                // The font for the whole header span is reapplied on every header
                                // cell; the effect is the same as setting it once.
                                var t = ws.Range(7, 1, 7, 14);
                                t.Style.Font.FontName = "Calibri";
                                ws.Cell(7, j).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                                ws.Cell(7, j).Style.Border.OutsideBorderColor = XLColor.Black;
                                ws.Cell(7, j).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                                ws.Cell(7, j).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                            }

                            // Limits output to table indexes 0 to 13; indexes 14 to 20 hold the
                            // per-day background colors and are only read by the Current Schedule
                            // branch.
                            if (j - 1 <= 13)
                            {
                                // Any cell text containing a comma takes this branch, whatever the
                                // row. The "Total Employees," label is built with a trailing comma
                                // so that it lands here, and an employee name containing a comma
                                // would too. Branch order matters: this test runs before the
                                // first-column and row-label tests.
                                if (row[j - 1].ToString().Contains(","))
                                {
                                    // For the "Total Employees," label the comma becomes a colon,
                                    // but the nested block below then overwrites that with the
                                    // label plus the count. The ternary's result therefore only
                                    // survives for other comma text, which is written as is.
                                    ws.Cell(insertRow, j).Value = row[j - 1].ToString() == "Total Employees," ? row[j - 1].ToString().Replace(",", ":") : row[j - 1].ToString();
                                    ws.Cell(insertRow, j).Style.Fill.BackgroundColor = XLColor.FromHtml("#D6EAF8");
                                    ws.Cell(insertRow, j).Style.Font.FontSize = 11;
                                    // The whole row from column 1 to 14 gets the pale blue fill
                                    // and right alignment, not only this cell.
                                    var t = ws.Range(insertRow, 1, insertRow, 14);
                                    t.Style.Font.FontName = "Calibri";
                                    t.Style.Fill.BackgroundColor = XLColor.FromHtml("#D6EAF8");
                                    t.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Right;
                                    ws.Cell(insertRow, j).Style.Font.Bold = true;
                                    // Only the exact label with its trailing comma matches; the
                                    // count comes from table index 1, where ExportToExcel stores
                                    // it.
                                    if (row[j - 1].ToString() == "Total Employees,")
                                    {
                                        // With 12 employees the merged cell reads "Total
                                        // Employees:12".
                                        ws.Cell(insertRow, j).Value = "Total Employees:" + row[1].ToString();
                                        t = ws.Range(insertRow, 1, insertRow, 14);
                                        t.Merge();
                                        t.Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                                        t.Style.Border.OutsideBorderColor = XLColor.Black;
                                        // Ends this row's column loop, so no further cells of the
                                        // summary row are processed; the merged 1-to-14 block is
                                        // the whole row.
                                        break;
                                    }
                                    // Other comma text is shown across merged columns 1 and 2 with
                                    // a thin black border.
                                    t = ws.Range(insertRow, 1, insertRow, 2);
                                    t.Merge();
                                    t.Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                                    t.Style.Border.OutsideBorderColor = XLColor.Black;
                                }
                                else if (Convert.ToInt32(j - 1) == 0)
                                {

                                    // Reached for column 1 of every row whose text has no comma,
                                    // meaning the employee name or a row label. Because this test
                                    // runs first, no label-specific branch ever sees index 0.
                                    ws.Cell(insertRow, j).Value = row[j - 1].ToString();
                                    ws.Cell(insertRow, j).Style.Font.Bold = true;
                                    ws.Cell(insertRow, j).Style.Font.FontSize = 8.5;
                                    ws.Cell(insertRow, j).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                                    // Employee names and the four per-employee labels get the gray
                                    // fill with white text; the three grand-total labels keep the
                                    // default fill.
                                    if (row[j - 1].ToString() != "Total Original Hours" && row[j - 1].ToString() != "Total Scheduled Hours" && row[j - 1].ToString() != "Total Actual Hours")
                                    {
                                        ws.Cell(insertRow, j).Style.Fill.BackgroundColor = XLColor.FromHtml("#808080");
                                        ws.Cell(insertRow, j).Style.Font.FontColor = XLColor.White;
                                    }
                                    ws.Cell(insertRow, j).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                                    ws.Cell(insertRow, j).Style.Border.OutsideBorderColor = XLColor.Black;
                                }
                                else if (row[0].ToString() == "Original Schedule")
                                {
                                    // Index 0 never reaches this branch, so the true side covers
                                    // indexes 8 to 13, the hour and pay totals. The else side
                                    // handles the seven day cells, which hold the original shift
                                    // times.
                                    if (Convert.ToInt32(j - 1) < 1 || Convert.ToInt32(j - 1) > 7)
                                    {
                                        ws.Cell(insertRow, j).Value = row[j - 1].ToString();
                                        ws.Cell(insertRow, j).Style.Font.FontSize = 11;
                                        ws.Cell(insertRow, j).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                                        ws.Cell(insertRow, j).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                                        // Number formats are set on the total ranges as a whole,
                                        // hours in columns 9 to 11 and money in 12 to 14. They are
                                        // reapplied for each total cell.
                                        var t = ws.Range(insertRow, 9, insertRow, 11);
                                        t.Style.NumberFormat.Format = "#,##0.00";
                                        t = ws.Range(insertRow, 12, insertRow, 14);
                                        t.Style.NumberFormat.Format = "$#,##0.00";
                                        ws.Cell(insertRow, j).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                                        ws.Cell(insertRow, j).Style.Border.OutsideBorderColor = XLColor.Black;
                                    }
                                    else
                                    {
                                        // Day cells use a small left-aligned font because they
                                        // hold time text rather than numbers.
                                        ws.Cell(insertRow, j).Value = row[j - 1].ToString();
                                        ws.Cell(insertRow, j).Style.Font.FontSize = 7;
                                        ws.Cell(insertRow, j).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                                        ws.Cell(insertRow, j).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                                        ws.Cell(insertRow, j).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                                        ws.Cell(insertRow, j).Style.Border.OutsideBorderColor = XLColor.Black;
                                    }
                                }
                                else if (row[0].ToString() == "Current Schedule")
                                {
                                    // The empty true branch leaves the total columns of this row
                                    // unwritten. ExportToExcel stores zeros there, and the gray
                                    // merged block set in the else branch covers them.
                                    if (Convert.ToInt32(j - 1) < 1 || Convert.ToInt32(j - 1) > 7)
                                    {
                                    }
                                    else
                                    {
                                        // Day cells show the current shift text from table indexes
                                        // 1 to 7.
                                        ws.Cell(insertRow, j).Value = row[j - 1].ToString();
                                        ws.Cell(insertRow, j).Style.Font.FontSize = 7;
                                        ws.Cell(insertRow, j).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                                        ws.Cell(insertRow, j).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;

                                        // A day's color sits 13 columns to the right of its day
                                        // cell: Friday at index 1 reads index 14, and Thursday at
                                        // index 7 reads index 20. Blank values and "Transparent"
                                        // leave the cell unfilled; any other text is passed to
                                        // XLColor.FromHtml.
                                        if (row[j - 1 + 13].ToString() != "" && row[j - 1 + 13].ToString() != null && row[j - 1 + 13].ToString() != "Transparent")
                                        {
                                            ws.Cell(insertRow, j).Style.Fill.BackgroundColor = XLColor.FromHtml(row[j - 1 + 13].ToString());
                                        }
                                        // Columns 9 to 14 of this row are merged and filled gray;
                                        // this repeats for every day cell with the same result.
                                        var t = ws.Range(insertRow, 9, insertRow, 14);
                                        t.Merge();
                                        t.Style.Fill.BackgroundColor = XLColor.FromHtml("#808080");
                                        ws.Cell(insertRow, j).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                                        ws.Cell(insertRow, j).Style.Border.OutsideBorderColor = XLColor.Black;

                                    }
                                }
                                else if (row[0].ToString() == "Scheduled Hours")
                                {
                                    // Indexes 11, 12 and 13 are Regular Gross Pay, Overtime Gross
                                    // Pay and Total Pay, which are written with a leading dollar
                                    // sign; the other columns are hours.
                                    if (Convert.ToInt32(j - 1) == 11 || Convert.ToInt32(j - 1) == 12 || Convert.ToInt32(j - 1) == 13)
                                    {
                                        ws.Cell(insertRow, j).Value = "$" + row[j - 1].ToString();
                                        ws.Cell(insertRow, j).Style.NumberFormat.Format = "$#,##0.00";
                                        ws.Cell(insertRow, j).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                                        ws.Cell(insertRow, j).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                                        ws.Cell(insertRow, j).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                                        ws.Cell(insertRow, j).Style.Border.OutsideBorderColor = XLColor.Black;
                                    }
                                    else
                                    {
                                        ws.Cell(insertRow, j).Value = row[j - 1].ToString();
                                        ws.Cell(insertRow, j).Style.NumberFormat.Format = "#,##0.00";
                                        ws.Cell(insertRow, j).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                                        ws.Cell(insertRow, j).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                                        ws.Cell(insertRow, j).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                                        ws.Cell(insertRow, j).Style.Border.OutsideBorderColor = XLColor.Black;
                                    }
                                    // Set after the branch so that every cell of the row, pay or
                                    // hours, uses size 11.
                                    ws.Cell(insertRow, j).Style.Font.FontSize = 11;
                                }
                                else if (row[0].ToString() == "Actual Hours")
                                {
                                    // Same column split as Scheduled Hours; this row also gets a
                                    // light cyan fill on every cell.
                                    if (Convert.ToInt32(j - 1) == 11 || Convert.ToInt32(j - 1) == 12 || Convert.ToInt32(j - 1) == 13)
                                    {
                                        ws.Cell(insertRow, j).Value = "$" + row[j - 1].ToString();
                                        ws.Cell(insertRow, j).Style.NumberFormat.Format = "$#,##0.00";
                                        ws.Cell(insertRow, j).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                                        ws.Cell(insertRow, j).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                                    }
                                    else
                                    {
                                        ws.Cell(insertRow, j).Value = row[j - 1].ToString();
                                        ws.Cell(insertRow, j).Style.NumberFormat.Format = "#,##0.00";
                                        ws.Cell(insertRow, j).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                                        ws.Cell(insertRow, j).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                                    }
                                    ws.Cell(insertRow, j).Style.Font.FontSize = 11;
                                    ws.Cell(insertRow, j).Style.Fill.BackgroundColor = XLColor.FromHtml("#e0ffff");
                                    ws.Cell(insertRow, j).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                                    ws.Cell(insertRow, j).Style.Border.OutsideBorderColor = XLColor.Black;
                                }
                                else if (row[0].ToString() == "Total Original Hours")
                                {
                                    // The three grand-total rows share the Scheduled Hours layout
                                    // and are bold. Only Total Actual Hours adds the cyan fill,
                                    // matching the per-employee Actual Hours rows.
                                    if (Convert.ToInt32(j - 1) == 11 || Convert.ToInt32(j - 1) == 12 || Convert.ToInt32(j - 1) == 13)
                                    {
                                        ws.Cell(insertRow, j).Value = "$" + row[j - 1].ToString();
                                        ws.Cell(insertRow, j).Style.NumberFormat.Format = "$#,##0.00";
                                        ws.Cell(insertRow, j).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                                        ws.Cell(insertRow, j).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                                    }
                                    else
                                    {
                                        ws.Cell(insertRow, j).Value = row[j - 1].ToString();
                                        ws.Cell(insertRow, j).Style.NumberFormat.Format = "#,##0.00";
                                        ws.Cell(insertRow, j).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                                        ws.Cell(insertRow, j).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                                    }
                                    ws.Cell(insertRow, j).Style.Font.FontSize = 11;
                                    ws.Cell(insertRow, j).Style.Font.Bold = true;
                                    ws.Cell(insertRow, j).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                                    ws.Cell(insertRow, j).Style.Border.OutsideBorderColor = XLColor.Black;
                                }
                                else if (row[0].ToString() == "Total Scheduled Hours")
                                {
                                    if (Convert.ToInt32(j - 1) == 11 || Convert.ToInt32(j - 1) == 12 || Convert.ToInt32(j - 1) == 13)
                                    {
                                        ws.Cell(insertRow, j).Value = "$" + row[j - 1].ToString();
                                        ws.Cell(insertRow, j).Style.NumberFormat.Format = "$#,##0.00";
                                        ws.Cell(insertRow, j).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                                        ws.Cell(insertRow, j).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                                    }
                                    else
                                    {
                                        ws.Cell(insertRow, j).Value = row[j - 1].ToString();
                                        ws.Cell(insertRow, j).Style.NumberFormat.Format = "#,##0.00";
                                        ws.Cell(insertRow, j).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                                        ws.Cell(insertRow, j).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                                    }
                                    ws.Cell(insertRow, j).Style.Font.FontSize = 11;
                                    ws.Cell(insertRow, j).Style.Font.Bold = true;
                                    ws.Cell(insertRow, j).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                                    ws.Cell(insertRow, j).Style.Border.OutsideBorderColor = XLColor.Black;
                                }
                                else if (row[0].ToString() == "Total Actual Hours")
                                {
                                    if (Convert.ToInt32(j - 1) == 11 || Convert.ToInt32(j - 1) == 12 || Convert.ToInt32(j - 1) == 13)
                                    {
                                        ws.Cell(insertRow, j).Value = "$" + row[j - 1].ToString();
                                        ws.Cell(insertRow, j).Style.NumberFormat.Format = "$#,##0.00";
                                        ws.Cell(insertRow, j).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                                        ws.Cell(insertRow, j).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                                    }
                                    else
                                    {
                                        ws.Cell(insertRow, j).Value = row[j - 1].ToString();
                                        ws.Cell(insertRow, j).Style.NumberFormat.Format = "#,##0.00";
                                        ws.Cell(insertRow, j).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                                        ws.Cell(insertRow, j).Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                                    }
                                    ws.Cell(insertRow, j).Style.Font.FontSize = 11;
                                    ws.Cell(insertRow, j).Style.Font.Bold = true;
                                    ws.Cell(insertRow, j).Style.Fill.BackgroundColor = XLColor.FromHtml("#e0ffff");
                                    ws.Cell(insertRow, j).Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                                    ws.Cell(insertRow, j).Style.Border.OutsideBorderColor = XLColor.Black;
                                }
                                else
                                {
                                    // Reached for rows whose label matches none above, which in
                                    // this table is the employee header row. The value is written
                                    // one column to the right, so the home department at index 1
                                    // lands in column 3, the first cell of the merged 3-to-14
                                    // block, and column 2 stays empty. The row's empty cells write
                                    // "" further right.
                                    ws.Cell(insertRow, j + 1).Value = row[j - 1].ToString();
                                    var t = ws.Range(insertRow, 3, insertRow, 14);
                                    t.Merge();
                                    t.Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                                    t.Style.Border.OutsideBorderColor = XLColor.Black;
                                    t.Style.Font.Bold = true;
                                }
                            }
                        }
                    }
                    // A thin outer border is drawn around everything from the title row to the
                    // last row written.
                    var rng = ws.Range(1, 1, insertRow, 14);
                    rng.Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    rng.Style.Border.OutsideBorderColor = XLColor.Black;
                    // Runs after all values are written so that column widths reflect the final
                    // content.
                    ws.Columns().AdjustToContents();

                    // The stream becomes the response body. SaveAs leaves its position at the end,
                    // so it is rewound first; otherwise the body would be empty.
                    var stream = new MemoryStream();
                    wb.SaveAs(stream);
                    stream.Position = 0;
                    // The name is the department text as given, then a fixed part and today's
                    // year, month and day, each read from the clock separately.
                    string filename = deptname + "_LaborAnalysis_" + DateTime.Now.ToString("yyyy") + "_" + DateTime.Now.ToString("MM") + "_" + DateTime.Now.ToString("dd") + ".xlsx";

                    response.Content = new StreamContent(stream);
                    response.Content.Headers.ContentType = new MediaTypeHeaderValue("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
                    response.Content.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment") { FileName = filename };
                }
                catch (Exception ex)
                {
                    // Unlike the other actions, only the message is logged, not the stack trace.
                    Log.Error(ex.Message);
                    return BadRequest(ex.Message);
                }
                // Reached only when the inner try finished without an exception.
                return ResponseMessage(response);
            }
            catch (Exception ex)
            {
                // Catches exceptions raised outside the inner try, including any thrown from its
                // catch block.
                Log.Error(ex.Message);
                return BadRequest(ex.Message);
            }
        }


        /// <summary>
        /// Builds the flat display table that ExportCSV renders, with 21 columns: index 0 holds a
        /// name or label, 1 to 7 Friday to Thursday, 8 to 13 the hour and pay totals, and 14 to 20
        /// the per-day colors. Each employee yields five rows (name, Original Schedule, Current
        /// Schedule, Scheduled Hours, Actual Hours), followed by four summary rows. ExportCSV
        /// switches on these labels and index positions, so a change on one side needs a matching
        /// change on the other.
        /// </summary>
        public DataTable ExportToExcel(int departmentId, string selectedWeek)
        {
            DataTable tblFiltered = new DataTable();
            tblFiltered.Columns.Add("EmployeeName", typeof(System.String));
            tblFiltered.Columns.Add("HomeDepartment", typeof(System.String));
            tblFiltered.Columns.Add("ActualRegularHourTotal", typeof(System.Decimal));
            tblFiltered.Columns.Add("CurrentRegularHourTotal", typeof(System.Decimal));
            tblFiltered.Columns.Add("OriginalRegularHourTotal", typeof(System.Decimal));
            tblFiltered.Columns.Add("ActualRegularWageTotal", typeof(System.Decimal));
            tblFiltered.Columns.Add("CurrentRegularWageTotal", typeof(System.Decimal));
            tblFiltered.Columns.Add("OriginalRegularWageTotal", typeof(System.Decimal));
            tblFiltered.Columns.Add("ActualOvertimeHourTotal", typeof(System.Decimal));
            tblFiltered.Columns.Add("CurrentOvertimeHourTotal", typeof(System.Decimal));
            tblFiltered.Columns.Add("OriginalOvertimeHourTotal", typeof(System.Decimal));
            tblFiltered.Columns.Add("ActualOvertimeWageTotal", typeof(System.Decimal));
            tblFiltered.Columns.Add("CurrentOvertimeWageTotal", typeof(System.Decimal));
            tblFiltered.Columns.Add("OriginalOvertimeWageTotal", typeof(System.Decimal));
            tblFiltered.Columns.Add("FridayShiftTime", typeof(System.Decimal));
            tblFiltered.Columns.Add("FridayOriginalTime", typeof(System.Decimal));
            tblFiltered.Columns.Add("FridayOriginalHours", typeof(System.Decimal));
            tblFiltered.Columns.Add("FridayBackgroundColor", typeof(System.String));
            tblFiltered.Columns.Add("FridayScheduledHours", typeof(System.Decimal));
            tblFiltered.Columns.Add("FridayActualHours", typeof(System.Decimal));
            tblFiltered.Columns.Add("SaturdayShiftTime", typeof(System.String));
            tblFiltered.Columns.Add("SaturdayOriginalTime", typeof(System.String));
            tblFiltered.Columns.Add("SaturdayOriginalHours", typeof(System.Decimal));
            tblFiltered.Columns.Add("SaturdayBackgroundColor", typeof(System.String));
            tblFiltered.Columns.Add("SaturdayScheduledHours", typeof(System.Decimal));
            tblFiltered.Columns.Add("SaturdayActualHours", typeof(System.Decimal));
            tblFiltered.Columns.Add("SundayShiftTime", typeof(System.String));
            tblFiltered.Columns.Add("SundayOriginalTime", typeof(System.String));
            tblFiltered.Columns.Add("SundayOriginalHours", typeof(System.Decimal));
            tblFiltered.Columns.Add("SundayBackgroundColor", typeof(System.String));
            tblFiltered.Columns.Add("SundayScheduledHours", typeof(System.Decimal));
            tblFiltered.Columns.Add("SundayActualHours", typeof(System.Decimal));
            tblFiltered.Columns.Add("MondayShiftTime", typeof(System.String));
            tblFiltered.Columns.Add("MondayOriginalTime", typeof(System.String));
            tblFiltered.Columns.Add("MondayOriginalHours", typeof(System.Decimal));
            tblFiltered.Columns.Add("MondayBackgroundColor", typeof(System.String));
            tblFiltered.Columns.Add("MondayScheduledHours", typeof(System.Decimal));
            tblFiltered.Columns.Add("MondayActualHours", typeof(System.Decimal));
            tblFiltered.Columns.Add("TuesdayShiftTime", typeof(System.String));
            tblFiltered.Columns.Add("TuesdayOriginalTime", typeof(System.String));
            tblFiltered.Columns.Add("TuesdayOriginalHours", typeof(System.Decimal));
            tblFiltered.Columns.Add("TuesdayBackgroundColor", typeof(System.String));
            tblFiltered.Columns.Add("TuesdayScheduledHours", typeof(System.Decimal));
            tblFiltered.Columns.Add("TuesdayActualHours", typeof(System.Decimal));
            tblFiltered.Columns.Add("WednesdayShiftTime", typeof(System.String));
            tblFiltered.Columns.Add("WednesdayOriginalTime", typeof(System.String));
            tblFiltered.Columns.Add("WednesdayOriginalHours", typeof(System.Decimal));
            tblFiltered.Columns.Add("WednesdayBackgroundColor", typeof(System.String));
            tblFiltered.Columns.Add("WednesdayScheduledHours", typeof(System.Decimal));
            tblFiltered.Columns.Add("WednesdayActualHours", typeof(System.Decimal));
            tblFiltered.Columns.Add("ThursdayShiftTime", typeof(System.String));
            tblFiltered.Columns.Add("ThursdayOriginalTime", typeof(System.String));
            tblFiltered.Columns.Add("ThursdayOriginalHours", typeof(System.Decimal));
            tblFiltered.Columns.Add("ThursdayBackgroundColor", typeof(System.String));
            tblFiltered.Columns.Add("ThursdayScheduledHours", typeof(System.Decimal));
            tblFiltered.Columns.Add("ThursdayActualHours", typeof(System.Decimal));


            List<ILaborAnalysisItem> reportItem = new List<ILaborAnalysisItem>();

            // The department and the raw week text go straight to the service. Each returned item
            // is treated as one employee, and the item count becomes the Total Employees figure.
            reportItem = _reportsService.GetReportItems(departmentId, selectedWeek);

            ListtoDataTableConverter converter = new ListtoDataTableConverter();

            // The loop below reads columns by exact name, such as "OriginalRegularHourTotal", so
            // the converted table must contain each of them or the DataRow indexer throws.
            tblFiltered = converter.ToDataTable(reportItem);
            // The display table is built fresh. ExportCSV relies on its column order, and uses the
            // names only as header text.
            DataTable myTable = new DataTable();
            myTable.Columns.Add("EmployeeName", typeof(System.String));
            myTable.Columns.Add("Friday", typeof(System.String));
            myTable.Columns.Add("Saturday", typeof(System.String));
            myTable.Columns.Add("Sunday", typeof(System.String));
            myTable.Columns.Add("Monday", typeof(System.String));
            myTable.Columns.Add("Tuesday", typeof(System.String));
            myTable.Columns.Add("Wednesday", typeof(System.String));
            myTable.Columns.Add("Thursday", typeof(System.String));
            // The six total columns are decimals, so the formatted strings added below are
            // converted back to decimal values when stored.
            myTable.Columns.Add("Total Hours", typeof(System.Decimal));
            myTable.Columns.Add("Regular Hours", typeof(System.Decimal));
            myTable.Columns.Add("Overtime Hours", typeof(System.Decimal));
            myTable.Columns.Add("Regular Gross Pay", typeof(System.Decimal));
            myTable.Columns.Add("Overtime Gross Pay", typeof(System.Decimal));
            myTable.Columns.Add("Total Pay", typeof(System.Decimal));
            // Each color column sits 13 positions after its day column, the offset ExportCSV uses
            // to find a day's color.
            myTable.Columns.Add("FridayBackgroundColor", typeof(System.String));
            myTable.Columns.Add("SaturdayBackgroundColor", typeof(System.String));
            myTable.Columns.Add("SundayBackgroundColor", typeof(System.String));
            myTable.Columns.Add("MondayBackgroundColor", typeof(System.String));
            myTable.Columns.Add("TuesdayBackgroundColor", typeof(System.String));
            myTable.Columns.Add("WednesdayBackgroundColor", typeof(System.String));
            myTable.Columns.Add("ThursdayBackgroundColor", typeof(System.String));

            // Running grand totals across employees: per-day original, current and actual hours;
            // combined hours per schedule; regular and overtime hours and wages per schedule; and
            // total pay per schedule. Each feeds one cell of the summary rows at the end.
            Decimal sumor = 0, sumfort = 0, sumsort = 0, sumsnor = 0, summor = 0, sumtor = 0, sumwor = 0, sumthor = 0, sumct = 0, sumfsct = 0, sumssct = 0, sumsnct = 0, summct = 0, sumtct = 0, sumwct = 0, sumthct = 0, sumft = 0, sumffa = 0, sumsfa = 0, sumsna = 0, summa = 0, sumta = 0, sumwa = 0, sumtha = 0, sumhorh = 0, sumctrh = 0, sumfrh = 0, sumhorovth = 0, sumhctovth = 0, sumhfovth = 0, sumhorwth = 0, sumhctwth = 0, sumhfwth = 0, sumhorotwth = 0, sumhctotwth = 0, sumhfotwth = 0, sumtotpay = 0, sumtotctp = 0, sumtotfp = 0;
            // One pass per service item. An empty list skips the loop and leaves every sum at
            // zero, so the summary rows show 0.00 and the count 0.
            foreach (DataRow row in tblFiltered.Rows)
            {
                // Per-employee combined figures, reset for each row.
                Decimal orhr = 0, orwagehr = 0, cthr = 0, ctwagehr = 0, fthr = 0, fwagehr = 0, tothr = 0;
                // The regular and overtime parts are added before rounding to two places, using
                // the default midpoint-to-even rule: 40 plus 2.345 is 42.345, which becomes 42.34.
                orhr = Math.Round(Convert.ToDecimal(row["OriginalRegularHourTotal"]) + Convert.ToDecimal(row["OriginalOvertimeHourTotal"]), 2);
                orwagehr = Math.Round(Convert.ToDecimal(row["OriginalRegularWageTotal"]) + Convert.ToDecimal(row["OriginalOvertimeWageTotal"]), 2);
                cthr = Math.Round(Convert.ToDecimal(row["CurrentRegularHourTotal"]) + Convert.ToDecimal(row["CurrentOvertimeHourTotal"]), 2);
                ctwagehr = Math.Round(Convert.ToDecimal(row["CurrentRegularWageTotal"]) + Convert.ToDecimal(row["CurrentOvertimeWageTotal"]), 2);
                fthr = Math.Round(Convert.ToDecimal(row["ActualRegularHourTotal"]) + Convert.ToDecimal(row["ActualOvertimeHourTotal"]), 2);
                fwagehr = Math.Round(Convert.ToDecimal(row["ActualRegularWageTotal"]) + Convert.ToDecimal(row["ActualOvertimeWageTotal"]), 2);

                // tothr simply carries orhr, so sumor adds up the original schedule's combined
                // hours.
                tothr = orhr;
                sumor += tothr;
                // Each daily value is rounded to two places before it is added, so the daily grand
                // totals are sums of the figures shown per employee.
                sumfort += Math.Round(Convert.ToDecimal(row["FridayOriginalHours"]), 2);
                sumsort += Math.Round(Convert.ToDecimal(row["SaturdayOriginalHours"]), 2);
                sumsnor += Math.Round(Convert.ToDecimal(row["SundayOriginalHours"]), 2);
                summor += Math.Round(Convert.ToDecimal(row["MondayOriginalHours"]), 2);
                sumtor += Math.Round(Convert.ToDecimal(row["TuesdayOriginalHours"]), 2);
                sumwor += Math.Round(Convert.ToDecimal(row["WednesdayOriginalHours"]), 2);
                sumthor += Math.Round(Convert.ToDecimal(row["ThursdayOriginalHours"]), 2);

                // The current-schedule figures feed the "Total Scheduled Hours" summary row.
                sumct += cthr;
                sumfsct += Math.Round(Convert.ToDecimal(row["FridayScheduledHours"]), 2);
                sumssct += Math.Round(Convert.ToDecimal(row["SaturdayScheduledHours"]), 2);
                sumsnct += Math.Round(Convert.ToDecimal(row["SundayScheduledHours"]), 2);
                summct += Math.Round(Convert.ToDecimal(row["MondayScheduledHours"]), 2);
                sumtct += Math.Round(Convert.ToDecimal(row["TuesdayScheduledHours"]), 2);
                sumwct += Math.Round(Convert.ToDecimal(row["WednesdayScheduledHours"]), 2);
                sumthct += Math.Round(Convert.ToDecimal(row["ThursdayScheduledHours"]), 2);

                // The actual figures feed the "Total Actual Hours" summary row.
                sumft += fthr;
                sumffa += Math.Round(Convert.ToDecimal(row["FridayActualHours"]), 2);
                sumsfa += Math.Round(Convert.ToDecimal(row["SaturdayActualHours"]), 2);
                sumsna += Math.Round(Convert.ToDecimal(row["SundayActualHours"]), 2);
                summa += Math.Round(Convert.ToDecimal(row["MondayActualHours"]), 2);
                sumta += Math.Round(Convert.ToDecimal(row["TuesdayActualHours"]), 2);
                sumwa += Math.Round(Convert.ToDecimal(row["WednesdayActualHours"]), 2);
                sumtha += Math.Round(Convert.ToDecimal(row["ThursdayActualHours"]), 2);

                // These sums add separately rounded regular and overtime parts, while the combined
                // sums above add rounded wholes, so the two can differ by a cent. For example,
                // parts of 1.005 and 1.005 each round to 1.00 and add to 2.00, but their unrounded
                // sum 2.01 stays 2.01.
                sumhorh += Math.Round(Convert.ToDecimal(row["OriginalRegularHourTotal"]), 2);
                sumctrh += Math.Round(Convert.ToDecimal(row["CurrentRegularHourTotal"]), 2);
                sumfrh += Math.Round(Convert.ToDecimal(row["ActualRegularHourTotal"]), 2);

                sumhorovth += Math.Round(Convert.ToDecimal(row["OriginalOvertimeHourTotal"]), 2);
                sumhctovth += Math.Round(Convert.ToDecimal(row["CurrentOvertimeHourTotal"]), 2);
                sumhfovth += Math.Round(Convert.ToDecimal(row["ActualOvertimeHourTotal"]), 2);

                sumhorwth += Math.Round(Convert.ToDecimal(row["OriginalRegularWageTotal"]), 2);
                sumhctwth += Math.Round(Convert.ToDecimal(row["CurrentRegularWageTotal"]), 2);
                sumhfwth += Math.Round(Convert.ToDecimal(row["ActualRegularWageTotal"]), 2);

                sumhorotwth += Math.Round(Convert.ToDecimal(row["OriginalOvertimeWageTotal"]), 2);
                sumhctotwth += Math.Round(Convert.ToDecimal(row["CurrentOvertimeWageTotal"]), 2);
                sumhfotwth += Math.Round(Convert.ToDecimal(row["ActualOvertimeWageTotal"]), 2);

                // The pay grand totals add the per-employee combined wages computed above.
                sumtotpay += orwagehr;
                sumtotctp += ctwagehr;
                sumtotfp += fwagehr;
                // Only the name and home department are supplied. The remaining columns are left
                // as DBNull, whose text is empty, and ExportCSV sends this row's later cells to
                // its fall-through branch.
                myTable.Rows.Add(row["EmployeeName"].ToString(), row["HomeDepartment"].ToString());
                // Original shift times fill the day columns, followed by combined hours, regular
                // and overtime hours, regular and overtime wages, and combined wages. The seven
                // color cells are empty strings.
                myTable.Rows.Add("Original Schedule", row["FridayOriginalTime"].ToString(), row["SaturdayOriginalTime"].ToString(), row["SundayOriginalTime"].ToString(), row["MondayOriginalTime"].ToString(), row["TuesdayOriginalTime"].ToString(), row["WednesdayOriginalTime"].ToString(), row["ThursdayOriginalTime"].ToString(), string.Format("{0:0.00}", orhr), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(row["OriginalRegularHourTotal"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(row["OriginalOvertimeHourTotal"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(row["OriginalRegularWageTotal"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(row["OriginalOvertimeWageTotal"]), 2)), string.Format("{0:0.00}", orwagehr), "", "", "", "", "", "", "");
                // Current shift times fill the day columns, zeros fill the six totals (ExportCSV
                // does not write them), and the seven per-day colors fill indexes 14 to 20.
                myTable.Rows.Add("Current Schedule", row["FridayShiftTime"].ToString(), row["SaturdayShiftTime"].ToString(), row["SundayShiftTime"].ToString(), row["MondayShiftTime"].ToString(), row["TuesdayShiftTime"].ToString(), row["WednesdayShiftTime"].ToString(), row["ThursdayShiftTime"].ToString(), 0, 0, 0, 0, 0, 0, row["FridayBackgroundColor"].ToString(), row["SaturdayBackgroundColor"].ToString(), row["SundayBackgroundColor"].ToString(), row["MondayBackgroundColor"].ToString(), row["TuesdayBackgroundColor"].ToString(), row["WednesdayBackgroundColor"].ToString(), row["ThursdayBackgroundColor"].ToString());
                // The daily and total hours in this row come from the Current fields.
                myTable.Rows.Add("Scheduled Hours", string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(row["FridayScheduledHours"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(row["SaturdayScheduledHours"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(row["SundayScheduledHours"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(row["MondayScheduledHours"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(row["TuesdayScheduledHours"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(row["WednesdayScheduledHours"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(row["ThursdayScheduledHours"]), 2)), string.Format("{0:0.00}", cthr), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(row["CurrentRegularHourTotal"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(row["CurrentOvertimeHourTotal"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(row["CurrentRegularWageTotal"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(row["CurrentOvertimeWageTotal"]), 2)), string.Format("{0:0.00}", ctwagehr), "", "", "", "", "", "", "");
                // Same layout as the Scheduled Hours row, using the Actual fields and the fthr and
                // fwagehr totals.
                myTable.Rows.Add("Actual Hours", string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(row["FridayActualHours"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(row["SaturdayActualHours"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(row["SundayActualHours"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(row["MondayActualHours"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(row["TuesdayActualHours"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(row["WednesdayActualHours"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(row["ThursdayActualHours"]), 2)), string.Format("{0:0.00}", fthr), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(row["ActualRegularHourTotal"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(row["ActualOvertimeHourTotal"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(row["ActualRegularWageTotal"]), 2)), string.Format("{0:0.00}", Math.Round(Convert.ToDecimal(row["ActualOvertimeWageTotal"]), 2)), string.Format("{0:0.00}", fwagehr), "", "", "", "", "", "", "");

            }
            // The trailing comma is the marker ExportCSV's comma branch looks for. The count goes
            // in index 1, which ExportCSV appends after the colon.
            myTable.Rows.Add("Total Employees,", tblFiltered.Rows.Count.ToString());
            // The layout matches the per-employee rows: seven daily sums, combined hours, regular
            // and overtime hours, regular and overtime wages, then total pay.
            myTable.Rows.Add("Total Original Hours", string.Format("{0:0.00}", sumfort), string.Format("{0:0.00}", sumsort), string.Format("{0:0.00}", sumsnor), string.Format("{0:0.00}", summor), string.Format("{0:0.00}", sumtor), string.Format("{0:0.00}", sumwor), string.Format("{0:0.00}", sumthor), string.Format("{0:0.00}", sumor), string.Format("{0:0.00}", sumhorh), string.Format("{0:0.00}", sumhorovth), string.Format("{0:0.00}", sumhorwth), string.Format("{0:0.00}", sumhorotwth), string.Format("{0:0.00}", sumtotpay), "", "", "", "", "", "", "");
            myTable.Rows.Add("Total Scheduled Hours", string.Format("{0:0.00}", sumfsct), string.Format("{0:0.00}", sumssct), string.Format("{0:0.00}", sumsnct), string.Format("{0:0.00}", summct), string.Format("{0:0.00}", sumtct), string.Format("{0:0.00}", sumwct), string.Format("{0:0.00}", sumthct), string.Format("{0:0.00}", sumct), string.Format("{0:0.00}", sumctrh), string.Format("{0:0.00}", sumhctovth), string.Format("{0:0.00}", sumhctwth), string.Format("{0:0.00}", sumhctotwth), string.Format("{0:0.00}", sumtotctp), "", "", "", "", "", "", "");
            myTable.Rows.Add("Total Actual Hours", string.Format("{0:0.00}", sumffa), string.Format("{0:0.00}", sumsfa), string.Format("{0:0.00}", sumsna), string.Format("{0:0.00}", summa), string.Format("{0:0.00}", sumta), string.Format("{0:0.00}", sumwa), string.Format("{0:0.00}", sumtha), string.Format("{0:0.00}", sumft), string.Format("{0:0.00}", sumfrh), string.Format("{0:0.00}", sumhfovth), string.Format("{0:0.00}", sumhfwth), string.Format("{0:0.00}", sumhfotwth), string.Format("{0:0.00}", sumtotfp), "", "", "", "", "", "", "");
            // With 3 service items the table holds 3 × 5 + 4 = 19 rows, which ExportCSV writes to
            // sheet rows 8 to 26.
            return myTable;
        }
    }
}
