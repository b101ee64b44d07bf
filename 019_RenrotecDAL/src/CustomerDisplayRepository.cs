using System;
using System.Linq;

namespace Renrotec.DAL
{
    public class CustomerDisplayRepository : ICustomerDisplayRepository 
    {

        private readonly IConfigurationUnitOfWork _uow;

        public CustomerDisplayRepository(IConfigurationUnitOfWork uow)
        {
            _uow = uow;
        }

        /// <summary>
        /// Returns null when no display has the given id. The lookup is composed over GetAll, so
        /// the filter runs in the unit of work's query rather than in memory.
        /// </summary>
        public CustomerDisplay Get(Guid id)
        {
            return GetAll().FirstOrDefault(d => d.CustomerDisplayId == id);
        }


        public IQueryable<CustomerDisplay> GetAll()
        {
            return _uow.GetAll<CustomerDisplay>();
        }
    }
}
