/*
 * Converts CALSAVO MediaItemPresentationTypes records in two ways: into
 * Renrotec.DAL.MediaItemPresentationType objects, as a list or a single match, or into a
 * ComponentCategoryMediaItem that carries only the display type id and the display type's name.
 * The name comes from the cached MediaDisplayTypes list reached through _cacheManager, so that
 * lookup reads whatever the cache holds at call time.
 */
using Renrotec.DAL.DTO.MediaLibrary;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class MediaItemPresentationTypeExtension
    {
        public static List<Renrotec.DAL.MediaItemPresentationType> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.MediaItemPresentationTypes> mediaItemPresentationTypes)
        {
            return mediaItemPresentationTypes.Select(mipt => new Renrotec.DAL.MediaItemPresentationType()
            {
                AccountId = mipt.AccountId,
                ApplicationId = mipt.ApplicationId,
                Assignments = mipt.Assignments,
                ExternalCode = mipt.ExternalCode,
                MediaDisplayTypeId = mipt.MediaDisplayTypeId,
                MediaItemPresentationTypeId = mipt.MediaItemPresentationTypeId,
                Name = mipt.Name
            }).ToList();
        }

        /// <summary>
        /// Finds the first presentation type with the given id and keeps only its display type.
        /// FirstOrDefault stops at that first match, so the cache lookup runs at most once.
        /// </summary>
        public static ComponentCategoryMediaItem GetItemByMediaItemPresentationTypeId(this List<MELVAVEL.DTOAdapter.CALSAVOModels.MediaItemPresentationTypes> mediaItemPresentationTypes, Guid mediaItemPresentationTypeId)
        {
            // A null MediaDisplayTypeId becomes Guid.Empty both in the result and as the lookup
            // key. When no cached display type matches, ?. leaves MediaDisplayType null instead of
            // throwing.
            return mediaItemPresentationTypes.Where(mipt => mipt.MediaItemPresentationTypeId == mediaItemPresentationTypeId).
                Select(mipt => new Renrotec.DAL.DTO.MediaLibrary.ComponentCategoryMediaItem()
                {
                    MediaDisplayTypeId = mipt.MediaDisplayTypeId ?? Guid.Empty,
                    MediaDisplayType = (_cacheManager.CALSAVOJson.CacheData.MediaDisplayTypes.GetItemByMediaDisplayTypeId(mipt.MediaDisplayTypeId ?? Guid.Empty)?.Name)
                }).FirstOrDefault();
        }

        /// <summary>
        /// Unlike the lookup above, this returns every field, keeps MediaDisplayTypeId as it is
        /// (possibly null) and needs no cache access.
        /// </summary>
        public static Renrotec.DAL.MediaItemPresentationType GetItemByMediaItemPresentationTypeId2(this List<MELVAVEL.DTOAdapter.CALSAVOModels.MediaItemPresentationTypes> mediaItemPresentationTypes, Guid mediaItemPresentationTypeId)
        {
            return mediaItemPresentationTypes.Where(mipt => mipt.MediaItemPresentationTypeId == mediaItemPresentationTypeId).Select(mipt => new Renrotec.DAL.MediaItemPresentationType()
            {
                AccountId = mipt.AccountId,
                ApplicationId = mipt.ApplicationId,
                Assignments = mipt.Assignments,
                ExternalCode = mipt.ExternalCode,
                MediaDisplayTypeId = mipt.MediaDisplayTypeId,
                MediaItemPresentationTypeId = mipt.MediaItemPresentationTypeId,
                Name = mipt.Name
            }).FirstOrDefault();
        }

        private static readonly CacheManager _cacheManager = CacheManager.Instance;
    }
}
