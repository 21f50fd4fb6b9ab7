/*
 * Carries one value keyed by a string id, with its last-update stamp; UpdateDefaultValue takes a
 * list of these.
 */
using System;

namespace MelnoLio.Abstraction.AdminConfiguration
{
    public class DefaultFieldValue : IDefaultFieldValue
    {
        public string DefaultFieldValueID { get; set; }
        public string Value { get; set; }
        public Nullable<int> LastUpdatedBy { get; set; }
        public Nullable<System.DateTime> LastUpdatedOn { get; set; }
    }
}
