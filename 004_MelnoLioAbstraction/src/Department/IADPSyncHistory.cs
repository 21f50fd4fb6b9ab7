/*
 * Defines one run record for a sync task detail, with optional start and end times, a status id
 * and remarks; its id is a long.
 */
using System;

namespace MelnoLio.Abstraction.Department
{
    public interface IADPSyncHistory
    {

        long ADPSyncHistoryId { get; set; }
        int ADPSyncTaskDetailId { get; set; }
        Nullable<System.DateTime> StartDateTime { get; set; }
        Nullable<System.DateTime> EndDateTime { get; set; }
        Nullable<int> ProcessStatusId { get; set; }
        string Remarks { get; set; }
    }
}
