/*
 * Department record with an optional ParentId, active and home-department flags, creation and
 * update times, and its director mappings.
 */
using System;
using System.Collections.Generic;

namespace MelnoLio.Abstraction.Department
{
    public class Department : IDepartment
    {
        public int DepartmentId { get; set; }
        public string DepartmentName { get; set; }
        public string ADPCode { get; set; }
        public DateTime? CreatedOn { get; set; }
        public DateTime? UpdatedOn { get; set; }
        public bool IsActive { get; set; }
        public int? ParentId { get; set; }
        public bool IsHomeDepartment { get; set; }
        /// <summary>
        /// No initializer, so this list and ChildAssociationCount are null until someone assigns
        /// them.
        /// </summary>
        public List<DepartmentDirectorMapping> Directors { get; set; }
        public int? ChildAssociationCount { get; set; }
    }
}
