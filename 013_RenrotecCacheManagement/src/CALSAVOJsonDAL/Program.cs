/*
 * Maps cached program records into data-layer programs. The obsolete GetAllItems copies raw
 * fields, including the enum values as stored. GetAllItems2 instead parses the enum strings into
 * typed values and attaches the adjustment reason and program qualifiers, both looked up through
 * the shared cache.
 */
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.DTO.Configuration.Programs;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class ProgramExtension
    {
        private static readonly CacheManager _cacheManager = CacheManager.Instance;
        /// <summary>
        /// Carries ProgramTypeEnum, Type2Enum and ValueTypeEnum unchanged and does no cache
        /// lookups.
        /// </summary>
        [System.Obsolete("Use GetAllItems2")]
        public static List<DAL.Program> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.Programs> programs)
        {
            var items = programs.Select(p => new DAL.Program()
            {
                ActivationSupported = p.ActivationSupported,
                AdjustmentReasonId = p.AdjustmentReasonId,
                CashoutSupported = p.CashoutSupported,
                Description = p.Description,
                ExternalCode = p.ExternalCode,
                IsActive = p.IsActive,
                Name = p.Name,
                PaymentOptionId = p.PaymentOptionId,
                ProgramId = p.ProgramId,
                ProgramTypeEnum = p.ProgramTypeEnum,
                ReloadSupported = p.ReloadSupported,
                Type2Enum = p.Type2Enum,
                ValueTypeEnum = p.ValueTypeEnum
            });
            return items.ToList();
        }

        /// <summary>
        /// Unlike GetAllItems, this does not copy IsActive or ProgramTypeEnum, and it adds
        /// HasCombo. Every program is returned, whether active or not.
        /// </summary>
        public static List<DAL.DTO.Configuration.Program> GetAllItems2(
            this List<MELVAVEL.DTOAdapter.CALSAVOModels.Programs> programs)
        {
            // A null AdjustmentReasonId becomes the default Guid, both in the output field and in
            // the reason lookup. ProgramQualifiers is fetched per program by its ProgramId.
            var items = programs.Select(p => new DAL.DTO.Configuration.Program()
            {
                ActivationSupported = p.ActivationSupported,
                AdjustmentReasonId = p.AdjustmentReasonId == null ? new System.Guid() : (System.Guid)p.AdjustmentReasonId,
                AdjustmentReason = _cacheManager.CALSAVOJson.CacheData.AdjustmentReasons.GetItemByAdjustmentReasonId(p.AdjustmentReasonId == null ? new System.Guid() : (System.Guid)p.AdjustmentReasonId), 
                CashoutSupported = p.CashoutSupported,
                Description = p.Description,
                ExternalCode = p.ExternalCode,
                Name = p.Name,
                PaymentOptionId = p.PaymentOptionId,
                ProgramId = p.ProgramId,
                Type2 = (ProgramType2)System.Enum.Parse(typeof(ProgramType2), p.Type2Enum),
                ValueType = (ProgramValueType)System.Enum.Parse(typeof(ProgramValueType), p.ValueTypeEnum),
                ReloadSupported = p.ReloadSupported,
                HasCombo = p.HasCombo,
                ProgramQualifiers = _cacheManager.CALSAVOJson.CacheData.ProgramQualifiers.GetItemsByProgramId(p.ProgramId)
            });
            // Enum.Parse runs here as ToList materializes the query. It matches member names
            // case-sensitively and also accepts numeric strings. A null or unrecognized Type2Enum
            // or ValueTypeEnum throws, so one bad record fails the entire call.
            return items.ToList();
        }
    }
}
