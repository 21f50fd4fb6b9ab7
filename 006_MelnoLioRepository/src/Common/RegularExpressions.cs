/*
 * Holds one shared, precompiled pattern that matches any tag between angle brackets, ignoring
 * case.
 */
using System.Text.RegularExpressions;

namespace MelnoLio.Repository.Common
{
    public static class RegularExpressions
    {
        private static readonly Regex _htmlPattern = new Regex("<[^>]*>", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        
        public static Regex HtmlPattern { get { return _htmlPattern; }}

    }
}
