/*
 * Lookup of process status text, where each status holds a collection of ADPSyncHistory rows that
 * the constructor creates empty.
 */
namespace MelnoLio.Repository
{
    using System.Collections.Generic;
    
    public class ProcessStatu
    {
        public ProcessStatu()
        {
            this.ADPSyncHistories = new HashSet<ADPSyncHistory>();
        }
    
        public int ProcessStatusId { get; set; }
        public string ProcessStatus { get; set; }
    
        public virtual ICollection<ADPSyncHistory> ADPSyncHistories { get; set; }
    }
}
