/*
 * Plain data record for a sync task with a name, an optional creation time, a nullable active flag
 * and a collection of its detail records.
 */
using System;
using System.Collections.Generic;

namespace MelnoLio.Abstraction.Department
{
    public class AdpSyncTask : IADPSyncTask
    {
        public int ADPSyncTaskId { get; set; }
        public string TaskName { get; set; }
        public DateTime? CreatedOn { get; set; }
        public bool? IsActive { get; set; }
        public ICollection<IADPSyncTaskDetail> ADPSyncTaskDetails { get; set; }
    }
}
