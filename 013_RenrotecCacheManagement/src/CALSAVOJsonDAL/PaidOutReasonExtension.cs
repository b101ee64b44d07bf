/*
 * Maps cached PaidOutReasons records one-to-one onto two different PaidOutReason DTO types,
 * copying the same five fields in each case. GetAllItems builds the PaidOutReason type resolved
 * from the imported namespaces, while GetAllItems2 and GetAllNonSystemGeneratedItems build the
 * Renrotec.DAL.DTO.Payments type, and the last of these also drops system-generated reasons.
 */
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    /// <summary>
    /// Paid Out Reason results data
    /// </summary>
    public static class PaidOutReasonExtension
    {
        #region Convert all items into PaidOutReason

        /// <summary>
        /// Returns a new list in source order with one DTO per input record; an empty input gives
        /// an empty list, and a null input makes Select throw ArgumentNullException.
        /// </summary>
        public static List<PaidOutReason> GetAllItems(this List<PaidOutReasons> paidOutReasons)
        {
            return paidOutReasons.Select(por => new PaidOutReason()
                                            {
                                                ExternalCode = por.ExternalCode,
                                                Name = por.Name,
                                                PaidOutReasonId = por.PaidOutReasonId,
                                                ExternalCode2 = por.ExternalCode2,
                                                IsSystemGenerated = por.IsSystemGenerated
                                            }).ToList();
        }
        #endregion

        #region Convert all items into PaidOutReason - CyvoFen




        /// <summary>
        /// Does the same copy as GetAllItems, but the elements are the Payments DTO type, so
        /// callers that need that type use this method.
        /// </summary>
        public static List<Renrotec.DAL.DTO.Payments.PaidOutReason> GetAllItems2(this List<PaidOutReasons> paidOutReasons)
        {
            return paidOutReasons.Select(por => new Renrotec.DAL.DTO.Payments.PaidOutReason()
                                            {
                                                ExternalCode = por.ExternalCode,
                                                Name = por.Name,
                                                PaidOutReasonId = por.PaidOutReasonId,
                                                ExternalCode2 = por.ExternalCode2,
                                                IsSystemGenerated = por.IsSystemGenerated
                                            }).ToList();
        }

        public static List<Renrotec.DAL.DTO.Payments.PaidOutReason> GetAllNonSystemGeneratedItems(this List<PaidOutReasons> paidOutReasons)
        {
            // The filter runs before the copy, so for records whose IsSystemGenerated values are
            // [false, true, false], only the first and third are returned, and every result
            // carries IsSystemGenerated false.
            return paidOutReasons.Where(por=>!por.IsSystemGenerated).Select(por => new Renrotec.DAL.DTO.Payments.PaidOutReason()
            {
                ExternalCode = por.ExternalCode,
                Name = por.Name,
                PaidOutReasonId = por.PaidOutReasonId,
                ExternalCode2 = por.ExternalCode2,
                IsSystemGenerated = por.IsSystemGenerated
            }).ToList();
        }
        #endregion
    }
}
