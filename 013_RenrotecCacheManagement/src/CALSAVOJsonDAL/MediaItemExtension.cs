/*
 * Turns CALSAVO MediaItems records into Renrotec media item objects in three ways: a full list, a
 * flat single lookup, and a richer single lookup. The richer lookup also fills MediaType by
 * querying the cached MediaTypes list through the CacheManager instance held in _cacheManager.
 */
using Renrotec.DAL.DTO.MediaLibrary;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class MediaItemExtension
    {
        public static List<Renrotec.DAL.MediaItem> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.MediaItems> mediaItems)
        {
            return mediaItems.Select(mi => new Renrotec.DAL.MediaItem()
            {
                Description = mi.Description,
                MediaItemId = mi.MediaItemId,
                MediaTypeId = mi.MediaTypeId,
                Name = mi.Name
            }).ToList();
        }

        /// <summary>
        /// Picks the first item in list order whose MediaItemId matches; when none does,
        /// FirstOrDefault returns the type's default.
        /// </summary>
        public static Renrotec.DAL.MediaItem GetItemByMediaItemId(this List<MELVAVEL.DTOAdapter.CALSAVOModels.MediaItems> mediaItems, Guid mediaItemId)
        {
            return mediaItems.Where(mi => mi.MediaItemId == mediaItemId).Select(mi => new Renrotec.DAL.MediaItem()
                {
                    Description = mi.Description,
                    MediaItemId = mi.MediaItemId,
                    MediaTypeId = mi.MediaTypeId,
                    Name = mi.Name
                }).FirstOrDefault();
        }

        /// <summary>
        /// Matches the same way as GetItemByMediaItemId, but the MediaLibrary DTO also gets its
        /// MediaType from the cache. LINQ is lazy and FirstOrDefault stops at the first match, so
        /// that cache lookup runs at most once; an unknown MediaTypeId leaves MediaType at its
        /// default.
        /// </summary>
        public static Renrotec.DAL.DTO.MediaLibrary.MediaItem GetItemByMediaItemId2(this List<MELVAVEL.DTOAdapter.CALSAVOModels.MediaItems> mediaItems, Guid mediaItemId)
        {
            return mediaItems.Where(mi => mi.MediaItemId == mediaItemId).Select(mi => new Renrotec.DAL.DTO.MediaLibrary.MediaItem()
            {
                Description = mi.Description,
                MediaItemId = mi.MediaItemId,
                MediaTypeId = mi.MediaTypeId,
                Name = mi.Name,
                MediaType = _cacheManager.CALSAVOJson.CacheData.MediaTypes.GetItemByMediaTypeId(mi.MediaTypeId)
            }).FirstOrDefault();
        }

        private static readonly CacheManager _cacheManager = CacheManager.Instance;
    }
}
