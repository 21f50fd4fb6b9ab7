/*
 * Declares the admin configuration operations for callers. Its members match
 * IAdminConfigurationRepository in name and signature, so an implementation can pass each call
 * straight through.
 */
using System.Collections.Generic;

namespace MelnoLio.Abstraction.AdminConfiguration
{
    public interface IAdminConfigurationService
    {
        IAgeMaster AddAgeMaster(AgeMaster ageMaster);
        List<IAgeMaster> GetAgeMaster();
        IAgeMaster GetAgeMasterById(int id);
        Abstraction.AdminConfiguration.IAgeMaster UpdateAgeMaster(AgeMaster ageMaster);

        List<IDefaultFieldValue> GetDefaultValueMaster();
        /// <summary>
        /// The whole list is sent in one call, and only a bool comes back rather than the updated
        /// records.
        /// </summary>
        bool UpdateDefaultValue(List<DefaultFieldValue> defaultValues);

        IRainDelayMaster AddRainDelayMaster(RainDelayMaster rainDelayMaster);
        IRainDelayMaster GetRainDelayMaster();
        IRainDelayMaster UpdateRainDelayMaster(RainDelayMaster rainDelayMaster);

        /// <summary>
        /// Like the repository, this takes the age id and gender together as the lookup key.
        /// </summary>
        ILaborLawsMaster GetLaborLawsMasterByAgeId(int id, string gender);
        Abstraction.AdminConfiguration.ILaborLawsMaster UpdateLaborLawsMaster(LaborLawsMaster laborLawsMaster);
    }
}
