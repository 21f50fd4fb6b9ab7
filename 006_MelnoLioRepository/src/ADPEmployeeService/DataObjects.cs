/*
 * Describes a worker record as a tree of mutable classes nested in DataObjects. The root type
 * `worker` holds a list of `Worker`, and each `Worker` carries a Person, dates, status, photos,
 * business contacts, work assignments and custom fields. None of the classes has a constructor,
 * logic or validation, and every member is an auto-property with no attributes, so values arrive
 * only through the setters under the names as written. Reference-typed members, every list
 * included, start as null, and value-typed members start at their defaults, so readers must expect
 * both for anything never set.
 */
using System;
using System.Collections.Generic;

namespace MelnoLio.Repository.ADPEmployeeService
{
    /// <summary>
    /// DataObjects has no members of its own; it only scopes the nested types, so outside code
    /// names them as DataObjects.Worker and so on.
    /// </summary>
    public class DataObjects
    {
        public class WorkerID
        {
            public string idValue { get; set; }
        }
        /// <summary>
        /// NameCode, NameCode6 and NameCode11 pair codeValue with longName, while the other
        /// numbered NameCode classes pair it with shortName. They are separate types even where
        /// their shapes match, so a value of one cannot be assigned to a property typed as another.
        /// </summary>
        public class NameCode
        {
            public string codeValue { get; set; }
            public string longName { get; set; }
        }

        /// <summary>
        /// Person.governmentIDs is a list, so one person can carry several of these; only itemID
        /// and nameCode tell the entries apart, and nothing here keys or deduplicates the list.
        /// </summary>
        public class GovernmentID
        {
            public string itemID { get; set; }
            public string idValue { get; set; }
            public NameCode nameCode { get; set; }
            public string countryCode { get; set; }
        }

        public class LegalName
        {
            public string givenName { get; set; }
            public string middleName { get; set; }
            public string familyName1 { get; set; }
            public string formattedName { get; set; }
            public string nickName { get; set; }
        }

        public class NameCode2
        {
            public string codeValue { get; set; }
            public string shortName { get; set; }
        }

        public class CountrySubdivisionLevel1
        {
            public string subdivisionType { get; set; }
            public string codeValue { get; set; }
            public string shortName { get; set; }
        }

        /// <summary>
        /// LegalAddress and Address share the same address lines, but only LegalAddress has a
        /// nameCode, and each uses its own subdivision type (CountrySubdivisionLevel1 versus
        /// CountrySubdivisionLevel12), so copying between them has to go field by field.
        /// </summary>
        public class LegalAddress
        {
            public NameCode2 nameCode { get; set; }
            public string lineOne { get; set; }
            public string lineTwo { get; set; }
            public string lineThree { get; set; }
            public string cityName { get; set; }
            public CountrySubdivisionLevel1 countrySubdivisionLevel1 { get; set; }
            public string countryCode { get; set; }
            public string postalCode { get; set; }
        }

        public class NameCode3
        {
            public string codeValue { get; set; }
            public string shortName { get; set; }
        }

        /// <summary>
        /// Landline and Mobile have the same members but distinct nameCode types, NameCode3 and
        /// NameCode4; formattedNumber sits beside the separate dialing parts, and nothing here
        /// keeps the two in step.
        /// </summary>
        public class Landline
        {
            public NameCode3 nameCode { get; set; }
            public string countryDialing { get; set; }
            public string areaDialing { get; set; }
            public string dialNumber { get; set; }
            public string access { get; set; }
            public string formattedNumber { get; set; }
            public string itemID { get; set; }
        }

        public class NameCode4
        {
            public string codeValue { get; set; }
            public string shortName { get; set; }
        }

        public class Mobile
        {
            public NameCode4 nameCode { get; set; }
            public string countryDialing { get; set; }
            public string areaDialing { get; set; }
            public string dialNumber { get; set; }
            public string access { get; set; }
            public string formattedNumber { get; set; }
            public string itemID { get; set; }
        }

        public class IdentificationMethodCode
        {
            public string codeValue { get; set; }
            public string shortName { get; set; }
        }

