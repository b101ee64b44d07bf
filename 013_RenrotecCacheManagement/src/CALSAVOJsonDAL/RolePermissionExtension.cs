/*
 * Maps cached adapter role-permission links to data-layer objects, either all of them as plain
 * records or, filtered by role, as DTOs that carry the linked permission fetched from the cached
 * permission list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
	public static class RolePermissionExtension
	{
		public static List<Renrotec.DAL.RolePermission> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.RolePermissions> rolePermissions)
		{
			return rolePermissions.Select(rp => new Renrotec.DAL.RolePermission()
			{	PermissionId = rp.PermissionId,
				RoleId = rp.RoleId,
				RolePermissionId = rp.RolePermissionId
			}).ToList();
		}

		public static List<Renrotec.DAL.DTO.Roles.RolePermission> GetItemsByRoleId(this List<MELVAVEL.DTOAdapter.CALSAVOModels.RolePermissions> rolePermissions, Guid roleId)
		{
			// Every matching link triggers its own permission lookup; a role with no links returns
			// an empty list.
			return rolePermissions.Where(rp => rp.RoleId == roleId).Select(rp => new Renrotec.DAL.DTO.Roles.RolePermission()
			{	PermissionId = rp.PermissionId,
				RoleId = rp.RoleId,
				RolePermissionId = rp.RolePermissionId,
				Permission = _cacheManager.CALSAVOJson.CacheData.Permissions.GetItemByPermissionId(rp.PermissionId)
			}).ToList();
		}

		private static readonly CacheManager _cacheManager = CacheManager.Instance;
	}
}
