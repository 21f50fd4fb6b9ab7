namespace MelnoLio.Repository
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A working season, starting on StartDate; wages are kept per season.
    /// </summary>
    public class Season
    {
        public Season()
        {
            this.Wages = new HashSet<Wage>();
        }

        public int SeasonID { get; set; }
        public System.DateTime StartDate { get; set; }

        public virtual ICollection<Wage> Wages { get; set; }
    }
}
