using System;
using System.Collections.Generic;
using MelnoLio.Abstraction.Department;
using MelnoLio.Abstraction.UserManagement;
using MelnoLio.Validator;

namespace MelnoLio
{
    /// <summary>
    /// Checks arguments and runs the department validator before add and update; other calls pass
    /// through unchecked.
    /// </summary>
    public class DepartmentService : IDepartmentService
    {
        private IDepartmentRepository _repository;

        /// <summary>
        /// Department Service Constructor
        /// </summary>
        /// <param name="repository">Department Repository</param>
        public DepartmentService(IDepartmentRepository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// One validator instance is shared by all service instances, being static.
        /// </summary>
        private static DepartmentValidator DepartmentValidator { get; } = new DepartmentValidator();

        /// <summary>
        /// Add Department
        /// </summary>
        /// <param name="department">Details of department to add.</param>
        /// <returns>The department</returns>
        public IDepartment AddDepartment(IDepartment department)
        {
            if (department == null)
                throw new ArgumentNullException("department", "Department should not be null");

            // The result of IsValid is ignored, so this line only stops the add if the validator
            // itself throws.
            DepartmentValidator.IsValid(department);
            return _repository.AddDepartment(department);
        }

        /// <summary>
        /// Get Department by ADPCode
        /// </summary>
        /// <param name="adpcode">Department's unique ADP code</param>
        /// <returns>The department</returns>
        public IDepartment GetDepartmentByADPCode(string adpcode)
        {
            // Empty as well as null codes are rejected, both with ArgumentNullException.
            if (string.IsNullOrEmpty(adpcode))
                throw new ArgumentNullException("adpcode", "ADPCode should not be null");

            return _repository.GetDepartmentByADPCode(adpcode);
        }

        /// <summary>
        /// Get Department By User Id
        /// </summary>
        /// <param name="userId">User's unique Id</param>
        /// <returns></returns>
        public List<IDepartment> GetDepartmentByUserId(int userId)
        {
            // Ids of zero or below raise KeyNotFoundException rather than an argument exception,
            // matching the other id checks here.
            if (userId <= 0)
            {
                throw new KeyNotFoundException("UserId should not be less than equal to 0.");
            }

            return _repository.GetDepartmentByUserId(userId);
        }

        /// <summary>
        /// Gets department by Id.
        /// </summary>
        /// <param name="id">Department Id.</param>
        /// <returns>Department</returns>
        public IDepartment GetDepartmentById(int id)
        {
            return _repository.GetDepartmentById(id);
        }

        /// <summary>
        /// Gets departments.
        /// </summary>
        /// <returns>Departments.</returns>
        public List<IDepartment> GetDepartments()
        {
            return _repository.GetDepartments();
        }

        /// <summary>
        /// Updates an existing department.
        /// </summary>
        /// <param name="id">The department Id to update.</param>
        /// <param name="department">Department information to update.</param>
        /// <returns>Updated Department</returns>
        public IDepartment UpdateDepartment(int id, IDepartment department)
        {
            // A null department also raises KeyNotFoundException here, unlike AddDepartment which
            // uses ArgumentNullException.
            if (department == null)
            {
                throw new KeyNotFoundException("Department should not be null.");
            }

            if (id <= 0)
            {
                throw new KeyNotFoundException("DepartmentId should not be less than equal to 0.");
            }

            // As in AddDepartment, the returned flag is discarded.
            DepartmentValidator.IsValid(department);
            return _repository.UpdateDepartment(id, department);
        }

        /// <summary>
        /// Delete an existing department
        /// </summary>
        /// <param name="id">The Department Id to delete.</param>
        /// <returns>Boolean</returns>
        public bool DeleteDepartment(int id)
        {
            return _repository.DeleteDepartment(id);
        }

        /// <summary>
        /// To Excute ADP service
        /// </summary>
        /// <returns></returns>
        public bool AdpService()
        {
            return _repository.ADPService();
        }

        /// <summary>
        /// Get Last ADP Department Hit
        /// </summary>
        /// <returns>Last ADP Department Hit Date Time</returns>
        public DateTime? LastDepartmentSync()
        {
            return _repository.LastDepartmentSync();
        }

        public List<IUser> GetDirectors()
        {
            return _repository.GetDirectors();
        }
    }
}
