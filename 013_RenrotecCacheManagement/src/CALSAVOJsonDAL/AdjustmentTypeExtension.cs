/*
 * Maps downloaded adjustment type records into data-access adjustment types, either the whole list
 * or a single type by id. The single lookup supplies the EnumName that the adjustment reason DTO
 * mapping parses into its enum.
 */
namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
	using MELVAVEL.DTOAdapter.CALSAVOModels;
	using System.Collections.Generic;
	using System.Linq;
	using System;
    using Renrotec.DAL;

    public static class AdjustmentTypeExtension
    {
        /// <summary>Get all items</summary>
        /// <param name="adjustmentTypes"></param>
        /// <returns>List of AdjustmentType</returns>
        public static List<Renrotec.DAL.AdjustmentType> GetAllItems(this List<AdjustmentTypes> adjustmentTypes)
        {
            // Copies the id, description, enum name and name; the source id property spelled
            // AdjustmentTypeId lands in AdjustmentTypeID.
            return adjustmentTypes.Select(at => new Renrotec.DAL.AdjustmentType()
            {
                AdjustmentTypeID = at.AdjustmentTypeId,
                Description = at.Description,
                EnumName = at.EnumName,
                Name = at.Name,
            }).ToList();
        }

        public static Renrotec.DAL.AdjustmentType GetItemByAdjustmentTypeID(this List<AdjustmentTypes> adjustmentTypes, Guid adjustmentTypeID)
        {
            // Performs a linear scan that returns the first type with a matching id, or null when
            // none matches; with duplicate ids only the first in list order is returned.
            return adjustmentTypes.Where(at => at.AdjustmentTypeId == adjustmentTypeID).Select(at => new Renrotec.DAL.AdjustmentType()
            {
                AdjustmentTypeID = at.AdjustmentTypeId,
                Description = at.Description,
                EnumName = at.EnumName,
                Name = at.Name,
            }).FirstOrDefault();
        }


    }
}
