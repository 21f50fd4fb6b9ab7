// A stand-in for the IronPdf renderer's document: a PDF 1.4 of plain text in Helvetica on Letter
// pages, written by hand.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace IronPdf
{
    /// <summary>
    /// The rendered PDF: the text wrapped to the space inside the margins, flowing over as many pages as it needs.
    /// </summary>
    public class PdfDocument
    {
        private const double PageWidth = 612, PageHeight = 792, FontSize = 10, Leading = 12, PointsPerMm = 72 / 25.4;
        // Helvetica's widths (1/1000 em) of the characters 32 to 126.
        private static readonly int[] Widths =
        {
            278, 278, 355, 556, 556, 889, 667, 191, 333, 333, 389, 584, 278, 333, 278, 278,
            556, 556, 556, 556, 556, 556, 556, 556, 556, 556, 278, 278, 584, 584, 584, 556,
            1015, 667, 667, 722, 722, 667, 611, 778, 722, 278, 500, 667, 556, 833, 722, 778,
            667, 778, 722, 667, 611, 722, 667, 944, 667, 667, 611, 278, 278, 278, 469, 556,
            333, 556, 556, 500, 556, 556, 278, 556, 556, 222, 222, 500, 222, 833, 556, 556,
            556, 556, 333, 500, 278, 556, 500, 722, 500, 500, 500, 334, 260, 334, 584
        };
        // The characters of WinAnsiEncoding's codes 128 to 159; above them it is Latin-1.
        private const string WinAnsi80 = "\u20AC\u0081\u201A\u0192\u201E\u2026\u2020\u2021\u02C6\u2030\u0160\u2039\u0152\u008D\u017D\u008F"
            + "\u0090\u2018\u2019\u201C\u201D\u2022\u2013\u2014\u02DC\u2122\u0161\u203A\u0153\u009D\u017E\u0178";

        public byte[] BinaryData { get; }

        /// <summary>
        /// The constructor is internal, so a document comes only from HtmlToPdf here, while
        /// IronPdf's PdfDocument can also be opened from an existing PDF file or from bytes.
        /// </summary>
        internal PdfDocument(string text, PdfPrintOptions options)
        {
            double left = options.MarginLeft * PointsPerMm, top = options.MarginTop * PointsPerMm;
            double width = PageWidth - left - options.MarginRight * PointsPerMm;
            int perPage = System.Math.Max(1, (int)((PageHeight - top - options.MarginBottom * PointsPerMm - FontSize) / Leading) + 1);
            var lines = new List<string>();
            foreach (string line in text.Split('\n'))
                Wrap(line, width * 1000 / FontSize, lines);
            var pages = new List<List<string>>();
            for (int i = 0; i == 0 || i < lines.Count; i += perPage)
                pages.Add(lines.GetRange(i, System.Math.Min(perPage, lines.Count - i)));
            BinaryData = Write(pages, left, PageHeight - top - FontSize);
        }

        public void SaveAs(string fileName)
        {
            File.WriteAllBytes(fileName, BinaryData);
        }

        /// <summary>
        /// Breaks a line at spaces (or inside a word longer than the line) so that no piece is wider than <paramref name="room"/>.
        /// </summary>
        private static void Wrap(string line, double room, List<string> lines)
        {
            int start = 0, lastSpace = -1;
            double used = 0;
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] == ' ') lastSpace = i;
                used += Width(line[i]);
                if (used <= room || i == start) continue;
                int end = lastSpace > start ? lastSpace : i;
                lines.Add(line.Substring(start, end - start).TrimEnd());
                start = lastSpace > start ? end + 1 : end;
                used = 0;
                for (int j = start; j <= i; j++) used += Width(line[j]);
                lastSpace = -1;
            }
            lines.Add(line.Substring(start));
        }

        private static int Width(char c)
        {
            return c >= 32 && c <= 126 ? Widths[c - 32] : 556;
        }

        private static byte[] Write(List<List<string>> pages, double x, double y)
        {
            var objects = new List<byte[]>
            {
                Ascii("<< /Type /Catalog /Pages 2 0 R >>"),
                null,
                Ascii("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>")
            };
            var kids = new StringBuilder();
            foreach (List<string> page in pages)
            {
                var content = new MemoryStream();
                Append(content, Ascii(string.Format(CultureInfo.InvariantCulture, "BT /F1 {0} Tf {1} TL {2:0.##} {3:0.##} Td\n", FontSize, Leading, x, y)));
                foreach (string line in page)
                {
                    content.WriteByte((byte)'(');
                    foreach (char c in line)
                    {
                        if (c == '(' || c == ')' || c == '\\') content.WriteByte((byte)'\\');
                        int code = WinAnsi80.IndexOf(c);
                        // A character above U+00FF that is not in the WinAnsi table is written as
                        // '?', because this stub writes the standard Helvetica with no embedded
                        // font. IronPdf draws such text through its browser engine with the fonts
                        // it finds.
                        content.WriteByte((byte)(code >= 0 ? 128 + code : c < 256 ? c : '?'));
                    }
                    Append(content, Ascii(") Tj T*\n"));
                }
                Append(content, Ascii("ET"));
                byte[] data = content.ToArray();
                objects.Add(Concat(Ascii("<< /Length " + data.Length + " >>\nstream\n"), Concat(data, Ascii("\nendstream"))));
                objects.Add(Ascii(string.Format(CultureInfo.InvariantCulture,
                    "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {0} {1}] /Resources << /Font << /F1 3 0 R >> >> /Contents {2} 0 R >>",
                    PageWidth, PageHeight, objects.Count)));
                kids.Append(objects.Count).Append(" 0 R ");
            }
            objects[1] = Ascii("<< /Type /Pages /Kids [" + kids + "] /Count " + pages.Count + " >>");

            var pdf = new MemoryStream();
            Append(pdf, Ascii("%PDF-1.4\n%\u00E2\u00E3\u00CF\u00D3\n"));
            var offsets = new List<long>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                Append(pdf, Ascii((i + 1) + " 0 obj\n"));
                Append(pdf, objects[i]);
                Append(pdf, Ascii("\nendobj\n"));
            }
            long xref = pdf.Length;
            var tail = new StringBuilder("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
            foreach (long offset in offsets) tail.Append(offset.ToString("D10")).Append(" 00000 n \n");
            tail.Append("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            Append(pdf, Ascii(tail.ToString()));
            return pdf.ToArray();
        }

        private static byte[] Ascii(string s)
        {
            var bytes = new byte[s.Length];
            for (int i = 0; i < s.Length; i++) bytes[i] = (byte)s[i];
            return bytes;
        }

        private static byte[] Concat(byte[] a, byte[] b)
        {
            var all = new byte[a.Length + b.Length];
            a.CopyTo(all, 0);
            b.CopyTo(all, a.Length);
            return all;
        }

        private static void Append(Stream stream, byte[] bytes)
        {
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
