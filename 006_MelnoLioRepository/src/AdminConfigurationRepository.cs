/*
 * Reads and writes admin configuration through the shared Entity Framework context: age brackets,
 * default field values, rain delay windows, and labor-law rules keyed by age bracket and gender.
 * Each method copies values between the database entities in this namespace and the matching
 * abstraction objects, so callers never receive tracked entities. Every method that writes calls
 * SaveChanges itself, so each call commits on its own. Records are retired with IsActive rather
 * than deleted. Most reads skip inactive rows, and rain delay and labor-law writes deactivate the
 * current active rows before inserting a new one, so older rows stay as history.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Web;
using MelnoLio.Abstraction.AdminConfiguration;

namespace MelnoLio.Repository
{
    public class AdminConfigurationRepository : IAdminConfigurationRepository
    {
        /// <summary>
        /// The one context shared by every method. The class never disposes it, so its lifetime
        /// belongs to whoever passes it in.
        /// </summary>
        private readonly HRMSEntities _context;
        public AdminConfigurationRepository(HRMSEntities context)
        {
            _context = context;
        }

        /// <summary>
        /// Throws ArgumentNullException on null input. The new row is always active and stamped
        /// with the server clock, whatever IsActive or dates the caller supplied.
        /// </summary>
        public IAgeMaster AddAgeMaster(MelnoLio.Abstraction.AdminConfiguration.AgeMaster ageMaster)
        {
            if (ageMaster == null)
            {
                throw new ArgumentNullException(nameof(ageMaster), "Age Details should not be null.");
            }
            var data = new MelnoLio.Repository.AgeMaster
            {
                Name = ageMaster.Name,
                StartAge = ageMaster.StartAge,
                EndAge = ageMaster.EndAge,
                IsActive = true,
                CreatedBy = ageMaster.CreatedBy,
                CreatedOn = DateTime.Now
            };
            // Add returns the same entity instance that was passed in. After SaveChanges that
            // instance holds the key the database assigned, and that key is copied back onto the
            // caller's object. The other fields of the returned object are not refreshed from the
            // entity.
            var details = _context.AgeMasters.Add(data);
            _context.SaveChanges();
            ageMaster.AgeMasterId = details.AgeMasterId;
            return ageMaster;
        }

        /// <summary>
        /// Returns only active brackets. Each one can trigger an extra query against Users to build
        /// the display name.
        /// </summary>
        public List<IAgeMaster> GetAgeMaster()
        {
            // ToList finishes the outer read before the loop starts. The per-row user lookups
            // below therefore run as separate queries instead of overlapping an open reader.
            var ageMasterDetails = _context.AgeMasters.Where(x => x.IsActive == true).ToList();
            var reurnDetails = new List<IAgeMaster>();
            foreach (var age in ageMasterDetails)
            {
                // UserName names the last editor, falling back to the creator when UpdatedBy is
                // null. For example, a row created by user 5 and never updated gets user 5's
                // "First Last" and its CreatedOn as LastUpdatedDate. If no matching user exists,
                // UserName is null.
                var nAge = new MelnoLio.Abstraction.AdminConfiguration.AgeMaster
                {
                    AgeMasterId = age.AgeMasterId,
                    Name = age.Name,
                    StartAge = age.StartAge,
                    EndAge = age.EndAge,
                    IsActive = age.IsActive,
                    CreatedBy = age.CreatedBy,
                    CreatedOn = age.CreatedOn,
                    UpdatedBy = age.UpdatedBy,
                    UpdatedOn = age.UpdatedOn,
                    UserName = (age.UpdatedBy == null ? _context.Users.Where(x => x.UserID == age.CreatedBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault() : _context.Users.Where(x => x.UserID == age.UpdatedBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault()),
                    LastUpdatedDate = (age.UpdatedOn == null ? age.CreatedOn : age.UpdatedOn),
                };
                reurnDetails.Add(nAge);
            }
            return reurnDetails;
        }

        public IAgeMaster GetAgeMasterById(int id)
        {
            // Ids of zero or below are rejected with KeyNotFoundException before any query runs.
            if (id <= 0)
            {
                throw new KeyNotFoundException("AgeMasterId should not be less than equal to 0.");
            }
            // Find returns an entity the context already tracks without querying. Otherwise it
            // loads the row from the database.
            var ageMaster = _context.AgeMasters.Find(id);
            // An inactive row counts as not found, so both cases throw. Unlike GetAgeMaster, the
            // result leaves UserName and LastUpdatedDate unset.
            if (ageMaster == null || ageMaster.IsActive == false)
            {
                throw new KeyNotFoundException("Age Master is null");
            }
            var IAgeMaster = new MelnoLio.Abstraction.AdminConfiguration.AgeMaster()
            {
                AgeMasterId = ageMaster.AgeMasterId,
                Name = ageMaster.Name,
                StartAge = ageMaster.StartAge,
                EndAge = ageMaster.EndAge,
                IsActive = ageMaster.IsActive,
                CreatedBy = ageMaster.CreatedBy,
                CreatedOn = ageMaster.CreatedOn,
                UpdatedBy = ageMaster.UpdatedBy,
                UpdatedOn = ageMaster.UpdatedOn,
            };
            return IAgeMaster;
        }

        public IAgeMaster UpdateAgeMaster(MelnoLio.Abstraction.AdminConfiguration.AgeMaster ageMaster)
        {
            if (ageMaster == null)
            {
                // Null input throws KeyNotFoundException here, while AddAgeMaster throws
                // ArgumentNullException for the same case.
                throw new KeyNotFoundException("AgeMaster should not be null.");
            }
            if (ageMaster != null)
            {
                if (ageMaster.AgeMasterId <= 0)
                {
                    throw new KeyNotFoundException("AgeMasterId should not be less than equal to 0.");
                }
            }
            Repository.AgeMaster agemaster = _context.AgeMasters.Find(ageMaster.AgeMasterId);

            // If no row has this id, nothing is modified, yet SaveChanges still runs and the input
            // comes back unchanged. The caller gets no signal that nothing was updated.
            if (agemaster != null)
            {
                agemaster.Name = ageMaster.Name;
                agemaster.StartAge  = ageMaster.StartAge;
                agemaster.EndAge  = ageMaster.EndAge;
                // IsActive is taken from the caller, so passing false through this method is how a
                // bracket is retired. After that, GetAgeMaster and GetAgeMasterById no longer see
                // it.
                agemaster.IsActive = ageMaster.IsActive;
                agemaster.UpdatedBy = ageMaster.UpdatedBy;
                agemaster.UpdatedOn = DateTime.Now;
            }
            _context.SaveChanges();
            return ageMaster;
        }

        /// <summary>
        /// Get All DefaultFieldValue
        /// </summary>
        public List<IDefaultFieldValue> GetDefaultValueMaster()
        {
            // Loads every row with no IsActive filter. Only the id, value and last-update fields
            // are mapped.
            var defaultFieldValue = _context.DefaultFieldValues.ToList();


            var reurnDetails = new List<IDefaultFieldValue>();
            foreach (var defValue in defaultFieldValue)
            {
                var nAge = new MelnoLio.Abstraction.AdminConfiguration.DefaultFieldValue
                {
                    DefaultFieldValueID = defValue.DefaultFieldValueID,
                    Value = defValue.Value,
                    LastUpdatedBy = defValue.LastUpdatedBy,
                    LastUpdatedOn = defValue.LastUpdatedOn,
                };
                reurnDetails.Add(nAge);
            }
            return reurnDetails;
        }

        /// <summary>
        /// UpdateDefaultValue
        /// </summary>
        public bool UpdateDefaultValue(List<MelnoLio.Abstraction.AdminConfiguration.DefaultFieldValue> defaultValues)
        {
            // The result only ever becomes true. Bad input surfaces as an exception, and a failed
            // save surfaces as the exception SaveChanges throws.
            bool result = false;
            if (defaultValues == null)
            {
                throw new KeyNotFoundException("DefaultValues should not be null.");
            }
            
            // An empty list throws the same exception and message as a null list, so callers
            // cannot tell the two apart.
            if(defaultValues != null && defaultValues.Count == 0 )
            {
                throw new KeyNotFoundException("DefaultValues should not be null.");
            }

            foreach (MelnoLio.Abstraction.AdminConfiguration.DefaultFieldValue defaultValue in defaultValues)
            {                
                // Unknown ids are skipped without error. If the same id appears twice, Find
                // returns the one tracked entity both times, so the later item's values win.
                Repository.DefaultFieldValue defValue = _context.DefaultFieldValues.Find(defaultValue.DefaultFieldValueID);

                if (defValue != null)
                {
                    defValue.Value = defaultValue.Value;
                    defValue.LastUpdatedBy = defaultValue.LastUpdatedBy;
                    defValue.LastUpdatedOn = DateTime.Now;
                }
            }
            // All edits in the batch are committed by this single save rather than one save per
            // item.
            _context.SaveChanges();
            result = true;
            return result;
        }

        /// <summary>
        /// AddRainDelayMaster
        /// </summary>
        public IRainDelayMaster AddRainDelayMaster(MelnoLio.Abstraction.AdminConfiguration.RainDelayMaster rainDelayMaster)
        {
            if (rainDelayMaster == null)
            {
                throw new ArgumentNullException(nameof(rainDelayMaster), "RainDelayMaster should not be null.");
            }

            // Every currently active rain delay is switched off before the new one is added. After
            // this call, the new row is the only active one.
            var getDetails = _context.RainDelayMasters.Where(x => x.IsActive == true);
            foreach (var details in getDetails)
            {
                details.IsActive = false;                
            }
            // The deactivation is committed on its own, before the insert. If the insert below
            // fails, the earlier windows stay inactive and no rain delay is active at all.
            _context.SaveChanges();
            var data = new MelnoLio.Repository.RainDelayMaster
            {
                RainDelayStartTime = rainDelayMaster.RainDelayStartTime,
                RainDelayEndTime = rainDelayMaster.RainDelayEndTime,
                IsActive = true,
                CreatedBy = rainDelayMaster.CreatedBy,
                CreatedOn = DateTime.Now
            };
            var details1 = _context.RainDelayMasters.Add(data);
            _context.SaveChanges();
            // Copies the generated key back so the caller can later pass this object to
            // UpdateRainDelayMaster.
            rainDelayMaster.RainDelayMasterId = details1.RainDelayMasterId;

            return rainDelayMaster;
        }

        /// <summary>
        /// GetRainDelayMaster
        /// </summary>
        public IRainDelayMaster GetRainDelayMaster()
        {
            // Despite being a read, this first expires active windows whose end time has already
            // passed, then saves. For example, with the clock at 15:00, an active window ending at
            // 14:00 is deactivated here.
            var getdetails = _context.RainDelayMasters.Where(x => x.IsActive == true && x.RainDelayEndTime < DateTime.Now);
            foreach (var details in getdetails)
            {
                details.IsActive = false;
            }
            _context.SaveChanges();

            // Among the remaining active windows that have not ended, the most recently created
            // one wins. Start time is not compared, so a window that has not begun yet is still
            // returned.
            var getChanges = _context.RainDelayMasters.OrderByDescending(x => x.CreatedOn).Where(x => x.IsActive == true && x.RainDelayEndTime >= DateTime.Now).FirstOrDefault();
            // Stays null when no current window exists, and null is what the caller receives.
            MelnoLio.Abstraction.AdminConfiguration.RainDelayMaster rdelayMaster = null;
            if (getChanges != null)
            {
                rdelayMaster = new MelnoLio.Abstraction.AdminConfiguration.RainDelayMaster
                {
                    RainDelayMasterId = getChanges.RainDelayMasterId,
                    RainDelayStartTime = getChanges.RainDelayStartTime,
                    RainDelayEndTime = getChanges.RainDelayEndTime,
                    IsActive = getChanges.IsActive,
                    CreatedBy = getChanges.CreatedBy,
                    CreatedOn = DateTime.Now
                };
            }
            return rdelayMaster;
        }

        /// <summary>
        /// UpdateRainDelayMaster
        /// </summary>
        public IRainDelayMaster UpdateRainDelayMaster(MelnoLio.Abstraction.AdminConfiguration.RainDelayMaster rainDelayMaster)
        {

            if (rainDelayMaster == null)
            {
                throw new KeyNotFoundException("RainDelayMaster should not be null.");
            }
            // The id is not validated, so an id of zero or an unknown id simply finds nothing.
            Repository.RainDelayMaster rainDelayMasterEnt = _context.RainDelayMasters.Find(rainDelayMaster.RainDelayMasterId);

            // A missing row leaves the data unchanged, and the input is still returned as though
            // it had been saved.
            if (rainDelayMasterEnt != null)
            {
                rainDelayMasterEnt.RainDelayStartTime = rainDelayMaster.RainDelayStartTime;
                rainDelayMasterEnt.RainDelayEndTime = rainDelayMaster.RainDelayEndTime;
                // Unlike AddRainDelayMaster, this does not deactivate other rows. Setting IsActive
                // to true here can leave more than one active window.
                rainDelayMasterEnt.IsActive = rainDelayMaster.IsActive;
                rainDelayMasterEnt.CreatedBy = rainDelayMaster.CreatedBy;
                // CreatedOn is reset to the current time. Because GetRainDelayMaster picks the
                // newest CreatedOn, the row edited here becomes the one it returns while it stays
                // active and has not ended.
                rainDelayMasterEnt.CreatedOn = DateTime.Now; 
            }
            _context.SaveChanges();
            return rainDelayMaster;
        }

        /// <summary>
        /// GetLaborLawsMasterByAgeId
        /// </summary>
        public ILaborLawsMaster GetLaborLawsMasterByAgeId(int id, string gender)
        {
            // Both the age bracket id and the gender are required. Missing values throw
            // KeyNotFoundException before the query runs.
            if (id <= 0)
            {
                throw new KeyNotFoundException("LaborLawsMasterById should not be less than equal to 0.");
            }
            if (string.IsNullOrWhiteSpace(gender))
            {
                throw new KeyNotFoundException("Gender should not be null.");
            }
            // Takes the newest active rule for this exact bracket and gender.
            // UpdateLaborLawsMaster normally leaves only one such row active, and ordering by
            // CreatedOn picks the latest if several remain.
            var laborLawsMaster = _context.LaborLawsMasters.OrderByDescending(x => x.CreatedOn).Where(x => x.AgeMasterId == id && x.IsActive == true && x.Gender == gender).FirstOrDefault();
            // When no rule matches, the method returns null instead of throwing, unlike
            // GetAgeMasterById.
            MelnoLio.Abstraction.AdminConfiguration.LaborLawsMaster iAgeMaster = null;
            if (laborLawsMaster != null)
            {
                
                iAgeMaster = new MelnoLio.Abstraction.AdminConfiguration.LaborLawsMaster()
                {
                    LaborLawsMasterId = laborLawsMaster.LaborLawsMasterId,
                    AgeMasterId = laborLawsMaster.AgeMasterId,
                    Gender = laborLawsMaster.Gender,
                    DailyWorkingLimitHours = laborLawsMaster.DailyWorkingLimitHours,
                    WeeklyWorkingLimitHours = laborLawsMaster.WeeklyWorkingLimitHours,
                    WorkingFromDateLimit = laborLawsMaster.WorkingFromDateLimit,
                    WorkingToDateLimit = laborLawsMaster.WorkingToDateLimit,
                    WorkingFromTimeLimit = laborLawsMaster.WorkingFromTimeLimit,
                    WorkingToTimeLimit = laborLawsMaster.WorkingToTimeLimit,
                    SchoolDays = laborLawsMaster.SchoolDays,
                    DailyWorkingLimitHoursOnSchoolDay = laborLawsMaster.DailyWorkingLimitHoursOnSchoolDay,
                    DailyWorkingLimitHoursOnNonSchoolDay = laborLawsMaster.DailyWorkingLimitHoursOnNonSchoolDay,

                    IsAMShiftAllowed = laborLawsMaster.IsAMShiftAllowed,
                    IsMIDShiftAllowed = laborLawsMaster.IsMIDShiftAllowed,
                    IsPMShiftAllowed = laborLawsMaster.IsPMShiftAllowed,
                    IsONShiftAllowed = laborLawsMaster.IsONShiftAllowed,
                    AMThresholdCheckInEarly = laborLawsMaster.AMThresholdCheckInEarly,
                    AMThresholdCheckInLate = laborLawsMaster.AMThresholdCheckInLate,
                    AMThresholdCheckOutEarly = laborLawsMaster.AMThresholdCheckOutEarly,
                    AMThresholdCheckOutLate = laborLawsMaster.AMThresholdCheckOutLate,

                    MIDThresholdCheckInEarly = laborLawsMaster.MIDThresholdCheckInEarly,
                    MIDThresholdCheckInLate = laborLawsMaster.MIDThresholdCheckInLate,
                    MIDThresholdCheckOutEarly = laborLawsMaster.MIDThresholdCheckOutEarly,
                    MIDThresholdCheckOutLate = laborLawsMaster.MIDThresholdCheckOutLate,

                    PMThresholdCheckInEarly = laborLawsMaster.PMThresholdCheckInEarly,
                    PMThresholdCheckInLate = laborLawsMaster.PMThresholdCheckInLate,
                    PMThresholdCheckOutEarly = laborLawsMaster.PMThresholdCheckOutEarly,
                    PMThresholdCheckOutLate = laborLawsMaster.PMThresholdCheckOutLate,

                    ONThresholdCheckInEarly = laborLawsMaster.ONThresholdCheckInEarly,
                    ONThresholdCheckInLate = laborLawsMaster.ONThresholdCheckInLate,
                    ONThresholdCheckOutEarly = laborLawsMaster.ONThresholdCheckOutEarly,
                    ONThresholdCheckOutLate = laborLawsMaster.ONThresholdCheckOutLate,
                    ONThresholdweeklyhours = laborLawsMaster.ONThresholdweeklyhours,
                    ONThresholdweeklyAmbassadorhours = laborLawsMaster.ONThresholdweeklyAmbassadorhours,

                    IsActive = laborLawsMaster.IsActive,
                    CreatedBy = laborLawsMaster.CreatedBy,
                    CreatedOn = laborLawsMaster.CreatedOn,
                    UpdatedBy = laborLawsMaster.UpdatedBy,
                    UpdatedOn = laborLawsMaster.UpdatedOn,
                };
            }
            return iAgeMaster;
        }

        public ILaborLawsMaster UpdateLaborLawsMaster(MelnoLio.Abstraction.AdminConfiguration.LaborLawsMaster laborLawsMaster)
        {
            // Rules are versioned rather than edited in place. The incoming LaborLawsMasterId is
            // ignored, and a new row is always inserted.
            if (laborLawsMaster == null)
            {
                throw new KeyNotFoundException("LaborLawsMaster should not be null.");
            }

            // Selects every active rule for the same age bracket and gender as the incoming rule.
            var laborMaster = _context.LaborLawsMasters.Where(x => x.IsActive == true && x.AgeMasterId == laborLawsMaster.AgeMasterId && x.Gender == laborLawsMaster.Gender);

            foreach (var master in laborMaster)
            {
                // Find resolves to the entity the enumerating query has just loaded and tracked.
                // Each current version is marked inactive and stamped with who retired it and
                // when.
                var mastEnt = _context.LaborLawsMasters.Find(master.LaborLawsMasterId);
                mastEnt.IsActive = false;
                mastEnt.UpdatedBy = laborLawsMaster.UpdatedBy;
                mastEnt.UpdatedOn = DateTime.Now;
            }
            // The retirement is saved before the insert. If the insert fails, this age bracket and
            // gender are left with no active rule, and GetLaborLawsMasterByAgeId returns null for
            // them.
            _context.SaveChanges();

            // The new version always starts active with a fresh CreatedOn. That makes it the row
            // GetLaborLawsMasterByAgeId returns next.
            Repository.LaborLawsMaster laborLaw = new Repository.LaborLawsMaster()
            {
                AgeMasterId = laborLawsMaster.AgeMasterId,
                Gender = laborLawsMaster.Gender,
                DailyWorkingLimitHours = laborLawsMaster.DailyWorkingLimitHours,
                WeeklyWorkingLimitHours = laborLawsMaster.WeeklyWorkingLimitHours,
                WorkingFromDateLimit = laborLawsMaster.WorkingFromDateLimit,
                WorkingToDateLimit = laborLawsMaster.WorkingToDateLimit,
                WorkingFromTimeLimit = laborLawsMaster.WorkingFromTimeLimit,
                WorkingToTimeLimit = laborLawsMaster.WorkingToTimeLimit,
                SchoolDays = laborLawsMaster.SchoolDays,
                DailyWorkingLimitHoursOnSchoolDay = laborLawsMaster.DailyWorkingLimitHoursOnSchoolDay,
                DailyWorkingLimitHoursOnNonSchoolDay = laborLawsMaster.DailyWorkingLimitHoursOnNonSchoolDay,

                IsAMShiftAllowed = laborLawsMaster.IsAMShiftAllowed,
                IsMIDShiftAllowed = laborLawsMaster.IsMIDShiftAllowed,
                IsPMShiftAllowed = laborLawsMaster.IsPMShiftAllowed,
                IsONShiftAllowed = laborLawsMaster.IsONShiftAllowed,
                AMThresholdCheckInEarly = laborLawsMaster.AMThresholdCheckInEarly,
                AMThresholdCheckInLate = laborLawsMaster.AMThresholdCheckInLate,
                AMThresholdCheckOutEarly = laborLawsMaster.AMThresholdCheckOutEarly,
                AMThresholdCheckOutLate = laborLawsMaster.AMThresholdCheckOutLate,

                MIDThresholdCheckInEarly = laborLawsMaster.MIDThresholdCheckInEarly,
                MIDThresholdCheckInLate = laborLawsMaster.MIDThresholdCheckInLate,
                MIDThresholdCheckOutEarly = laborLawsMaster.MIDThresholdCheckOutEarly,
                MIDThresholdCheckOutLate = laborLawsMaster.MIDThresholdCheckOutLate,

                PMThresholdCheckInEarly = laborLawsMaster.PMThresholdCheckInEarly,
                PMThresholdCheckInLate = laborLawsMaster.PMThresholdCheckInLate,
                PMThresholdCheckOutEarly = laborLawsMaster.PMThresholdCheckOutEarly,
                PMThresholdCheckOutLate = laborLawsMaster.PMThresholdCheckOutLate,

                ONThresholdCheckInEarly = laborLawsMaster.ONThresholdCheckInEarly,
                ONThresholdCheckInLate = laborLawsMaster.ONThresholdCheckInLate,
                ONThresholdCheckOutEarly = laborLawsMaster.ONThresholdCheckOutEarly,
                ONThresholdCheckOutLate = laborLawsMaster.ONThresholdCheckOutLate,
                ONThresholdweeklyhours = laborLawsMaster.ONThresholdweeklyhours,
                ONThresholdweeklyAmbassadorhours = laborLawsMaster.ONThresholdweeklyAmbassadorhours,

                IsActive = true,
                CreatedBy = laborLawsMaster.CreatedBy,
                CreatedOn = DateTime.Now
            };
            var ent = _context.LaborLawsMasters.Add(laborLaw);
            _context.SaveChanges();

            // Add returns the same instance it was given, so laborLaw and ent are the same object.
            // Its key is filled in after the save.
            laborLawsMaster.LaborLawsMasterId = laborLaw.LaborLawsMasterId;


            // The caller's object comes back carrying the new key. CreatedOn and IsActive on it
            // keep whatever the caller sent.
            return laborLawsMaster;
        }
    }
}
