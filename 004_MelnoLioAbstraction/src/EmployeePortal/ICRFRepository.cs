/*
 * Data-access contract for CRF records: add, list, fetch by id, update status and store an
 * uploaded file. All members except FileAdd are asynchronous.
 */
using MelnoLio.Abstraction.EmployeePortal;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MelnoLio.Abstraction.EmployeePortal
{
    public interface ICRFRepository
    {
        

     Task<bool> Add(CRFPersonalDetails cRFPersonalDetails);
        bool FileAdd(System.Web.HttpPostedFile file, string fileName);
        Task<List<CRFPersonalDetails>> GetAll();
       /// <summary>
       /// Returns CRFNote items, not a bool.
       /// </summary>
       Task<List<CRFNote>> UpdateStatus(ICRFPersonalDetails cRFPersonalDetails);
        Task<CRFPersonalDetails> GetCRF(int id);
        Task<string> GetCRFFelonyFile(int id);
    }
  
}
