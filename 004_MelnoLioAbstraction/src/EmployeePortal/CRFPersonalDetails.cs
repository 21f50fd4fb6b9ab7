/*
 * Root record of a CRF entry: applicant identity, home and CLG addresses, emergency contact,
 * prior-employment, referral and felony answers, review-round notes and status. It also holds
 * links to the section records, and each section type carries a CRFId field. It implements
 * IDisposable with the standard pattern over one SafeHandle field.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace MelnoLio.Abstraction.EmployeePortal
{
    public class CRFPersonalDetails : ICRFPersonalDetails, IDisposable
    {
        /// <summary>
        /// Guards Dispose, so a second call returns without disposing the handle again.
        /// </summary>
        private bool disposed = false;
        /// <summary>
        /// Every instance creates this handle with IntPtr.Zero and ownsHandle set to true, and
        /// Dispose(true) disposes it.
        /// </summary>
        private SafeHandle handle = new SafeFileHandle(IntPtr.Zero, true);

        #region properties
        public int Id { get; set; }
        public bool BelowOr18Years { get; set; }
        public string FirstName { get; set; } = string.Empty;
        public string MiddleName { get; set; } = string.Empty;
        public string LastName { get; set; } = string.Empty;
        public DateTime? BirthDay { get; set; }
        public string SSN { get; set; } = string.Empty;
        public string Address { get; set; } = string.Empty;
        public string City { get; set; } = string.Empty;
        public string State { get; set; } = string.Empty;
        public int? Zip { get; set; }
        public long? Phone { get; set; }
        public long? CellPhone { get; set; }
        public string Email { get; set; } = string.Empty;
        public string CLGAddress { get; set; } = string.Empty;
        public string CLGCity { get; set; } = string.Empty;
        public string CLGState { get; set; } = string.Empty;
        public int? CLGZip { get; set; }
        public string EmergencyName { get; set; } = string.Empty;
        public string EmergencyRelationship { get; set; } = string.Empty;
        public long? EmergencyPhone { get; set; }
        public long? EmergencyAltPhone { get; set; }
        public bool IsEverEmployedByVALNEVIK { get; set; }
        public string EmployedYearDept { get; set; } = string.Empty;
        public bool? IsRelativesInVALNEVIK { get; set; }
        public string HearAboutUsIn { get; set; } = string.Empty;
        public string HearAboutUsInOther { get; set; } = string.Empty;
        public string RefVALNEVIKEmp { get; set; } = string.Empty;
        public string RelativesNameInVALNEVIK { get; set; } = string.Empty;
        public bool IsDrivingLicense { get; set; }
        public bool IsFelony { get; set; }
        public string FelonyDetails { get; set; } = string.Empty;
        public string FelonyFile { get; set; } = string.Empty;
        public string Status { get; set; } = string.Empty;
        public string C1stRoundNote { get; set; } = string.Empty;
        public string C2ndRoundNote { get; set; } = string.Empty;
        public string HRRoundNote { get; set; } = string.Empty;
        public string RejectNote { get; set; } = string.Empty;
        public string Note { get; set; } = string.Empty;
        /// <summary>
        /// Defaults to the local DateTime.Now when the object is constructed, while BirthDay starts
        /// null.
        /// </summary>
        public DateTime CreatedDate { get; set; } = DateTime.Now;

        /// <summary>
        /// Single section records are null until assigned, because the class never creates them.
        /// </summary>
        public CRFAuthorization CRFAuthorizations { get; set; }
        public CRFAvailability CRFAvailabilities { get; set; }
        public CRFEducation CRFEducations { get; set; }
        /// <summary>
        /// The three collections also start null, so code must check them before enumerating.
        /// </summary>
        public ICollection<CRFEmploymentHistory> CRFEmploymentHistories { get; set; }
        public CRFJobPreference CRFJobPreferences { get; set; }
        public CRFMilitaryService CRFMilitaryServices { get; set; }
        public ICollection<CRFReferenceList> CRFReferenceLists { get; set; }
        public ICollection<CRFNote> CRFNoteList { get; set; }

        #endregion

        /// <summary>
        /// Runs the managed cleanup path and tells the GC not to call a finalizer for this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// disposing is true only when called from Dispose(). A subclass may pass false, and then
        /// only the flag is set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                handle.Dispose();
            }

            disposed = true;
        }
    }
}
