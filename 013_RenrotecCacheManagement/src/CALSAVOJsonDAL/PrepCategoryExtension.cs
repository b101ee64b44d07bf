/*
 * Copies cached PrepCategories records into PrepCategory DTOs with the id, course id, description,
 * external code and name, either for the whole list or for a single id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    /// <summary>
    /// Prep Category Results Data
    /// </summary>
    public static class PrepCategoryExtension
    {
        #region Convert all items into PrepCategory

        public static List<PrepCategory> GetAllItems(this List<PrepCategories> prepCategories)
        {
            // Produces one DTO per record in source order; CourseId is copied as it is, with no
            // lookup of the course.
            return prepCategories.Select(pc => new PrepCategory()
            {
                PrepCategoryId = pc.PrepCategoryId,
                CourseId = pc.CourseId,
                Description = pc.Description,
                ExternalCode = pc.ExternalCode,
                Name = pc.Name
            }).ToList();
        }

        public static PrepCategory GetItemByPrepCategoryId(this List<PrepCategories> prepCategories, Guid prepCategoryId)
        {
            // Returns the first record whose PrepCategoryId matches, or null if none does, and
            // ignores any later duplicates.
            return prepCategories.Where(pc => pc.PrepCategoryId == prepCategoryId)
                          .Select(pc => new PrepCategory()
                          {
                              PrepCategoryId = pc.PrepCategoryId,
                              CourseId = pc.CourseId,
                              Description = pc.Description,
                              ExternalCode = pc.ExternalCode,
                              Name = pc.Name
                          })
                          .FirstOrDefault();
        }
        #endregion
    }
}
