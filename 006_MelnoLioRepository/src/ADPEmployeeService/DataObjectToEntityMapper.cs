/*
 * Converts one worker data object from the ADP employee service into a tree of Temptbl entity
 * objects. Scalar fields are copied, and nested code objects are flattened into paired value and
 * name columns. The public GetEntityObject(Worker) is the entry point. It fills the worker's own
 * columns, then calls Populate helpers; each helper walks one source collection and converts every
 * element with a private GetEntityObject overload, chosen by overload resolution from the
 * element's declared type. Every element converter returns null for null input, and the loops skip
 * those nulls. The class has no fields, so calls share no state and can come in any order.
 */
using System.Collections.Generic;
using DataObjects = MelnoLio.Repository.ADPEmployeeService.DataObjects;

namespace MelnoLio.Repository.ADPEmployeeService
{
    /// <summary>
    /// Stateless mapper: the only public member is the instance GetEntityObject, and every helper
    /// is a private static method that works only on its arguments.
    /// </summary>
    public class DataObjectToEntityMapper
    {
        /// <summary>
        /// Builds a new TemptblWorker and returns it fully populated; nothing is looked up or
        /// reused, so mapping the same data object twice gives two separate entity trees. doWorker
        /// and its workerID are read without a null check, so both must be present. The ID comes
        /// from workerID.idValue, and associateOID is copied as is.
        /// </summary>
        public TemptblWorker GetEntityObject(DataObjects.Worker doWorker)
        {
            var worker = new TemptblWorker() { ID = doWorker.workerID.idValue, associateOID = doWorker.associateOID };
            // Only the status code value is kept. Both the status object and its statusCode are
            // checked, so if either is missing, workerStatus keeps its default.
            if (doWorker.workerStatus != null && doWorker.workerStatus.statusCode != null) { worker.workerStatus = doWorker.workerStatus.statusCode.codeValue; }
            if (doWorker.workerDates != null)
            {
                worker.originalHireDate = doWorker.workerDates.originalHireDate;
                worker.rehireDate = doWorker.workerDates.rehireDate;
            }

            // All person-level data is read only inside this block. That includes the personal
            // communication lists, whose helpers read doWorker.person without checking it and so
            // depend on this guard.
            if (doWorker.person != null)
            {
                worker.birthDate = doWorker.person.birthDate;
                worker.deathDate = doWorker.person.deathDate;
                // No guard is needed here because the race code converter returns null for a
                // missing raceCode, which leaves TemptblRaceCode null.
                worker.TemptblRaceCode = GetEntityObject(doWorker.person.raceCode);
                worker.tobaccoUserIndicator = doWorker.person.tobaccoUserIndicator;
                // Each part of the person is checked on its own, so a missing legal name, gender
                // or marital status leaves just those columns at their defaults while the rest are
                // still filled.
                if (doWorker.person.legalName != null)
                {
                    worker.familyName1 = doWorker.person.legalName.familyName1;
                    worker.givenName = doWorker.person.legalName.givenName;
                    worker.formattedName = doWorker.person.legalName.formattedName;
                    worker.middleName = doWorker.person.legalName.middleName;
                    worker.nickName = doWorker.person.legalName.nickName;
                }
                if (doWorker.person.genderCode != null)
                {
                    worker.genderCodeShortName = doWorker.person.genderCode.shortName;
                    worker.genderCodeValue = doWorker.person.genderCode.codeValue;
                }
                if (doWorker.person.legalAddress != null)
                {
                    worker.TemptblLegalAddress = GetEntityObject(doWorker.person.legalAddress);
                }
                if (doWorker.person.maritalStatusCode != null)
                {
                    worker.maritalStatusCodeShortName = doWorker.person.maritalStatusCode.shortName;
                    worker.maritalStatusCodeValue = doWorker.person.maritalStatusCode.codeValue;
                    worker.maritalStatusEffectiveDate = doWorker.person.maritalStatusCode.effectiveDate;
                }
                // These three helpers stay inside the person block because they dereference
                // doWorker.person.communication directly.
                PopulateCommunicationLandlines(doWorker, worker);
                PopulateCommunicationMobiles(doWorker, worker);
                PopulateCommunicationEmails(doWorker, worker);
            }
            // These run whether or not a person is present. Each helper checks its own source, and
            // the government ID and social insurance helpers check person again themselves because
            // they sit outside the person block.
            PopulateBusinessCommunicationLandlines(doWorker, worker);
            PopulateBusinessCommunicationMobiles(doWorker, worker);
            PopulateBusinessCommunicationEmails(doWorker, worker);
            PopulateWorkAssignements(doWorker, worker);
            PopulateGovernmentIDs(doWorker, worker);
            PopulateCustomFieldGroups(doWorker, worker);
            PopulatePhotos(doWorker, worker);
            PopulateSocialInsurancePrograms(doWorker, worker);
            return worker;
        }

