/*
 * Reads Scanner rows through an injected configuration unit of work. The constructor rejects null,
 * and Get returns the first row whose ScannerId matches, or null.
 */
using System;
using System.Linq;

namespace Renrotec.DAL
{
    public class ScannerRepository : IScannerRepository
    {
        private readonly IConfigurationUnitOfWork _unitOfWork;

        public ScannerRepository(IConfigurationUnitOfWork unitOfWork) { if (unitOfWork == null) { throw new ArgumentNullException("unitOfWork"); } _unitOfWork = unitOfWork; }

        public Scanner Get(Guid id)
        {
            return GetAll().FirstOrDefault(e => e.ScannerId == id);
        }

        public IQueryable<Scanner> GetAll()
        {
            return _unitOfWork.GetAll<Scanner>();
        }
    }
}
