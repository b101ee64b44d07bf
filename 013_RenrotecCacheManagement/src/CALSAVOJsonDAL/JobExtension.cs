/*
 * Maps cached Jobs records into two job shapes: the flat Renrotec.DAL.Job, and the roles Job that
 * also carries the job's adjustment reasons, area accesses, payment options, permissions and
 * workflows pulled from the shared cache by job id. GetAllItems gives flat copies, GetItemByJobId
 * and GetAllItems2 give enriched ones, and GetItemByJobIdPermissionsOnly gives a Job holding only
 * permissions. Each enriched job costs five lookups against cache lists, so GetAllItems2 repeats
 * that work for every job.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Job = Renrotec.DAL.DTO.Roles.Job;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class JobExtension
    {
        /// <summary>
        /// Singleton cache whose CacheData lists supply the child collections attached in the roles
        /// Job methods.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        #region public methods

        /// <summary>
        /// Flat copy with no child collections; TipDeclarationRule is cast to
        /// TipDeclarationRuleEnum by its underlying value, so a value outside the enum still passes
        /// through unchanged.
        /// </summary>
        public static List<Renrotec.DAL.Job> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.Jobs> jobs)
        {
            return jobs.Select(j => new Renrotec.DAL.Job()
            {
                ClockInEarly = j.ClockInEarly,
                ClockInEarlyAllowOverride = j.ClockInEarlyAllowOverride,
                ClockInLate = j.ClockInLate,
                ClockInLateAllowOverride = j.ClockInLateAllowOverride,
                ClockOutEarly = j.ClockOutEarly,
                ClockOutEarlyAllowOverride = j.ClockOutEarlyAllowOverride,
                ClockOutLate = j.ClockOutLate,
                ClockOutLateAllowOverride = j.ClockOutLateAllowOverride,
                Description = j.Description,
                EnforceSchedule = j.EnforceSchedule,
                ExternalCode = j.ExternalCode,
                JobId = j.JobId,
                LaborCategoryId = j.LaborCategoryId,
                Name = j.Name,
                TipDeclarationRule = (Renrotec.DAL.Commons.Enumerators.TipDeclarationRuleEnum)j.TipDeclarationRule,
                TipSharePct = j.TipSharePct
            }).ToList();
        }

        /// <summary>
        /// Returns null when no job matches and the first match on duplicates. Unlike GetAllItems,
        /// ExternalCode is not copied here, and each of the five child lists is looked up by this
        /// job's id.
        /// </summary>
        public static Job GetItemByJobId(this List<MELVAVEL.DTOAdapter.CALSAVOModels.Jobs> jobs, Guid jobId)
        {
            return jobs.Where(j => j.JobId == jobId)
                .Select(j => new Job()
            {
                ClockInEarly = j.ClockInEarly,
                ClockInEarlyAllowOverride = j.ClockInEarlyAllowOverride,
                ClockInLate = j.ClockInLate,
                ClockInLateAllowOverride = j.ClockInLateAllowOverride,
                ClockOutEarly = j.ClockOutEarly,
                ClockOutEarlyAllowOverride = j.ClockOutEarlyAllowOverride,
                ClockOutLate = j.ClockOutLate,
                ClockOutLateAllowOverride = j.ClockOutLateAllowOverride,
                Description = j.Description,
                EnforceSchedule = j.EnforceSchedule,
                JobId = j.JobId,
                LaborCategoryId = j.LaborCategoryId,
                Name = j.Name,
                TipDeclarationRule = (Renrotec.DAL.Commons.Enumerators.TipDeclarationRuleEnum)j.TipDeclarationRule,
                TipSharePct = j.TipSharePct,
                JobAdjustmentReasons = _cacheManager.CALSAVOJson.CacheData.JobAdjustmentReasons.GetItemsByJobId(j.JobId),
                JobAreasAccesses = _cacheManager.CALSAVOJson.CacheData.JobAreasAccesses.GetItemsByJobId(j.JobId),
                JobPaymentOptions = _cacheManager.CALSAVOJson.CacheData.JobPaymentOptions.GetItemsByJobId(j.JobId),
                JobPermissions = _cacheManager.CALSAVOJson.CacheData.JobPermissions.GetItemsByJobId(j.JobId),
                JobWorkflows = _cacheManager.CALSAVOJson.CacheData.JobWorkflows.GetItemsByJobId(j.JobId)
            }).FirstOrDefault();
        }

        /// <summary>
        /// Builds a Job whose only set member is JobPermissions, from
        /// GetItemsByJobIdPermissionOnly; JobId and all other fields stay at their defaults, so
        /// callers must keep the id themselves. Null when no job matches.
        /// </summary>
        public static Job GetItemByJobIdPermissionsOnly(this List<MELVAVEL.DTOAdapter.CALSAVOModels.Jobs> jobs, Guid jobId)
        {
            // Filtering before Select means the permission lookup runs only for the matching job,
            // and FirstOrDefault stops after the first one.
            return jobs.Where(j => j.JobId == jobId)
                .Select(j => new Job()
                {
                    JobPermissions = _cacheManager.CALSAVOJson.CacheData.JobPermissions.GetItemsByJobIdPermissionOnly(j.JobId)
                }).FirstOrDefault();
        }

        /// <summary>
        /// Same enriched shape as GetItemByJobId for every job, also without ExternalCode; for n
        /// jobs this makes 5n lookup calls, so 200 jobs means 1,000 calls.
        /// </summary>
        public static List<Job> GetAllItems2(this List<MELVAVEL.DTOAdapter.CALSAVOModels.Jobs> jobs)
        {
            return jobs.Select(j => new Job()
            {
                ClockInEarly = j.ClockInEarly,
                ClockInEarlyAllowOverride = j.ClockInEarlyAllowOverride,
                ClockInLate = j.ClockInLate,
                ClockInLateAllowOverride = j.ClockInLateAllowOverride,
                ClockOutEarly = j.ClockOutEarly,
                ClockOutEarlyAllowOverride = j.ClockOutEarlyAllowOverride,
                ClockOutLate = j.ClockOutLate,
                ClockOutLateAllowOverride = j.ClockOutLateAllowOverride,
                Description = j.Description,
                EnforceSchedule = j.EnforceSchedule,
                JobId = j.JobId,
                LaborCategoryId = j.LaborCategoryId,
                Name = j.Name,
                TipDeclarationRule = (Renrotec.DAL.Commons.Enumerators.TipDeclarationRuleEnum)j.TipDeclarationRule,
                TipSharePct = j.TipSharePct,
                JobAdjustmentReasons = _cacheManager.CALSAVOJson.CacheData.JobAdjustmentReasons.GetItemsByJobId(j.JobId),
                JobAreasAccesses = _cacheManager.CALSAVOJson.CacheData.JobAreasAccesses.GetItemsByJobId(j.JobId),
                JobPaymentOptions = _cacheManager.CALSAVOJson.CacheData.JobPaymentOptions.GetItemsByJobId(j.JobId),
                JobPermissions = _cacheManager.CALSAVOJson.CacheData.JobPermissions.GetItemsByJobId(j.JobId),
                JobWorkflows = _cacheManager.CALSAVOJson.CacheData.JobWorkflows.GetItemsByJobId(j.JobId)
            }).ToList();
        }

        #endregion public methods
    }
}
