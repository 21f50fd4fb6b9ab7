/*
 * Mutable implementation of IRainDelayMaster. The admin repository and service take it for add and
 * update, and return it as the interface from the single-record read.
 */
using System;

namespace MelnoLio.Abstraction.AdminConfiguration
{
    public class RainDelayMaster : IRainDelayMaster
    {
        public int RainDelayMasterId { get; set; }
        public System.DateTime RainDelayStartTime { get; set; }
        public System.DateTime RainDelayEndTime { get; set; }
        public bool IsActive { get; set; }
        public int CreatedBy { get; set; }
        public System.DateTime CreatedOn { get; set; }
    }
}
