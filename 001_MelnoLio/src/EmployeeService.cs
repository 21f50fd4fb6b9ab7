using System;
using System.Collections.Generic;
using MelnoLio.Abstraction;
using MelnoLio.Abstraction.Department;
using MelnoLio.Abstraction.Employee;
using MelnoLio.Abstraction.ScheduleProposal;
using MelnoLio.Validator;

namespace MelnoLio
{
    /// <summary>
    /// Null and id checks plus validators guard notes, vacations, unavailable times, image and
    /// association updates; all reads pass through unchecked.
    /// </summary>
    public class EmployeeService : IEmployeeService
    {
        private readonly IEmployeeRepository _employeeRepository;

        /// <summary>
        /// Validators are static and shared across instances; their IsValid results are ignored
        /// throughout, so only a thrown error stops a write.
        /// </summary>
        private static EmployeeValidator EmployeeValidator { get; } = new EmployeeValidator();
        private static NoteValidator NoteValidator { get; } = new NoteValidator();
        private static BlackoutValidator BlackoutValidator { get; } = new BlackoutValidator();
        private static VacationValidator VacationValidator { get; } = new VacationValidator();
        /// <summary>
        /// Employee Service Constructor
        /// </summary>
        /// <param name="employeeRepository">Instance of Employee Repository</param>
        public EmployeeService(IEmployeeRepository employeeRepository)
        {
            _employeeRepository = employeeRepository;
        }

        /// <summary>
        /// Employee Pull Service
        /// </summary>
        /// <returns>True</returns>
        public bool EmployeePullService()
        {
            return _employeeRepository.EmployeePullService();
        }

        /// <summary>
        /// Get Employees
        /// </summary>
        /// <returns></returns>
        public List<IEmployee> GetEmployees(bool isActive)
        {
            return _employeeRepository.GetEmployees(isActive);
        }

        /// <summary>
        /// Update Employee Details
        /// </summary>
        /// <param name="employee">Employee Information</param>
        /// <param name="id">Employee Identifier</param>
        /// <returns></returns>
        public IEmployee UpdateEmployeeDetail(Employee employee, int id)
        {
            return _employeeRepository.UpdateEmployeeDetail(employee, id);
        }

        /// <summary>
        /// Get Employees By Department
        /// </summary>
        /// <param name="departmentId">Department Identifier</param>
        /// <returns></returns>
        public List<IEmployee> GetEmployeesByDepartment(int departmentId)
        {
            return _employeeRepository.GetEmployeesByDepartment(departmentId);
        }

        /// <summary>
        /// Get Last Employee Sync date
        /// </summary>
        /// <returns></returns>
        public DateTime? LastEmployeeSync()
        {
            return _employeeRepository.LastEmployeeSync();
        }

        /// <summary>
        /// Get the default maximum hours an employee can work.
        /// </summary>
        /// <returns>The maximum hours.</returns>
        public string GetDefaultEmployeeMaxHoursPerWeek()
        {
            return _employeeRepository.GetDefaultEmployeeMaxHoursPerWeek();
        }

        /// <summary>
        /// Get the default maximum hours an ambassador can work.
        /// </summary>
        /// <returns>The maximum hours.</returns>
        public string GetDefaultAmbassadorMaxHoursPerWeek()
        {
            return _employeeRepository.GetDefaultAmbassadorMaxHoursPerWeek();
        }

        /// <summary>
        /// Get Employee by Id
        /// </summary>
        /// <param name="id">Employee Id</param>
        /// <returns></returns>
        public IEmployee GetEmployeeById(int id)
        {
            return _employeeRepository.GetEmployeeById(id);
        }

        /// <summary>
        /// Get Employee Departments
        /// </summary>
        /// <param name="id">Employee Identifier</param>
        /// <returns></returns>
        public List<IDepartment> GetEmployeeDepartment(int id)
        {
            return _employeeRepository.GetEmployeeDepartment(id);
        }

        /// <summary>
        /// Get Employee Files
        /// </summary>
        /// <param name="id">Employee Id</param>
        /// <returns></returns>
        public List<IProcessDoc> GetEmployeeFileDetail(int id)
        {
            return _employeeRepository.GetEmployeeFileDetail(id);
        }

        /// <summary>
        /// Get Employee Image
        /// </summary>
        /// <param name="id">Employee Identifier</param>
        /// <returns></returns>
        public IImage GetEmployeeImage(int id)
        {
            return _employeeRepository.GetEmployeeImage(id);
        }

        /// <summary>
        /// Get Employee Notes
        /// </summary>
        /// <param name="id">Employee Id</param>
        /// <returns></returns>
        public List<INote> GetEmployeeNotes(int id)
        {
            return _employeeRepository.GetEmployeeNotes(id);
        }

        /// <summary>
        /// Add Employee Note
        /// </summary>
        /// <param name="note">Note Information</param>
        /// <returns>Note</returns>
        public INote AddEmployeeNote(INote note)
        {
            if (note == null)
                throw new ArgumentNullException("note", "Note should not be null");
            NoteValidator.IsValid(note);
            return _employeeRepository.AddEmployeeNote(note);
        }

        /// <summary>
        /// Update Employee Department Associations
        /// </summary>
        /// <param name="departmentIds">Department Ids</param>
        /// <param name="id">Employee Id</param>
        /// <returns></returns>
        public bool UpdateEmployeeDepartmentAssociation(string departmentIds, int id)
        {
            // Department ids arrive as one string, passed unparsed; an empty or null string is not
            // rejected here.
            if (id <= 0)
            {
                throw new KeyNotFoundException("EmployeeId should not be less than equal to 0.");
            }

            return _employeeRepository.UpdateEmployeeDepartmentAssociation(departmentIds, id);
        }

