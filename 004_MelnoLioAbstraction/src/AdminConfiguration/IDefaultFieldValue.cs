/*
 * Defines a default value keyed by a string id, with an optional last-updated user id and time.
 */
using System;

namespace MelnoLio.Abstraction.AdminConfiguration
{
    public interface IDefaultFieldValue
    {
        string DefaultFieldValueID { get; set; }
        string Value { get; set; }
        Nullable<int> LastUpdatedBy { get; set; }
        Nullable<System.DateTime> LastUpdatedOn { get; set; }
    }
}
