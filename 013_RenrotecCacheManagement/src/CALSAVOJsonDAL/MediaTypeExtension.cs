/*
 * Maps CALSAVO MediaTypes records to Renrotec media type objects, either the whole list or one
 * MediaLibrary DTO by id. MediaItemExtension uses the single lookup to fill a media item's
 * MediaType.
 */
using Renrotec.DAL.DTO.MediaLibrary;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class MediaTypeExtension
    {
        public static List<Renrotec.DAL.MediaType> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.MediaTypes> mediaTypes)
        {
            return mediaTypes.Select(mt => new Renrotec.DAL.MediaType()
            {
                Description = mt.Description,
                MediaTypeId = mt.MediaTypeId,
                Name = mt.Name
            }).ToList();
        }

        /// <summary>
        /// Takes the first record in list order whose id matches. No match gives FirstOrDefault's
        /// default, which then becomes the item's MediaType.
        /// </summary>
        public static Renrotec.DAL.DTO.MediaLibrary.MediaType GetItemByMediaTypeId(this List<MELVAVEL.DTOAdapter.CALSAVOModels.MediaTypes> mediaTypes, Guid mediaTypeId)
        {
            return mediaTypes.Where(mt => mt.MediaTypeId == mediaTypeId).Select(mt => new Renrotec.DAL.DTO.MediaLibrary.MediaType()
                {
                    Description = mt.Description,
                    MediaTypeId = mt.MediaTypeId,
                    Name = mt.Name
                }).FirstOrDefault();
        }
    }
}
