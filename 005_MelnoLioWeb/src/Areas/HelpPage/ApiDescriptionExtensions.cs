/*
 * Builds an identifier for a Web API action from its HTTP method and relative path: slashes become
 * hyphens, braces are dropped, and any query-string key names are joined with underscores and
 * appended. For example, GET on "api/Shift/{id}?year={year}" gives "GET-api-Shift-id_year".
 */
using System;
using System.Text;
using System.Web.Http.Description;

namespace MelnoLio.Web.Areas.HelpPage
{
    public static class ApiDescriptionExtensions
    {
        public static string GetFriendlyId(this ApiDescription description)
        {
            string path = description.RelativePath;
            string[] urlParts = path.Split('?');
            string localPath = urlParts[0];
            string queryKeyString = null;
            if (urlParts.Length > 1)
            {
                string query = urlParts[1];
                string[] queryKeys = System.Web.HttpUtility.ParseQueryString(query).AllKeys;
                queryKeyString = String.Join("_", queryKeys);
            }

            StringBuilder friendlyPath = new StringBuilder();
            friendlyPath.AppendFormat("{0}-{1}",
                description.HttpMethod.Method,
                localPath.Replace("/", "-").Replace("{", String.Empty).Replace("}", String.Empty));
            if (queryKeyString != null)
            {
                // Dots in query key names become hyphens, so "a.b" contributes "_a-b".
                friendlyPath.AppendFormat("_{0}", queryKeyString.Replace('.', '-'));
            }
            return friendlyPath.ToString();
        }
    }
}
