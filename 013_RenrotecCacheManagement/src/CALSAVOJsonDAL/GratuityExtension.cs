/*
 * Turns cached Gratuities records into Renrotec.DAL.Gratuity objects and fills each one's Taxes by
 * matching the cached GratuityTaxes link rows against the cached Taxes list, both read through the
 * shared CacheManager instance. GetItemByGratuityId feeds SelectAreasForAutoGratuity, which
 * returns the area ids linked to a gratuity only when that gratuity is applied automatically.
 */
using MELVAVEL.DTOAdapter.CALSAVOModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class GratuityExtension
    {
        /// <summary>
        /// Singleton cache whose CALSAVOJson.CacheData supplies the Taxes, GratuityTaxes and
        /// AreaGratuities lists read below.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        /// <summary>
        /// Each gratuity triggers its own GetGratuityTaxes call, which maps and rescans the whole
        /// tax list again.
        /// </summary>
        public static List<Renrotec.DAL.Gratuity> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.Gratuities> gratuities)
        {
            return gratuities.Select(g => new Renrotec.DAL.Gratuity()
            {
                GratuityId = g.GratuityId,
                AllowUserDefinableAmount = g.AllowUserDefinableAmount,
                Amount = g.Amount,
                ApplyAutomatically = g.ApplyAutomatically,
                ExternalCode = g.ExternalCode,
                IsActive = g.IsActive,
                IsBasedOnNetSales = g.IsBasedOnNetSales,
                IsPercentage = g.IsPercentage,
                Name = g.Name,
                NumberInPartyThreshold = g.NumberInPartyThreshold,
                Taxes = GetGratuityTaxes(g.GratuityId)
            }).ToList();
        }

        /// <summary>
        /// Maps every cached tax first, then keeps those whose TaxId appears among the link rows
        /// for this gratuity; the link rows are filtered again for each tax, so the cost grows with
        /// taxes times links. A gratuity with no links gets an empty list, not null.
        /// </summary>
        private static List<Renrotec.DAL.Tax> GetGratuityTaxes(Guid gratuityId)
        {
            return TaxExtension.GetAllItems(_cacheManager.CALSAVOJson.CacheData.Taxes).Where(t => _cacheManager.CALSAVOJson.CacheData.GratuityTaxes.Where(gt => gt.GratuityId == gratuityId).Select(gtx => gtx.TaxId).Contains(t.TaxId)).ToList();
        }

        /// <summary>
        /// Taxes holds only the cached taxes linked to this gratuity, as
        /// GetAllItems does. Returns null when no gratuity matches.
        /// </summary>
        public static Renrotec.DAL.Gratuity GetItemByGratuityId(this List<MELVAVEL.DTOAdapter.CALSAVOModels.Gratuities> gratuities, Guid gratuityId)
        {
            return gratuities.Where(g => g.GratuityId == gratuityId)
                .Select(g => new Renrotec.DAL.Gratuity()
                    {
                        GratuityId = g.GratuityId,
                        AllowUserDefinableAmount = g.AllowUserDefinableAmount,
                        Amount = g.Amount,
                        ApplyAutomatically = g.ApplyAutomatically,
                        ExternalCode = g.ExternalCode,
                        IsActive = g.IsActive,
                        IsBasedOnNetSales = g.IsBasedOnNetSales,
                        IsPercentage = g.IsPercentage,
                        Name = g.Name,
                        NumberInPartyThreshold = g.NumberInPartyThreshold,
                        Taxes = GetGratuityTaxes(g.GratuityId)
                    }).FirstOrDefault();
        }

        /// <summary>
        /// Returns an empty list, never null, when the gratuity is unknown or not set to apply
        /// automatically; otherwise it holds every area id that AreaGratuities links to the
        /// gratuity.
        /// </summary>
        public static List<Guid> SelectAreasForAutoGratuity(this List<MELVAVEL.DTOAdapter.CALSAVOModels.Gratuities> gratuities, Guid gratuityId)
        {
            List<Guid> lAreaId = new List<Guid>();
            // Building the full gratuity here also computes its Taxes, though only
            // ApplyAutomatically is read afterwards.
            var gratuity = GetItemByGratuityId(gratuities, gratuityId);
            if (gratuity != null)
            {
                if (gratuity.ApplyAutomatically)
                {
                    lAreaId.AddRange(_cacheManager.CALSAVOJson.CacheData.AreaGratuities.GetItemsByGratuityId(gratuityId).Select(ag => ag.AreaId).ToList());
                }
            }

            return lAreaId;
        }
    }
}
