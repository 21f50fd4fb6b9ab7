/*
 * Defines a department with an ADP code, an optional parent id for nesting, a home-department flag
 * and its director mappings.
 */
using System;
using System.Collections.Generic;

namespace MelnoLio.Abstraction.Department
{
    public interface IDepartment
    {
        int DepartmentId { get; set; }
        string DepartmentName { get; set; }
        string ADPCode { get; set; }
        Nullable<System.DateTime> CreatedOn { get; set; }
        Nullable<System.DateTime> UpdatedOn { get; set; }
        bool IsActive { get; set; }
        Nullable<int> ParentId { get; set; }
        bool IsHomeDepartment { get; set; }
        /// <summary>
        /// Directors holds the concrete DepartmentDirectorMapping class, not its interface.
        /// </summary>
        List<DepartmentDirectorMapping> Directors { get; set; }
        /// <summary>
        /// ChildAssociationCount is nullable, so a department can carry no count rather than zero.
        /// </summary>
        Nullable<int> ChildAssociationCount { get; set; }
    }
}
