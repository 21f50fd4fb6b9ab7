namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// Staging row for an organizational unit (such as the department) of a work assignment.
    /// </summary>
    public class TemptblHomeOrganizationalUnit
    {
        public int ID { get; set; }
        public string nameCodeValue { get; set; }
        public string nameCodeLongName { get; set; }
        public string typeCodeValue { get; set; }
        public string typeCodeShortName { get; set; }
        public Nullable<int> TemptblWorkAssignment_ID { get; set; }

        public virtual TemptblWorkAssignment TemptblWorkAssignment { get; set; }
    }
}
