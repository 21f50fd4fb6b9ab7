using MelnoLio.Repository.Common;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace MelnoLio.Repository.Payroll
{
    /// <summary>
    /// One employee's line of the weekly payroll export: Co Code, Batch ID, File #, Reg Hours,
    /// O/T Hours.
    /// </summary>
    public class PayrollEntry
    {
        private readonly string _companyCode;
        private readonly string _batchId;
        private readonly int _adpFileNo;
        private readonly double _overtimeHours;

        /// <summary>
        /// Picks the employee's punches by ADP file number out of all punches given and counts the
        /// hours of the week from weekStart with PunchCalculator. An OUT just after the week ends
        /// still closes the week's last shift. The hours are split as on the labor analysis report:
        /// over the assignment's standard hours (40 when it gives none) is overtime for hourly
        /// pay, salaried pay is all regular, and any other pay code gives no hours. An employee
        /// without a work assignment is split at 40 and has no company code.
        /// </summary>
        public PayrollEntry(int adpFileNo, List<Punch> punches, DateTime weekStart, TemptblWorkAssignment workAssignment)
        {
            _adpFileNo = adpFileNo;
            _companyCode = workAssignment != null ? workAssignment.payrollGroupCode : string.Empty;
            // The batch is the pay week, named by its first day.
            _batchId = weekStart.ToString("MMddyy", CultureInfo.InvariantCulture);

            var weekEnd = weekStart.AddDays(7);
            var own = punches.Where(p => p.Employee.ADPFileNo == adpFileNo).OrderBy(p => p.PunchDateTime).ToList();
            var weekPunches = own.Where(p => p.PunchDateTime >= weekStart && p.PunchDateTime < weekEnd).ToList();
            var next = own.FirstOrDefault(p => p.PunchDateTime >= weekEnd);
            if (next != null && next.PunchDirection.Equals("OUT", StringComparison.CurrentCultureIgnoreCase))
                weekPunches.Add(next);
            double hours = new PunchCalculator(weekPunches).HoursWorked;

            double standardHours = 40;
            string payPeriod = "H";
            if (workAssignment != null)
            {
                if (workAssignment.standardHoursUnitQuantity > 0)
                    standardHours = workAssignment.standardHoursUnitQuantity;
                var baseRemuneration = workAssignment.TemptblBaseRemuneration;
                payPeriod = baseRemuneration != null ? Convert.ToString(baseRemuneration.payPeriodCodeValue?.FirstOrDefault()).ToUpper() : string.Empty;
            }
            if (payPeriod == "S")
            {
                RegularHours = hours;
            }
            else if (payPeriod == "H")
            {
                RegularHours = Math.Min(hours, standardHours);
                _overtimeHours = hours - RegularHours;
            }
        }

        public double RegularHours { get; private set; }

        /// <summary>
        /// The CSV line, hours with two decimals.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3:0.00},{4:0.00}", _companyCode, _batchId, _adpFileNo, RegularHours, _overtimeHours);
        }
    }
}
