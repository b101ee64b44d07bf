/*
 * Maps each cached TaxTables record to a TaxTable in input order, copying the sale amount bounds,
 * tax amount, rate id and table id unchanged. An empty list yields an empty list.
 */
using MELVAVEL.DTOAdapter;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class TaxTableExtension
    {
        public static List<TaxTable> GetAllItems(this List<TaxTables> taxTables)
        {
            return taxTables.Select(tt => new TaxTable()
                {
                    AmtOfSaleEnd = tt.AmtOfSaleEnd,
                    AmtOfSaleStart = tt.AmtOfSaleStart,
                    Tax = tt.Tax,
                    TaxRateId = tt.TaxRateId,
                    TaxTableId = tt.TaxTableId
                }).ToList();
        }
    }
}
