using System;
using System.Collections.Generic;
using MelnoLio.Abstraction.Issue;
using MelnoLio.Abstraction.Shift;
using MelnoLio.Validator;

namespace MelnoLio
{
    /// <summary>
    /// This class contains methods for shift/shift timings management. This should be used for all methods related to shift/shift timings management
    /// </summary>
    public class ShiftService : IShiftService
    {
        /// <summary>
        /// This is the only data source for shifts, shift timings, shift start and end, and
        /// attendance notes.
        /// </summary>
        private readonly IShiftRepository _shiftRepository;

        /// <summary>
        /// This constructor initialises a new instance of Shift service.
        /// </summary>
        public ShiftService(IShiftRepository shiftRepository)
        {
            _shiftRepository = shiftRepository;
        }

        /// <summary>
        /// A single shared validator is used for both adding and updating a shift.
        /// </summary>
        private static ShiftValidator ShiftValidator { get; } = new ShiftValidator();

        /// <summary>
        /// This method is used to add a new shift
        /// </summary>
        /// <param name="shift"></param>
        public IShift AddShift(IShift shift)
        {
            // A null shift is caught here with ArgumentNullException. UpdateShift reports the same
            // case with KeyNotFoundException.
            if (shift == null)
                throw new ArgumentNullException(nameof(shift), "Shift should not be null");

            // A failed rule throws, so the repository is never called with an invalid shift.
            ShiftValidator.IsValid(shift);
            return _shiftRepository.AddShift(shift);
        }

        /// <summary>
        /// This method is used to get list of shift
        /// </summary>
        /// <returns></returns>
        public List<IShift> GetShifts()
        {
            return _shiftRepository.GetShifts();
        }

        /// <summary>
        /// This method is used to get shift details by shiftId
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public IShift GetShiftById(int id)
        {
            // Ids of zero or below are rejected before any lookup. Other read methods in this
            // class pass ids through without this check.
            if (id <= 0)
            {
                throw new KeyNotFoundException("ShiftId should not be less than equal to 0.");
            }

            return _shiftRepository.GetShiftById(id);
        }

        /// <summary>
        /// This method is used to update shift details
        /// </summary>
        /// <returns></returns>
        public IShift UpdateShift(int id, IShift shift)
        {
            // In an update, the null check runs before the id check. A null shift with id 0
            // reports the null shift.
            if (shift == null)
            {
                // A null shift is reported as KeyNotFoundException here, not ArgumentNullException
                // as in AddShift.
                throw new KeyNotFoundException("Shift should not be null.");
            }
            if (id <= 0)
            {
                throw new KeyNotFoundException("ShiftId should not be less than equal to 0.");
            }
            ShiftValidator.IsValid(shift);
            return _shiftRepository.UpdateShift(id, shift);
        }

        /// <summary>
        /// This method is used to get list of shift by template id and year
        /// </summary>
        /// <param name="templateId"></param>
        /// <param name="year"></param>
        /// <returns></returns>
        public List<IShift> GetShiftByTemplateIdAndYear(int templateId, int year)
        {
            // Both values must be positive. One message covers both, so the caller cannot tell
            // which one failed.
            if (templateId <= 0 || year <= 0)
            {
                throw new KeyNotFoundException("TemplateId or year should not be less than equal to 0.");
            }

            return _shiftRepository.GetShiftByTemplateIdAndYear(templateId, year);
        }

        /// <summary>
        /// This method is use to reorder shifts
        /// </summary>
        /// <param name="shiftNOrder"></param>
        /// <returns></returns>
        public bool ReorderShifts(string shiftNOrder)
        {
            // The order string goes through unchecked. Its format is whatever the repository
            // expects.
            return _shiftRepository.ReorderShifts(shiftNOrder);
        }

        /// <summary>
        /// This method is used to get list of distinct years by departmentid while cloning shifts
        /// </summary>
        /// <returns></returns>
        public List<int> GetDistinctYearsByDepartment(int departmentId)
        {
            return _shiftRepository.GetDistinctYearsByDepartment(departmentId);
        }

        /// <summary>
        /// This method is used to delete shift
        /// </summary>
        /// <returns></returns>
        public bool DeleteShift(int id)
        {
            // The id is not checked for zero or below, unlike GetShiftById.
            return _shiftRepository.DeleteShift(id);
        }

        /// <summary>
        /// This method is used to get shifts by templateId
        /// </summary>
        /// <param name="templateId"></param>
        /// <returns></returns>
        public List<IShift> GetShiftsByTemplateId(int templateId)
        {
            return _shiftRepository.GetShiftsByTemplateId(templateId);
        }

        /// <summary>
        /// This method is used to get shift specifications
        /// </summary>
        /// <returns></returns>
        public List<IShiftSpecification> GetShiftSpecifications()
        {
            return _shiftRepository.GetShiftSpecifications();
        }

        /// <summary>
        /// This method is use to get shift times by shift specifications
        /// </summary>
        /// <param name="shiftSpecificationId"></param>
        /// <returns></returns>
        public List<IShiftTiming> GetShiftTimingsByShiftSpecification(int shiftSpecificationId)
        {
            return _shiftRepository.GetShiftTimingsByShiftSpecification(shiftSpecificationId);
        }

