namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// Row shape returned by SP_DepartmentalDailyHour: one department's hours on one day.
    /// </summary>
    public class SP_DepartmentalDailyHour_Result
    {
        public string DepartmentName { get; set; }
        public string Day { get; set; }
        public Nullable<decimal> REGHours { get; set; }
        public Nullable<decimal> OTHours { get; set; }
        public Nullable<decimal> APPRVDHours { get; set; }
        public Nullable<decimal> DIFFHours { get; set; }
    }
}
