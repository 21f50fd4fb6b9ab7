/*
 * A shift span with current and original start and end DateTimes plus a ShiftItemType kind.
 */
using System;

namespace MelnoLio.Abstraction.Reports
{
    public class ShiftItem : IShiftItem
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        /// <summary>
        /// Original times sit beside the current ones, so a changed shift can keep both.
        /// </summary>
        public DateTime OriginalStartTime { get; set; }
        public DateTime OriginalEndTime { get; set; }
        public ShiftItemType ItemType { get; set; }
    }
}
