/*
 * Maps each cached TaxCategories record to a TaxCategory in input order.
 */
using MELVAVEL.DTOAdapter;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class TaxCategoryExtension
    {
        public static List<TaxCategory> GetAllItems(this List<TaxCategories> taxCategories)
        {
            // Name is filled from the source's Description, so both target fields carry the same
            // text.
            return taxCategories.Select(tc => new TaxCategory()
            {
                TaxCategoryId = tc.TaxCategoryId,
                Description = tc.Description,
                Name = tc.Description,
                TaxRateId = tc.TaxRateId
            }).ToList();
        }
    }
}
