namespace MelnoLio.Repository
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A payroll sync task, made of one or more task details.
    /// </summary>
    public class ADPSyncTask
    {
        public ADPSyncTask()
        {
            this.ADPSyncTaskDetails = new HashSet<ADPSyncTaskDetail>();
        }

        public int ADPSyncTaskId { get; set; }
        public string TaskName { get; set; }
        public Nullable<System.DateTime> CreatedOn { get; set; }
        public Nullable<bool> IsActive { get; set; }

        public virtual ICollection<ADPSyncTaskDetail> ADPSyncTaskDetails { get; set; }
    }
}