        /// <summary>
        /// The code-field list and the date-field list are handled independently. Either one is
        /// assigned only when its source list is non-null; when the group or a list is missing,
        /// that property is not touched.
        /// </summary>
        private static void PopulateCustomFieldGroups(DataObjects.Worker doWorker, TemptblWorker worker)
        {
            if (doWorker.customFieldGroup != null)
            {
                
                  if(doWorker.customFieldGroup.codeFields!=null){
                    // Null entries are dropped. For example, three code fields with one null among
                    // them give a list of two TemptblCodeField objects.
                    var entityLst = new List<TemptblCodeField>();
                    foreach (var doCodeField in doWorker.customFieldGroup.codeFields)
                    {
                        var entityObj = GetEntityObject(doCodeField);
                        if (entityObj!=null) entityLst.Add(entityObj);
                    }
                    worker.TemptblCodeFields = entityLst;
                  }
                  if (doWorker.customFieldGroup.dateFields != null)
                  {
                      var entityLst = new List<TemptblDateField>();
                      foreach (var doDateField in doWorker.customFieldGroup.dateFields)
                      {
                          var entityObj = GetEntityObject(doDateField);
                          if (entityObj != null) entityLst.Add(entityObj);
                      }
                      worker.TemptblDateFields = entityLst;
                  }
            }
        }

        /// <summary>
        /// Turns photos into one flat list of TemptblPhoto rows, one per link rather than one per
        /// photo. For example, two photos with three and one links give four rows, and a photo
        /// whose links are null adds none. Nothing else from the photo object is copied.
        /// </summary>
        private static void PopulatePhotos(DataObjects.Worker doWorker, TemptblWorker worker)
        {
            if (doWorker.photos != null)
            {
                var entityLst = new List<TemptblPhoto>();
                foreach (var photo in doWorker.photos)
                {
                    if (photo.links != null)
                    {
                        foreach (var doPhotoLink in photo.links)
                        {
                            var entityObj = GetEntityObject(doPhotoLink);
                            if (entityObj != null) entityLst.Add(entityObj);
                        }
                    }
                } 
                // The list is assigned whenever photos is non-null, so a worker whose photos have
                // no links gets an empty list rather than an unset property.
                worker.TemptblPhotoes=entityLst;
            }

        }

        /// <summary>
        /// Reads person itself because it is called outside the person block. An empty source list
        /// gives an empty entity list, and a null one leaves TemptblGovernmentIDs unassigned.
        /// </summary>
        private static void PopulateGovernmentIDs(DataObjects.Worker doWorker, TemptblWorker worker)
        {
            if (doWorker.person != null && doWorker.person.governmentIDs != null)
            {
                var entityLst = new List<TemptblGovernmentID>();
                foreach (var doGovernmentID in doWorker.person.governmentIDs)
                {
                    var entityObj = GetEntityObject(doGovernmentID);
                    if (entityObj != null)
                        entityLst.Add(entityObj);
                }
                worker.TemptblGovernmentIDs = entityLst;
            }
        }

        /// <summary>
        /// Follows the same pattern as the government IDs: the person and list checks come first,
        /// null entries are skipped, and the list is assigned only when the source list exists.
        /// </summary>
        private static void PopulateSocialInsurancePrograms(DataObjects.Worker doWorker, TemptblWorker worker)
        {
            if (doWorker.person!=null && doWorker.person.socialInsurancePrograms != null)
            {
                var entityLst = new List<TemptblSocialInsuranceProgram>();
                foreach (var doSIP in doWorker.person.socialInsurancePrograms)
                {
                    var entityObj = GetEntityObject(doSIP);
                    if (entityObj != null)
                        entityLst.Add(entityObj);
                }
                worker.TemptblSocialInsurancePrograms = entityLst;
            }
        }

