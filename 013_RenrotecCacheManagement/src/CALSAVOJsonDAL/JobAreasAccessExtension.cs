/*
 * Maps cached JobAreasAccesses rows that link jobs to areas; the per-job lookup also fetches each
 * area from the shared cache so that the roles JobAreasAccess carries its Area.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL.DTO.Roles;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class JobAreasAccessExtension
    {
        /// <summary>
        /// Shared cache, read for its Areas list when the per-job lookup fills in Area.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        #region public methods
        
        public static List<Renrotec.DAL.JobAreasAccess> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.JobAreasAccesses> jobAreasAccesses)
        {
            return jobAreasAccesses.Select(jaa => new Renrotec.DAL.JobAreasAccess()
            {
                AreaId = jaa.AreaId,
                JobAreasAccessId = jaa.JobAreasAccessId,
                JobId = jaa.JobId
            }).ToList();
        }

        /// <summary>
        /// Gives an empty list when the job has no rows; Area comes from GetItemByAreaId2 for each
        /// row, so its value for an unknown area id depends on that method.
        /// </summary>
        public static List<JobAreasAccess> GetItemsByJobId(this List<MELVAVEL.DTOAdapter.CALSAVOModels.JobAreasAccesses> jobAreasAccesses, Guid jobId)
        {
            return jobAreasAccesses.Where(jaa => jaa.JobId == jobId)
                .Select(jaa => new JobAreasAccess()
                {
                    AreaId = jaa.AreaId,
                    JobAreasAccessId = jaa.JobAreasAccessId,
                    JobId = jaa.JobId,
                    Area = _cacheManager.CALSAVOJson.CacheData.Areas.GetItemByAreaId2(jaa.AreaId)
                }).ToList();
        }

        #endregion public methods
    }
}
