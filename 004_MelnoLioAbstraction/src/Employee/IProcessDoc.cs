/*
 * Contract for a titled document whose image is held as a raw byte array.
 */
using System;

namespace MelnoLio.Abstraction.Employee
{
    public interface IProcessDoc
    {
        int ProcessDocID { get; set; }

        string Title { get; set; }

        byte[] DocumentImage { get; set; }

        DateTime DateCreated { get; set; }

        bool IsProcessDocSubmitted { get; set; }
        /// <summary>
        /// A string, unlike DateCreated, which is a DateTime.
        /// </summary>
        string DateCompleted { get; set; }
    }
}