        /// <summary>
        /// Each assignment is converted by the work assignment overload, which also fills that
        /// assignment's own child lists, so this one call builds the whole assignment subtree.
        /// </summary>
        private static void PopulateWorkAssignements(DataObjects.Worker doWorker, TemptblWorker worker)
        {
            if (doWorker.workAssignments != null)
            {
                var entityLst = new List<TemptblWorkAssignment>();
                foreach (var doWorkAssignment in doWorker.workAssignments)
                {
                    var entityObj = GetEntityObject(doWorkAssignment);
                    if (entityObj != null)
                        entityLst.Add(entityObj);
                }
                worker.TemptblWorkAssignments = entityLst;
            }
        }
        /// <summary>
        /// Unlike the other collection helpers, the list is created once communication exists. If
        /// communication is present but landlines is null, TemptblLandlines still receives an empty
        /// list; only a missing communication object leaves it unassigned.
        /// </summary>
        private static void PopulateCommunicationLandlines(DataObjects.Worker doWorker, TemptblWorker worker)
        {
            if (doWorker.person.communication != null)
            {
                var entityLst = new List<TemptblLandline>();
                if (doWorker.person.communication.landlines != null)
                {
                    foreach (var doLandline in doWorker.person.communication.landlines)
                    {
                        var entityObj = GetEntityObject(doLandline);
                        if (entityObj != null)
                            entityLst.Add(entityObj);
                    }
                }
                worker.TemptblLandlines = entityLst;
            }
        }

        /// <summary>
        /// Personal e-mail addresses go to TemptblEmails, using the same rule: there is an empty
        /// list when communication exists without emails, and no assignment when communication is
        /// null.
        /// </summary>
        private static void PopulateCommunicationEmails(DataObjects.Worker doWorker, TemptblWorker worker)
        {
            if (doWorker.person.communication != null)
            {
                var entityLst = new List<TemptblEmail>();
                if (doWorker.person.communication.emails != null)
                {
                    foreach (var doEmail in doWorker.person.communication.emails)
                    {
                        var entityObj = GetEntityObject(doEmail);
                        if (entityObj != null)
                            entityLst.Add(entityObj);
                    }
                }
                worker.TemptblEmails = entityLst;
            }
        }

        /// <summary>
        /// Personal mobiles go to TemptblMobiles. The property is assigned whenever
        /// person.communication is non-null, even if the mobiles list is null.
        /// </summary>
        private static void PopulateCommunicationMobiles(DataObjects.Worker doWorker, TemptblWorker worker)
        {
            if (doWorker.person.communication != null)
            {
                var entityLst = new List<TemptblMobile>();

                if (doWorker.person.communication.mobiles != null)
                {
                    foreach (var doMobile in doWorker.person.communication.mobiles)
                    {
                        var entityObj = GetEntityObject(doMobile);
                        if (entityObj != null)
                            entityLst.Add(entityObj);
                    }
                }
                worker.TemptblMobiles = entityLst;
            }
        }

        /// <summary>
        /// Business mobiles use the same converter as personal ones but go to TemptblMobiles1. The
        /// target property is the only thing that tells business numbers from personal ones in the
        /// entity.
        /// </summary>
        private static void PopulateBusinessCommunicationMobiles(DataObjects.Worker doWorker, TemptblWorker worker)
        {
            if (doWorker.businessCommunication != null)
            {
                var entityLst = new List<TemptblMobile>();

                if (doWorker.businessCommunication.mobiles != null)
                {
                    foreach (var doMobile in doWorker.businessCommunication.mobiles)
                    {
                        var entityObj = GetEntityObject(doMobile);
                        if (entityObj != null)
                            entityLst.Add(entityObj);
                    }
                }
                worker.TemptblMobiles1 = entityLst;
            }
        }

        /// <summary>
        /// Business landlines go to TemptblLandlines1. An empty list is assigned when
        /// businessCommunication exists but has no landlines.
        /// </summary>
        private static void PopulateBusinessCommunicationLandlines(DataObjects.Worker doWorker, TemptblWorker worker)
        {
            if (doWorker.businessCommunication != null)
            {
                var entityLst = new List<TemptblLandline>();

                if (doWorker.businessCommunication.landlines != null)
                {
                    foreach (var doLandline in doWorker.businessCommunication.landlines)
                    {
                        var entityObj = GetEntityObject(doLandline);
                        if (entityObj != null)
                            entityLst.Add(entityObj);
                    }
                }
                worker.TemptblLandlines1 = entityLst;
            }
        }

        /// <summary>
        /// Business e-mails go to TemptblEmails1, with the same empty-list rule as the other
        /// business communication helpers.
        /// </summary>
        private static void PopulateBusinessCommunicationEmails(DataObjects.Worker doWorker, TemptblWorker worker)
        {
            if (doWorker.businessCommunication != null)
            {
                var entityLst = new List<TemptblEmail>();
                if (doWorker.businessCommunication.emails != null)
                {
                    foreach (var doEmail in doWorker.businessCommunication.emails)
                    {
                        var entityObj = GetEntityObject(doEmail);
                        if (entityObj != null)
                            entityLst.Add(entityObj);
                    }
                }
                worker.TemptblEmails1 = entityLst;
            }
        }

