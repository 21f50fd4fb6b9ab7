/*
 * Mirrors the department repository for callers but leaves out ADPService and GetDirectors, so
 * callers of this contract can neither start the service nor list directors.
 */
using System;
using System.Collections.Generic;

namespace MelnoLio.Abstraction.Department
{
    public interface IDepartmentService
    {
        IDepartment AddDepartment(IDepartment department);
        List<IDepartment> GetDepartments();
        IDepartment GetDepartmentById(int id);
        IDepartment GetDepartmentByADPCode(string adpcode);
        IDepartment UpdateDepartment(int id, IDepartment department);
        bool DeleteDepartment(int id);
        DateTime? LastDepartmentSync();
        List<IDepartment> GetDepartmentByUserId(int userId);
    }
}
