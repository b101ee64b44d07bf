using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL;
using MELVAVEL.DTOAdapter.CALSAVOModels;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    /// <summary>
    /// QualifierMenuItemExclusions DAL model extended with helper methods
    /// </summary>
    public static class QualifierMenuItemExclusionExtension
    {
        /// <summary>
        /// Map qualifierMenuItemExclusions to Renrotec.DAL.QualifierMenuItemExclusions
        /// </summary>
        /// <param name="qualifierMenuItemExclusions"></param>
        /// <returns></returns>
        public static List<DAL.QualifierMenuItemExclusion> GetAllItems(this List<QualifierMenuItemExclusions> qualifierMenuItemExclusions)
        {
            // Copies the Id along with the two foreign keys.
            return qualifierMenuItemExclusions.Select(qe => new DAL.QualifierMenuItemExclusion() { Id = qe.Id, MenuItemId = qe.MenuItemId, QualifierId = qe.QualifierId }).ToList();
        }

        /// <summary>
        /// Return all items for specific object type
        /// </summary>
        /// <param name="qualifierMenuItemExclusions"></param>
        /// <param name="qualifierId"></param>
        /// <returns></returns>
        public static List<DAL.DTO.Configuration.QualifierMenuItemExclusion> GetItemsByQualifierId(this List<QualifierMenuItemExclusions> qualifierMenuItemExclusions, Guid qualifierId)
        {
            // Id is not copied into the DTO, so its rows can only be told apart by MenuItemId.
            return qualifierMenuItemExclusions.Where(qmie => qmie.QualifierId == qualifierId).Select(qe => new DAL.DTO.Configuration.QualifierMenuItemExclusion() { MenuItemId = qe.MenuItemId, QualifierId = qe.QualifierId }).ToList();
        }
    }
}
