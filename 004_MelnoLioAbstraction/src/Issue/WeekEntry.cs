/*
 * Value, text and an optional selected flag, as for one choice in a list.
 */
using MelnoLio.Abstraction.Issue;

namespace MelnoLio.Abstraction.Issue
{
   public class WeekEntry: IWeekEntry
    {
        public string Value { get; set; }
        public string Text { get; set; }
        public bool? Selected { get; set; }
    }
}
