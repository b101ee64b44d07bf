using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL;
using MELVAVEL.DTOAdapter.CALSAVOModels;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    /// <summary>
    /// PromoMediaItems DAL model extended with helper methods
    /// </summary>
    public static class PromoMediaItemExtension
    {
        /// <summary>
        /// Map promoMediaItems to Renrotec.DAL.PromoMediaItems
        /// </summary>
        /// <param name="promoMediaItems"></param>
        /// <returns></returns>
        public static List<DAL.PromoMediaItem> GetAllItems(this List<PromoMediaItems> promoMediaItems)
        {
            return promoMediaItems.Select(pmi => new DAL.PromoMediaItem() { MediaItemId = pmi.MediaItemId, PromoItemId = pmi.PromoItemId, PromoMediaItemId = pmi.PromoMediaItemId, MediaItemPresentationTypeId = pmi.MediaItemPresentationTypeId }).ToList();
        }
    }
}
