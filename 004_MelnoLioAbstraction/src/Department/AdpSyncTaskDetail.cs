/*
 * Detail record of a sync task, tied to its parent through ADPSyncTaskId, with a description, a
 * nullable active flag and a collection of history records.
 */
using System.Collections.Generic;

namespace MelnoLio.Abstraction.Department
{
    public class AdpSyncTaskDetail : IADPSyncTaskDetail
    {
        public int ADPSyncTaskDetailId { get; set; }
        public int ADPSyncTaskId { get; set; }
        public string Description { get; set; }
        public bool? IsActive { get; set; }
        public ICollection<IADPSyncHistory> ADPSyncHistories { get; set; }
    }
}
