/*
 * A department id and name with a list of IShiftByDepartment entries, which is null until
 * assigned.
 */
using System.Collections.Generic;

namespace MelnoLio.Abstraction.Reports
{
   public  class ShiftByAllDepartment: IShiftByAllDepartment
    {
        public int DepartmentID { get; set; }
        public string DepartmentName { get; set; }
        public List<IShiftByDepartment> lstShiftByDepartment { get; set; }

    }
}
