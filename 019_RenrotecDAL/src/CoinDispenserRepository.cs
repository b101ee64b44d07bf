/*
 * Reads coin dispensers through an injected IConfigurationUnitOfWork, either all of them as a
 * query or one by id.
 */
using System;
using System.Linq;
using Renrotec.DAL.Interface;

namespace Renrotec.DAL
{
    public class CoinDispenserRepository : ICoinDispenserRepository
    {
        private readonly IConfigurationUnitOfWork _uow;

        public CoinDispenserRepository(IConfigurationUnitOfWork uow)
        {
            _uow = uow;
        }

        public CoinDispenser Get(Guid id)
        {
            // Returns null when no dispenser has this id.
            return GetAll().FirstOrDefault(c => c.CoinDispenserId == id);
        }

        public IQueryable<CoinDispenser> GetAll()
        {
            return _uow.GetAll<CoinDispenser>();
        }
    }
}
