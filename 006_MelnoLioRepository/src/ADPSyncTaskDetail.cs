namespace MelnoLio.Repository
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// One step of a payroll sync task; history rows record each run of it.
    /// </summary>
    public class ADPSyncTaskDetail
    {
        public ADPSyncTaskDetail()
        {
            this.ADPSyncHistories = new HashSet<ADPSyncHistory>();
        }

        public int ADPSyncTaskDetailId { get; set; }
        public int ADPSyncTaskId { get; set; }
        public string Description { get; set; }
        public Nullable<bool> IsActive { get; set; }

        public virtual ADPSyncTask ADPSyncTask { get; set; }
        public virtual ICollection<ADPSyncHistory> ADPSyncHistories { get; set; }
    }
}
