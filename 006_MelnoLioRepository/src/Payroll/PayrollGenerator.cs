/*
 * Builds a weekly payroll CSV. Generate loads the week's punches sorted by employee last name. For
 * each distinct employee it looks up the ADP file number and work assignment, and PayrollEntry
 * turns the punches into a row. The rows go to a uniquely named file under the temp path, whose
 * full path is returned. Each call also starts a background sweep of old CSV files in that
 * directory.
 */
using MelnoLio.Repository.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace MelnoLio.Repository.Payroll
{
    public class PayrollGenerator
    {
        /// <summary>
        /// One context per generator instance, shared by every Generate call and every per-employee
        /// lookup inside it.
        /// </summary>
        private readonly HRMSEntities _db = new HRMSEntities();

        public string Generate(DateTime weekStart)
        {
            // The sweep runs on a worker thread and is not awaited, so it overlaps the query and
            // file write below.
            var cleanupWorker = new BackgroundWorker();
            cleanupWorker.DoWork += cleanupWorker_DoWork;
            cleanupWorker.RunWorkerAsync();

            // Dropping the time makes the bounds whole days: a 14:30 start becomes midnight, and
            // weekEnd is midnight seven days later.
            weekStart = weekStart.Date;
            var weekEnd = weekStart.AddDays(7);

            // Five-column header; each row is appended after a line break, so the file ends
            // without a trailing newline.
            var exportBuilder = new StringBuilder("Co Code,Batch ID,File #,Reg Hours,O/T Hours");

            var stopwatch = new Stopwatch();

            // ReSharper disable RedundantLambdaSignatureParentheses

            stopwatch.Start();
            // The join exists only to sort by last name, with ties broken by employee ID and then
            // punch time, and only punches are kept. TruncateTime compares both bounds by calendar
            // date in the database.
            List<Punch> punches = _db.Punches
                                     .Join(_db.Employees,
                                           p => p.EmployeeID,
                                           e => e.EmployeeID,
                                           (p, e) => new { PunchEntity = p, EmployeeEntity = e })
                                     .Where(ep => DbFunctions.TruncateTime(ep.PunchEntity.PunchDateTime) >= DbFunctions.TruncateTime(weekStart) && DbFunctions.TruncateTime(ep.PunchEntity.PunchDateTime) <= DbFunctions.TruncateTime(weekEnd))
                                     .OrderBy(ep => ep.EmployeeEntity.LastName).ThenBy(ep => ep.PunchEntity.EmployeeID).ThenBy(ep => ep.PunchEntity.PunchDateTime)
                                     .Select(ep => ep.PunchEntity)
                                     .ToList();
            stopwatch.Stop();
            TimeSpan loadPunchesElapsed = stopwatch.Elapsed;

            // ReSharper restore RedundantLambdaSignatureParentheses

            stopwatch.Reset();
            stopwatch.Start();
            var individualStopwatch = new Stopwatch();
            var individualElapsed = new Dictionary<decimal, TimeSpan>();

            // Each employee with a loaded punch is handled once, in the sorted order, so rows
            // follow last name.
            punches.Select(p => p.EmployeeID).Distinct().ToList().ForEach(fileNumber =>
            {
                individualStopwatch.Start();

                var strfileNumber = _db.Employees.Where(em => em.EmployeeID==fileNumber).Select(em => em.ADPFileNo).FirstOrDefault();

                // Matched on the file number as text; may be null when no assignment exists.
                var empTrans = _db.TemptblWorkAssignments.Where(a => a.payrollFileNumber == strfileNumber.ToString()).FirstOrDefault();

                var entry = new PayrollEntry(strfileNumber, punches, weekStart, empTrans);
                // Employees without regular hours get no row.
                if (entry.RegularHours > 0)
                    exportBuilder.AppendLine().Append(entry.ToString());

                individualStopwatch.Stop();
                individualElapsed.Add(strfileNumber, individualStopwatch.Elapsed);
                individualStopwatch.Reset();
            });

            stopwatch.Stop();
            TimeSpan payrollElapsed = stopwatch.Elapsed;
            var individualSorted = individualElapsed.OrderByDescending(e => e.Value).ToList();

            // ReSharper disable PossibleNullReferenceException
            var fileName = Path.Combine(Settings.Default.TempPath, string.Format("{0}.csv", Guid.NewGuid()));
            // ReSharper restore PossibleNullReferenceException

            File.WriteAllText(fileName, exportBuilder.ToString());

            return fileName;
        }
        
        private void cleanupWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // ReSharper disable PossibleNullReferenceException
                DateTime timeThreshold = DateTime.Now.Subtract(new TimeSpan(7, 0, 0, 0));
                var directory = new DirectoryInfo(Settings.Default.TempPath);
                directory.GetFiles("*.csv").ToList().ForEach(file =>
                    {
                        // Removes files last accessed more than seven days ago; a fresh export is
                        // kept.
                        if (file.LastAccessTime < timeThreshold)
                        {
                            // Clearing read-only first lets Delete succeed on such files.
                            file.Attributes = FileAttributes.Normal;
                            file.Delete();
                        }
                    });
                // ReSharper restore PossibleNullReferenceException
            }
            catch (Exception exception)
            {
                // Errors are stored as the worker's result instead of escaping the background
                // thread.
                e.Result = exception;
            }
        }
    }
}
