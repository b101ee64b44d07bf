/*
 * Maps cached JobPaymentOptions rows that link jobs to payment options; the per-job lookup fills
 * Name and Description from the matching cached payment option.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class JobPaymentOptionExtension
    {
        /// <summary>
        /// Shared cache, read for its PaymentOptions list when per-job results are named.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        #region public methods
        
        public static List<Renrotec.DAL.JobPaymentOption> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.JobPaymentOptions> jobPaymentOptions)
        {
            return jobPaymentOptions.Select(jpo => new Renrotec.DAL.JobPaymentOption()
            {
                JobId = jpo.JobId,
                JobPaymentOptionId = jpo.JobPaymentOptionId,
                PaymentOptionId = jpo.PaymentOptionId
            }).ToList();
        }

        /// <summary>
        /// Gives an empty list when the job has no options. The payment option is looked up twice
        /// per row, once for each field; when a lookup returns null, the ?. leaves Name or
        /// Description null instead of throwing.
        /// </summary>
        public static List<Renrotec.DAL.DTO.Roles.JobPaymentOption> GetItemsByJobId(this List<MELVAVEL.DTOAdapter.CALSAVOModels.JobPaymentOptions> jobPaymentOptions, Guid jobId)
        {
            return jobPaymentOptions.Where(jpo => jpo.JobId == jobId).Select(jpo => new Renrotec.DAL.DTO.Roles.JobPaymentOption()
            {
                JobId = jpo.JobId,
                JobPaymentOptionId = jpo.JobPaymentOptionId,
                PaymentOptionId = jpo.PaymentOptionId,
                Description = _cacheManager.CALSAVOJson.CacheData.PaymentOptions.GetItemByPaymentOptionId(jpo.PaymentOptionId)?.Description,
                Name = _cacheManager.CALSAVOJson.CacheData.PaymentOptions.GetItemByPaymentOptionId(jpo.PaymentOptionId)?.Name
            }).ToList();
        }

        #endregion public methods
    }
}
