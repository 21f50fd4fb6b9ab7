/*
 * Declares employee data access: a pull service and its last sync time, lists by active state,
 * department or user, and single-employee reads and edits. It also covers each employee's
 * departments, file documents, image, notes, vacations and unavailable times, plus a filter for
 * scheduling.
 */
using MelnoLio.Abstraction.Department;
using MelnoLio.Abstraction.ScheduleProposal;
using System;
using System.Collections.Generic;

namespace MelnoLio.Abstraction.Employee
{
    public interface IEmployeeRepository
    {
        bool EmployeePullService();
        List<IEmployee> GetEmployees(bool isActive);
        IEmployee UpdateEmployeeDetail(MelnoLio.Abstraction.Employee.Employee employee, int id);
        List<IEmployee> GetEmployeesByDepartment(int departmentId);
        DateTime? LastEmployeeSync();
        IEmployee GetEmployeeById(int id);
        List<IDepartment> GetEmployeeDepartment(int id);
        /// <summary>
        /// Department and document associations are passed as one string of ids rather than a list.
        /// </summary>
        bool UpdateEmployeeDepartmentAssociation(string departmentIds,int id);
        List<IProcessDoc> GetEmployeeFileDetail(int id);
        bool UpdateEmployeeFile(string processDocIds, int id);
        IImage GetEmployeeImage(int id);
        MelnoLio.Abstraction.Employee.IImage UpdateEmployeeImage(MelnoLio.Abstraction.Employee.Image image,int id);
        List<INote> GetEmployeeNotes(int id);
        INote AddEmployeeNote(INote note);
        List<IVacation> GetEmployeeVacations(int id);
        /// <summary>
        /// This second vacation read sits beside the full list, and both take the same id.
        /// </summary>
        List<IVacation> GetEmployeeVacationsWithinSixMonths(int id);
        bool DeleteEmployeeVacation(int id);
        List<IBlackout> GetEmployeeUnavailableTimes(int id);
        /// <summary>
        /// AddVacation is overloaded: one version takes an IVacation alone, the other takes a
        /// concrete Vacation plus an employee id.
        /// </summary>
        IVacation AddVacation(IVacation vacation);
        bool DeleteEmployeeUnavailableTime(int id);
        MelnoLio.Abstraction.Employee.IBlackout AddEmployeeUnavailableTime(MelnoLio.Abstraction.Employee.Blackout blackout, int id);
        MelnoLio.Abstraction.Employee.IVacation AddVacation(MelnoLio.Abstraction.Employee.Vacation vacation, int id);
        /// <summary>
        /// Both defaults come back as strings, so callers must parse them into hours.
        /// </summary>
        string GetDefaultEmployeeMaxHoursPerWeek();
        string GetDefaultAmbassadorMaxHoursPerWeek();
        /// <summary>
        /// The week start and weekday arrive as strings, together with a shift id, a
        /// ProposedScheduleEntry and the isAssignemp flag.
        /// </summary>
        List<IEmployee> FilterUnavailableEmployees(int departmentId, string selectedWeekStart, string weekDay, int shiftSpecificationId, ProposedScheduleEntry localProposedScheduleEntry, bool isAssignemp);
        List<IEmployee> GetEmployeesForAssignedDepartments(int userId);
        List<IEmployee> GetEmployeesDepartmentWise(int userId);
        List<IEmployee> GetEmployeesDirectoruser(int userId,bool isActive);
    }
}
