/*
 * Maps cached CALSAVO user records into two shapes: flat DAL users, and role DTO users that carry
 * their job rates and roles. The richer shapes reach back into the shared CacheManager singleton
 * and call the per-user lookups of the job-rate and role extensions for each user. Their results
 * therefore depend on what those cached lists hold when the call is made.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using Renrotec.DAL.DTO.Roles;
using AreaRole=Renrotec.DAL.DTO.Roles.AreaRole;
using UserRole=Renrotec.DAL.DTO.Roles.UserRole;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class UserExtension
    {
        /// <summary>
        /// This is a plain field-by-field copy with no cache lookups, so each output user has no
        /// job rates or roles attached.
        /// </summary>
        public static List<Renrotec.DAL.User> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.Users> users)
        {
            return users.Select(u => new Renrotec.DAL.User
            {
                Disabled = u.Disabled,
                ExternalCode = u.ExternalCode,
                FullName = u.FullName,
                KeyCode = u.KeyCode,
                Password = u.Password,
                UserId = u.UserId,
                UserName = u.UserName,
            }).ToList();
        }

        /// <summary>
        /// ExternalCode is nullable in the source, and GetValueOrDefault turns a missing code into
        /// its type's default. Each user scans the cached job-rate list and the role list once, so
        /// the cost grows with users times cached rows.
        /// </summary>
        public static List<Renrotec.DAL.DTO.Roles.User> GetAllItems2(this List<MELVAVEL.DTOAdapter.CALSAVOModels.Users> users)
        {
            return users.Select(u => new Renrotec.DAL.DTO.Roles.User
            {
                Disabled = u.Disabled,
                ExternalCode =  u.ExternalCode.GetValueOrDefault(),
                FullName = u.FullName,
                KeyCode = u.KeyCode,
                Password = u.Password,
                UserId = u.UserId,
                UserName = u.UserName,
                UserJobRates = _cacheManager.CALSAVOJson.CacheData.UserJobRates.GetItemsByUserId(u.UserId),
                UserRoles = _cacheManager.CALSAVOJson.CacheData.UserRoles.GetItemsByUserId(u.UserId)
            }).ToList();
        }

        /// <summary>
        /// Only users whose UserId matches exactly are converted. FirstOrDefault stops after the
        /// first match, so the nested lookups run at most once. The method returns null when no
        /// user has that id.
        /// </summary>
        public static Renrotec.DAL.DTO.Roles.User GetUserByUserId(this List<MELVAVEL.DTOAdapter.CALSAVOModels.Users> users, Guid userId)
        {
            return  users.Where(u => u.UserId == userId).Select(u => new Renrotec.DAL.DTO.Roles.User
            {
                Disabled = u.Disabled,
                ExternalCode = u.ExternalCode.GetValueOrDefault(),
                FullName = u.FullName,
                KeyCode = u.KeyCode,
                Password = u.Password,
                UserId = u.UserId,
                UserName = u.UserName,
                UserJobRates = _cacheManager.CALSAVOJson.CacheData.UserJobRates.GetItemsByUserId(u.UserId),
                UserRoles = _cacheManager.CALSAVOJson.CacheData.UserRoles.GetItemsByUserId(u.UserId)
            }).FirstOrDefault();
        }

        /// <summary>
        /// This is the process-wide cache used by the enriched mappings above. Static
        /// initialization sets it before any of the extension methods runs.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;
    }
}
