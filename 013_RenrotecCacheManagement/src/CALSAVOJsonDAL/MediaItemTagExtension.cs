/*
 * Copies each CALSAVO MediaItemTags record into a new Renrotec.DAL.MediaItemTag, carrying
 * MediaItemId, MediaItemTagId and Tag. The results come back as a list in source order, empty for
 * an empty input.
 */
using MELVAVEL.DTOAdapter.CALSAVOModels;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class MediaItemTagExtension
    {
        public static List<Renrotec.DAL.MediaItemTag> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.MediaItemTags> mediaItemTags)
        {
            return mediaItemTags.Select(mit => new Renrotec.DAL.MediaItemTag()
            {
                MediaItemId = mit.MediaItemId,
                MediaItemTagId = mit.MediaItemTagId,
                Tag = mit.Tag
            }).ToList();
        }
    }
}
