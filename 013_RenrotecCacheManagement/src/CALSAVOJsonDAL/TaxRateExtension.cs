/*
 * Maps each cached TaxRates record to a TaxRate in input order.
 */
using MELVAVEL.DTOAdapter;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class TaxRateExtension
    {
        public static List<TaxRate> GetAllItems(this List<TaxRates> taxRates)
        {
            // Concatenating CycleEnd with an empty string turns it into its string form, and a
            // null CycleEnd becomes an empty string rather than null.
            return taxRates.Select(tr => new TaxRate()
            {
                CycleEnd = tr.CycleEnd + "",
                CycleStart = tr.CycleStart,
                Name = tr.Name,
                Rate = tr.Rate,
                TaxRateId = tr.TaxRateId
            }).ToList();
        }
    }
}
