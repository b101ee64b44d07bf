/*
 * Maps each cached SiteTransactions record to a SiteTransaction in input order, copying the
 * creation date, server id, site id and transaction number. An empty list yields an empty list.
 */
using MELVAVEL.DTOAdapter;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class SiteTransactionExtension
    {
        public static List<SiteTransaction> GetAllItems(this List<SiteTransactions> siteTransactions)
        {
            return siteTransactions.Select(st => new SiteTransaction()
            {
                CreateDate = st.CreateDate,
                ServerId = st.ServerId,
                SiteId = st.SiteId,
                SiteTransactionNumber = st.SiteTransactionNumber
            }).ToList();
        }
    }
}
