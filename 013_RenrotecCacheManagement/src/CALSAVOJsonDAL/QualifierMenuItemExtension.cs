using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL;
using MELVAVEL.DTOAdapter.CALSAVOModels;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    /// <summary>
    /// QualifierMenuItems DAL model extended with helper methods
    /// </summary>
    public static class QualifierMenuItemExtension
    {
        /// <summary>
        /// Map qualifierMenuItems to Renrotec.DAL.QualifierMenuItems
        /// </summary>
        /// <param name="qualifierMenuItems"></param>
        /// <returns></returns>
        public static List<DAL.QualifierMenuItem> GetAllItems(this List<QualifierMenuItems> qualifierMenuItems)
        {
            // Leaves IsCombo unset. Only GetItemsByQualifierId copies it.
            return qualifierMenuItems.Select(qmi => new DAL.QualifierMenuItem() { Id = qmi.Id, IsUpchargeComponent = qmi.IsUpchargeComponent, IsUpchargeServingOption = qmi.IsUpchargeServingOption, MenuItemId = qmi.MenuItemId, QualifierId = qmi.QualifierId }).ToList();
        }

        /// <summary>
        /// Return all items for specific object type
        /// </summary>
        /// <param name="qualifierMenuItems"></param>
        /// <param name="qualifierId"></param>
        /// <returns></returns>
        public static List<DAL.DTO.Configuration.QualifierMenuItem> GetItemsByQualifierId(this List<QualifierMenuItems> qualifierMenuItems, Guid qualifierId)
        {
            // An empty list means the qualifier has no menu items in the cache. Rows are kept in
            // cache order, and duplicates are not removed.
            return qualifierMenuItems.Where(qmi => qmi.QualifierId == qualifierId).Select(qmi => new DAL.DTO.Configuration.QualifierMenuItem() { Id = qmi.Id, IsUpchargeComponent = qmi.IsUpchargeComponent, IsUpchargeServingOption = qmi.IsUpchargeServingOption, MenuItemId = qmi.MenuItemId, QualifierId = qmi.QualifierId, IsCombo = qmi.IsCombo }).ToList();
        }
    }
}
