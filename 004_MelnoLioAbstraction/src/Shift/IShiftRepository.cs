/*
 * Data-access contract for shifts, shift specifications and their timings, and the employee start
 * and end shift flow with check-in and check-out reason notes. Shifts are looked up by template,
 * and timings by specification. StartShift returns plain strings, while EndShift and
 * VerifyEmployeeEndShift return structured IShiftMessages.
 */
using MelnoLio.Abstraction.Issue;
using System;
using System.Collections.Generic;

namespace MelnoLio.Abstraction.Shift
{
    public interface IShiftRepository
    {
        IShift AddShift(IShift shift);

        List<IShift> GetShifts();

        IShift GetShiftById(int id);

        IShift UpdateShift(int id, IShift shift);

        List<IShift> GetShiftByTemplateIdAndYear(int templateId, int year);

        /// <summary>
        /// The whole new ordering arrives as one string, so the caller and the implementation must
        /// agree on how shift ids and positions are encoded in it.
        /// </summary>
        bool ReorderShifts(string shiftNOrder);

        List<int> GetDistinctYearsByDepartment(int departmentId);

        bool DeleteShift(int id);

        List<IShift> GetShiftsByTemplateId(int templateId);

        List<IShiftSpecification> GetShiftSpecifications();

        List<IShiftTiming> GetShiftTimingsByShiftSpecification(int shiftSpecificationId);

        IShiftTiming AddShiftTimings(IShiftTiming shiftTiming);

        IShiftTiming UpdateShiftTimings(IShiftTiming shiftTiming);

        bool DeleteShiftTimings(int id);

        List<string> StartShift(int employeeId, int userId);

        List<IShiftMessages> EndShift(int employeeId, int userId);

        /// <summary>
        /// Takes a badge number and an explicit punch time in addition to the two ids that EndShift
        /// takes.
        /// </summary>
        List<IShiftMessages> VerifyEmployeeEndShift(int employeeId, int userId, string badgeNumber, DateTime punchTime);

        List<IEmpCheckInOutReasonnote> GetCheckInOutReasonnote(int departmentId, DateTime selectedWeek, bool isWeek);
        List<IEmpCheckInOutReasonnote> GetPerfectAttendanceForEmployee(DateTime _startDate, DateTime _endDate, int employeeid);
        /// <summary>
        /// Takes a list of the concrete EmpCheckInOutReasonnote class, not the interface, so only
        /// that class can be passed in.
        /// </summary>
        bool Savemailnotificationreasonnotes(List<EmpCheckInOutReasonnote> empcheckinoutreasonnote, int userId, DateTime Workingweek, int departmentId);
        List<IEmpCheckInOutReasonnote> GetPerfectAttendanceCheckInOutReasonnote(DateTime _startDate, DateTime _endDate, int employeeid);

        /// <summary>
        /// Returns concrete PunchIssue objects rather than an interface type.
        /// </summary>
        List<PunchIssue> GetPerfectAttendancepunchissuenote(DateTime _startDate, DateTime _endDate, int employeeid);
        List<IEmpCheckInOutReasonnote> EmployeeGetCheckInOutReasonnote(DateTime startDate, DateTime endDate, int EmployeeId);
    }
}
