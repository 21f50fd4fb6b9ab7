// A stand-in for the IronPdf HTML to PDF renderer: it renders no layout, only the HTML's visible
// text, which PdfDocument writes as a plain PDF.
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace IronPdf
{
    /// <summary>
    /// Turns HTML into a PDF holding its visible text, with the margins of <see cref="PrintOptions"/>.
    /// </summary>
    public class HtmlToPdf
    {
        private static readonly Regex Hidden = new Regex(@"<!--.*?-->|<(script|style|head|title)\b.*?</\1\s*>",
            RegexOptions.Singleline | RegexOptions.IgnoreCase);
        private static readonly Regex Token = new Regex(@"<(/?)([a-zA-Z][a-zA-Z0-9]*)([^>]*)>|<[!?/][^>]*>|[^<]+|<",
            RegexOptions.Singleline);
        private static readonly Regex DisplayNone = new Regex(@"style\s*=\s*[""'][^""']*display\s*:\s*none",
            RegexOptions.IgnoreCase);
        private const string LineTags = "|address|article|aside|caption|dd|div|dl|dt|fieldset|figcaption|figure|footer|form|header|legend|li|main|nav|section|tr|";
        private const string ParagraphTags = "|blockquote|h1|h2|h3|h4|h5|h6|hr|ol|p|pre|table|ul|";
        private const string VoidTags = "|area|base|br|col|embed|hr|img|input|link|meta|source|wbr|";

        public PdfPrintOptions PrintOptions { get; set; } = new PdfPrintOptions();

        public PdfDocument RenderHtmlAsPdf(string html)
        {
            return new PdfDocument(HtmlToText(html ?? string.Empty), PrintOptions);
        }

        /// <summary>
        /// The text a browser shows: no scripts, styles, head or hidden elements, entities decoded,
        /// white space collapsed, a line per block element, table cells side by side.
        /// </summary>
        internal static string HtmlToText(string html)
        {
            var text = new StringBuilder();
            string hiddenTag = null;
            int hiddenDepth = 0;
            foreach (Match m in Token.Matches(Hidden.Replace(html, " ")))
            {
                string tag = m.Groups[2].Success ? "|" + m.Groups[2].Value.ToLowerInvariant() + "|" : null;
                bool closing = m.Groups[1].Value == "/";
                if (hiddenTag != null)
                {
                    if (tag == hiddenTag && !m.Groups[3].Value.EndsWith("/"))
                        hiddenDepth += closing ? -1 : 1;
                    if (hiddenDepth == 0) hiddenTag = null;
                    continue;
                }
                if (tag == null)
                {
                    if (m.Value.StartsWith("<") && m.Length > 1) continue;
                    string words = Regex.Replace(WebUtility.HtmlDecode(m.Value), @"[ \t\r\n\f]+", " ").Replace('\u00A0', ' ');
                    if (text.Length == 0 || text[text.Length - 1] == '\n' || text[text.Length - 1] == ' ')
                        words = words.TrimStart(' ');
                    text.Append(words);
                }
                else if (!closing && DisplayNone.IsMatch(m.Groups[3].Value) && !VoidTags.Contains(tag) && !m.Groups[3].Value.EndsWith("/"))
                {
                    hiddenTag = tag;
                    hiddenDepth = 1;
                }
                else if (tag == "|br|")
                {
                    EndLine(text, 0);
                    text.Append('\n');
                }
                else if ((tag == "|td|" || tag == "|th|") && !closing && text.Length > 0 && text[text.Length - 1] != '\n')
                {
                    EndLine(text, 0);
                    text.Append("   ");
                }
                else if (ParagraphTags.Contains(tag)) EndLine(text, 2);
                else if (LineTags.Contains(tag)) EndLine(text, 1);
            }
            EndLine(text, 0);
            return text.ToString().Trim('\n');
        }

        /// <summary>
        /// Drops trailing spaces and makes the text end with at least <paramref name="breaks"/> line breaks.
        /// </summary>
        private static void EndLine(StringBuilder text, int breaks)
        {
            while (text.Length > 0 && text[text.Length - 1] == ' ') text.Length--;
            if (text.Length == 0) return;
            int have = 0;
            while (have < text.Length && text[text.Length - 1 - have] == '\n') have++;
            for (; have < breaks; have++) text.Append('\n');
        }
    }
}
