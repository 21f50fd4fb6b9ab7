using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MelnoLio.Tests
{
    /// <summary>
    /// The ADP pulls against the stand-in server (stubs/AdpServer, started by ./build.sh test with its
    /// sample data): departments D100/D200 and three active workers, file numbers 260101-260103.
    /// </summary>
    public class AdpSyncTests
    {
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
            Assert.True((bool)Api.Get("api/employee/service").Ok());
            var employee = Api.Get("api/Employee").Ok().Single(e => (int)e["ADPFileNo"] == 260103);
            Assert.Equal("Moreno", (string)employee["LastName"]);
            Assert.Equal("D200", (string)employee["HomeDepartment"]);
            Assert.NotEqual(JTokenType.Null, Api.Get("api/employee/lastsync").Ok().Type);
        }
    }
}
