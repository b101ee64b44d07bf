/*
 * Maps cached CALSAVO user job rates into flat DAL rates or into role DTO rates. The DTO rates
 * attach their Job by calling the shared CacheManager's job lookups with each rate's JobId.
 * UserExtension uses the per-user variant to fill a user's UserJobRates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class UserJobRateExtension
    {
        /// <summary>
        /// This is a plain copy of every rate without Job details and with no filtering by user.
        /// </summary>
        public static List<Renrotec.DAL.UserJobRate> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.UserJobRates> userJobRates)
        {
            return userJobRates.Select(ujr => new Renrotec.DAL.UserJobRate
            {
                ActivationDate = ujr.ActivationDate,
                JobId = ujr.JobId,
                Rate = ujr.Rate,
                UserId = ujr.UserId,
                UserJobRateId = ujr.UserJobRateId
            }).ToList();
        }

        /// <summary>
        /// Every rate, for every user, is converted, and each rate does one job lookup against the
        /// cached Jobs list.
        /// </summary>
        public static List<Renrotec.DAL.DTO.Roles.UserJobRate> GetAllItems2(this List<MELVAVEL.DTOAdapter.CALSAVOModels.UserJobRates> userJobRates)
        {
            return userJobRates.Select(ujr => new Renrotec.DAL.DTO.Roles.UserJobRate
            {
                JobId = ujr.JobId,
                Rate = ujr.Rate,
                UserId = ujr.UserId,
                UserJobRateId = ujr.UserJobRateId,
                ActivationDate = ujr.ActivationDate,
                Job = _cacheManager.CALSAVOJson.CacheData.Jobs.GetItemByJobId(ujr.JobId)
            }).ToList();
        }

        /// <summary>
        /// Keeps only rates whose UserId matches; a user with no rates gets an empty list, not
        /// null. The Job comes from the full job lookup.
        /// </summary>
        public static List<Renrotec.DAL.DTO.Roles.UserJobRate> GetItemsByUserId(this List<MELVAVEL.DTOAdapter.CALSAVOModels.UserJobRates> userJobRates, Guid userId)
        {
            return userJobRates.Where(ujr=>ujr.UserId == userId).Select(ujr => new Renrotec.DAL.DTO.Roles.UserJobRate
            {
                JobId = ujr.JobId,
                Rate = ujr.Rate,
                UserId = ujr.UserId,
                UserJobRateId = ujr.UserJobRateId,
                ActivationDate = ujr.ActivationDate,
                Job = _cacheManager.CALSAVOJson.CacheData.Jobs.GetItemByJobId(ujr.JobId)
            }).ToList();
        }

        /// <summary>
        /// Only Job is filled, through the permissions-only job lookup. Rate, ids and
        /// ActivationDate keep their default values, so callers must read only Job from these
        /// items.
        /// </summary>
        public static List<Renrotec.DAL.DTO.Roles.UserJobRate> GetItemsByUserIdJobOnly(this List<MELVAVEL.DTOAdapter.CALSAVOModels.UserJobRates> userJobRates, Guid userId)
        {
            return userJobRates.Where(ujr => ujr.UserId == userId).Select(ujr => new Renrotec.DAL.DTO.Roles.UserJobRate
            {
                Job = _cacheManager.CALSAVOJson.CacheData.Jobs.GetItemByJobIdPermissionsOnly(ujr.JobId)
            }).ToList();
        }

        /// <summary>
        /// This is the shared cache singleton that supplies the Jobs list for the lookups above.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;
    }
}
