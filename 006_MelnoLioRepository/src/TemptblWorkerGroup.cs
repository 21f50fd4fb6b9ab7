/*
 * Stores one group's name and group codes, plus an optional link to a TemptblWorkAssignment
 * through a nullable ID and a matching reference property.
 */
namespace MelnoLio.Repository
{
    using System;
    
    public class TemptblWorkerGroup
    {
        public int ID { get; set; }
        public string nameCodeValue { get; set; }
        public string nameCodeLongName { get; set; }
        public string groupCodeValue { get; set; }
        public string groupCodeShortName { get; set; }
        public Nullable<int> TemptblWorkAssignment_ID { get; set; }
    
        public virtual TemptblWorkAssignment TemptblWorkAssignment { get; set; }
    }
}
