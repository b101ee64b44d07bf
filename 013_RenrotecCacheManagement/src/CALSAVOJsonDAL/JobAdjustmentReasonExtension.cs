/*
 * Maps cached JobAdjustmentReasons link rows, each pairing a job with an adjustment reason, either
 * all at once into Renrotec.DAL objects or filtered by job into the roles type that JobExtension
 * attaches to a Job.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using JobAdjustmentReason = Renrotec.DAL.DTO.Roles.JobAdjustmentReason;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class JobAdjustmentReasonExtension
    {
        #region public methods
        
        public static List<Renrotec.DAL.JobAdjustmentReason> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.JobAdjustmentReasons> jobAdjustmentReasons)
        {
            return jobAdjustmentReasons.Select(jar => new Renrotec.DAL.JobAdjustmentReason()
            {
                AdjustmentReasonId = jar.AdjustmentReasonId,
                JobId = jar.JobId
            }).ToList();
        }

        /// <summary>
        /// Returns an empty list rather than null when the job has no reasons; the result type is
        /// the roles JobAdjustmentReason named by the alias above.
        /// </summary>
        public static List<JobAdjustmentReason> GetItemsByJobId(this List<MELVAVEL.DTOAdapter.CALSAVOModels.JobAdjustmentReasons> jobAdjustmentReasons, Guid jobId)
        {
            return jobAdjustmentReasons.Where(jar => jar.JobId == jobId).Select(jar => new JobAdjustmentReason()
            {
                AdjustmentReasonId = jar.AdjustmentReasonId,
                JobId = jar.JobId
            }).ToList();
        }

        #endregion public methods
    }
}