        /// <summary>
        /// Get Employee Vacations
        /// </summary>
        /// <param name="id">Employee Id</param>
        /// <returns></returns>
        public List<IVacation> GetEmployeeVacations(int id)
        {
            return _employeeRepository.GetEmployeeVacations(id);
        }

        /// <summary>
        /// Update Employee File
        /// </summary>
        /// <param name="processDocIds">Process Doc Ids</param>
        /// <param name="id">Employee Id</param>
        /// <returns></returns>
        public bool UpdateEmployeeFile(string processDocIds, int id)
        {
            // Process doc ids are a single unparsed string, as with department associations.
            if (id <= 0)
            {
                throw new KeyNotFoundException("EmployeeId should not be less than equal to 0.");
            }

            return _employeeRepository.UpdateEmployeeFile(processDocIds, id);
        }

        /// <summary>
        /// Get Employee Vacations Within Six Months
        /// </summary>
        /// <param name="id">Employee Id</param>
        /// <returns></returns>
        public List<IVacation> GetEmployeeVacationsWithinSixMonths(int id)
        {
            return _employeeRepository.GetEmployeeVacationsWithinSixMonths(id);
        }

        /// <summary>
        /// Delete Employee Vacation
        /// </summary>
        /// <param name="id">Vacation Id</param>
        /// <returns></returns>
        public bool DeleteEmployeeVacation(int id)
        {
            return _employeeRepository.DeleteEmployeeVacation(id);
        }

        /// <summary>
        /// Get Employee Unavailable Times
        /// </summary>
        /// <param name="id">Employee Id</param>
        /// <returns></returns>
        public List<IBlackout> GetEmployeeUnavailableTimes(int id)
        {
            return _employeeRepository.GetEmployeeUnavailableTimes(id);
        }

        /// <summary>
        /// Add Vacation
        /// </summary>
        /// <param name="vacation">Vacation Information</param>
        /// <returns>Vacation</returns>
        public IVacation AddVacation(IVacation vacation)
        {
            if (vacation == null)
                throw new ArgumentNullException("vacation", "Vacation should not be null");
            VacationValidator.IsValid(vacation);
            return _employeeRepository.AddVacation(vacation);
        }

        /// <summary>
        /// Update Employee Image
        /// </summary>
        /// <param name="image">Image</param>
        /// <param name="id">Employee Id</param>
        /// <returns></returns>
        public IImage UpdateEmployeeImage(Image image, int id)
        {
            if (image == null)
                throw new ArgumentNullException("image", "Image object should not be null");

            if (id <= 0)
            {
                throw new KeyNotFoundException("EmployeeId should not be less than equal to 0.");
            }

            return _employeeRepository.UpdateEmployeeImage(image, id);
        }

        /// <summary>
        /// Delete Employee Unavailable Time
        /// </summary>
        /// <param name="id">Unavailable Time Id</param>
        /// <returns></returns>
        public bool DeleteEmployeeUnavailableTime(int id)
        {
            return _employeeRepository.DeleteEmployeeUnavailableTime(id);
        }

        /// <summary>
        /// Add Employee Unavailable Time
        /// </summary>
        /// <param name="blackout">Blackout Information</param>
        /// <param name="id">Employee Id</param>
        /// <returns>Blackout</returns>
        public IBlackout AddEmployeeUnavailableTime(Blackout blackout, int id)
        {
            // Unlike the image update, the employee id is not checked for being above zero.
            if (blackout == null)
                throw new ArgumentNullException("blackout", "Unavailable object should not be null");
            BlackoutValidator.IsValid(blackout);
            return _employeeRepository.AddEmployeeUnavailableTime(blackout, id);
        }

        /// <summary>
        /// Add Vacation
        /// </summary>
        /// <param name="vacation">Vacation Information</param>
        /// <param name="id">Employee Id</param>
        /// <returns>Vacation</returns>
        public IVacation AddVacation(Vacation vacation, int id)
        {
            // No check on the id either, unlike UpdateEmployeeImage and the association updates.
            if (vacation == null)
                throw new ArgumentNullException("vacation", "Vacation object should not be null");
            VacationValidator.IsValid(vacation);
            return _employeeRepository.AddVacation(vacation, id);
        }

        /// <summary>
        /// Filter Unavailable Employees
        /// </summary>
        /// <param name="departmentId">Department Identifier</param>
        /// <param name="selectedWeekStart">Selected Week Start</param>
        /// <param name="weekDay">Week Day</param>
        /// <param name="shiftSpecificationId">Shift Specification Identifier</param>
        /// <param name="localProposedScheduleEntry">Local Proposed Schedule Entry</param>
        /// <param name="isAssignemp">Is Assigned employee</param>
        /// <returns></returns>
        public List<IEmployee> FilterUnavailableEmployees(int departmentId, string selectedWeekStart, string weekDay, int shiftSpecificationId, ProposedScheduleEntry localProposedScheduleEntry, bool isAssignemp)
        {
            return _employeeRepository.FilterUnavailableEmployees(departmentId, selectedWeekStart, weekDay, shiftSpecificationId, localProposedScheduleEntry, isAssignemp);
        }

        /// <summary>
        /// Get Employees For Assigned Departments
        /// </summary>
        /// <param name="userId">User Identifier</param>
        /// <returns></returns>
        public List<IEmployee> GetEmployeesForAssignedDepartments(int userId)
        {
            return _employeeRepository.GetEmployeesForAssignedDepartments(userId);
        }

        public List<IEmployee> GetEmployeesDepartmentWise(int userId)
        {
            return _employeeRepository.GetEmployeesDepartmentWise(userId);
        }

        public List<IEmployee> GetEmployeesDirectoruser(int userId, bool isActive)
        {
            return _employeeRepository.GetEmployeesDirectoruser(userId, isActive);
        }
    }
}
