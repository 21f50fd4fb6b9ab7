/*
 * Contract for a week option with a value, a text and a nullable selected flag.
 */
using System;

namespace MelnoLio.Abstraction.Issue
{
    public interface IWeekEntry
    {
        string Value { get; set; }
        String Text { get; set; }
        Nullable<bool> Selected { get; set; }
    }
}
