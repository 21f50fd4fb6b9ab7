using System;

namespace MelnoLio.Abstraction.AdminConfiguration
{
    public interface IRainDelayMaster
    {
        int RainDelayMasterId { get; set; }
        DateTime RainDelayStartTime { get; set; }
        DateTime RainDelayEndTime { get; set; }
        bool IsActive { get; set; }
        int CreatedBy { get; set; }
        DateTime CreatedOn { get; set; }
    }
}
