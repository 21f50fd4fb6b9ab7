/*
 * Serves CRF personal details, status updates, felony files and uploaded files by delegating each
 * call to the injected CRF repository and returning its result unchanged.
 */
using MelnoLio.Abstraction.EmployeePortal;
using System.Threading.Tasks;
using System.Web;
using System.Collections.Generic;
namespace MelnoLio
{
    public class CRFService : ICRFService
    {
        private ICRFRepository _CRFRepository;

        public CRFService(ICRFRepository cRFRepository)
        {
            _CRFRepository = cRFRepository;
        }

        public async Task<bool> Add(CRFPersonalDetails cRFPersonalDetails)
        {
            return await _CRFRepository.Add(cRFPersonalDetails);
        }

        /// <summary>
        /// Unlike the other members, this runs synchronously, handing the raw posted file and
        /// target name to the repository.
        /// </summary>
        public bool FileAdd(HttpPostedFile file, string fileName)
        {
            return _CRFRepository.FileAdd(file, fileName);
        }

        public async Task<List<CRFPersonalDetails>> GetAll()
        {
            return await _CRFRepository.GetAll();
        }
        /// <summary>
        /// The result is the list of CRF notes the repository returns, not the updated details.
        /// </summary>
        public async Task<List<CRFNote>> UpdateStatus(ICRFPersonalDetails cRFPersonalDetails)
        {
            return await _CRFRepository.UpdateStatus(cRFPersonalDetails);
        }
        public async Task<CRFPersonalDetails> GetCRF(int id)
        {
            return await _CRFRepository.GetCRF(id);
        }
        public async Task<string> GetCRFFelonyFile(int id)
        {
            return await _CRFRepository.GetCRFFelonyFile(id);
        }


    }
}
