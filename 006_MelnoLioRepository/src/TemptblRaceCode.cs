namespace MelnoLio.Repository
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Staging row for a worker's race code and how it was identified.
    /// </summary>
    public class TemptblRaceCode
    {
        public TemptblRaceCode()
        {
            this.TemptblWorkers = new HashSet<TemptblWorker>();
        }

        public int ID { get; set; }
        public string raceCodeValue { get; set; }
        public string raceCodelongName { get; set; }
        public string identificationMethodCodeValue { get; set; }
        public string identificationMethodCodeShortName { get; set; }

        public virtual ICollection<TemptblWorker> TemptblWorkers { get; set; }
    }
}
