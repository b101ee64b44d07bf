/*
 * Offers two kinds of mapping for adjustment reason records. GetAllItems copies fields into flat
 * objects and leaves nullable values as they are. GetItemByAdjustmentReasonId and GetAllItems2
 * build DTOs instead. They resolve the adjustment type enum and collect excluded menu item ids and
 * included menu item category ids from other tables in the singleton cache. The DTO mappings
 * therefore need that cache's CALSAVO data loaded before they are called. Each DTO mapping also
 * rescans those tables once per reason, so cost grows with reasons times table size.
 */
namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    using MELVAVEL.DTOAdapter.CALSAVOModels;
    using System.Collections.Generic;
    using System.Linq;
    using System;
    using Renrotec.DAL;

    /// <summary>
    /// Maps downloaded adjustment reason records either into flat data-access objects or into
    /// richer DTOs filled from other cached CALSAVO tables.
    /// </summary>
    public static class AdjustmentReasonExtension
    {
        /// <summary>
        /// Reads the singleton once, when the class is first used; every later call goes through
        /// this same instance to reach the cached CALSAVO tables.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;
        /// <summary>Get all items</summary>
        /// <param name="adjustmentReasons"></param>
        /// <returns>List of AdjustmentReason</returns>
        public static List<Renrotec.DAL.AdjustmentReason> GetAllItems(this List<AdjustmentReasons> adjustmentReasons)
        {
            // Performs a plain field copy with no lookups into other tables. DefaultAmount and
            // IncludeItemsInGrossSales are passed through unchanged, and Memo keeps its raw value
            // rather than being turned into a memo type.
            return adjustmentReasons.Select(ar => new Renrotec.DAL.AdjustmentReason()
            {
                AdjustmentReasonID = ar.AdjustmentReasonID,
                AdjustmentTypeID = ar.AdjustmentTypeID,
                AllowDiscountUsedMultipleTimes = ar.AllowDiscountUsedMultipleTimes,
                AllowUserDefinableAmount = ar.AllowUserDefinableAmount,
                Barcode = ar.Barcode,
                CheckApplicable = ar.CheckApplicable,
                DefaultAmount = ar.DefaultAmount,
                Description = ar.Description,
                EndDateTime = ar.EndDateTime,
                ExternalCode = ar.ExternalCode,
                IncludeItemsInGrossSales = ar.IncludeItemsInGrossSales,
                IsPercentage = ar.IsPercentage,
                IsProgramAdjustment = ar.IsProgramAdjustment,
                IsSystemGenerated = ar.IsSystemGenerated,
                IsTaxable = ar.IsTaxable,
                ItemApplicable = ar.ItemApplicable,
                Memo = ar.Memo,
                StartDateTime = ar.StartDateTime,
                Alert = ar.Alert,
                DollarThreshold = ar.DollarThreshold,
                PercentageThreshold = ar.PercentageThreshold,
                IsExclusive = ar.IsExclusive,
                MinSpend = ar.MinSpend,
            }).ToList();
        }

        /// <summary>
        /// Returns the DTO for the first reason with the given id, or null when none matches.
        /// </summary>
        public static DAL.DTO.AdjustmentReason GetItemByAdjustmentReasonId(this List<AdjustmentReasons> adjustmentReasons, Guid adjustmentReasonId)
        {
            // AdjustmentType is found by looking up the type row and parsing its EnumName. If no
            // type row exists, the name is null and Enum.Parse throws. If the name is not a member
            // of the enum, it throws as well. A null DefaultAmount becomes 0 and a null
            // IncludeItemsInGrossSales becomes false. For example, a reason with two exclusion
            // rows gets a two-element ExcludedMenuItemIds. Memo is cast straight to the memo type
            // enum.
            return adjustmentReasons.Where(ar => ar.AdjustmentReasonID == adjustmentReasonId).Select(ar => new DAL.DTO.AdjustmentReason()
            {
                AdjustmentReasonId = ar.AdjustmentReasonID,
                AdjustmentTypeId = ar.AdjustmentTypeID,
                AdjustmentType = (DAL.DTO.AdjustmentType)Enum.Parse(typeof(DAL.DTO.AdjustmentType), _cacheManager.CALSAVOJson.CacheData.AdjustmentTypes.GetItemByAdjustmentTypeID(ar.AdjustmentTypeID)?.EnumName),
                AllowDiscountUsedMultipleTimes = ar.AllowDiscountUsedMultipleTimes,
                AllowUserDefinableAmount = ar.AllowUserDefinableAmount,
                Barcode = ar.Barcode,
                CheckApplicable = ar.CheckApplicable,
                DefaultAmount = ar.DefaultAmount ?? 0,
                Description = ar.Description,
                EndDateTime = ar.EndDateTime,
                ExcludedMenuItemIds = _cacheManager.CALSAVOJson.CacheData.AdjustmentMenuItemExclusions.GetItemsByAdjustmentReasonID(ar.AdjustmentReasonID).Select(m => m.MenuItemId).ToList() ?? new List<Guid>(),
                ExternalCode = ar.ExternalCode,
                IncludeItemsInGrossSales = ar.IncludeItemsInGrossSales ?? false,
                IncludedMenuItemCategoryIds = _cacheManager.CALSAVOJson.CacheData.MenuItemCategoryAdjustmentReasonInclusions.GetItemByAdjustmentReasonID(ar.AdjustmentReasonID).Select(m => m.MenuItemCategoryId).ToList() ?? new List<Guid>(),
                IsPercentage = ar.IsPercentage,
                IsProgramAdjustment = ar.IsProgramAdjustment,
                IsSystemGenerated = ar.IsSystemGenerated,
                IsTaxable = ar.IsTaxable,
                ItemApplicable = ar.ItemApplicable,
                MemoType = (DAL.DTO.AdjustmentReasonMemoType)ar.Memo,
                StartDateTime = ar.StartDateTime,
                Alert = ar.Alert,
                DollarThreshold = ar.DollarThreshold,
                PercentageThreshold = ar.PercentageThreshold,
                IsExclusive = ar.IsExclusive,
                MinSpend = ar.MinSpend,
                AlwaysApplyToAllEligibleItems = ar.AlwaysApplyToAllEligibleItems,
            }).FirstOrDefault();
        }

        /// <summary>
        /// Builds the same DTO as GetItemByAdjustmentReasonId, but for every reason in the list.
        /// </summary>
        public static List<DAL.DTO.AdjustmentReason> GetAllItems2(this List<AdjustmentReasons> adjustmentReasons)
        {
            // Every record repeats the type lookup and both inclusion/exclusion scans. One reason
            // whose type row is missing or whose EnumName does not parse throws and aborts the
            // whole list, not only that record.
            return adjustmentReasons.Select(ar => new DAL.DTO.AdjustmentReason()
            {
                AdjustmentReasonId = ar.AdjustmentReasonID,
                AdjustmentTypeId = ar.AdjustmentTypeID,
                AdjustmentType = (DAL.DTO.AdjustmentType)Enum.Parse(typeof(DAL.DTO.AdjustmentType), _cacheManager.CALSAVOJson.CacheData.AdjustmentTypes.GetItemByAdjustmentTypeID(ar.AdjustmentTypeID)?.EnumName),
                AllowDiscountUsedMultipleTimes = ar.AllowDiscountUsedMultipleTimes,
                AllowUserDefinableAmount = ar.AllowUserDefinableAmount,
                Barcode = ar.Barcode,
                CheckApplicable = ar.CheckApplicable,
                DefaultAmount = ar.DefaultAmount ?? 0,
                Description = ar.Description,
                EndDateTime = ar.EndDateTime,
                ExcludedMenuItemIds = _cacheManager.CALSAVOJson.CacheData.AdjustmentMenuItemExclusions.GetItemsByAdjustmentReasonID(ar.AdjustmentReasonID).Select(m => m.MenuItemId).ToList() ?? new List<Guid>(),
                ExternalCode = ar.ExternalCode,
                IncludeItemsInGrossSales = ar.IncludeItemsInGrossSales ?? false,
                IncludedMenuItemCategoryIds = _cacheManager.CALSAVOJson.CacheData.MenuItemCategoryAdjustmentReasonInclusions.GetItemByAdjustmentReasonID(ar.AdjustmentReasonID).Select(m => m.MenuItemCategoryId).ToList() ?? new List<Guid>(),
                IsPercentage = ar.IsPercentage,
                IsProgramAdjustment = ar.IsProgramAdjustment,
                IsSystemGenerated = ar.IsSystemGenerated,
                IsTaxable = ar.IsTaxable,
                ItemApplicable = ar.ItemApplicable,
                MemoType = (DAL.DTO.AdjustmentReasonMemoType)ar.Memo,
                StartDateTime = ar.StartDateTime,
                Alert = ar.Alert,
                DollarThreshold = ar.DollarThreshold,
                PercentageThreshold = ar.PercentageThreshold,
                IsExclusive = ar.IsExclusive,
                MinSpend = ar.MinSpend,
                AlwaysApplyToAllEligibleItems = ar.AlwaysApplyToAllEligibleItems,
            }).ToList();
        }
    }
}
