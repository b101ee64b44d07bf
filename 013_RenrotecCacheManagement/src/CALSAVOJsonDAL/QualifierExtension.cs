/*
 * Builds DAL qualifiers from cached qualifier records in two shapes. One is a flat list holding
 * only name, quantity requirement and id. The other is a single configuration qualifier that also
 * pulls its combo upcharges, menu item exclusions and menu items from the shared CacheManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL;
using MELVAVEL.DTOAdapter.CALSAVOModels;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    /// <summary>
    /// Qualifiers DAL model extended with helper methods
    /// </summary>
    public static class QualifierExtension
    {
        /// <summary>
        /// Pointer to CacheManager instance as static field
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        /// <summary>
        /// Map qualifiers to Renrotec.DAL.Qualifiers
        /// </summary>
        /// <param name="qualifiers"></param>
        /// <returns></returns>
        public static List<DAL.Qualifier> GetAllItems(this List<Qualifiers> qualifiers)
        {
            // HasCombo, the dollar amount requirement and the child lists stay unset here; only
            // GetItemByQualifierId fills them.
            return qualifiers.Select(q => new DAL.Qualifier() { Name = q.Name, OrderItemQuantityRequired = q.OrderItemQuantityRequired, QualifierId = q.QualifierId }).ToList();
        }

        /// <summary>
        /// Return item
        /// </summary>
        /// <param name="qualifiers"></param>
        /// <param name="qualifierId"></param>
        /// <returns></returns>
        public static DAL.DTO.Configuration.Qualifier GetItemByQualifierId(this List<Qualifiers> qualifiers, Guid qualifierId)
        {
            // Returns null when no qualifier has the id. Because Select is lazy, only the first
            // match is mapped and runs the three cache lookups. Exclusions and menu items come
            // back as empty lists when no entry carries the id.
            return qualifiers.Where(q => q.QualifierId == qualifierId).Select(q => new DAL.DTO.Configuration.Qualifier() { Name = q.Name, OrderItemQuantityRequired = q.OrderItemQuantityRequired, QualifierId = q.QualifierId, HasCombo = q.HasCombo, ComboQualifierUpcharges = _cacheManager.CALSAVOJson.CacheData.ComboQualifierUpcharges.GetItemsByQualifierId(q.QualifierId), QualifierMenuItemExclusions = _cacheManager.CALSAVOJson.CacheData.QualifierMenuItemExclusions.GetItemsByQualifierId(q.QualifierId), QualifierMenuItems = _cacheManager.CALSAVOJson.CacheData.QualifierMenuItems.GetItemsByQualifierId(q.QualifierId), OrderItemDollarAmountRequired = q.OrderItemDollarAmountRequired }).FirstOrDefault();
        }
    }
}
