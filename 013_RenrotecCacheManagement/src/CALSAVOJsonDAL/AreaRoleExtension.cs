/*
 * Converts cached AreaRoles rows, which link user roles to areas, into one of two shapes. One is a
 * flat AreaRole record; the other is a role DTO that carries the linked area's short record and
 * locations.
 */
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter;
using CALSAVOModels = MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class AreaRoleExtension
    {
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        public static List<AreaRole> GetAllItems(this List<CALSAVOModels.AreaRoles> areaRoles)
        {
            return (from ar in areaRoles
                select new AreaRole
                {
                    AreaId = ar.AreaId,
                    AreaRoleId = ar.AreaRoleId,
                    UserRoleId = ar.UserRoleId
                }).ToList();
        }

        /// <summary>
        /// For each row with this user role id, resolves the area through the cache's
        /// GetItemByAreaId2, which in turn pulls that area's locations. Area stays at its default
        /// when the area id has no cached record. Each matched row scans the cached area list
        /// separately.
        /// </summary>
        public static List<DAL.DTO.Roles.AreaRole> GetItemsByUserRoleId(this List<CALSAVOModels.AreaRoles> areaRoles,
            System.Guid userRoleId)
        {
            return (from ar in areaRoles
                where ar.UserRoleId == userRoleId
                select new DAL.DTO.Roles.AreaRole
                {
                    AreaId = ar.AreaId,
                    AreaRoleId = ar.AreaRoleId,
                    Area = _cacheManager.CALSAVOJson.CacheData.Areas.GetItemByAreaId2(ar.AreaId)
                }).ToList();
        }
    }
}
