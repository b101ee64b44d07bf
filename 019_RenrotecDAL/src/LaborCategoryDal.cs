/*
 * Exposes LaborCategory rows from a configuration unit of work as a query. The parameterless
 * constructor resolves that unit of work from UnityConfiguration, so Configure must already have
 * run.
 */
using System.Linq;

namespace Renrotec.DAL
{
    public class LaborCategoryDal
    {
        private readonly IConfigurationUnitOfWork _context;

        public LaborCategoryDal() : this(UnityConfiguration.Resolve<IConfigurationUnitOfWork>()) { }

        public LaborCategoryDal(IConfigurationUnitOfWork unitOfWork)
        {
            _context = unitOfWork;
        }

        public IQueryable<LaborCategory> GetAll()
        {
            return _context.GetAll<LaborCategory>().AsQueryable();
        }
    }
}