        /// <summary>
        /// Used for both personal and business e-mails. emailUri is always copied, and the name
        /// code's short name and value are filled only when nameCode is present.
        /// </summary>
        private static TemptblEmail GetEntityObject(DataObjects.Email doEmail)
        {
            if (doEmail == null) return null;
            TemptblEmail entityObj = new TemptblEmail() { emailUri = doEmail.emailUri };
            if (doEmail.nameCode != null)
            {
                entityObj.nameCodeShortName = doEmail.nameCode.shortName;
                entityObj.nameCodeValue = doEmail.nameCode.codeValue;
            }
            return entityObj;
        }

        /// <summary>
        /// The race code's own value and long name go to the raceCode columns. The identification
        /// method is flattened into its own value and short-name pair, which stays empty when
        /// identificationMethodCode is missing.
        /// </summary>
        private static TemptblRaceCode GetEntityObject(DataObjects.RaceCode doRaceCode)
        {
            if (doRaceCode == null) return null;
            TemptblRaceCode entityObject = new TemptblRaceCode();
            entityObject.raceCodeValue = doRaceCode.codeValue;
            entityObject.raceCodelongName = doRaceCode.longName;
            if (doRaceCode.identificationMethodCode != null)
            {
                entityObject.identificationMethodCodeValue = doRaceCode.identificationMethodCode.codeValue;
                entityObject.identificationMethodCodeShortName = doRaceCode.identificationMethodCode.shortName;
            }
            return entityObject;
        }

        /// <summary>
        /// Each photo link becomes one TemptblPhoto holding only its href, media type and method.
        /// </summary>
        private static TemptblPhoto GetEntityObject(DataObjects.Link link)
        {
            if (link == null) return null;
            return new TemptblPhoto() {
                href=link.href,
                mediaType=link.mediaType,
                method=link.method
            };
        }

        /// <summary>
        /// The code field's value, item ID and both names are copied directly. Name-code columns
        /// are set only when nameCode is present.
        /// </summary>
        private static TemptblCodeField GetEntityObject(DataObjects.CodeField doCodeField)
        {
            if (doCodeField == null) return null;
            var entityObject = new TemptblCodeField()
            {
                codeValue = doCodeField.codeValue,
                itemID = doCodeField.itemID,
                longName = doCodeField.longName,
                shortName = doCodeField.shortName
            };
            if (doCodeField.nameCode != null)
            {
                entityObject.nameCodeLongName = doCodeField.nameCode.shortName;
                entityObject.nameCodeValue = doCodeField.nameCode.codeValue;
            }
            return entityObject;
        }

        /// <summary>
        /// Copies the item ID and date value. The name code's long name and value are filled only
        /// when nameCode exists.
        /// </summary>
        private static TemptblDateField GetEntityObject(DataObjects.DateField doDateField)
        {
            if (doDateField == null) return null;
            var entityObject = new TemptblDateField()
            {
                itemID = doDateField.itemID,
                dateValue = doDateField.dateValue
            };
            if (doDateField.nameCode != null)
            {
                entityObject.nameCodeLongName = doDateField.nameCode.longName;
                entityObject.nameCodeValue = doDateField.nameCode.codeValue;
            }
            return entityObject;
        }

        /// <summary>
        /// The name code's value and long name go into the entity's unprefixed codeValue and
        /// longName columns, next to the country code, ID value and item ID.
        /// </summary>
        private static TemptblGovernmentID GetEntityObject(DataObjects.GovernmentID doGovernmentID)
        {
            if (doGovernmentID == null) return null;
            var entityObject = new TemptblGovernmentID()
            {
                countryCode = doGovernmentID.countryCode,
                idValue = doGovernmentID.idValue,
                itemID = doGovernmentID.itemID
            };
            if (doGovernmentID.nameCode != null)
            {
                entityObject.codeValue = doGovernmentID.nameCode.codeValue;
                entityObject.longName = doGovernmentID.nameCode.longName;
            }
            return entityObject;
        }

        /// <summary>
        /// Copies the dialing parts, formatted number and item ID, and takes the code value and
        /// short name from nameCode. nameCode is read without a check, so it must be present for
        /// each landline.
        /// </summary>
        private static TemptblLandline GetEntityObject(DataObjects.Landline doLandline)
        {
            if (doLandline == null) return null;
            return new TemptblLandline()
            {
                access=doLandline.access,
                areaDialing=doLandline.areaDialing,
                codeValue=doLandline.nameCode.codeValue,
                shortName=doLandline.nameCode.shortName,
                countryDialing=doLandline.countryDialing,
                dialNumber=doLandline.dialNumber,
                formattedNumber=doLandline.formattedNumber,
                itemID=doLandline.itemID
            };

        }