        /// <summary>
        /// The race code carries its own identificationMethodCode, so the value and the way it was
        /// obtained travel together in one object.
        /// </summary>
        public class RaceCode
        {
            public IdentificationMethodCode identificationMethodCode { get; set; }
            public string codeValue { get; set; }
            public string longName { get; set; }
        }

        /// <summary>
        /// coveredIndicator is a plain bool, so a program whose flag was never set reads as false,
        /// the same as one that is explicitly not covered.
        /// </summary>
        public class SocialInsuranceProgram
        {
            public NameCode5 nameCode { get; set; }
            public bool coveredIndicator { get; set; }
        }

        /// <summary>
        /// Communication and BusinessCommunication have the same shape and share Landline, Mobile
        /// and Email, yet stay separate types; Person uses the first and Worker the second. Each
        /// list is null until assigned, not empty.
        /// </summary>
        public class Communication
        {
            public List<Landline> landlines { get; set; }
            public List<Mobile> mobiles { get; set; }
            public List<Email> emails { get; set; }
        }

        public class GenderCode
        {
            public string codeValue { get; set; }
            public string shortName { get; set; }
        }

        public class MaritalStatusCode
        {
            public string codeValue { get; set; }
            public string shortName { get; set; }
            public string effectiveDate { get; set; }
        }

        /// <summary>
        /// Dates such as birthDate and deathDate are held as strings; nothing here parses or checks
        /// them, so their format is whatever was assigned. tobaccoUserIndicator is bool?, so null
        /// stays distinct from false, unlike the plain bool flags elsewhere.
        /// </summary>
        public class Person
        {
            public List<GovernmentID> governmentIDs { get; set; }
            public LegalName legalName { get; set; }
            public string birthDate { get; set; }
            public string deathDate { get; set; }
            public LegalAddress legalAddress { get; set; }
            public Communication communication { get; set; }
            public GenderCode genderCode { get; set; }
            public MaritalStatusCode maritalStatusCode { get; set; }
            public RaceCode raceCode { get; set; }
            public List<SocialInsuranceProgram> socialInsurancePrograms { get; set; }
            public bool? tobaccoUserIndicator { get; set; }
        }

        /// <summary>
        /// originalHireDate and rehireDate are independent strings; either stays null when not
        /// supplied, and nothing here orders one against the other.
        /// </summary>
        public class WorkerDates
        {
            public string originalHireDate { get; set; }
            public string rehireDate { get; set; }

        }

        /// <summary>
        /// StatusCode carries only codeValue, while StatusCode2, used by AssignmentStatus, adds
        /// shortName, so the two status types cannot be swapped.
        /// </summary>
        public class StatusCode
        {
            public string codeValue { get; set; }
        }

        public class WorkerStatus
        {
            public StatusCode statusCode { get; set; }
        }

        /// <summary>
        /// A Photo holds a list of links rather than image data; each Link only describes a target
        /// through href, mediaType and method, and nothing here fetches it.
        /// </summary>
        public class Link
        {
            public string href { get; set; }
            public string mediaType { get; set; }
            public string method { get; set; }
        }

        public class Photo
        {
            public List<Link> links { get; set; }
        }

        public class NameCode5
        {
            public string codeValue { get; set; }
            public string shortName { get; set; }
        }

        public class BusinessCommunication
        {
            public List<Landline> landlines { get; set; }
            public List<Mobile> mobiles { get; set; }
            public List<Email> emails { get; set; }
        }

        /// <summary>
        /// Email reuses NameCode8, the same type HomeWorkLocation uses for its nameCode, so a
        /// change to NameCode8 affects both.
        /// </summary>
        public class Email
        {
            public NameCode8 nameCode { get; set; }
            public string emailUri { get; set; }
        }

        public class StatusCode2
        {
            public string codeValue { get; set; }
            public string shortName { get; set; }
        }

        /// <summary>
        /// reasonCode sits beside the status code and is null when no reason was set.
        /// </summary>
        public class AssignmentStatus
        {
            public StatusCode2 statusCode { get; set; }
            public ReasonCode reasonCode { get; set; }
        }

        public class ReasonCode
        {
            public string codeValue { get; set; }
            public string shortName { get; set; }
        }

