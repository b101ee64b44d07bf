using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL;
using MELVAVEL.DTOAdapter.CALSAVOModels;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    /// <summary>
    /// PromoTypes DAL model extended with helper methods
    /// </summary>
    public static class PromoTypeExtension
    {
        /// <summary>
        /// Return all items for specific object type
        /// </summary>
        /// <param name="promoTypes"></param>
        /// <returns></returns>
        public static List<DAL.PromoType> GetItemsByPromoItemId(this List<PromoTypes> promoTypes)
        {
            // Despite its name, this method takes no promo item id and maps every type in the
            // list.
            return promoTypes.Select(pt => new DAL.PromoType() { Description = pt.Description, EnumName = pt.EnumName, EnumValue = pt.EnumValue, Name = pt.Name, PromoTypeId = pt.PromoTypeId }).ToList();
        }
    }
}
