/*
 * Converts cached Permissions records into permission DTOs of two types: the alias makes
 * Permission mean Renrotec.DAL.DTO.Roles.Permission, whereas GetAllItems names
 * Renrotec.DAL.Permission in full. The full by-id lookup fills PermissionFunctions from the shared
 * cache through PermissionFunctionExtension, which in turn resolves each Function, so one call
 * walks permission, permission-function and function data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using Permission = Renrotec.DAL.DTO.Roles.Permission;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    /// <summary>
    /// Permission Results Data
    /// </summary>
    public static class PermissionExtension
    {
        /// <summary>
        /// Static handle to the cache singleton; in this class only GetItemByPermissionId uses it,
        /// to reach PermissionFunctions.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        #region Convert all items into Permission

        public static List<Renrotec.DAL.Permission> GetAllItems(this List<Permissions> permissions)
        {
            return permissions.Select(p => new Renrotec.DAL.Permission()
            {
                Description = p.Description,
                Name = p.Name,
                PermissionCode = p.PermissionCode,
                PermissionId = p.PermissionId
            }).ToList();
        }

        public static Permission GetItemByPermissionId(this List<Permissions> permissions, Guid permissionId)
        {
            // The nested lookup runs only for the first matching permission, and when nothing
            // matches the method returns null without touching PermissionFunctions.
            return permissions.Where(p => p.PermissionId == permissionId)
                          .Select(p => new Permission()
                          {
                              Description = p.Description,
                              Name = p.Name,
                              PermissionCode = p.PermissionCode,
                              PermissionId = p.PermissionId,
                              PermissionFunctions = _cacheManager.CALSAVOJson.CacheData.PermissionFunctions.GetItemsByPermissionId(p.PermissionId)
                          })
                          .FirstOrDefault();
        }

        /// <summary>
        /// Uses the same match as GetItemByPermissionId but leaves PermissionFunctions unset, so
        /// none of the nested cache lookups run.
        /// </summary>
        public static Permission GetItemByPermissionIdPermissionCodeOnly(this List<Permissions> permissions, Guid permissionId)
        {
            return permissions.Where(p => p.PermissionId == permissionId)
                          .Select(p => new Permission()
                          {
                              Description = p.Description,
                              Name = p.Name,
                              PermissionCode = p.PermissionCode,
                              PermissionId = p.PermissionId
                          })
                          .FirstOrDefault();
        }
        #endregion
    }
}
