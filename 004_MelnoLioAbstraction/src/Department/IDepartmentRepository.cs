/*
 * Declares department data access: add, read, update and delete by id, lookup by ADP code, the
 * departments for a user, and the director user list.
 */
using MelnoLio.Abstraction.UserManagement;
using System;
using System.Collections.Generic;

namespace MelnoLio.Abstraction.Department
{
    public interface IDepartmentRepository
    {
        IDepartment AddDepartment(IDepartment department);
        List<IDepartment> GetDepartments();
        IDepartment GetDepartmentById(int id);
        IDepartment GetDepartmentByADPCode(string adpcode);
        IDepartment UpdateDepartment(int id,IDepartment department);
        bool DeleteDepartment(int id);
        /// <summary>
        /// ADPService reports only a bool, and LastDepartmentSync may return null.
        /// </summary>
        bool ADPService();
        DateTime? LastDepartmentSync();
        List<IDepartment> GetDepartmentByUserId(int userId);
        List<IUser> GetDirectors();
    }
}
