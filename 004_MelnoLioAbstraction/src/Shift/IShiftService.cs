/*
 * Service contract for shifts that repeats twenty of IShiftRepository's members with identical
 * signatures. The repository's GetPerfectAttendanceForEmployee,
 * GetPerfectAttendanceCheckInOutReasonnote and GetPerfectAttendancepunchissuenote are not exposed
 * here, so perfect-attendance queries go through the repository interface.
 */
using System;
using System.Collections.Generic;

namespace MelnoLio.Abstraction.Shift
{
    public interface IShiftService
    {
        IShift AddShift(IShift shift);

        List<IShift> GetShifts();

        IShift GetShiftById(int id);

        IShift UpdateShift(int id, IShift shift);

        List<IShift> GetShiftByTemplateIdAndYear(int templateId, int year);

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
        /// Unlike EndShift, this also takes a badge number and a specific punch time.
        /// </summary>
        List<IShiftMessages> VerifyEmployeeEndShift(int employeeId, int userId, string badgeNumber, DateTime punchTime);
        List<IEmpCheckInOutReasonnote> GetCheckInOutReasonnote(int departmentId, DateTime selectedWeek, bool isWeek);

        /// <summary>
        /// Like the repository member, it takes a list of the concrete EmpCheckInOutReasonnote
        /// class rather than the interface.
        /// </summary>
        bool Savemailnotificationreasonnotes(List<EmpCheckInOutReasonnote> empcheckinoutreasonnote, int userId, DateTime Workingweek, int departmentId);
        List<IEmpCheckInOutReasonnote> EmployeeGetCheckInOutReasonnote(DateTime startDate, DateTime endDate, int EmployeeId);
    }
}
