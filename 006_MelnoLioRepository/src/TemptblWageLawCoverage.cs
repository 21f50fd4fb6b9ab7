namespace MelnoLio.Repository
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Staging row for the wage law coverage of a work assignment.
    /// </summary>
    public class TemptblWageLawCoverage
    {
        public TemptblWageLawCoverage()
        {
            this.TemptblWorkAssignments = new HashSet<TemptblWorkAssignment>();
        }

        public int ID { get; set; }
        public string coverageCodeValue { get; set; }
        public string coverageCodeShortName { get; set; }
        public string wageLawNameCodeValue { get; set; }

        public virtual ICollection<TemptblWorkAssignment> TemptblWorkAssignments { get; set; }
    }
}
