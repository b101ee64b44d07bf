/*
 * Reads Tax rows through a configuration unit of work, either injected or resolved from
 * UnityConfiguration; in the second case Configure must already have run.
 */
using System.Linq;

namespace Renrotec.DAL
{
    public class TaxDal : ITaxDal
    {
        private readonly IConfigurationUnitOfWork _context;

        public TaxDal() : this(UnityConfiguration.Resolve<IConfigurationUnitOfWork>()) { }

        public TaxDal(IConfigurationUnitOfWork unitOfWork) { _context = unitOfWork; }

        public Tax GetTaxBySiteId(System.Guid taxId, System.Guid siteId)
        {
            // Returns null when no TaxId matches.
            return GetAll().FirstOrDefault(t => t.TaxId == taxId);
        }

        public IQueryable<Tax> GetAll()
        {
            return _context.GetAll<Tax>().AsQueryable();
        }
    }
}