        /// <summary>
        /// Builds one assignment entity in three stages. Plain fields go in through the
        /// initializer, nested code objects are flattened by separate guarded blocks, and then four
        /// Populate helpers attach child lists to this entity. Each stage writes different
        /// properties, so their order does not change the result.
        /// </summary>
        private static TemptblWorkAssignment GetEntityObject(DataObjects.WorkAssignment doWorkAssignment)
        {
            if (doWorkAssignment == null) return null;
            var entityObj = new TemptblWorkAssignment()
            {
                actualStartDate = doWorkAssignment.actualStartDate,
                primaryIndicator = doWorkAssignment.primaryIndicator,
                hireDate = doWorkAssignment.hireDate,
                itemID = doWorkAssignment.itemID,
                payrollFileNumber = doWorkAssignment.payrollFileNumber,
                payrollGroupCode = doWorkAssignment.payrollGroupCode,
                positionID = doWorkAssignment.positionID,
                terminationDate = doWorkAssignment.terminationDate
            };
            if (doWorkAssignment.baseRemuneration != null)
            {
                // Two null-handling styles end the same way: base remuneration is guarded here,
                // while wage-law coverage relies on its converter returning null, so either
                // property stays null when its source is missing.
                entityObj.TemptblBaseRemuneration = GetEntityObject(doWorkAssignment.baseRemuneration);
            }
            entityObj.TemptblWageLawCoverage = GetEntityObject(doWorkAssignment.wageLawCoverage);

            if (doWorkAssignment.payCycleCode != null)
            {
                entityObj.payCycleCodeShortName = doWorkAssignment.payCycleCode.shortName;
                entityObj.payCycleCodeValue = doWorkAssignment.payCycleCode.codeValue;
            }
            // Both the labor union and its code are checked, so a union without a code leaves both
            // union columns empty.
            if (doWorkAssignment.laborUnion != null && doWorkAssignment.laborUnion.laborUnionCode != null)
            {
                entityObj.laborUnionCode = doWorkAssignment.laborUnion.laborUnionCode.codeValue;
                entityObj.laborUnionShortName = doWorkAssignment.laborUnion.laborUnionCode.shortName;
            }
            if (doWorkAssignment.workerTypeCode != null)
            {
                entityObj.workerTypeCode = doWorkAssignment.workerTypeCode.codeValue;
                entityObj.workerTypeShortName = doWorkAssignment.workerTypeCode.shortName;
            }
            // Inside the home work location, the name code and the address are independent; a
            // location with no address gets a null TemptblAddress from the address converter.
            if (doWorkAssignment.homeWorkLocation != null)
            {
                if (doWorkAssignment.homeWorkLocation.nameCode != null)
                {
                    entityObj.homeWorkLocationCodeLongName = doWorkAssignment.homeWorkLocation.nameCode.shortName;
                    entityObj.homeWorkLocationCodeValue = doWorkAssignment.homeWorkLocation.nameCode.codeValue;
                }
                entityObj.TemptblAddress = GetEntityObject(doWorkAssignment.homeWorkLocation.address);
            }
            // The status code and reason code are tested in separate blocks, so a reason can still
            // be copied when the status code is missing.
            if (doWorkAssignment.assignmentStatus != null && doWorkAssignment.assignmentStatus.statusCode != null)
            {
                entityObj.assignmentStatusCode = doWorkAssignment.assignmentStatus.statusCode.codeValue;
                entityObj.assignmentStatusShortName = doWorkAssignment.assignmentStatus.statusCode.shortName;

            }
            if (doWorkAssignment.assignmentStatus != null && doWorkAssignment.assignmentStatus.reasonCode != null)
            {
                entityObj.assignmentStatusReasonCode = doWorkAssignment.assignmentStatus.reasonCode.codeValue;
                entityObj.assignmentStatusReasonShortName = doWorkAssignment.assignmentStatus.reasonCode.shortName;
            }
            if (doWorkAssignment.jobCode != null)
            {
                entityObj.jobCodeValue = doWorkAssignment.jobCode.codeValue;
                entityObj.jobCodeShortName = doWorkAssignment.jobCode.shortName;
                entityObj.jobCodeLongName = doWorkAssignment.jobCode.longName;
            }
            // The hours quantity is copied whenever standardHours exists, even when unitCode is
            // missing and the unit columns stay empty.
            if (doWorkAssignment.standardHours != null)
            {
                entityObj.standardHoursUnitQuantity = doWorkAssignment.standardHours.hoursQuantity;
                if (doWorkAssignment.standardHours.unitCode != null)
                {
                    entityObj.standardHoursUnitCodeValue = doWorkAssignment.standardHours.unitCode.codeValue;
                    entityObj.standardHoursUnitShortName = doWorkAssignment.standardHours.unitCode.shortName;
                }
            }
            PopulateWorkerGroups(doWorkAssignment, entityObj);
            PopulateHomeOrganizationalUnits(doWorkAssignment, entityObj);
            PopulateAdditionalRemunerations(doWorkAssignment, entityObj);
            PopulateOccupationalClassifications(doWorkAssignment, entityObj);

            return entityObj;
        }

