/*
 * Converts cached CALSAVO user-permission rows into DAL UserPermission objects, copying the
 * permission id, the user id and the row's own id.
 */
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class UserPermissionExtension
    {
        public static List<UserPermission> GetAllItems(
            this List<MELVAVEL.DTOAdapter.CALSAVOModels.UserPermissions> userPermissions)
        {
            // An empty input gives an empty list; there is no filtering or de-duplication.
            return userPermissions.Select(up => new UserPermission
            {
                PermissionId = up.PermissionId,
                UserId = up.UserId,
                UserPermissionId = up.UserPermissionId
            }).ToList();
        }
    }
}
