/*
 * Stores a rain delay window from RainDelayStartTime to RainDelayEndTime, an IsActive flag, and
 * CreatedBy and CreatedOn, none of them nullable.
 */
namespace MelnoLio.Repository
{
    using System;
    
    public class RainDelayMaster
    {
        public int RainDelayMasterId { get; set; }
        public System.DateTime RainDelayStartTime { get; set; }
        public System.DateTime RainDelayEndTime { get; set; }
        public bool IsActive { get; set; }
        public int CreatedBy { get; set; }
        public System.DateTime CreatedOn { get; set; }
    }
}