        public class WorkerTypeCode
        {
            public string codeValue { get; set; }
            public string shortName { get; set; }
            public string longName { get; set; }
        }

        public class NameCode6
        {
            public string codeValue { get; set; }
            public string longName { get; set; }
        }

        public class GroupCode
        {
            public string codeValue { get; set; }
            public string shortName { get; set; }
        }

        public class WorkerGroup
        {
            public NameCode6 nameCode { get; set; }
            public GroupCode groupCode { get; set; }
        }

        public class LaborUnionCode
        {
            public string codeValue { get; set; }
            public string shortName { get; set; }
        }

        public class LaborUnion
        {
            public LaborUnionCode laborUnionCode { get; set; }
        }

        public class UnitCode
        {
            public string codeValue { get; set; }
            public string shortName { get; set; }
        }

        /// <summary>
        /// hoursQuantity is a double that reads 0 when never set; unitCode gives the unit it is
        /// counted in, for example 40 with a weekly unit.
        /// </summary>
        public class StandardHours
        {
            public double hoursQuantity { get; set; }
            public UnitCode unitCode { get; set; }
        }

        public class NameCode7
        {
            public string codeValue { get; set; }
            public string shortName { get; set; }
        }

        public class TypeCode
        {
            public string codeValue { get; set; }
            public string shortName { get; set; }
        }

        public class HomeOrganizationalUnit
        {
            public NameCode7 nameCode { get; set; }
            public TypeCode typeCode { get; set; }
        }

        public class CountrySubdivisionLevel12
        {
            public string subdivisionType { get; set; }
            public string codeValue { get; set; }
            public string shortName { get; set; }
        }

        /// <summary>
        /// The property keeps the name countrySubdivisionLevel1 even though its type is
        /// CountrySubdivisionLevel12, so code that looks members up by name finds the same name on
        /// Address and LegalAddress.
        /// </summary>
        public class Address
        {
            public string lineOne { get; set; }
            public string lineTwo { get; set; }
            public string lineThree { get; set; }
            public string cityName { get; set; }
            public CountrySubdivisionLevel12 countrySubdivisionLevel1 { get; set; }
            public string countryCode { get; set; }
            public string postalCode { get; set; }
        }

        public class NameCode8
        {
            public string codeValue { get; set; }
            public string shortName { get; set; }
        }

        public class HomeWorkLocation
        {
            public Address address { get; set; }
            public NameCode8 nameCode { get; set; }
        }

        public class PayCycleCode
        {
            public string codeValue { get; set; }
            public string shortName { get; set; }
        }

        public class NameCode9
        {
            public string codeValue { get; set; }
            public string shortName { get; set; }
        }

        /// <summary>
        /// NameCode9 is shared by PayPeriodRateAmount, HourlyRateAmount, OccupationalClassification
        /// and AdditionalRemuneration, so all four carry the same codeValue/shortName shape.
        /// amountValue is a double defaulting to 0, so a missing amount can't be told from a zero
        /// one.
        /// </summary>
        public class PayPeriodRateAmount
        {
            public NameCode9 nameCode { get; set; }
            public double amountValue { get; set; }
            public string currencyCode { get; set; }
        }

        /// <summary>
        /// BaseRemuneration can hold both a pay-period amount and an hourly amount; either may be
        /// null, and nothing here says which one applies.
        /// </summary>
        public class BaseRemuneration
        {
            public PayPeriodRateAmount payPeriodRateAmount { get; set; }
            public string effectiveDate { get; set; }
            public HourlyRateAmount hourlyRateAmount { get; set; }
        }

        public class HourlyRateAmount
        {
            public NameCode9 nameCode { get; set; }
            public double amountValue { get; set; }
            public string currencyCode { get; set; }
        }

        public class JobCode
        {
            public string codeValue { get; set; }
            public string shortName { get; set; }
            public string longName { get; set; }
        }

        public class ClassificationCode
        {
            public string codeValue { get; set; }
            public string shortName { get; set; }
        }

        public class OccupationalClassification
        {
            public NameCode9 nameCode { get; set; }
            public ClassificationCode classificationCode { get; set; }
        }

