/*
 * Defines the readable and writable shape of an age record, which AgeMaster implements and the
 * admin configuration contracts return.
 */
using System;

namespace MelnoLio.Abstraction.AdminConfiguration
{
    public interface IAgeMaster
    {
        int AgeMasterId { get; set; }
        string Name { get; set; }
        int StartAge { get; set; }
        /// <summary>
        /// EndAge may be null, while StartAge always has a value.
        /// </summary>
        Nullable<int> EndAge { get; set; }
        bool IsActive { get; set; }
        Nullable<int> CreatedBy { get; set; }
        Nullable<System.DateTime> CreatedOn { get; set; }
        Nullable<int> UpdatedBy { get; set; }
        Nullable<System.DateTime> UpdatedOn { get; set; }
        string UserName { get; set; }
        Nullable<System.DateTime> LastUpdatedDate { get; set; }
    }
}
