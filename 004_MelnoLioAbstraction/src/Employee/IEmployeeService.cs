/*
 * Declares the employee operations for callers. It matches the employee repository, except that it
 * leaves out the two default weekly maximum getters.
 */
using MelnoLio.Abstraction.Department;
using MelnoLio.Abstraction.ScheduleProposal;
using System;
using System.Collections.Generic;

namespace MelnoLio.Abstraction.Employee
{
    public interface IEmployeeService
    {
        bool EmployeePullService();
        List<IEmployee> GetEmployees(bool isActive);
        List<IEmployee> GetEmployeesByDepartment(int departmentId);
        /// <summary>
        /// The id is a separate argument from the Employee record passed in.
        /// </summary>
        IEmployee UpdateEmployeeDetail(Employee employee, int id);
        DateTime? LastEmployeeSync();
        IEmployee GetEmployeeById(int id);
        List<IDepartment> GetEmployeeDepartment(int id);
        bool UpdateEmployeeDepartmentAssociation(string departmentIds, int id);
        List<IProcessDoc> GetEmployeeFileDetail(int id);
        bool UpdateEmployeeFile(string processDocIds, int id);
        IImage GetEmployeeImage(int id);
        /// <summary>
        /// The image is written from the concrete Image class and returned as IImage.
        /// </summary>
        IImage UpdateEmployeeImage(Image image, int id);
        List<INote> GetEmployeeNotes(int id);
        INote AddEmployeeNote(INote note);
        List<IVacation> GetEmployeeVacations(int id);
        List<IVacation> GetEmployeeVacationsWithinSixMonths(int id);
        bool DeleteEmployeeVacation(int id);
        List<IBlackout> GetEmployeeUnavailableTimes(int id);
        /// <summary>
        /// The two AddVacation overloads match the repository's: an interface alone, or a concrete
        /// Vacation with an employee id.
        /// </summary>
        IVacation AddVacation(IVacation vacation);
        bool DeleteEmployeeUnavailableTime(int id);
        IBlackout AddEmployeeUnavailableTime(Blackout blackout, int id);
        IVacation AddVacation(Vacation vacation, int id);
        /// <summary>
        /// The scheduling filter takes the same arguments as the repository version, including the
        /// week start and weekday as strings.
        /// </summary>
        List<IEmployee> FilterUnavailableEmployees(int departmentId, string selectedWeekStart, string weekDay, int shiftSpecificationId, ProposedScheduleEntry localProposedScheduleEntry,bool isAssignemp); 
        List<IEmployee> GetEmployeesForAssignedDepartments(int userId);

        List<IEmployee> GetEmployeesDepartmentWise(int userId);

        List<IEmployee> GetEmployeesDirectoruser(int userId, bool isActive);
    }
}
