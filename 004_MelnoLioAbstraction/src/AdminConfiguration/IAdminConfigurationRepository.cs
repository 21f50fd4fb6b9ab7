/*
 * Declares data access for age records, default field values, the rain delay record and labor law
 * records. Add and update calls take concrete classes while reads return interfaces, and
 * IAdminConfigurationService has these same members.
 */
using System.Collections.Generic;

namespace MelnoLio.Abstraction.AdminConfiguration
{
    public interface IAdminConfigurationRepository
    {
        IAgeMaster AddAgeMaster(AgeMaster ageMaster);
        List<IAgeMaster> GetAgeMaster();
        IAgeMaster GetAgeMasterById(int id);
        Abstraction.AdminConfiguration.IAgeMaster UpdateAgeMaster(AgeMaster ageMaster);

        List<IDefaultFieldValue> GetDefaultValueMaster();
        bool UpdateDefaultValue(List<DefaultFieldValue> defaultValues);


        IRainDelayMaster AddRainDelayMaster(RainDelayMaster rainDelayMaster);
        /// <summary>
        /// GetRainDelayMaster takes no key and returns a single record, unlike the age reads.
        /// </summary>
        IRainDelayMaster GetRainDelayMaster();
        IRainDelayMaster UpdateRainDelayMaster(RainDelayMaster rainDelayMaster);

        /// <summary>
        /// A labor law record is looked up by the pair of an age record id and a gender string.
        /// </summary>
        ILaborLawsMaster GetLaborLawsMasterByAgeId(int id,string gender);
        Abstraction.AdminConfiguration.ILaborLawsMaster UpdateLaborLawsMaster(LaborLawsMaster laborLawsMaster);
    }
}
