/*
 * Defines one step of a sync task; it carries its parent ADPSyncTaskId and owns the
 * IADPSyncHistory run records.
 */
using System;
using System.Collections.Generic;

namespace MelnoLio.Abstraction.Department
{
    public interface IADPSyncTaskDetail
    {
        int ADPSyncTaskDetailId { get; set; }
        int ADPSyncTaskId { get; set; }
        string Description { get; set; }
        Nullable<bool> IsActive { get; set; }
        ICollection<IADPSyncHistory> ADPSyncHistories { get; set; }
    }
}
