/*
 * Defines a named sync task that owns detail records, each of which owns history records, forming
 * a task, detail and history chain.
 */
using System;
using System.Collections.Generic;

namespace MelnoLio.Abstraction.Department
{
    public interface IADPSyncTask
    {
        int ADPSyncTaskId { get; set; }
        string TaskName { get; set; }
        Nullable<System.DateTime> CreatedOn { get; set; }
        Nullable<bool> IsActive { get; set; }
        ICollection<IADPSyncTaskDetail> ADPSyncTaskDetails { get; set; }
    }
}
