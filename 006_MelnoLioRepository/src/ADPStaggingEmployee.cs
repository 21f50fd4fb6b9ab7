/*
 * Holds a worker's names, address, personal details, contact numbers, home department and pay
 * amount as they were pulled. Each row is keyed by ID and carries the worker's ADPFileNo.
 */
namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// Staging row for one active payroll worker, filled from the imported assignments and copied
    /// into Employee.
    /// </summary>
    public class ADPStaggingEmployee
    {
        public int ID { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }
        /// <summary>
        /// A non-nullable int here, unlike the nullable ADPFileNo on queued e-mails.
        /// </summary>
        public int ADPFileNo { get; set; }
        public string ADPStatus { get; set; }
        /// <summary>
        /// DOB and DateOfHire are not nullable, so an unset one holds DateTime.MinValue.
        /// </summary>
        public System.DateTime DOB { get; set; }
        public System.DateTime DateOfHire { get; set; }
        public string Gender { get; set; }
        public string MaritalStatus { get; set; }
        public string Phone { get; set; }
        public string CellPhone { get; set; }
        public string SSN { get; set; }
        public string HomeDepartment { get; set; }
        /// <summary>
        /// IsActive, the pay amount and UpdatedOn may be null.
        /// </summary>
        public Nullable<bool> IsActive { get; set; }
        public Nullable<decimal> BaseRemunerationsAmount { get; set; }
        public Nullable<System.DateTime> UpdatedOn { get; set; }
    }
}
