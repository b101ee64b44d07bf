/*
 * Converts cached CALSAVO external user maps into DAL UserExternalMap objects, copying the
 * external name, full name, number and internal user id.
 */
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class UserExternalMapExtension
    {
        /// <summary>
        /// This returns one map, not a list: the first entry is converted, any later entries are
        /// ignored, and an empty input gives null.
        /// </summary>
        public static UserExternalMap GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.UserExternalMaps> userExternalMaps)
        {
            return userExternalMaps.Select(uem => new UserExternalMap
            {
                ExtUserFullName = uem.ExtUserFullName,
                ExtUserName = uem.ExtUserName,
                ExtUserNumber = uem.ExtUserNumber,
                UserId = uem.UserId
            }).FirstOrDefault();
        }
    }
}
