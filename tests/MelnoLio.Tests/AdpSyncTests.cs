using System;
using System.Collections.Generic;
using System.Linq;
using MelnoLio.Repository;
using MelnoLio.Repository.Common;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MelnoLio.Tests
{
    /// <summary>
    /// The ADP pulls against the stand-in server (stubs/AdpServer, started by ./build.sh test with its
    /// sample data): departments D100/D200 and three active workers, file numbers 260101-260103.
    /// The employee pull ends every employee that ADP doesn't list; the employees the other tests
    /// use are put back as they were after each test.
    /// </summary>
    public class AdpSyncTests : IDisposable
    {
        private readonly Dictionary<int, Tuple<bool?, string>> before;

        public AdpSyncTests()
        {
            using (var db = new HRMSEntities())
                before = db.Employees.ToDictionary(e => e.EmployeeID, e => Tuple.Create(e.IsActive, e.ADPStatus));
        }

        public void Dispose()
        {
            using (var db = new HRMSEntities())
            {
                foreach (var e in db.Employees.ToList().Where(e => before.ContainsKey(e.EmployeeID)))
                {
                    e.IsActive = before[e.EmployeeID].Item1;
                    e.ADPStatus = before[e.EmployeeID].Item2;
                }
                db.SaveChanges();
            }
        }

        [Fact]
        public void DepartmentPullLoadsTheDepartmentsAndReportsTheSync()
        {
            Assert.True((bool)Api.Get("api/department/service").Ok());
            Assert.Equal("Guest Services", (string)Api.Get("api/department/code/D100").Ok()["DepartmentName"]);
            Assert.NotEqual(JTokenType.Null, Api.Get("api/department/lastsync").Ok().Type);
        }

        [Fact]
        public void EmployeePullLoadsTheActiveWorkersWithTheirHomeDepartment()
        {
            Api.Get("api/department/service").Ok();
            int copies()
            {
                using (var db = new HRMSEntities())
                    return db.ADPSyncHistories.Count(h => h.ADPSyncTaskDetailId == (long)CommonEnums.TaskDescription.CopyAdpStagingEmployeeToEmployee && h.ProcessStatusId == (int)CommonEnums.ProcessStatus.Completed);
            }
            var runs = copies();
            Assert.True((bool)Api.Get("api/employee/service").Ok());
            Assert.Equal(runs + 1, copies());
            var employee = Api.Get("api/Employee").Ok().Single(e => (int)e["ADPFileNo"] == 260103);
            Assert.Equal("Moreno", (string)employee["LastName"]);
            Assert.Equal("D200", (string)employee["HomeDepartment"]);
            Assert.NotEqual(JTokenType.Null, Api.Get("api/employee/lastsync").Ok().Type);
        }
    }
}
