/*
 * Maps cached ComboQualifierUpcharges records either into the flat upcharge model or into the
 * configuration DTO, which also carries its upcharge items. The DTO path reads those items from
 * the shared cache, so it sees whatever the ComboQualifierUpchargeItems list holds when the call
 * runs. Both paths keep source order.
 */
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter;
using CALSAVOModels = MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL.Models.Upcharges;
using DtoConfiguration = Renrotec.DAL.DTO.Configuration;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class ComboQualifierUpchargeExtension
    {
        /// <summary>
        /// Read once when the class is initialized, and only GetItemsByQualifierId uses it.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        public static List<ComboQualifierUpcharge> GetAllItems(
            this List<CALSAVOModels.ComboQualifierUpcharges> comboQualifierUpcharges)
        {
            return (from cqu in comboQualifierUpcharges
                select new ComboQualifierUpcharge
                {
                    ComboQualifierUpchargeId = cqu.ComboQualifierUpchargeId,
                    MenuItemId = cqu.MenuItemId,
                    Name = cqu.Name,
                    QualifierId = cqu.QualifierId
                }).ToList();
        }

        /// <summary>
        /// Keeps the upcharges whose QualifierId matches. For each one, it fetches the items from
        /// the cached ComboQualifierUpchargeItems list by ComboQualifierUpchargeId, so 4 matched
        /// upcharges mean 4 separate item lookups. No match gives an empty list.
        /// </summary>
        public static List<DtoConfiguration.ComboQualifierUpcharge> GetItemsByQualifierId(
            this List<CALSAVOModels.ComboQualifierUpcharges> comboQualifierUpcharges, System.Guid qualifierId)
        {
            return (from cqu in comboQualifierUpcharges
                where cqu.QualifierId == qualifierId
                select new DtoConfiguration.ComboQualifierUpcharge
                {
                    ComboQualifierUpchargeId = cqu.ComboQualifierUpchargeId,
                    MenuItemId = cqu.MenuItemId,
                    Name = cqu.Name,
                    QualifierId = cqu.QualifierId,
                    ComboQualifierUpchargeItems =
                        _cacheManager.CALSAVOJson.CacheData.ComboQualifierUpchargeItems.GetItemsByComboQualifierUpchargeId(
                            cqu.ComboQualifierUpchargeId)
                }).ToList();
        }
    }
}
