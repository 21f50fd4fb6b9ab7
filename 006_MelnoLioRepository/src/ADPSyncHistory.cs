namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// One run of a payroll sync step, with its start and end times, status and remarks.
    /// </summary>
    public class ADPSyncHistory
    {
        public long ADPSyncHistoryId { get; set; }
        public int ADPSyncTaskDetailId { get; set; }
        public Nullable<System.DateTime> StartDateTime { get; set; }
        public Nullable<System.DateTime> EndDateTime { get; set; }
        public Nullable<int> ProcessStatusId { get; set; }
        public string Remarks { get; set; }

        public virtual ADPSyncTaskDetail ADPSyncTaskDetail { get; set; }
        public virtual ProcessStatu ProcessStatu { get; set; }
    }
}
