/*
 * Maps cached CALSAVO user-role rows into flat DAL user roles or into DTO roles filled with area
 * roles and role details. The detail lookups go through the shared CacheManager singleton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class UserRoleExtension
    {
        public static List<Renrotec.DAL.UserRole> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.UserRoles> userRoles)
        {
            return userRoles.Select(ur => new Renrotec.DAL.UserRole
            {
                RoleId = ur.RoleId,
                UserId = ur.UserId,
                UserRoleId = ur.UserRoleId
            }).ToList();
        }

        /// <summary>
        /// Filters by user, then for each role fetches its area roles by UserRoleId. It fetches the
        /// Role by RoleId and also passes the user id, so the role detail can differ per user.
        /// </summary>
        public static List<Renrotec.DAL.DTO.Roles.UserRole> GetItemsByUserId(this List<MELVAVEL.DTOAdapter.CALSAVOModels.UserRoles> userRoles, Guid userId)
        {
            return userRoles.Where(ur => ur.UserId == userId).Select(ur => new Renrotec.DAL.DTO.Roles.UserRole
            {
                RoleId = ur.RoleId,
                UserId = ur.UserId,
                UserRoleId = ur.UserRoleId,
                AreaRoles = _cacheManager.CALSAVOJson.CacheData.AreaRoles.GetItemsByUserRoleId(ur.UserRoleId),
                Role = _cacheManager.CALSAVOJson.CacheData.Roles.GetItemByRoleId(ur.RoleId, ur.UserId)
            }).ToList();
        }

        private static readonly CacheManager _cacheManager = CacheManager.Instance;
    }
}