        /// <summary>
        /// This method is used to add new shift timings
        /// </summary>
        /// <param name="shiftTiming"></param>
        /// <returns></returns>
        public IShiftTiming AddShiftTimings(IShiftTiming shiftTiming)
        {
            // Shift timings are not validated here. Null or partial values go straight to the
            // repository.
            return _shiftRepository.AddShiftTimings(shiftTiming);
        }

        /// <summary>
        /// This method is used to update shift timings
        /// </summary>
        /// <param name="shiftTiming"></param>
        /// <returns></returns>
        public IShiftTiming UpdateShiftTimings(IShiftTiming shiftTiming)
        {
            return _shiftRepository.UpdateShiftTimings(shiftTiming);
        }

        /// <summary>
        /// This method is use to delete shift timings
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool DeleteShiftTimings(int id)
        {
            return _shiftRepository.DeleteShiftTimings(id);
        }

        /// <summary>
        /// This method is used to start your shift
        /// </summary>
        /// <param name="employeeId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public List<string> StartShift(int employeeId, int userId)
        {
            // Start returns plain strings, while EndShift and VerifyEmployeeEndShift return
            // IShiftMessages.
            return _shiftRepository.StartShift(employeeId, userId);
        }

        /// <summary>
        /// This method is used to end your shift
        /// </summary>
        /// <param name="employeeId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public List<IShiftMessages> EndShift(int employeeId, int userId)
        {
            return _shiftRepository.EndShift(employeeId, userId);
        }

        /// <summary>
        /// This method is used to verify user and badge
        /// </summary>
        /// <param name="employeeId"></param>
        /// <param name="userId"></param>
        /// <param name="badgeNumber"></param>
        /// <param name="punchTime"></param>
        /// <returns></returns>
        public List<IShiftMessages> VerifyEmployeeEndShift(int employeeId, int userId, string badgeNumber, DateTime punchTime)
        {
            // The badge number and punch time go through unchecked. A null badge reaches the
            // repository as is.
            return _shiftRepository.VerifyEmployeeEndShift(employeeId, userId, badgeNumber, punchTime);
        }

        /// <summary>
        /// This method is used to get details of employee checkin and checkoutsummary
        /// </summary>
        /// <param name="departmentId"></param>
        /// <param name="selectedWeek"></param>
        /// <param name="isWeek"></param>
        /// <returns></returns>
        public List<IEmpCheckInOutReasonnote> GetCheckInOutReasonnote(int departmentId, DateTime selectedWeek, bool isWeek)
        {
            // isWeek is passed on unchanged. How it scopes the range around selectedWeek is
            // decided by the repository.
            return _shiftRepository.GetCheckInOutReasonnote(departmentId, selectedWeek, isWeek);
        }

        /// <summary>
        /// This method is use to get prefect attendence details for employee
        /// </summary>
        /// <param name="_startDate"></param>
        /// <param name="_endDate"></param>
        /// <param name="employeeid"></param>
        /// <returns></returns>
        public List<IEmpCheckInOutReasonnote> GetPerfectAttendanceForEmployee(DateTime _startDate, DateTime _endDate, int employeeid)
        {
            return _shiftRepository.GetPerfectAttendanceForEmployee(_startDate, _endDate, employeeid);
        }

        /// <summary>
        /// This method is used to save email notification notes
        /// </summary>
        /// <param name="empcheckinoutreasonnote"></param>
        /// <param name="userId"></param>
        /// <param name="Workingweek"></param>
        /// <param name="departmentId"></param>
        /// <returns></returns>
        public bool Savemailnotificationreasonnotes(List<EmpCheckInOutReasonnote> empcheckinoutreasonnote, int userId, DateTime Workingweek, int departmentId)
        {
            // The list is passed as given. Null or empty lists are not rejected here.
            return _shiftRepository.Savemailnotificationreasonnotes(empcheckinoutreasonnote, userId, Workingweek, departmentId);
        }

        /// <summary>
        /// This methos is used to get prefect attendece details for checkin and checkout
        /// </summary>
        /// <param name="_startDate"></param>
        /// <param name="_endDate"></param>
        /// <param name="employeeid"></param>
        /// <returns></returns>
        public List<IEmpCheckInOutReasonnote> GetPerfectAttendanceCheckInOutReasonnote(DateTime _startDate, DateTime _endDate, int employeeid)
        {
            return _shiftRepository.GetPerfectAttendanceCheckInOutReasonnote(_startDate, _endDate, employeeid);
        }

        /// <summary>
        /// This method is used to get prefect attenance details for punch issues 
        /// </summary>
        /// <param name="_startDate"></param>
        /// <param name="_endDate"></param>
        /// <param name="employeeid"></param>
        /// <returns></returns>
        public List<PunchIssue> GetPerfectAttendancepunchissuenote(DateTime _startDate, DateTime _endDate, int employeeid)
        {
            return _shiftRepository.GetPerfectAttendancepunchissuenote(_startDate, _endDate, employeeid);
        }

        /// <summary>
        /// This method is used to get details of employee checkin and checkout summary as per employee
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="EmployeeId"></param>
        /// <returns></returns>
        public List<IEmpCheckInOutReasonnote> EmployeeGetCheckInOutReasonnote(DateTime startDate, DateTime endDate, int EmployeeId)
        {
            return _shiftRepository.EmployeeGetCheckInOutReasonnote(startDate, endDate, EmployeeId);
        }
    }
}
