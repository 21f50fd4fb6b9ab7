/*
 * Defines a stored image: raw bytes, content type, file name, creation time and a ConvertedImage
 * string held alongside the bytes.
 */
using System;

namespace MelnoLio.Abstraction.Employee
{
    public interface IImage
    {
        int ImageID { get; set; }
        byte[] Image1 { get; set; }
        string ContentType { get; set; }
        string FileName { get; set; }
        Nullable<System.DateTime> CreatedOn { get; set; }
        string ConvertedImage { get; set; }
    }
}
