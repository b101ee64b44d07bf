using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL;
using MELVAVEL.DTOAdapter.CALSAVOModels;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    /// <summary>
    /// ProgramQualifiers DAL model extended with helper methods
    /// </summary>
    public static class ProgramQualifierExtension
    {
        /// <summary>
        /// Pointer to CacheManager instance as static field
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        /// <summary>
        /// Map programQualifiers to Renrotec.DAL.ProgramQualifiers
        /// </summary>
        /// <param name="programQualifiers"></param>
        /// <returns></returns>
        public static List<DAL.ProgramQualifier> GetAllItems(this List<ProgramQualifiers> programQualifiers)
        {
            // Gives a flat copy with no Qualifier filled in. Use GetItemsByProgramId when the
            // qualifier details are needed.
            return programQualifiers.Select(pq => new DAL.ProgramQualifier() { ProgramId = pq.ProgramId, ProgramQualifierId = pq.ProgramQualifierId, QualifierId = pq.QualifierId }).ToList();
        }


        /// <summary>
        /// Return all items for specific object type
        /// </summary>
        /// <param name="programQualifiers"></param>
        /// <param name="programId"></param>
        /// <returns></returns>
        public static List<DAL.DTO.Configuration.ProgramQualifier> GetItemsByProgramId(this List<ProgramQualifiers> programQualifiers, Guid programId)
        {
            // Each qualifier link is filled in through GetItemByQualifierId, which in turn scans
            // upcharges, exclusions and menu items. A link whose qualifier is not in the cache
            // gets a null Qualifier. A program with no links gives an empty list, not null.
            return programQualifiers.Where(pq => pq.ProgramId == programId).Select(pq => new DAL.DTO.Configuration.ProgramQualifier() { ProgramId = pq.ProgramId, ProgramQualifierId = pq.ProgramQualifierId, QualifierId = pq.QualifierId, Qualifier = _cacheManager.CALSAVOJson.CacheData.Qualifiers.GetItemByQualifierId(pq.QualifierId) }).ToList();
        }
    }
}