        /// <summary>
        /// Worker groups are attached to the assignment entity. The list is assigned only when the
        /// source list is non-null, and null entries are skipped.
        /// </summary>
        private static void PopulateWorkerGroups(DataObjects.WorkAssignment doWorkAssignment, TemptblWorkAssignment workAssignment)
        {
            if (doWorkAssignment.workerGroups != null)
            {
                var entityLst = new List<TemptblWorkerGroup>();
                foreach (var doWorkerGroup in doWorkAssignment.workerGroups)
                {
                    var entityObj = GetEntityObject(doWorkerGroup);
                    if (entityObj != null)
                        entityLst.Add(entityObj);
                }
                workAssignment.TemptblWorkerGroups = entityLst;
            }

        }

        /// <summary>
        /// Occupational classifications follow the same rule: no assignment for a null source, an
        /// empty list for an empty source.
        /// </summary>
        private static void PopulateOccupationalClassifications(DataObjects.WorkAssignment doWorkAssignment, TemptblWorkAssignment workAssignment)
        {
            if (doWorkAssignment.occupationalClassifications != null)
            {
                var entityLst = new List<TemptblOccupationalClassification>();
                foreach (var doOccupationalClassification in doWorkAssignment.occupationalClassifications)
                {
                    var entityObj = GetEntityObject(doOccupationalClassification);
                    if (entityObj != null)
                        entityLst.Add(entityObj);
                }
                workAssignment.TemptblOccupationalClassifications = entityLst;
            }

        }

        /// <summary>
        /// Additional remunerations are collected the same way. Each element goes through the
        /// additional remuneration converter.
        /// </summary>
        private static void PopulateAdditionalRemunerations(DataObjects.WorkAssignment doWorkAssignment, TemptblWorkAssignment workAssignment)
        {
            if (doWorkAssignment.additionalRemunerations != null)
            {
                var entityLst = new List<TemptblAdditionalRemuneration>();
                foreach (var doAdditionalRemuneration in doWorkAssignment.additionalRemunerations)
                {
                    var entityObj = GetEntityObject(doAdditionalRemuneration);
                    if (entityObj != null)
                        entityLst.Add(entityObj);
                }
                workAssignment.TemptblAdditionalRemunerations = entityLst;
            }

        }

        /// <summary>
        /// Home organizational units are converted one by one and attached as
        /// TemptblHomeOrganizationalUnits.
        /// </summary>
        private static void PopulateHomeOrganizationalUnits(DataObjects.WorkAssignment doWorkAssignment, TemptblWorkAssignment workAssignment)
        {
            if (doWorkAssignment.homeOrganizationalUnits != null)
            {
                var entityLst = new List<TemptblHomeOrganizationalUnit>();
                foreach (var doHomeOrganizationalUnit in doWorkAssignment.homeOrganizationalUnits)
                {
                    var entityObj = GetEntityObject(doHomeOrganizationalUnit);
                    if (entityObj != null)
                        entityLst.Add(entityObj);
                }
                workAssignment.TemptblHomeOrganizationalUnits = entityLst;
            }
        }

        /// <summary>
        /// Reads both nameCode and typeCode without a check, so each unit must have both; each
        /// becomes a value and name pair.
        /// </summary>
        private static TemptblHomeOrganizationalUnit GetEntityObject(DataObjects.HomeOrganizationalUnit doHomeOrganizationalUnit)
        {
            if (doHomeOrganizationalUnit == null) return null;
            return new TemptblHomeOrganizationalUnit()
            {
                nameCodeLongName = doHomeOrganizationalUnit.nameCode.shortName,
                nameCodeValue = doHomeOrganizationalUnit.nameCode.codeValue,
                typeCodeValue = doHomeOrganizationalUnit.typeCode.codeValue,
                typeCodeShortName = doHomeOrganizationalUnit.typeCode.shortName,
            };
        }

