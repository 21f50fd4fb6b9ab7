/*
 * Maps employment applications between the portal's abstraction types and the entities of the
 * shared HRMS context. Add builds one application entity, hangs each supplied part on its
 * navigation collections and saves them all in one call. GetAll and GetCRF both go through
 * GetCRFs, which reads each part table separately and regroups the rows by CRFId in memory.
 * UpdateStatus writes a new status together with a note, then returns the application's notes
 * through GetNotes, the same note reader GetCRFs uses. FileAdd writes an uploaded file to disk,
 * and GetCRFFelonyFile reads back the file name kept on the application row.
 */
using MelnoLio.Abstraction.EmployeePortal;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace MelnoLio.Repository
{
    /// <summary>
    /// Contains the data access code of the employment applications (CRF).
    /// </summary>
    /// <seealso cref="MelnoLio.Abstraction.EmployeePortal.ICRFRepository" />
    public class CRFRepository : ICRFRepository
    {
        /// <summary>
        /// The context
        /// </summary>
        private readonly HRMSEntities _context;

        /// <summary>
        /// Constructor for CRFRepository.
        /// </summary>
        /// <param name="context">HRMSDB context object.</param>
        public CRFRepository(HRMSEntities context)
        {
            // The repository holds the caller's context for its whole life and never disposes it,
            // so the caller owns the context's lifetime and every method here reads and writes
            // through that one instance.
            _context = context;
        }

        /// <summary>
        /// Stores an application with all its parts; the missing parts are skipped.
        /// </summary>
        /// <param name="cRFPersonalDetails">The application.</param>
        /// <returns>True when the rows were saved.</returns>
        public async Task<bool> Add(CRFPersonalDetails cRFPersonalDetails)
        {
            // Copies the applicant's fields one by one; Id is left unset so the database assigns
            // it, and any CreatedDate the caller sends is replaced. A field added to both types
            // must be mapped here and again in GetCRFs, or it is silently dropped on the way in or
            // out.
            CRFPersonalDetail crf = new CRFPersonalDetail
            {
                BelowOr18Years = cRFPersonalDetails.BelowOr18Years,
                BirthDay = cRFPersonalDetails.BirthDay,
                FirstName = cRFPersonalDetails.FirstName,
                MiddleName = cRFPersonalDetails.MiddleName,
                LastName = cRFPersonalDetails.LastName,
                SSN = cRFPersonalDetails.SSN,
                Address = cRFPersonalDetails.Address,
                City = cRFPersonalDetails.City,
                State = cRFPersonalDetails.State,
                Zip = cRFPersonalDetails.Zip,
                Phone = cRFPersonalDetails.Phone,
                CellPhone = cRFPersonalDetails.CellPhone,
                Email = cRFPersonalDetails.Email,
                CLGAddress = cRFPersonalDetails.CLGAddress,
                CLGCity = cRFPersonalDetails.CLGCity,
                CLGState = cRFPersonalDetails.CLGState,
                CLGZip = cRFPersonalDetails.CLGZip,
                EmergencyName = cRFPersonalDetails.EmergencyName,
                EmergencyRelationship = cRFPersonalDetails.EmergencyRelationship,
                EmergencyPhone = cRFPersonalDetails.EmergencyPhone,
                EmergencyAltPhone = cRFPersonalDetails.EmergencyAltPhone,
                IsEverEmployedByVALNEVIK = cRFPersonalDetails.IsEverEmployedByVALNEVIK,
                EmployedYearDept = cRFPersonalDetails.EmployedYearDept,
                HearAboutUsIn = cRFPersonalDetails.HearAboutUsIn,
                HearAboutUsInOther = cRFPersonalDetails.HearAboutUsInOther,
                RefVALNEVIKEmp = cRFPersonalDetails.RefVALNEVIKEmp,
                IsRelativesInVALNEVIK = cRFPersonalDetails.IsRelativesInVALNEVIK,
                RelativesNameInVALNEVIK = cRFPersonalDetails.RelativesNameInVALNEVIK,
                IsDrivingLicense = cRFPersonalDetails.IsDrivingLicense,
                IsFelony = cRFPersonalDetails.IsFelony,
                FelonyDetails = cRFPersonalDetails.FelonyDetails,
                FelonyFile = cRFPersonalDetails.FelonyFile,
                Status = cRFPersonalDetails.Status,
                C1stRoundNote = cRFPersonalDetails.C1stRoundNote,
                C2ndRoundNote = cRFPersonalDetails.C2ndRoundNote,
                HRRoundNote = cRFPersonalDetails.HRRoundNote,
                RejectNote = cRFPersonalDetails.RejectNote,
                Note = cRFPersonalDetails.Note,
                // Stamped with server time.
                CreatedDate = DateTime.Now
            };

            // Each single part (authorization, availability, education, job preference, military
            // service) is optional: a null part adds no row, otherwise exactly one row is added,
            // and GetCRFs later returns that row as the part.
            var authorization = cRFPersonalDetails.CRFAuthorizations;
            if (authorization != null)
            {
                crf.CRFAuthorizations.Add(new CRFAuthorization
                {
                    FirstName = authorization.FirstName,
                    MiddleName = authorization.MiddleName,
                    LastName = authorization.LastName,
                    AliasName = authorization.AliasName,
                    Address = authorization.Address,
                    City = authorization.City,
                    State = authorization.State,
                    ZipCode = authorization.ZipCode,
                    SSN = authorization.SSN,
                    DOB = authorization.DOB,
                    DriverLicenseNo = authorization.DriverLicenseNo,
                    StateIssuingLicense = authorization.StateIssuingLicense,
                    NameOnLicense = authorization.NameOnLicense,
                    Signature = authorization.Signature
                });
            }

            var availability = cRFPersonalDetails.CRFAvailabilities;
            if (availability != null)
            {
                // Only the two date fields and the flags and text below are copied; a null
                // availability leaves the application with no availability row at all.
                crf.CRFAvailabilities.Add(new CRFAvailability
                {
                    IsAvailWeekends = availability.IsAvailWeekends,
                    IsWorkNights = availability.IsWorkNights,
                    IsWorkDays = availability.IsWorkDays,
                    IsWorkOvernights = availability.IsWorkOvernights,
                    FirstDateAvailable = availability.FirstDateAvailable,
                    LastDateAvailable = availability.LastDateAvailable,
                    Desire = availability.Desire,
                    IsDaysCantWork = availability.IsDaysCantWork,
                    DaysCantWork = availability.DaysCantWork,
                    HSAvailability = availability.HSAvailability,
                    IsReqTimeOff = availability.IsReqTimeOff,
                    ReqTimeOff = availability.ReqTimeOff,
                    IsCLGInFall = availability.IsCLGInFall,
                    Commitment = availability.Commitment
                });
            }

            var education = cRFPersonalDetails.CRFEducations;
            if (education != null)
            {
                // One education row carries all three school groups, the HS, CLG and TBS fields,
                // plus the student flags, so a form with only one school filled still makes a
                // single row.
                crf.CRFEducations.Add(new CRFEducation
                {
                    HSName = education.HSName,
                    HSCity = education.HSCity,
                    HSState = education.HSState,
                    HSGrade = education.HSGrade,
                    HSIsGraduate = education.HSIsGraduate,
                    HSMajor = education.HSMajor,
                    HSAbilities = education.HSAbilities,
                    CLGName = education.CLGName,
                    CLGCity = education.CLGCity,
                    CLGState = education.CLGState,
                    CLGGrade = education.CLGGrade,
                    CLGIsGraduate = education.CLGIsGraduate,
                    CLGMajor = education.CLGMajor,
                    CLGAbilities = education.CLGAbilities,
                    TBSName = education.TBSName,
                    TBSCity = education.TBSCity,
                    TBSState = education.TBSState,
                    TBSGrade = education.TBSGrade,
                    TBSIsGraduate = education.TBSIsGraduate,
                    TBSMajor = education.TBSMajor,
                    TBSAbilities = education.TBSAbilities,
                    IsFullTimeStudent = education.IsFullTimeStudent,
                    IsJCIP = education.IsJCIP,
                    IsInternship = education.IsInternship
                });
            }

            // A null list is swapped for an empty one, so a missing employment history adds no
            // rows instead of throwing; each entry becomes its own row, so three entries give
            // three rows.
            foreach (var history in cRFPersonalDetails.CRFEmploymentHistories ?? new List<Abstraction.EmployeePortal.CRFEmploymentHistory>())
            {
                crf.CRFEmploymentHistories.Add(new CRFEmploymentHistory
                {
                    Date = history.Date,
                    CompanyName = history.CompanyName,
                    Position = history.Position,
                    SupervisorName = history.SupervisorName,
                    Phone = history.Phone,
                    PayRate = history.PayRate,
                    LeavingReason = history.LeavingReason,
                    MayContactPE = history.MayContactPE
                });
            }

            var preference = cRFPersonalDetails.CRFJobPreferences;
            if (preference != null)
            {
                // The department flags and the three numbered preferences are copied as given;
                // nothing here checks that any of them is set.
                crf.CRFJobPreferences.Add(new CRFJobPreference
                {
                    AttendantsSecurityTransportation = preference.AttendantsSecurityTransportation,
                    BaseballOperations = preference.BaseballOperations,
                    Concessions = preference.Concessions,
                    DataEntry = preference.DataEntry,
                    FacilitiesMaintenance = preference.FacilitiesMaintenance,
                    HumanResources = preference.HumanResources,
                    Kitchen = preference.Kitchen,
                    Laundry = preference.Laundry,
                    NetworkMediaSolutions = preference.NetworkMediaSolutions,
                    Office = preference.Office,
                    Photography = preference.Photography,
                    RetailCenter = preference.RetailCenter,
                    StoreHouse = preference.StoreHouse,
                    ReasonForInterest = preference.ReasonForInterest,
                    SkillsCertifications = preference.SkillsCertifications,
                    WhyVALNEVIK = preference.WhyVALNEVIK,
                    HonorsActivityEtc = preference.HonorsActivityEtc,
                    Preference1 = preference.Preference1,
                    Preference2 = preference.Preference2,
                    Preference3 = preference.Preference3
                });
            }

            var military = cRFPersonalDetails.CRFMilitaryServices;
            if (military != null)
            {
                // The military row keeps ADP, DCJS and LetterSent next to the service fields, so
                // they are written only when a military part is supplied.
                crf.CRFMilitaryServices.Add(new CRFMilitaryService
                {
                    IsUSMilitary = military.IsUSMilitary,
                    Branch = military.Branch,
                    DateEntered = military.DateEntered,
                    TypeOfDischarge = military.TypeOfDischarge,
                    ADP = military.ADP,
                    DCJS = military.DCJS,
                    LetterSent = military.LetterSent
                });
            }

            // The same null handling applies to references; RefType is copied as given, so
            // references of every type share one table and are told apart only by that value.
            foreach (var reference in cRFPersonalDetails.CRFReferenceLists ?? new List<Abstraction.EmployeePortal.CRFReferenceList>())
            {
                crf.CRFReferenceLists.Add(new CRFReferenceList
                {
                    Name = reference.Name,
                    Phone = reference.Phone,
                    HowLongKnow = reference.HowLongKnow,
                    Occupation = reference.Occupation,
                    RefType = reference.RefType
                });
            }

            // Notes supplied with the application keep their own CreatedOn and CreatedBy, unlike
            // the application's CreatedDate, which is always restamped.
            foreach (var note in cRFPersonalDetails.CRFNoteList ?? new List<Abstraction.EmployeePortal.CRFNote>())
            {
                crf.CRFNotes.Add(new CRFNote
                {
                    Note = note.Note,
                    Value = note.Value,
                    CreatedOn = note.CreatedOn,
                    CreatedBy = note.CreatedBy
                });
            }

            // The parts get their CRFId from the new application when saved.
            _context.CRFPersonalDetails.Add(crf);
            // SaveChangesAsync returns the number of rows written; since the application row is
            // always among them, a completed save gives true, and a failing save throws out of
            // this method rather than returning false.
            return await _context.SaveChangesAsync() > 0;
        }

        /// <summary>
        /// Saves an uploaded file.
        /// </summary>
        /// <param name="file">The posted file.</param>
        /// <param name="fileName">The full path to save it to (in the CRFFiles folder).</param>
        /// <returns>True when the file is there.</returns>
        public bool FileAdd(HttpPostedFile file, string fileName)
        {
            // The caller picks the full path. Errors from SaveAs propagate, so the returned flag
            // only reports whether a file is at that path once the write is done.
            file.SaveAs(fileName);
            return File.Exists(fileName);
        }

        /// <summary>
        /// Gets all applications with their parts.
        /// </summary>
        /// <returns></returns>
        public async Task<List<CRFPersonalDetails>> GetAll()
        {
            // Passing null makes every id == null test in GetCRFs true, so no table is filtered
            // and every application comes back.
            return await GetCRFs(null);
        }

        /// <summary>
        /// Sets the status of an application and records it with the given note as a note of the
        /// signed-in user.
        /// </summary>
        /// <param name="cRFPersonalDetails">The application's id, new status and note.</param>
        /// <returns>The application's notes, newest first, or null if there is no such application.</returns>
        public async Task<List<Abstraction.EmployeePortal.CRFNote>> UpdateStatus(ICRFPersonalDetails cRFPersonalDetails)
        {
            // Only the application row is read here; its parts are neither loaded nor changed.
            CRFPersonalDetail crf = await _context.CRFPersonalDetails.FirstOrDefaultAsync(x => x.Id == cRFPersonalDetails.Id);
            if (crf == null)
            {
                // An unknown id writes nothing and returns null, which callers must tell apart
                // from an empty note list.
                return null;
            }
            // The tracked entity's new status is written by the SaveChangesAsync below, in the
            // same save as the note.
            crf.Status = cRFPersonalDetails.Status;

            // The author comes from the current thread's principal. No principal, no identity or
            // an empty name gives a null author, and so does a name with no matching user, since
            // projecting to int? makes FirstOrDefaultAsync return null instead of 0.
            string userName = Thread.CurrentPrincipal?.Identity?.Name;
            int? userId = string.IsNullOrEmpty(userName) ? null : await _context.Users
                .Where(x => x.UserName == userName).Select(x => (int?)x.UserID).FirstOrDefaultAsync();
            // Value holds the status just set, so the notes double as a status log: each status
            // change adds one note row carrying the new status, the caller's note text, the server
            // time and the author id.
            _context.CRFNotes.Add(new CRFNote
            {
                CRFId = crf.Id,
                Value = cRFPersonalDetails.Status,
                Note = cRFPersonalDetails.Note,
                CreatedOn = DateTime.Now,
                CreatedBy = userId
            });
            // One save commits the status change and the new note together.
            await _context.SaveChangesAsync();
            // The notes are read again after the save, so the returned list includes the note just
            // added, at its head when it has the newest CreatedOn.
            return await GetNotes(crf.Id);
        }

        /// <summary>
        /// Gets an application with its parts.
        /// </summary>
        /// <param name="id">The application id.</param>
        /// <returns>The application, or null if there is none.</returns>
        public async Task<CRFPersonalDetails> GetCRF(int id)
        {
            // GetCRFs filters by the id, so the list holds the matching application or is empty,
            // and FirstOrDefault turns an empty list into null.
            return (await GetCRFs(id)).FirstOrDefault();
        }

        /// <summary>
        /// Gets the name of the file stored with an application.
        /// </summary>
        /// <param name="id">The application id.</param>
        /// <returns>The file name in the CRFFiles folder.</returns>
        public async Task<string> GetCRFFelonyFile(int id)
        {
            // Only the FelonyFile column is fetched; an unknown id and an application without a
            // file both give null.
            return await _context.CRFPersonalDetails.Where(x => x.Id == id).Select(x => x.FelonyFile).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Reads one application (id given) or all of them, one query per table.
        /// </summary>
        /// <param name="id">The application id, or null for all.</param>
        /// <returns></returns>
        private async Task<List<CRFPersonalDetails>> GetCRFs(int? id)
        {
            // The id == null || ... filter serves both callers: null reads every row, and a number
            // restricts each table to that application. Applications are ordered by Id, so GetAll
            // lists them in ascending id order.
            List<CRFPersonalDetail> crfs = await _context.CRFPersonalDetails.Where(x => id == null || x.Id == id).OrderBy(x => x.Id).ToListAsync();
            // Each part table is read in its own query rather than through navigation properties,
            // so one call makes eight queries here plus those made by GetNotes.
            List<CRFAuthorization> authorizations = await _context.CRFAuthorizations.Where(x => id == null || x.CRFId == id).ToListAsync();
            List<CRFAvailability> availabilities = await _context.CRFAvailabilities.Where(x => id == null || x.CRFId == id).ToListAsync();
            List<CRFEducation> educations = await _context.CRFEducations.Where(x => id == null || x.CRFId == id).ToListAsync();
            // Histories and references are ordered by Id, so their lists come back in ascending Id
            // order; the other parts are read without an order.
            List<CRFEmploymentHistory> histories = await _context.CRFEmploymentHistories.Where(x => id == null || x.CRFId == id).OrderBy(x => x.Id).ToListAsync();
            List<CRFJobPreference> preferences = await _context.CRFJobPreferences.Where(x => id == null || x.CRFId == id).ToListAsync();
            List<CRFMilitaryService> militaryServices = await _context.CRFMilitaryServices.Where(x => id == null || x.CRFId == id).ToListAsync();
            List<CRFReferenceList> references = await _context.CRFReferenceLists.Where(x => id == null || x.CRFId == id).OrderBy(x => x.Id).ToListAsync();
            // Notes come through GetNotes so they carry author names; for GetAll this loads every
            // note of every application. The part lists are then matched to each application in
            // memory by CRFId, scanning the whole list once per application: for application 7
            // with history rows 12 and 15 and no authorization row, CRFEmploymentHistories is [12,
            // 15] and CRFAuthorizations is null.
            List<Abstraction.EmployeePortal.CRFNote> notes = await GetNotes(id);

            // Single parts are the form's first row or null; lists are List<T>, so the PDF
            // template can index them.
            return crfs.Select(crf => new CRFPersonalDetails
            {
                Id = crf.Id,
                BelowOr18Years = crf.BelowOr18Years,
                BirthDay = crf.BirthDay,
                FirstName = crf.FirstName,
                MiddleName = crf.MiddleName,
                LastName = crf.LastName,
                SSN = crf.SSN,
                Address = crf.Address,
                City = crf.City,
                State = crf.State,
                Zip = crf.Zip,
                Phone = crf.Phone,
                CellPhone = crf.CellPhone,
                Email = crf.Email,
                CLGAddress = crf.CLGAddress,
                CLGCity = crf.CLGCity,
                CLGState = crf.CLGState,
                CLGZip = crf.CLGZip,
                EmergencyName = crf.EmergencyName,
                EmergencyRelationship = crf.EmergencyRelationship,
                EmergencyPhone = crf.EmergencyPhone,
                EmergencyAltPhone = crf.EmergencyAltPhone,
                IsEverEmployedByVALNEVIK = crf.IsEverEmployedByVALNEVIK,
                EmployedYearDept = crf.EmployedYearDept,
                HearAboutUsIn = crf.HearAboutUsIn,
                HearAboutUsInOther = crf.HearAboutUsInOther,
                RefVALNEVIKEmp = crf.RefVALNEVIKEmp,
                IsRelativesInVALNEVIK = crf.IsRelativesInVALNEVIK,
                RelativesNameInVALNEVIK = crf.RelativesNameInVALNEVIK,
                IsDrivingLicense = crf.IsDrivingLicense,
                IsFelony = crf.IsFelony,
                FelonyDetails = crf.FelonyDetails,
                FelonyFile = crf.FelonyFile,
                Status = crf.Status,
                C1stRoundNote = crf.C1stRoundNote,
                C2ndRoundNote = crf.C2ndRoundNote,
                HRRoundNote = crf.HRRoundNote,
                RejectNote = crf.RejectNote,
                Note = crf.Note,
                CreatedDate = crf.CreatedDate,
                CRFAuthorizations = authorizations.Where(x => x.CRFId == crf.Id).Select(x => new Abstraction.EmployeePortal.CRFAuthorization
                {
                    Id = x.Id,
                    CRFId = x.CRFId,
                    FirstName = x.FirstName,
                    MiddleName = x.MiddleName,
                    LastName = x.LastName,
                    AliasName = x.AliasName,
                    Address = x.Address,
                    City = x.City,
                    State = x.State,
                    ZipCode = x.ZipCode,
                    SSN = x.SSN,
                    DOB = x.DOB,
                    DriverLicenseNo = x.DriverLicenseNo,
                    StateIssuingLicense = x.StateIssuingLicense,
                    NameOnLicense = x.NameOnLicense,
                    Signature = x.Signature
                }).FirstOrDefault(),
                CRFAvailabilities = availabilities.Where(x => x.CRFId == crf.Id).Select(x => new Abstraction.EmployeePortal.CRFAvailability
                {
                    Id = x.Id,
                    CRFId = x.CRFId,
                    IsAvailWeekends = x.IsAvailWeekends,
                    IsWorkNights = x.IsWorkNights,
                    IsWorkDays = x.IsWorkDays,
                    IsWorkOvernights = x.IsWorkOvernights,
                    Desire = x.Desire,
                    FirstDateAvailable = x.FirstDateAvailable,
                    LastDateAvailable = x.LastDateAvailable,
                    IsDaysCantWork = x.IsDaysCantWork,
                    DaysCantWork = x.DaysCantWork,
                    HSAvailability = x.HSAvailability,
                    IsReqTimeOff = x.IsReqTimeOff,
                    ReqTimeOff = x.ReqTimeOff,
                    IsCLGInFall = x.IsCLGInFall,
                    Commitment = x.Commitment
                }).FirstOrDefault(),
                CRFEducations = educations.Where(x => x.CRFId == crf.Id).Select(x => new Abstraction.EmployeePortal.CRFEducation
                {
                    Id = x.Id,
                    CRFId = x.CRFId,
                    IsFullTimeStudent = x.IsFullTimeStudent,
                    IsJCIP = x.IsJCIP,
                    IsInternship = x.IsInternship,
                    HSName = x.HSName,
                    HSCity = x.HSCity,
                    HSState = x.HSState,
                    HSGrade = x.HSGrade,
                    HSIsGraduate = x.HSIsGraduate,
                    HSMajor = x.HSMajor,
                    HSAbilities = x.HSAbilities,
                    CLGName = x.CLGName,
                    CLGCity = x.CLGCity,
                    CLGState = x.CLGState,
                    CLGGrade = x.CLGGrade,
                    CLGIsGraduate = x.CLGIsGraduate,
                    CLGMajor = x.CLGMajor,
                    CLGAbilities = x.CLGAbilities,
                    TBSName = x.TBSName,
                    TBSCity = x.TBSCity,
                    TBSState = x.TBSState,
                    TBSGrade = x.TBSGrade,
                    TBSIsGraduate = x.TBSIsGraduate,
                    TBSMajor = x.TBSMajor,
                    TBSAbilities = x.TBSAbilities
                }).FirstOrDefault(),
                CRFEmploymentHistories = histories.Where(x => x.CRFId == crf.Id).Select(x => new Abstraction.EmployeePortal.CRFEmploymentHistory
                {
                    Id = x.Id,
                    CRFId = x.CRFId,
                    CompanyName = x.CompanyName,
                    Date = x.Date,
                    Position = x.Position,
                    SupervisorName = x.SupervisorName,
                    Phone = x.Phone,
                    LeavingReason = x.LeavingReason,
                    PayRate = x.PayRate,
                    MayContactPE = x.MayContactPE
                }).ToList(),
                CRFJobPreferences = preferences.Where(x => x.CRFId == crf.Id).Select(x => new Abstraction.EmployeePortal.CRFJobPreference
                {
                    Id = x.Id,
                    CRFId = x.CRFId,
                    ReasonForInterest = x.ReasonForInterest,
                    SkillsCertifications = x.SkillsCertifications,
                    WhyVALNEVIK = x.WhyVALNEVIK,
                    HonorsActivityEtc = x.HonorsActivityEtc,
                    AttendantsSecurityTransportation = x.AttendantsSecurityTransportation,
                    BaseballOperations = x.BaseballOperations,
                    Concessions = x.Concessions,
                    DataEntry = x.DataEntry,
                    FacilitiesMaintenance = x.FacilitiesMaintenance,
                    HumanResources = x.HumanResources,
                    Kitchen = x.Kitchen,
                    Laundry = x.Laundry,
                    NetworkMediaSolutions = x.NetworkMediaSolutions,
                    Office = x.Office,
                    Photography = x.Photography,
                    RetailCenter = x.RetailCenter,
                    StoreHouse = x.StoreHouse,
                    Preference1 = x.Preference1,
                    Preference2 = x.Preference2,
                    Preference3 = x.Preference3
                }).FirstOrDefault(),
                CRFMilitaryServices = militaryServices.Where(x => x.CRFId == crf.Id).Select(x => new Abstraction.EmployeePortal.CRFMilitaryService
                {
                    Id = x.Id,
                    CRFId = x.CRFId,
                    IsUSMilitary = x.IsUSMilitary,
                    Branch = x.Branch,
                    TypeOfDischarge = x.TypeOfDischarge,
                    DateEntered = x.DateEntered,
                    ADP = x.ADP,
                    DCJS = x.DCJS,
                    LetterSent = x.LetterSent
                }).FirstOrDefault(),
                CRFReferenceLists = references.Where(x => x.CRFId == crf.Id).Select(x => new Abstraction.EmployeePortal.CRFReferenceList
                {
                    Id = x.Id,
                    CRFId = x.CRFId,
                    Name = x.Name,
                    Phone = x.Phone,
                    HowLongKnow = x.HowLongKnow,
                    Occupation = x.Occupation,
                    RefType = x.RefType
                }).ToList(),
                CRFNoteList = notes.Where(x => x.CRFId == crf.Id).ToList()
            }).ToList();
        }

        /// <summary>
        /// Reads the notes of one application (id given) or of all, newest first, with the
        /// author's first and last name in strCreatedBy.
        /// </summary>
        /// <param name="id">The application id, or null for all.</param>
        /// <returns></returns>
        private async Task<List<Abstraction.EmployeePortal.CRFNote>> GetNotes(int? id)
        {
            // Notes are ordered by CreatedOn, newest first; UpdateStatus returns them in this
            // order, and GetCRFs keeps it for each application because Where preserves order.
            List<CRFNote> notes = await _context.CRFNotes.Where(x => id == null || x.CRFId == id)
                .OrderByDescending(x => x.CreatedOn).ToListAsync();
            // Maps author user ids to display names, so each distinct author is looked up once
            // however many notes they wrote.
            Dictionary<int, string> authors = new Dictionary<int, string>();
            // Notes without CreatedBy are skipped here; notes by users 3, 3 and 5 lead to two user
            // queries, one for 3 and one for 5.
            foreach (int userId in notes.Where(x => x.CreatedBy.HasValue).Select(x => x.CreatedBy.Value).Distinct())
            {
                // A user id with no matching user stores null, which later shows as a null
                // strCreatedBy.
                authors[userId] = await _context.Users.Where(x => x.UserID == userId)
                    .Select(x => x.FirstName + " " + x.LastName).FirstOrDefaultAsync();
            }
            // Every non-null CreatedBy was added as a key above, so the indexer always finds its
            // key; a note without an author gets a null strCreatedBy.
            return notes.Select(x => new Abstraction.EmployeePortal.CRFNote
            {
                Id = x.Id,
                CRFId = x.CRFId,
                Value = x.Value,
                Note = x.Note,
                CreatedOn = x.CreatedOn,
                CreatedBy = x.CreatedBy,
                strCreatedBy = x.CreatedBy.HasValue ? authors[x.CreatedBy.Value] : null
            }).ToList();
        }
    }
}
