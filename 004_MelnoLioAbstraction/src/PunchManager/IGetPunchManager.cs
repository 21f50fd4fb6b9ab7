/*
 * Reduced punch shape: an id, a direction string and a time.
 */
using System;

namespace MelnoLio.Abstraction.PunchManager
{
    public interface IGetPunchManager
    {
        int ID { get; set; }
        string PunchDirection { get; set; }
        DateTime PunchDateTime { get; set; }
    }
}
