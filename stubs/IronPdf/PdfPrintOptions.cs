// A stand-in for the IronPdf renderer's print options (only the members MelnoLio.Web sets).
namespace IronPdf
{
    /// <summary>
    /// Page options of <see cref="HtmlToPdf"/>: margins in millimetres and the CSS media type.
    /// </summary>
    public class PdfPrintOptions
    {
        public enum PdfCssMediaType { Screen, Print }

        public double MarginTop { get; set; } = 25;
        public double MarginBottom { get; set; } = 25;
        public double MarginLeft { get; set; } = 25;
        public double MarginRight { get; set; } = 25;

        /// <summary>
        /// Kept for the callers; the stand-in lays out text only, so both media types give the same text.
        /// </summary>
        public PdfCssMediaType CssMediaType { get; set; } = PdfCssMediaType.Screen;
    }
}