        public class WageLawNameCode
        {
            public string codeValue { get; set; }
            public string shortName { get; set; }
        }

        public class CoverageCode
        {
            public string codeValue { get; set; }
            public string shortName { get; set; }
        }

        public class WageLawCoverage
        {
            public WageLawNameCode wageLawNameCode { get; set; }
            public CoverageCode coverageCode { get; set; }
        }

        public class Rate
        {
            public double amountValue { get; set; }
            public string currencyCode { get; set; }
        }

        /// <summary>
        /// Each extra pay item has its own itemID and effectiveDate; rate carries only an amount
        /// and a currency, and the kind of pay is given by nameCode.
        /// </summary>
        public class AdditionalRemuneration
        {
            public string itemID { get; set; }
            public string effectiveDate { get; set; }
            public NameCode9 nameCode { get; set; }
            public Rate rate { get; set; }
        }

        /// <summary>
        /// A worker can have several assignments. primaryIndicator is a plain bool, so an unset
        /// flag reads as false, and nothing here checks that exactly one assignment is marked
        /// primary. Lists, nested objects and terminationDate stay null when not supplied.
        /// </summary>
        public class WorkAssignment
        {
            public string itemID { get; set; }
            public bool primaryIndicator { get; set; }
            public string hireDate { get; set; }
            public string actualStartDate { get; set; }
            public AssignmentStatus assignmentStatus { get; set; }
            public WorkerTypeCode workerTypeCode { get; set; }
            public List<WorkerGroup> workerGroups { get; set; }
            public string positionID { get; set; }
            public LaborUnion laborUnion { get; set; }
            public StandardHours standardHours { get; set; }
            public List<HomeOrganizationalUnit> homeOrganizationalUnits { get; set; }
            public HomeWorkLocation homeWorkLocation { get; set; }
            public PayCycleCode payCycleCode { get; set; }
            public BaseRemuneration baseRemuneration { get; set; }
            public string payrollGroupCode { get; set; }
            public string payrollFileNumber { get; set; }
            public JobCode jobCode { get; set; }
            public List<OccupationalClassification> occupationalClassifications { get; set; }
            public WageLawCoverage wageLawCoverage { get; set; }
            public string terminationDate { get; set; }
            public List<AdditionalRemuneration> additionalRemunerations { get; set; }

        }

        public class NameCode10
        {
            public string codeValue { get; set; }
            public string shortName { get; set; }
        }

        /// <summary>
        /// CodeField and DateField are the entries of CustomFieldGroup; each has an itemID and a
        /// nameCode naming the custom field, with CodeField holding a code and DateField holding a
        /// date string.
        /// </summary>
        public class CodeField
        {
            public string itemID { get; set; }
            public string codeValue { get; set; }
            public string longName { get; set; }
            public NameCode10 nameCode { get; set; }
            public string shortName { get; set; }
        }

        public class NameCode11
        {
            public string codeValue { get; set; }
            public string longName { get; set; }
        }

        public class DateField
        {
            public string itemID { get; set; }
            public string dateValue { get; set; }
            public NameCode11 nameCode { get; set; }
        }

        public class CustomFieldGroup
        {
            public List<CodeField> codeFields { get; set; }
            public List<DateField> dateFields { get; set; }
        }

        /// <summary>
        /// associateOID and workerID are separate identifiers; both are plain strings, and nothing
        /// here requires either one to be set.
        /// </summary>
        public class Worker
        {
            public string associateOID { get; set; }
            public WorkerID workerID { get; set; }
            public Person person { get; set; }
            public WorkerDates workerDates { get; set; }
            public WorkerStatus workerStatus { get; set; }
            public List<Photo> photos { get; set; }
            public BusinessCommunication businessCommunication { get; set; }
            public List<WorkAssignment> workAssignments { get; set; }
            public CustomFieldGroup customFieldGroup { get; set; }
        }

        /// <summary>
        /// The lowercase worker is a distinct type from Worker because C# names are case-sensitive;
        /// it is the outer wrapper whose workers list holds the records, and that list is null
        /// until assigned.
        /// </summary>
        public class worker
        {
            public List<Worker> workers { get; set; }
        }
    }
}
