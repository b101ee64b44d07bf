/*
 * Turns cached job-permission records into the DAL's job-permission objects, either as bare id
 * copies of every record or filtered to one job. The job-filtered variants read the shared cache
 * manager to attach the linked permission to each result, so their output depends on the
 * permissions data that cache holds when they run.
 */
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.DTO.Roles;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class JobPermissionExtension
    {
        /// <summary>
        /// Read from CacheManager.Instance once, when the class is initialized; every permission
        /// lookup below goes through that same instance's CALSAVOJson cache data.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;
        /// <summary>
        /// Copies the three ids only and resolves no permission, so it reads no other cache
        /// collection; an empty input gives an empty list.
        /// </summary>
        public static List<Renrotec.DAL.JobPermission> GetAllItems(this List<JobPermissions> jobPermissions)
        {
            return jobPermissions.Select(jp => new Renrotec.DAL.JobPermission()
                                               {
                                                   JobId = jp.JobId,
                                                   JobPermissionId = jp.JobPermissionId,
                                                   PermissionId = jp.PermissionId
                                               }).ToList();
        }

        /// <summary>
        /// Keeps the records whose JobId equals jobId and resolves each PermissionId through the
        /// cached permissions, one lookup per matching record; no match gives an empty list rather
        /// than null.
        /// </summary>
        public static List<Renrotec.DAL.DTO.Roles.JobPermission> GetItemsByJobId(this List<JobPermissions> jobPermissions,
                                                                             Guid jobId)
        {
            return jobPermissions.Where(jp => jp.JobId == jobId)
                                 .Select(jp => new Renrotec.DAL.DTO.Roles.JobPermission()
                                               {
                                                   JobId = jp.JobId,
                                                   JobPermissionId = jp.JobPermissionId,
                                                   PermissionId = jp.PermissionId,
                                                   Permission = _cacheManager.CALSAVOJson.CacheData.Permissions.GetItemByPermissionId(jp.PermissionId)
                                               })
                                 .ToList();

        }

        /// <summary>
        /// Same filter as GetItemsByJobId, but JobId, JobPermissionId and PermissionId stay at
        /// their defaults and only Permission is filled, through the lookup variant named for
        /// permission codes.
        /// </summary>
        public static List<Renrotec.DAL.DTO.Roles.JobPermission> GetItemsByJobIdPermissionOnly(this List<JobPermissions> jobPermissions,
                                                                             Guid jobId)
        {
            return jobPermissions.Where(jp => jp.JobId == jobId)
                                 .Select(jp => new Renrotec.DAL.DTO.Roles.JobPermission()
                                 {
                                     Permission = _cacheManager.CALSAVOJson.CacheData.Permissions.GetItemByPermissionIdPermissionCodeOnly(jp.PermissionId)
                                 })
                                 .ToList();

        }
    }
}
