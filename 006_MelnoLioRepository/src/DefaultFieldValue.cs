namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// A default value for a form field, keyed by the field name.
    /// </summary>
    public class DefaultFieldValue
    {
        public string DefaultFieldValueID { get; set; }
        public string Value { get; set; }
        public Nullable<int> LastUpdatedBy { get; set; }
        public Nullable<System.DateTime> LastUpdatedOn { get; set; }
    }
}
