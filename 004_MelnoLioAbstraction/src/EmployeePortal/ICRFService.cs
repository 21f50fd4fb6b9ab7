/*
 * Service contract with the same six members and signatures as ICRFRepository, so a service can
 * hand each call through unchanged.
 */
using MelnoLio.Abstraction.EmployeePortal;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MelnoLio.Abstraction.EmployeePortal
{
    public interface ICRFService
    {
        Task<bool> Add(CRFPersonalDetails cRFPersonalDetails);
        /// <summary>
        /// Synchronous, unlike the other five members, and tied to System.Web's HttpPostedFile.
        /// </summary>
        bool FileAdd(System.Web.HttpPostedFile file, string fileName);
        Task<List<CRFPersonalDetails>> GetAll();
        Task<List<CRFNote>> UpdateStatus(ICRFPersonalDetails cRFPersonalDetails);
        Task<CRFPersonalDetails> GetCRF(int id);
        Task<string> GetCRFFelonyFile(int id);
    }
}
