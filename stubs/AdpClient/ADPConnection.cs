// A stand-in for ADP's client library (ADPConnection), which can't be had here.
// It keeps only the members the ADP sync calls. GetWorkers sends the request, path and query kept,
// to the base address named by the appSetting ADPStandInBaseUrl (the local stand-in server in
// stubs/AdpServer) instead of ADP's host. The connection settings are kept as given; the stand-in
// server asks for no sign-in, so they are not sent.
using System;
using System.Configuration;
using System.IO;
using System.Net;
using Newtonsoft.Json.Linq;

/// <summary>
/// Connection to ADP's web service; the static settings apply to every connection.
/// </summary>
public class ADPConnection
{
    public static string ADPAuthenticationURL { get; set; }
    public static string NetworkUserName { get; set; }
    public static string NetworkUserPassword { get; set; }
    public static string SSLCertificateFilePath { get; set; }
    public static string SSLPassword { get; set; }

    /// <summary>
    /// GETs one JSON page. Returns null when the service answers with no content (204 or an
    /// empty body); an HTTP error status throws a WebException.
    /// </summary>
    /// <param name="url">ADP request URL; only its path and query are used</param>
    /// <param name="timeout">Request timeout in milliseconds</param>
    /// <returns>The page as a JObject, or null</returns>
    public JObject GetWorkers(string url, int timeout)
    {
        Uri target = new Uri(new Uri(ConfigurationManager.AppSettings["ADPStandInBaseUrl"]), new Uri(url).PathAndQuery);
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(target);
        request.Method = "GET";
        request.Accept = "application/json";
        request.Timeout = timeout;
        request.ReadWriteTimeout = timeout;
        using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
        using (StreamReader reader = new StreamReader(response.GetResponseStream()))
        {
            string body = reader.ReadToEnd();
            if (response.StatusCode == HttpStatusCode.NoContent || string.IsNullOrWhiteSpace(body))
            {
                return null;
            }
            return JObject.Parse(body);
        }
    }
}
