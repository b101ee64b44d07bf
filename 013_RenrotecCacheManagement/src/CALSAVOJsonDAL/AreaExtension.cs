/*
 * Converts cached CALSAVOModels.Areas records into two area shapes: the full Area model and the
 * smaller DTO configuration types. The list methods map every record. The by-id methods filter on
 * AreaId and return the first match. Two of the methods also fill nested data by reading other
 * lists from the shared cache singleton, so their results depend on what those lists hold when the
 * call runs.
 */
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter;
using CALSAVOModels = MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using DtoConfiguration = Renrotec.DAL.DTO.Configuration;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class AreaExtension
    {
        /// <summary>
        /// Captured once when the class is first used. The nested lookups below go through
        /// CALSAVOJson.CacheData on this instance, and that property chain is evaluated each time
        /// an element is projected, not when the field is set.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        /// <summary>
        /// Maps every record in source order. An empty list gives an empty list, and a null list
        /// makes the LINQ call throw ArgumentNullException.
        /// </summary>
        public static List<Area> GetAllItems(this List<CALSAVOModels.Areas> areas)
        {
            return (from a in areas
                select new Area
                {
                    AgeVerificationRequired = a.AgeverificationRequired,
                    AreaId = a.AreaId,
                    Description = a.Description,
                    ExternalCode = a.ExternalCode,
                    Icon = a.Icon,
                    IsGuestIdentifierRequired = a.IsGuestIdentifierRequired,
                    KitchenDestinationDisplayModeId = a.KitchenDestinationDisplayModeId,
                    KitchenDisplayModeId = a.KitchenDisplayModeId,
                    ModeId = a.ModeId,
                    Name = a.Name,
                    PreAuthRequired = a.PreAuthRequired,
                    IsComboQuantity = a.IsComboQuantity,
                    PrintMembershipInfoOnKitchen = a.PrintMembershipInfoOnKitchen,
                    MemberAddress = a.MemberAddress,
                    MemberName = a.MemberName,
                    MemberPhone = a.MemberPhone,
                    IsTextToPayEnabled = a.IsTextToPayEnabled,
                    EnableAutoFinalizeCheckWhenPaidInFull = a.EnableAutoFinalizeCheckWhenPaidInFull,
                    EnableTextMessaging = a.EnableTextMessaging,
                    DisplayMaskMemberInfoOnReceipts = a.DisplayMaskMemberInfoOnReceipts
                }).ToList();
        }

        /// <summary>
        /// Produces the lighter configuration DTO with only six fields. One of them is
        /// FinalizeOnSendToKitchen, which the full Area mapping above does not copy.
        /// </summary>
        public static List<DtoConfiguration.Area> GetAllItems2(this List<CALSAVOModels.Areas> areas)
        {
            return (from a in areas
                select new DtoConfiguration.Area
                {
                    AgeVerificationRequired = a.AgeverificationRequired,
                    AreaId = a.AreaId,
                    Description = a.Description,
                    Name = a.Name,
                    PreAuthRequired = a.PreAuthRequired,
                    FinalizeOnSendToKitchen = a.FinalizeOnSendToKitchen
                }).ToList();
        }

        /// <summary>
        /// Returns the first record whose AreaId matches, or the type's default (null for a class)
        /// when none does. Enumeration stops at the first match, so a duplicate id later in the
        /// list is never projected.
        /// </summary>
        public static Area GetItemByAreaId(this List<CALSAVOModels.Areas> areas, System.Guid areaId)
        {
            return (from a in areas
                where a.AreaId == areaId
                select new Area
                {
                    AgeVerificationRequired = a.AgeverificationRequired,
                    AreaId = a.AreaId,
                    Description = a.Description,
                    ExternalCode = a.ExternalCode,
                    Icon = a.Icon,
                    IsGuestIdentifierRequired = a.IsGuestIdentifierRequired,
                    KitchenDestinationDisplayModeId = a.KitchenDestinationDisplayModeId,
                    KitchenDisplayModeId = a.KitchenDisplayModeId,
                    ModeId = a.ModeId,
                    Name = a.Name,
                    PreAuthRequired = a.PreAuthRequired,
                    PrintMembershipInfoOnKitchen = a.PrintMembershipInfoOnKitchen,
                    MemberAddress = a.MemberAddress,
                    MemberName = a.MemberName,
                    MemberPhone = a.MemberPhone,
                    IsTextToPayEnabled = a.IsTextToPayEnabled,
                    EnableAutoFinalizeCheckWhenPaidInFull = a.EnableAutoFinalizeCheckWhenPaidInFull,
                    EnableTextMessaging = a.EnableTextMessaging,
                    DisplayMaskMemberInfoOnReceipts = a.DisplayMaskMemberInfoOnReceipts
                }).FirstOrDefault();
        }

        /// <summary>
        /// Does the same lookup as GetItemByAreaId but also resolves the area's kitchen display
        /// mode from the cached KitchenDisplayModes list. FirstOrDefault stops at the first match,
        /// so that nested lookup runs at most once per call.
        /// </summary>
        public static Area GetItemWithKitchenDispalyModeByAreaId(this List<CALSAVOModels.Areas> areas, System.Guid areaId)
        {
            return (from a in areas
                where a.AreaId == areaId
                select new Area
                {
                    AgeVerificationRequired = a.AgeverificationRequired,
                    AreaId = a.AreaId,
                    Description = a.Description,
                    ExternalCode = a.ExternalCode,
                    Icon = a.Icon,
                    IsGuestIdentifierRequired = a.IsGuestIdentifierRequired,
                    KitchenDestinationDisplayModeId = a.KitchenDestinationDisplayModeId,
                    KitchenDisplayModeId = a.KitchenDisplayModeId,
                    KitchenDisplayMode = _cacheManager.CALSAVOJson.CacheData.KitchenDisplayModes.GetItemByKitchenDisplayModeId(a.KitchenDisplayModeId ?? System.Guid.Empty),
                    ModeId = a.ModeId,
                    Name = a.Name,
                    PreAuthRequired = a.PreAuthRequired,
                    PrintMembershipInfoOnKitchen = a.PrintMembershipInfoOnKitchen,
                    MemberAddress = a.MemberAddress,
                    MemberName = a.MemberName,
                    MemberPhone = a.MemberPhone,
                    IsTextToPayEnabled = a.IsTextToPayEnabled,
                    EnableAutoFinalizeCheckWhenPaidInFull = a.EnableAutoFinalizeCheckWhenPaidInFull,
                    EnableTextMessaging = a.EnableTextMessaging,
                    DisplayMaskMemberInfoOnReceipts = a.DisplayMaskMemberInfoOnReceipts
                }).FirstOrDefault();
        }

        /// <summary>
        /// Builds the short area DTO with its locations attached, and
        /// AreaRoleExtension.GetItemsByUserRoleId resolves role areas through it. When no area
        /// matches, the result is the default value and no location lookup happens.
        /// </summary>
        public static DtoConfiguration.AreaLocAonly GetItemByAreaId2(this List<CALSAVOModels.Areas> areas, System.Guid areaId)
        {
            return (from a in areas
                where a.AreaId == areaId
                select new DtoConfiguration.AreaLocAonly
                {
                    AreaId = a.AreaId,
                    Description = a.Description,
                    Name = a.Name,
                    ExternalCode = a.ExternalCode,
                    Locations = _cacheManager.CALSAVOJson.CacheData.Locations.GetItemsByAreaIdShort(a.AreaId)
                }).FirstOrDefault();
        }
    }
}
