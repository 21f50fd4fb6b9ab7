using System;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;
using System.Web.Http;
using MelnoLio.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MelnoLio.Tests
{
    /// <summary>
    /// The program's own Web API configuration in an in-memory server, over the test database that
    /// ./build.sh test loads from the schema script and the seed. Requests carry the token of the
    /// seeded admin user, as the real clients do after api/Login/login.
    /// </summary>
    public sealed class Api
    {
        private static readonly Lazy<Api> instance = new Lazy<Api>(() => new Api());
        public static Api Instance => instance.Value;

        public HttpClient Anonymous { get; }
        public HttpClient Client { get; }

        private Api()
        {
            // Under Mono, the first use of System.Web (HttpUtility, reached by EF and by some
            // actions) makes ConfigurationManager read the web configuration, which has none of the
            // tests' settings: that happens here once, and the tests' configuration is put back.
            var system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            var client = system.GetValue(null);
            System.Web.HttpUtility.HtmlEncode("<");
            system.SetValue(null, client);
            var config = new HttpConfiguration();
            WebApiConfig.Register(config);
            config.IncludeErrorDetailPolicy = IncludeErrorDetailPolicy.Always;
            var server = new HttpServer(config);
            Anonymous = new HttpClient(server, false) { BaseAddress = new Uri("http://localhost/") };
            Client = new HttpClient(server, false) { BaseAddress = new Uri("http://localhost/") };
            var login = Send(Anonymous, HttpMethod.Post, "api/Login/login", new { UserName = "admin", Password = "admin" });
            login.Is(HttpStatusCode.OK);
            Client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", (string)login.Json["Token"]);
        }

        public static Answer Get(string url) => Send(Instance.Client, HttpMethod.Get, url, null);
        public static Answer Post(string url, object body) => Send(Instance.Client, HttpMethod.Post, url, body);
        public static Answer Put(string url, object body) => Send(Instance.Client, HttpMethod.Put, url, body);
        public static Answer Delete(string url) => Send(Instance.Client, HttpMethod.Delete, url, null);

        public static Answer Send(HttpClient client, HttpMethod method, string url, object body)
        {
            var request = new HttpRequestMessage(method, url);
            if (body != null)
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            var response = client.SendAsync(request).Result;
            return new Answer(response.StatusCode, response.Content == null ? null : response.Content.ReadAsByteArrayAsync().Result, response);
        }
    }

    /// <summary>
    /// A response: its status, its body as text and, when it is JSON, as a token.
    /// </summary>
    public sealed class Answer
    {
        public Answer(HttpStatusCode status, byte[] body, HttpResponseMessage response)
        {
            Status = status;
            Bytes = body ?? new byte[0];
            Text = Encoding.UTF8.GetString(Bytes);
            Response = response;
        }

        public HttpStatusCode Status { get; }
        public byte[] Bytes { get; }
        public string Text { get; }
        public HttpResponseMessage Response { get; }
        public JToken Json => JToken.Parse(Text);

        /// <summary>Fails with the body in the message when the status is not the expected one.</summary>
        public Answer Is(HttpStatusCode expected)
        {
            Assert.True(Status == expected, $"expected {expected}, got {Status}: {Text}");
            return this;
        }

        public JToken Ok() => Is(HttpStatusCode.OK).Json;
    }
}
