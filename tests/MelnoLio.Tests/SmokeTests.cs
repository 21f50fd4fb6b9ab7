/*
 * Checks that an anonymous client gets 401 from the department list, while the default client gets
 * a non-empty list.
 */
using System.Net;
using System.Net.Http;
using Xunit;

namespace MelnoLio.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void ProtectedRouteNeedsTheLoginToken()
        {
            Api.Send(Api.Instance.Anonymous, HttpMethod.Get, "api/Department", null).Is(HttpStatusCode.Unauthorized);
            Assert.NotEmpty(Api.Get("api/Department").Ok());
        }
    }
}
