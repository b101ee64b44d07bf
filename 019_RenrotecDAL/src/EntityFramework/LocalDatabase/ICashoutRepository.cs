/*
 * Cashout repository contract: add or update a cashout, find one by punch-in id, and list a
 * business date's cashouts, optionally narrowed to one user.
 */
using Renrotec.DAL.Mapper.Payment;
using System;
using System.Collections.Generic;

namespace Renrotec.DAL.EntityFramework.LocalDatabase
{
    public interface ICashoutRepository : IRepository<Cashout>
    {
        void AddNewCashout(Cashout cashout);

        Cashout GetCashoutByPunchInId(Guid punchInId);

        void UpdateCashout(Cashout cashout);
    
        IEnumerable<Cashout> GetCashoutsByBusinessDate(DateTime businessDate);

        IEnumerable<Cashout> GetCashoutsByBusinessDate(DateTime businessDate,Guid userId);
    }
}
