/*
 * A titled document stored as raw bytes, with a creation date, a submitted flag and a completion
 * date kept as a string.
 */
using System;

namespace MelnoLio.Abstraction.Employee
{
    public class ProcessDoc : IProcessDoc
    {
        public int ProcessDocID { get; set; }
        public string Title { get; set; }
        public byte[] DocumentImage { get; set; }
        public DateTime DateCreated { get; set; }
        public bool IsProcessDocSubmitted { get; set; }
        public string DateCompleted { get; set; }
    }
}
