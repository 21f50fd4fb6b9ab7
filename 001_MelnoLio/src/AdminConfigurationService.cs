/*
 * Exposes admin settings (age masters, default field values, rain delay and labor law records) by
 * forwarding every call unchanged to the injected admin configuration repository. It does no
 * checks or transformation of its own, so null handling, persistence and error behavior all come
 * from that repository.
 */
using MelnoLio.Abstraction.AdminConfiguration;
using System.Collections.Generic;

namespace MelnoLio
{
    public class AdminConfigurationService : IAdminConfigurationService
    {
        /// <summary>
        /// Set once by the constructor and the only dependency; every method below calls through
        /// it, so it must be non-null.
        /// </summary>
        private readonly IAdminConfigurationRepository _adminRepository;

        public AdminConfigurationService(IAdminConfigurationRepository adminRepository)
        {
            _adminRepository = adminRepository;
        }

        public IAgeMaster AddAgeMaster(AgeMaster ageMaster)
        {
            return _adminRepository.AddAgeMaster(ageMaster);
        }
        public List<IAgeMaster> GetAgeMaster()
        {
            return _adminRepository.GetAgeMaster();
        }

        public IAgeMaster GetAgeMasterById(int id)
        {
            return _adminRepository.GetAgeMasterById(id);
        }

        public IAgeMaster UpdateAgeMaster(AgeMaster ageMaster)
        {
            return _adminRepository.UpdateAgeMaster(ageMaster);
        }

        public List<IDefaultFieldValue> GetDefaultValueMaster()
        {
            return _adminRepository.GetDefaultValueMaster();
        }

        /// <summary>
        /// The whole list goes to the repository in one call, and the bool it returns is passed
        /// straight back to the caller.
        /// </summary>
        public bool UpdateDefaultValue(List<DefaultFieldValue> defaultValues)
        {
            return _adminRepository.UpdateDefaultValue(defaultValues);
        }
        public IRainDelayMaster AddRainDelayMaster(RainDelayMaster rainDelayMaster)
        {
            return _adminRepository.AddRainDelayMaster(rainDelayMaster);
        }
        public IRainDelayMaster GetRainDelayMaster()
        {
            return _adminRepository.GetRainDelayMaster();
        }
        public IRainDelayMaster UpdateRainDelayMaster(RainDelayMaster rainDelayMaster)
        {
            return _adminRepository.UpdateRainDelayMaster(rainDelayMaster);
        }
        /// <summary>
        /// The lookup uses both the age id and the gender string, and neither is checked here.
        /// </summary>
        public ILaborLawsMaster GetLaborLawsMasterByAgeId(int id, string gender)
        {
            return _adminRepository.GetLaborLawsMasterByAgeId(id, gender);
        }
        public ILaborLawsMaster UpdateLaborLawsMaster(LaborLawsMaster laborLawsMaster)
        {
            return _adminRepository.UpdateLaborLawsMaster(laborLawsMaster);
        }
    }
}