        /// <summary>
        /// Reads groupCode and nameCode without a check, so each worker group must carry both.
        /// </summary>
        private static TemptblWorkerGroup GetEntityObject(DataObjects.WorkerGroup doWorkerGroup)
        {
            if (doWorkerGroup == null) return null;
            return new TemptblWorkerGroup()
            {
                groupCodeShortName = doWorkerGroup.groupCode.shortName,
                groupCodeValue = doWorkerGroup.groupCode.codeValue,
                nameCodeLongName = doWorkerGroup.nameCode.longName,
                nameCodeValue = doWorkerGroup.nameCode.codeValue,
            };
        }


        /// <summary>
        /// Used for the home work location address. The address lines, city, country and postal
        /// code are copied as is, and the first-level subdivision is stored in the
        /// countrySubdivision columns only when present.
        /// </summary>
        private static TemptblAddress GetEntityObject(DataObjects.Address doAddress)
        {
            if (doAddress == null)
            { return null; }

            var entityObject = new TemptblAddress()
            {
                cityName = doAddress.cityName,
                countryCode = doAddress.countryCode,
                lineOne = doAddress.lineOne,
                lineTwo = doAddress.lineTwo,
                lineThree = doAddress.lineThree,
                postalCode = doAddress.postalCode

            };
            if (doAddress.countrySubdivisionLevel1 != null)
            {
                entityObject.countrySubdivisionCodeValue = doAddress.countrySubdivisionLevel1.codeValue;
                entityObject.countrySubdivisionShortName = doAddress.countrySubdivisionLevel1.shortName;
                entityObject.countrySubdivisionType = doAddress.countrySubdivisionLevel1.subdivisionType;
            }
            return entityObject;

        }

        /// <summary>
        /// effectiveDate is always copied. Amount, currency and pay-period code come from the rate
        /// amount objects that are present, and the nested name code is read only when its rate
        /// object exists.
        /// </summary>
        private static TemptblBaseRemuneration GetEntityObject(DataObjects.BaseRemuneration doBaseRemuneration)
        {
            if (doBaseRemuneration == null) return null;
            var entityObj = new TemptblBaseRemuneration() { effectiveDate = doBaseRemuneration.effectiveDate };
            if (doBaseRemuneration.payPeriodRateAmount != null)
            {
                entityObj.amountValue = doBaseRemuneration.payPeriodRateAmount.amountValue;
                entityObj.currencyCode = doBaseRemuneration.payPeriodRateAmount.currencyCode;
                if (doBaseRemuneration.payPeriodRateAmount.nameCode != null)
                {
                    entityObj.payPeriodCodeValue = doBaseRemuneration.payPeriodRateAmount.nameCode.codeValue;
                    entityObj.payPeriodLongName = doBaseRemuneration.payPeriodRateAmount.nameCode.shortName;
                }
            }
            if (doBaseRemuneration.hourlyRateAmount != null)
            {
                entityObj.amountValue = doBaseRemuneration.hourlyRateAmount.amountValue;
                entityObj.currencyCode = doBaseRemuneration.hourlyRateAmount.currencyCode;
                if (doBaseRemuneration.hourlyRateAmount.nameCode != null)
                {
                    entityObj.payPeriodCodeValue = doBaseRemuneration.hourlyRateAmount.nameCode.codeValue;
                    entityObj.payPeriodLongName = doBaseRemuneration.hourlyRateAmount.nameCode.shortName;
                }
            }
            return entityObj;
        }

        /// <summary>
        /// The name code is read only inside the rate block. An entry that has a nameCode but no
        /// rate keeps only its effective date.
        /// </summary>
        private static TemptblAdditionalRemuneration GetEntityObject(DataObjects.AdditionalRemuneration doBaseRemuneration)
        {
            if (doBaseRemuneration == null) return null;
            var entityObj = new TemptblAdditionalRemuneration() { effectiveDate = doBaseRemuneration.effectiveDate };
            if (doBaseRemuneration.rate != null)
            {
                entityObj.amountValue = doBaseRemuneration.rate.amountValue;
                entityObj.currencyCode = doBaseRemuneration.rate.currencyCode;
                if (doBaseRemuneration.nameCode != null)
                {
                    entityObj.nameCodeValue = doBaseRemuneration.nameCode.codeValue;
                    entityObj.nameCodeShortName = doBaseRemuneration.nameCode.shortName;
                }
            }
            return entityObj;
        }

