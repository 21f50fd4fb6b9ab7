/*
 * Flat row pairing an equipment transaction and its equipment with an ADP file number and the
 * person who assigned it. CreatedOn and the borrowed, returned and finite flags may be null.
 */
using MelnoLio.Abstraction;
using System;

namespace MelnoLio.Repository
{
    public class VW_OUTSTANDING_ITEMS
    {
        public Nullable<DateTime> CreatedOn { get; set; }
        public Nullable<bool> IsBorrowed { get; set; }
        public Nullable<bool> IsReturned { get; set; }
        public string AssignedBy { get; set; }
        public string EquipmentName { get; set; }
        public int ADPFileNo { get; set; }
        public string PARENTTEXT { get; set; }
        public int EquipmentId { get; set; }
        public int EquipmentTransactionId { get; set; }
        public Nullable<bool> IsFinite { get; set; }
    }
}
