/*
 * A shift with current and original start and end times, and a ShiftItemType marking it Original,
 * Deviation or Override.
 */
using System;

namespace MelnoLio.Abstraction.Reports
{
    public interface IShiftItem
    {
        DateTime StartTime { get; set; }
        DateTime EndTime { get; set; }
        DateTime OriginalStartTime { get; set; }
        DateTime OriginalEndTime { get; set; }
        ShiftItemType ItemType { get; set; }
    }
}
