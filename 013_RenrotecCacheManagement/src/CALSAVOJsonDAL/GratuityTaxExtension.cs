/*
 * Copies each cached GratuityTaxes link row into a Renrotec.DAL.GratuityTax holding just the
 * gratuity and tax ids, keeping input order and any repeated rows.
 */
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class GratuityTaxExtension
    {
        public static List<Renrotec.DAL.GratuityTax> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.GratuityTaxes> gratuityTaxes)
        {
            return gratuityTaxes.Select(gt => new Renrotec.DAL.GratuityTax()
            {
                GratuityId = gt.GratuityId,
                TaxId = gt.TaxId
            }).ToList();
        }
    }
}
