namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// A named age band, from StartAge to an optional EndAge, that labor law rules refer to.
    /// </summary>
    public class AgeMaster
    {
        public int AgeMasterId { get; set; }
        public string Name { get; set; }
        public int StartAge { get; set; }
        public Nullable<int> EndAge { get; set; }
        public bool IsActive { get; set; }
        public Nullable<int> CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedOn { get; set; }
        public Nullable<int> UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedOn { get; set; }
    }
}
