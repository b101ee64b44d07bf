/*
 * Maps CALSAVO MediaDisplayTypes records to two target shapes that share the same three fields.
 * GetAllItems builds the Renrotec.DAL list, while the lookup builds a single MediaLibrary DTO;
 * MediaItemPresentationTypeExtension calls the lookup to resolve a display type's name.
 */
using Renrotec.DAL;
using Renrotec.DAL.DTO.MediaLibrary;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class MediaDisplayTypeExtension
    {
        public static List<Renrotec.DAL.MediaDisplayType> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.MediaDisplayTypes> mediaDisplayTypes)
        {
            return mediaDisplayTypes.Select(mdt => new Renrotec.DAL.MediaDisplayType()
            {
                Description = mdt.Description,
                MediaDisplayTypeId = mdt.MediaDisplayTypeId,
                Name = mdt.Name
            }).ToList();
        }

        /// <summary>
        /// Returns the first record in list order with the given id, or null when none matches,
        /// which callers handle with ?.; duplicate ids are not reported.
        /// </summary>
        public static Renrotec.DAL.DTO.MediaLibrary.MediaDisplayType GetItemByMediaDisplayTypeId(this List<MELVAVEL.DTOAdapter.CALSAVOModels.MediaDisplayTypes> mediaDisplayTypes, Guid mediaDisplayTypeId)
        {
            return mediaDisplayTypes.Where(mdt => mdt.MediaDisplayTypeId == mediaDisplayTypeId).Select(mdt => new Renrotec.DAL.DTO.MediaLibrary.MediaDisplayType()
                {
                    Description = mdt.Description,
                    MediaDisplayTypeId = mdt.MediaDisplayTypeId,
                    Name = mdt.Name
                }).FirstOrDefault();
        }
    }
}