        /// <summary>
        /// Returns an entity even when both codes are missing, so a present but empty coverage
        /// object still gives a row rather than null.
        /// </summary>
        private static TemptblWageLawCoverage GetEntityObject(DataObjects.WageLawCoverage doWageLawCoverage)
        {
            if (doWageLawCoverage == null) return null;
            var entityObj = new TemptblWageLawCoverage();
            if (doWageLawCoverage.coverageCode != null)
            {
                entityObj.coverageCodeShortName = doWageLawCoverage.coverageCode.shortName;
                entityObj.coverageCodeValue = doWageLawCoverage.coverageCode.codeValue;
            }
            if (doWageLawCoverage.wageLawNameCode != null)
            {
                entityObj.wageLawNameCodeValue = doWageLawCoverage.wageLawNameCode.shortName;
                entityObj.wageLawNameCodeValue = doWageLawCoverage.wageLawNameCode.codeValue;
            }
            return entityObj;
        }

        /// <summary>
        /// The name code and the classification code are each optional; when both are missing, an
        /// empty entity is still returned and added to the list.
        /// </summary>
        private static TemptblOccupationalClassification GetEntityObject(DataObjects.OccupationalClassification doOccupationalClassification)
        {
            if (doOccupationalClassification == null) return null;
            var entityObj = new TemptblOccupationalClassification();
            if (doOccupationalClassification.nameCode != null)
            {
                entityObj.nameCodeShortName = doOccupationalClassification.nameCode.shortName;
                entityObj.nameCodeValue = doOccupationalClassification.nameCode.codeValue;
            }
            if (doOccupationalClassification.classificationCode != null)
            {
                entityObj.classificationCodeShortName = doOccupationalClassification.classificationCode.shortName;
                entityObj.classificationCodeValue = doOccupationalClassification.classificationCode.codeValue;
            }
            return entityObj;
        }

        /// <summary>
        /// coveredIndicator is copied whether or not nameCode is present, so a program with no name
        /// still records its coverage flag.
        /// </summary>
        private static TemptblSocialInsuranceProgram GetEntityObject(DataObjects.SocialInsuranceProgram doSIP)
        {
            if (doSIP == null) return null;
            var entityObject = new TemptblSocialInsuranceProgram();
            if (doSIP.nameCode != null)
            {
                entityObject.codeValue = doSIP.nameCode.codeValue;
                entityObject.shortName = doSIP.nameCode.shortName;
            }
            entityObject.coveredIndicator = doSIP.coveredIndicator;
            return entityObject;
        }

        /// <summary>
        /// Mirrors the landline converter. nameCode is read without a check, so each mobile must
        /// carry one.
        /// </summary>
        private static TemptblMobile GetEntityObject(DataObjects.Mobile doMobile)
        {
            if (doMobile == null) return null;
            return new TemptblMobile()
            {
                access = doMobile.access,
                codeValue = doMobile.nameCode.codeValue,
                areaDialing = doMobile.areaDialing,
                countryDialing = doMobile.countryDialing,
                dialNumber = doMobile.dialNumber,
                formattedNumber = doMobile.formattedNumber,
                itemID = doMobile.itemID,
                shortName = doMobile.nameCode.shortName
            };

        }

        /// <summary>
        /// Legal addresses have their own entity type. The name code goes into codeValue and
        /// codeLongName, and the first-level subdivision goes into subdivision columns whose names
        /// differ from the work-location address's countrySubdivision columns.
        /// </summary>
        private static TemptblLegalAddress GetEntityObject(DataObjects.LegalAddress doLegalAddress)
        {
            if (doLegalAddress == null) return null;
            TemptblLegalAddress entityObj = new TemptblLegalAddress()
            {
                cityName = doLegalAddress.cityName,
                codeLongName = doLegalAddress.nameCode.shortName,
                codeValue = doLegalAddress.nameCode.codeValue,
                countryCode = doLegalAddress.countryCode,
                lineOne = doLegalAddress.lineOne,
                lineTwo = doLegalAddress.lineTwo,
                lineThree = doLegalAddress.lineThree,
                postalCode = doLegalAddress.postalCode
            };
            if (doLegalAddress.countrySubdivisionLevel1 != null)
            {
                entityObj.subdivisionCodeValue = doLegalAddress.countrySubdivisionLevel1.codeValue;
                entityObj.subdivisionShortName = doLegalAddress.countrySubdivisionLevel1.shortName;
                entityObj.subdivisionType = doLegalAddress.countrySubdivisionLevel1.subdivisionType;
            }
            return entityObj;

        }
    }
}
