/*
 * Contract for a shift type: an id and a name.
 */
using System;

namespace MelnoLio.Abstraction.Issue
{
    public interface IShiftType
    {
        int ShiftTypeId { get; set; }
        String ShiftTypeName { get; set; }
    }
}
