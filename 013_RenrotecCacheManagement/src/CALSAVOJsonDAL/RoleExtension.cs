/*
 * Maps cached adapter roles to data-layer roles in two ways: as a flat list, or as one role
 * enriched from other cache collections through the shared CacheManager instance. The enriched
 * role carries its permissions and, when a user is given, that user's job payment options.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
	public static class RoleExtension
	{
		public static List<Renrotec.DAL.Role> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.Roles> roles)
		{
			return roles.Select(r => new Renrotec.DAL.Role()
			{	Description = r.Description,
				Name = r.Name,
				RoleId = r.RoleId
			}).ToList();
		}

		public static Renrotec.DAL.DTO.Roles.Role GetItemByRoleId(this List<MELVAVEL.DTOAdapter.CALSAVOModels.Roles> roles, Guid roleId, Guid? userId = null)
		{
			var item = new Renrotec.DAL.DTO.Roles.Role();
			item = roles.Where(r => r.RoleId == roleId).Select(r => new Renrotec.DAL.DTO.Roles.Role()
			{	Description = r.Description,
				Name = r.Name,
				RoleId = r.RoleId,
				RolePermissions = _cacheManager.CALSAVOJson.CacheData.RolePermissions.GetItemsByRoleId(r.RoleId)
			}).FirstOrDefault();

			// When no role matches, item is null and the user step is skipped. Otherwise the
			// payment options of all the user's job rates are flattened into one list, with
			// duplicates kept.
			if (userId.HasValue && item != null)
			{
				var userJobRates = _cacheManager.CALSAVOJson.CacheData.UserJobRates.GetItemsByUserId((Guid)userId);
				item.JobPaymentOptions = userJobRates.SelectMany(ur => ur.Job.JobPaymentOptions).ToList();
			}
			return item;
		}

		private static readonly CacheManager _cacheManager = CacheManager.Instance;
	}
}
