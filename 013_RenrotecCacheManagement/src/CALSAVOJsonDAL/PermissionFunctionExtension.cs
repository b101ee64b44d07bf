/*
 * Converts cached PermissionFunctions records into permission-function DTOs. It either copies the
 * ids for the whole list or, for a single permission, resolves each linked Function from the
 * shared cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using PermissionFunction = Renrotec.DAL.DTO.Roles.PermissionFunction;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    /// <summary>
    /// Permission Function Results Data
    /// </summary>
    public static class PermissionFunctionExtension
    {
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        #region Convert all items into PermissionFunction

        /// <summary>
        /// Copies the three ids per record and uses the full Renrotec.DAL type name, because the
        /// alias points PermissionFunction at the Roles DTO.
        /// </summary>
        public static List<Renrotec.DAL.PermissionFunction> GetAllItems(this List<PermissionFunctions> permissionFunctions)
        {
            return permissionFunctions.Select(pf => new Renrotec.DAL.PermissionFunction()
            {
                FunctionId = pf.FunctionId,
                PermissionFunctionId = pf.PermissionFunctionId,
                PermissionId = pf.PermissionId
            }).ToList();
        }

        public static List<PermissionFunction> GetItemsByPermissionId(this List<PermissionFunctions> permissionFunctions, Guid permissionId)
        {
            // Each result holds only Function, looked up by FunctionId, and the ids are not
            // copied. Two records for permission P give two results, even if both name the same
            // function.
            return permissionFunctions.Where(pf => pf.PermissionId == permissionId)
                          .Select(pf => new PermissionFunction()
                          {
                              Function = _cacheManager.CALSAVOJson.CacheData.Functions.GetItemByFunctionId(pf.FunctionId)
                          })
                          .ToList();
        }
        #endregion
    }
}
