/*
 * Holds one age band record as a mutable class implementing IAgeMaster. The admin configuration
 * repository and service take it for add and update calls and hand it back typed as the interface.
 */
using System;

namespace MelnoLio.Abstraction.AdminConfiguration
{
    public class AgeMaster : IAgeMaster
    {
        public int AgeMasterId { get; set; }
        public string Name { get; set; }
        public int StartAge { get; set; }
        /// <summary>
        /// EndAge is nullable while StartAge is not, so a record can leave its upper bound unset.
        /// </summary>
        public Nullable<int> EndAge { get; set; }
        public bool IsActive { get; set; }
        public Nullable<int> CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedOn { get; set; }
        public Nullable<int> UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedOn { get; set; }
        public string UserName { get; set; }
        public Nullable<System.DateTime> LastUpdatedDate { get; set; }
    }
}
