namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// A stored picture, such as an employee mugshot.
    /// </summary>
    public class Image
    {
        public int ImageID { get; set; }
        public byte[] Image1 { get; set; }
        public string ContentType { get; set; }
        public string FileName { get; set; }
        public Nullable<System.DateTime> CreatedOn { get; set; }
    }
}
