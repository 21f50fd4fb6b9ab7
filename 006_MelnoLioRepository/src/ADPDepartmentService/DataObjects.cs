using System.Collections.Generic;

namespace MelnoLio.Repository.ADPDepartmentService
{
    /// <summary>
    /// Nested DTO types of ADP's organization-departments response, filled by Newtonsoft.Json by
    /// matching property names, so each name is the JSON key's spelling.
    /// </summary>
    public class DataObjects
    {
        public class DepartmentCode
        {
            public string codeValue { get; set; }
            public string shortName { get; set; }
            public string longName { get; set; }
        }

        public class OrganizationDepartment
        {
            public DepartmentCode departmentCode { get; set; }
        }

        /// <summary>
        /// Root of the response: its top-level array is "organizationDepartments".
        /// </summary>
        public class OrganizationDepartments
        {
            public List<OrganizationDepartment> organizationDepartments { get; set; }
        }
    }
}
