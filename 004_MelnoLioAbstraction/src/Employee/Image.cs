using System;

namespace MelnoLio.Abstraction.Employee
{
    /// <summary>
    /// An employee's picture: the raw bytes and, for display, their string form.
    /// </summary>
    public class Image : IImage
    {
        public int ImageID { get; set; }
        public byte[] Image1 { get; set; }
        public string ContentType { get; set; }
        public string FileName { get; set; }
        public Nullable<System.DateTime> CreatedOn { get; set; }
        public string ConvertedImage { get; set; }
    }
}
