/*
 * Stores a titled document whose content is held as raw bytes in DocumentImage, linked to any
 * number of EmployeeFile rows.
 */
namespace MelnoLio.Repository
{
    using System;
    using System.Collections.Generic;
    
    public class ProcessDoc
    {
        public ProcessDoc()
        {
            // Starts empty rather than null, so Add needs no null check.
            this.EmployeeFiles = new HashSet<EmployeeFile>();
        }
    
        public int ProcessDocID { get; set; }
        public string Title { get; set; }
        public byte[] DocumentImage { get; set; }
        public System.DateTime DateCreated { get; set; }
    
        public virtual ICollection<EmployeeFile> EmployeeFiles { get; set; }
    }
}
