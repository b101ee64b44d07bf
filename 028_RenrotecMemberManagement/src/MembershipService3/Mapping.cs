/*
 * Registers the AutoMapper maps that convert between the service's contract types and the
 * data-layer DTOs. These cover customers, summaries, loyalty accounts, program enrollments, card
 * transactions, checks, programs and coupon results. A static flag makes CreateMaps register them
 * once, and CreateMaps must run before any Mapper.Map call that depends on these pairs. Customer
 * favorites are a single JSON string on the service side and two lists on the DTO side; the nested
 * resolvers convert between the two through FavoritesSerializationStrategy. Checks bypass member
 * rules entirely and are built by a custom converter that pulls area and category data from the
 * cache and the menu item data access class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Renrotec.CacheManagement;
using Renrotec.Common.Utilities;
using Renrotec.DAL;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.DTO.DataCards.Loyalty;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using AutoMapper;
using CouponUsage = Renrotec.DAL.DTO.DataCards.Loyalty.CouponUsage;
using CustomerFavorite = Renrotec.DAL.DTO.Customer.CustomerFavorite;
using FavoriteGroup = Renrotec.DAL.DTO.Customer.FavoriteGroup;
using FavoriteMenuItem = Renrotec.DAL.DTO.Customer.FavoriteMenuItem;
using MenuItem = Renrotec.DAL.MenuItem;
using MenuItemCategoryItem = Renrotec.DAL.MenuItemCategoryItem;

namespace Renrotec.MemberManagement.MembershipService3
{
    /// <summary>
    /// Static holder for the one-time AutoMapper registration; the nested converter, resolvers and
    /// serialization helper are used only through the maps that CreateMaps registers.
    /// </summary>
    internal static class Mapping
    {
        #region Private member variables

        /// <summary>
        /// Are the maps registered?
        /// </summary>
        private static bool MapsAlreadyCreated;

        #endregion

        #region Create

        /// <summary>
        /// Creates the required mappings
        /// </summary>
        public static void CreateMaps()
        {
            // Once the flag is set, later calls return at once, so CreateMaps can be called from
            // more than one entry point without registering the same maps on the static Mapper
            // twice.
            if (MapsAlreadyCreated)
            {
                return; //only need to create the maps once
            }

            // The flag is set before any map is registered, so if a registration below throws,
            // later calls still return early and do not retry the remaining maps.
            MapsAlreadyCreated = true;

            #region MembershipService3 mappings

            // Service Customer to DTO Customer. CreatedDate, CreatedSiteId, LastModifiedOn,
            // Password and Timestamp are ignored, so they keep their destination values.
            // ProgramEnrollments, LoyaltyDescription and LoyaltyCardNumber are flattened out of
            // the nested LoyaltyAccount. The two favorites lists come from the single Favorites
            // string through separate resolvers, so that string is parsed twice per mapped
            // customer.
            Mapper.CreateMap<Customer, Renrotec.DAL.DTO.Customer.Customer>()
                .ForMember(c => c.AccountNumber, opt => opt.MapFrom(s => s.AccountNumber))
                .ForMember(c => c.Address1, opt => opt.MapFrom(s => s.Address1))
                .ForMember(c => c.Address2, opt => opt.MapFrom(s => s.Address2))
                .ForMember(c => c.Birthday, opt => opt.MapFrom(s => s.Birthday))
                .ForMember(c => c.City, opt => opt.MapFrom(s => s.City))
                .ForMember(c => c.CreatedDate, opt => opt.Ignore())
                .ForMember(c => c.CreatedSiteId, opt => opt.Ignore())
                .ForMember(c => c.CustomerId, opt => opt.MapFrom(s => s.CustomerId))
                .ForMember(c => c.EmailAddress, opt => opt.MapFrom(s => s.EmailAddress))
                .ForMember(c => c.FirstName, opt => opt.MapFrom(s => s.FirstName))
                .ForMember(c => c.LastModifiedOn, opt => opt.Ignore())
                .ForMember(c => c.LastName, opt => opt.MapFrom(s => s.LastName))
                .ForMember(c => c.LoginName, opt => opt.MapFrom(s => s.LoginName))
                .ForMember(c => c.LoyaltyAccount, opt => opt.MapFrom(s => s.LoyaltyAccount))
                .ForMember(c => c.Password, opt => opt.Ignore())
                .ForMember(c => c.Phone, opt => opt.MapFrom(s => s.Phone))
                .ForMember(c => c.State, opt => opt.MapFrom(s => s.State))
                .ForMember(c => c.Timestamp, opt => opt.Ignore())
                .ForMember(c => c.Zip, opt => opt.MapFrom(s => s.Zip))
                .ForMember(c => c.CurrentTier, opt => opt.MapFrom(s => s.CurrentTier))
                .ForMember(c => c.ProgramEnrollments, opt => opt.MapFrom(s => s.LoyaltyAccount.ProgramEnrollments))
                .ForMember(c => c.LoyaltyDescription, opt => opt.MapFrom(s => s.LoyaltyAccount.Description))
                .ForMember(c => c.LoyaltyCardNumber, opt => opt.MapFrom(s => s.LoyaltyAccount.CardNumber))
                .ForMember(c => c.FavoriteMenuItems, opt => opt.ResolveUsing<FavoriteMenuItemsResolver>())
                .ForMember(c => c.FavoriteGroups, opt => opt.ResolveUsing<FavoriteGroupsResolver>());

            // Reverse direction: the DTO's two favorites lists are folded back into the one
            // Favorites JSON string by FavoriteJsonStringResolver. Members not listed, such as the
            // flattened loyalty fields, fall back to AutoMapper's same-name matching.
            Mapper.CreateMap<Renrotec.DAL.DTO.Customer.Customer, Customer>()
                .ForMember(c => c.AccountNumber, opt => opt.MapFrom(s => s.AccountNumber))
                .ForMember(c => c.Address1, opt => opt.MapFrom(s => s.Address1))
                .ForMember(c => c.Address2, opt => opt.MapFrom(s => s.Address2))
                .ForMember(c => c.Birthday, opt => opt.MapFrom(s => s.Birthday))
                .ForMember(c => c.City, opt => opt.MapFrom(s => s.City))
                .ForMember(c => c.CustomerId, opt => opt.MapFrom(s => s.CustomerId))
                .ForMember(c => c.EmailAddress, opt => opt.MapFrom(s => s.EmailAddress))
                .ForMember(c => c.FirstName, opt => opt.MapFrom(s => s.FirstName))
                .ForMember(c => c.LastName, opt => opt.MapFrom(s => s.LastName))
                .ForMember(c => c.LoginName, opt => opt.MapFrom(s => s.LoginName))
                .ForMember(c => c.LoyaltyAccount, opt => opt.MapFrom(s => s.LoyaltyAccount))
                .ForMember(c => c.Phone, opt => opt.MapFrom(s => s.Phone))
                .ForMember(c => c.State, opt => opt.MapFrom(s => s.State))
                .ForMember(c => c.Zip, opt => opt.MapFrom(s => s.Zip))
                .ForMember(c => c.CurrentTier, opt => opt.MapFrom(s => s.CurrentTier))
                .ForMember(c => c.Favorites, opt => opt.ResolveUsing<FavoriteJsonStringResolver>());

            // Copies six listed identity and contact members from the service summary to the DTO
            // summary; anything else relies on same-name matching.
            Mapper.CreateMap<MembershipService3.CustomerSummary, Renrotec.DAL.DTO.Customer.CustomerSummary>()
                .ForMember(c => c.CustomerId, opt => opt.MapFrom(s => s.CustomerId))
                .ForMember(c => c.EmailAddress, opt => opt.MapFrom(s => s.EmailAddress))
                .ForMember(c => c.FirstName, opt => opt.MapFrom(s => s.FirstName))
                .ForMember(c => c.LastName, opt => opt.MapFrom(s => s.LastName))
                .ForMember(c => c.CurrentTier, opt => opt.MapFrom(s => s.CurrentTier))
                .ForMember(c => c.Phone, opt => opt.MapFrom(s => s.Phone));

            // This map and the next mirror each other member for member, so a loyalty account
            // keeps the same card, balance, error and enrollment data in either direction.
            Mapper.CreateMap<MembershipService3.LoyaltyAccount, Renrotec.DAL.DTO.Customer.LoyaltyAccount>()
                .ForMember(c => c.CardIsActive, opt => opt.MapFrom(s => s.CardIsActive))
                .ForMember(c => c.CardNumber, opt => opt.MapFrom(s => s.CardNumber))
                .ForMember(c => c.Description, opt => opt.MapFrom(s => s.Description))
                .ForMember(c => c.ErrorMessage, opt => opt.MapFrom(s => s.ErrorMessage))
                .ForMember(c => c.ProgramEnrollments, opt => opt.MapFrom(s => s.ProgramEnrollments))
                .ForMember(c => c.StoredValueBalance, opt => opt.MapFrom(s => s.StoredValueBalance));

            Mapper.CreateMap<Renrotec.DAL.DTO.Customer.LoyaltyAccount, MembershipService3.LoyaltyAccount>()
                .ForMember(c => c.CardIsActive, opt => opt.MapFrom(s => s.CardIsActive))
                .ForMember(c => c.CardNumber, opt => opt.MapFrom(s => s.CardNumber))
                .ForMember(c => c.Description, opt => opt.MapFrom(s => s.Description))
                .ForMember(c => c.ErrorMessage, opt => opt.MapFrom(s => s.ErrorMessage))
                .ForMember(c => c.ProgramEnrollments, opt => opt.MapFrom(s => s.ProgramEnrollments))
                .ForMember(c => c.StoredValueBalance, opt => opt.MapFrom(s => s.StoredValueBalance));

            // Program, ExternalCode and ExpirationDetails are ignored and stay unset on the DTO.
            // ExpirationDates is converted element by element through the expiration date maps
            // below.
            Mapper.CreateMap<MembershipService3.ProgramEnrollment, Renrotec.DAL.DTO.Customer.ProgramEnrollment>()
                .ForMember(c => c.Program, opt => opt.Ignore())
                .ForMember(c => c.PointName, opt => opt.MapFrom(s => s.PointName))
                .ForMember(c => c.Points, opt => opt.MapFrom(s => s.Points))
                .ForMember(c => c.ExpirationDates, opt => opt.MapFrom(s => s.ExpirationDates))
                .ForMember(c => c.ProgramId, opt => opt.MapFrom(s => s.ProgramId))
                .ForMember(c => c.IsSurpriseAndDelight, opt => opt.MapFrom(s => s.IsSurpriseAndDelight))
                .ForMember(c => c.ExternalCode, opt => opt.Ignore())
                .ForMember(c => c.ExpirationDetails, opt => opt.Ignore());

            // The DTO-to-service direction lists only the five members both enrollment types
            // share.
            Mapper.CreateMap<Renrotec.DAL.DTO.Customer.ProgramEnrollment, MembershipService3.ProgramEnrollment>()
              .ForMember(c => c.PointName, opt => opt.MapFrom(s => s.PointName))
              .ForMember(c => c.Points, opt => opt.MapFrom(s => s.Points))
              .ForMember(c => c.ExpirationDates, opt => opt.MapFrom(s => s.ExpirationDates))
              .ForMember(c => c.ProgramId, opt => opt.MapFrom(s => s.ProgramId))
              .ForMember(c => c.IsSurpriseAndDelight, opt => opt.MapFrom(s => s.IsSurpriseAndDelight));

            Mapper.CreateMap<MembershipService3.ProgramEnrollment, Renrotec.DAL.DTO.Customer.ProgramEnrollment>()
              .ForMember(c => c.Program, opt => opt.Ignore())
              .ForMember(c => c.PointName, opt => opt.MapFrom(s => s.PointName))
              .ForMember(c => c.Points, opt => opt.MapFrom(s => s.Points))
              .ForMember(c => c.ExpirationDates, opt => opt.MapFrom(s => s.ExpirationDates))
              .ForMember(c => c.ProgramId, opt => opt.MapFrom(s => s.ProgramId))
              .ForMember(c => c.IsSurpriseAndDelight, opt => opt.MapFrom(s => s.IsSurpriseAndDelight));

            // Each expiration entry pairs a date with the points tied to it. This map and the next
            // serve the ExpirationDates collections in both enrollment directions.
            Mapper.CreateMap<MembershipService3.ProgramEnrollment.ProgramEnrollmentExpirationDate, Renrotec.DAL.DTO.Customer.ProgramEnrollmentExpirationDate>()
                .ForMember(c => c.Date, opt => opt.MapFrom(s => s.Date))
                .ForMember(c => c.Points, opt => opt.MapFrom(s => s.Points));

            Mapper.CreateMap<Renrotec.DAL.DTO.Customer.ProgramEnrollmentExpirationDate, MembershipService3.ProgramEnrollment.ProgramEnrollmentExpirationDate>()
                .ForMember(c => c.Date, opt => opt.MapFrom(s => s.Date))
                .ForMember(c => c.Points, opt => opt.MapFrom(s => s.Points));

            // A balance change becomes a partial enrollment DTO that carries only ProgramId and
            // BalanceChange; point name, points, program, expiration dates and the surprise flag
            // are left unset.
            Mapper.CreateMap<ProgramEnrollmentChange, Renrotec.DAL.DTO.Customer.ProgramEnrollment>()
                .ForMember(c => c.ProgramId, opt => opt.MapFrom(s => s.ProgramId))
                .ForMember(c => c.BalanceChange, opt => opt.MapFrom(s => s.BalanceChange))
                .ForMember(c => c.PointName, opt => opt.Ignore())
                .ForMember(c => c.Points, opt => opt.Ignore())
                .ForMember(c => c.Program, opt => opt.Ignore())
                .ForMember(c => c.ExpirationDates, opt => opt.Ignore())
                .ForMember(c => c.IsSurpriseAndDelight, opt => opt.Ignore());

            // Data-layer Program entity to configuration DTO: Type2 is computed by
            // ConvertFromProgramType2Enum from Type2Enum rather than copied. Type, PointType and
            // ProgramProcessor are ignored.
            Mapper.CreateMap<Renrotec.DAL.Program, Renrotec.DAL.DTO.Configuration.Program>()
                .ForMember(c => c.Type2, opt => opt.MapFrom(s => Renrotec.DAL.DTO.Configuration.Program.ConvertFromProgramType2Enum(s.Type2Enum)))
                .ForMember(ml => ml.Type, o => o.Ignore())
                .ForMember(ml => ml.PointType, o => o.Ignore())
                .ForMember(ml => ml.ProgramProcessor, o => o.Ignore());

            // With no member configuration, every member is matched by name under AutoMapper's
            // default conventions.
            Mapper.CreateMap<Renrotec.DAL.AdjustmentReason, Renrotec.DAL.DTO.AdjustmentReason>();

            // This map and the next mirror each other, copying the full or partial authorization
            // outcome, the authorization and reference codes, the error text, the balances and the
            // balance changes member for member.
            Mapper.CreateMap<Renrotec.DAL.DTO.DataCards.Loyalty.CardTransaction, CardTransactionResult>()
                .ForMember(c => c.CardBalances, opt => opt.MapFrom(s => s.CardBalances))
                .ForMember(c => c.ErrorMessage, opt => opt.MapFrom(s => s.ErrorMessage))
                .ForMember(c => c.AuthorizationCode, opt => opt.MapFrom(s => s.AuthorizationCode))
                .ForMember(c => c.FullyAuthorized, opt => opt.MapFrom(s => s.FullyAuthorized))
                .ForMember(c => c.PartiallyAuthorized, opt => opt.MapFrom(s => s.PartiallyAuthorized))
                .ForMember(c => c.ReferenceCode, opt => opt.MapFrom(s => s.ReferenceCode))
                .ForMember(c => c.ProgramEnrollmentChanges, opt => opt.MapFrom(s => s.ProgramEnrollmentChanges))
                .ForMember(c => c.StoredValueBalanceChange, opt => opt.MapFrom(s => s.StoredValueBalanceChange));

            Mapper.CreateMap<CardTransactionResult, Renrotec.DAL.DTO.DataCards.Loyalty.CardTransaction>()
                .ForMember(c => c.CardBalances, opt => opt.MapFrom(s => s.CardBalances))
                .ForMember(c => c.ErrorMessage, opt => opt.MapFrom(s => s.ErrorMessage))
                .ForMember(c => c.AuthorizationCode, opt => opt.MapFrom(s => s.AuthorizationCode))
                .ForMember(c => c.FullyAuthorized, opt => opt.MapFrom(s => s.FullyAuthorized))
                .ForMember(c => c.PartiallyAuthorized, opt => opt.MapFrom(s => s.PartiallyAuthorized))
                .ForMember(c => c.ReferenceCode, opt => opt.MapFrom(s => s.ReferenceCode))
                .ForMember(c => c.ProgramEnrollmentChanges, opt => opt.MapFrom(s => s.ProgramEnrollmentChanges))
                .ForMember(c => c.StoredValueBalanceChange, opt => opt.MapFrom(s => s.StoredValueBalanceChange));

            Mapper.CreateMap<CardBalances, Renrotec.DAL.DTO.Customer.CardBalances>()
                .ForMember(c => c.ProgramEnrollmentChanges, opt => opt.MapFrom(s => s.ProgramEnrollments))
                .ForMember(c => c.ProgramEnrollments, opt => opt.MapFrom(s => s.ProgramEnrollments))
                .ForMember(c => c.ErrorMessage, opt => opt.MapFrom(s => s.ErrorMessage));

            //this is the mapping to create a new RewardRedemption from an old one. basically, all properties are the same
            //except for the order item property, and we want to copy the requested price deduction (for a partial redemption)
            Mapper.CreateMap<Renrotec.DAL.DTO.Customer.RewardRedemption, Renrotec.DAL.DTO.Customer.RewardRedemption>()
                .ForMember(c => c.CheckNumber, opt => opt.MapFrom(s => s.CheckNumber))
                .ForMember(c => c.CardNumner, opt => opt.MapFrom(s => s.CardNumner))
                .ForMember(c => c.OrderItem, opt => opt.Ignore())
                .ForMember(c => c.RequestedPriceDeduction, opt => opt.MapFrom(s => s.RequestedPriceDeduction))
                .ForMember(c => c.ProgramId, opt => opt.MapFrom(s => s.ProgramId));

            // ConvertUsing hands the whole conversion to CheckConverter, so no member rules apply
            // to this pair and every field of the result is set in ConvertCore.
            Mapper.CreateMap<Renrotec.DAL.DTO.Payments.Check, MembershipService3.Check>().ConvertUsing<CheckConverter>();

            // Service Program to configuration DTO: ValueType and Type2 are read from the
            // enum-typed source members ProgramValueTypeEnum and Type2Enum, while the remaining
            // listed members copy across by name.
            Mapper.CreateMap<MembershipService3.Program, Renrotec.DAL.DTO.Configuration.Program>()
                .ForMember(c => c.ProgramId, opt => opt.MapFrom(s => s.ProgramId))
                .ForMember(c => c.ActivationSupported, opt => opt.MapFrom(s => s.ActivationSupported))
                .ForMember(c => c.CashoutSupported, opt => opt.MapFrom(s => s.CashoutSupported))
                .ForMember(c => c.Description, opt => opt.MapFrom(s => s.Description))
                .ForMember(c => c.ExternalCode, opt => opt.MapFrom(s => s.ExternalCode))
                .ForMember(c => c.Name, opt => opt.MapFrom(s => s.Name))
                .ForMember(c => c.ProgramQualifiers, opt => opt.MapFrom(s => s.ProgramQualifiers))
                .ForMember(c => c.ValueType, opt => opt.MapFrom(s => s.ProgramValueTypeEnum))
                .ForMember(c => c.ReloadSupported, opt => opt.MapFrom(s => s.ReloadSupported))
                .ForMember(c => c.Type2, opt => opt.MapFrom(s => s.Type2Enum));

            // Carries the coupon usage outcome (coupon id, error code and message, result, wallet
            // code and program) from the service result into the loyalty DTO.
            Mapper.CreateMap<MembershipService3.CouponUsageResult, Renrotec.DAL.DTO.DataCards.Loyalty.CouponUsage>()
                .ForMember(c => c.CouponId, opt => opt.MapFrom(s => s.CouponId))
                .ForMember(c => c.ErrorCode, opt => opt.MapFrom(s => s.ErrorCode))
                .ForMember(c => c.ErrorMessage, opt => opt.MapFrom(s => s.ErrorMessage))
                .ForMember(c => c.Result, opt => opt.MapFrom(s => s.Result))
                .ForMember(c => c.WalletCode, opt => opt.MapFrom(s => s.WalletCode))
                .ForMember(c => c.Program, opt => opt.MapFrom(s => s.Program));

            #endregion

        }

        #endregion

        /// <summary>
        /// Builds the service Check by hand from the payment Check DTO, adding data the DTO does
        /// not hold: the area comes from the cached locations and the category ids from the menu
        /// item records.
        /// </summary>
        private class CheckConverter : AutoMapper.TypeConverter<Renrotec.DAL.DTO.Payments.Check, MembershipService3.Check>
        {
            protected override MembershipService3.Check ConvertCore(Renrotec.DAL.DTO.Payments.Check source)
            {
                // The location is matched on SourceLocationId. When no cached location matches,
                // the area falls back to Guid.Empty below instead of failing.
                var location = CacheManager.Instance.Locations.FirstOrDefault(l => l.LocationId == source.SourceLocationId);

                // One data access instance serves all order items but is queried once per
                // non-accrued item. A check with five such items therefore issues five menu item
                // lookups.
                var menuItemDal = new MenuItemDal();
                var check = new MembershipService3.Check();
                check.CheckId = source.CheckId;
                // A null check number becomes 0.
                check.CheckNumber = source.CheckNumber ?? 0;
                // Guid.Empty stands in for the area whenever the location lookup above found
                // nothing.
                check.AreaId = location != null ? location.AreaId : Guid.Empty;
                check.SubTotal = source.SubTotal;
                // Only items with IsAccrued false are included: a check with items A (not accrued)
                // and B (accrued) yields one OrderItem, for A. CustomerId is always null, and
                // adjustments keep only their ProgramId. Category ids skip category links whose
                // MenuItemCategoryId has no value. ToList runs the whole projection, including the
                // menu item lookups, before the method returns.
                check.OrderItems = source.OrderItems
                    .Where(oi => oi.IsAccrued == false)
                    .Select(orderItem => new MembershipService3.OrderItem
                    {
                        OrderItemId = orderItem.OrderItemId,
                        CustomerId = (Guid?)null,
                        MenuId = orderItem.MenuId,
                        MenuItemCategories = menuItemDal.SelectRecordById(orderItem.MenuItemId).MenuItemCategoryItems.Where(mici => mici.MenuItemCategoryId.HasValue).Select(mici => mici.MenuItemCategoryId.Value).ToList(),
                        OrderItemAdjustments = orderItem.OrderItemAdjustments.Select(a => new MembershipService3.OrderAdjustment
                        {
                            ProgramId = a.ProgramId
                        }).ToList(),
                        MenuItemId = orderItem.MenuItemId,
                        Quantity = orderItem.Quantity,
                        ExtendedPrice = orderItem.ExtendedPrice,
                        Tax = orderItem.Tax
                    }).ToList();
                return check;
            }
        }

        /// <summary>
        /// Supplies the DTO's FavoriteMenuItems by parsing the service Customer's Favorites JSON
        /// string.
        /// </summary>
        private class FavoriteMenuItemsResolver: ValueResolver<Customer, List<FavoriteMenuItem>>
        {
            protected override List<FavoriteMenuItem> ResolveCore(Customer source)
            {
                // A null, empty or whitespace string skips parsing and yields an empty list rather
                // than null.
                if (!string.IsNullOrWhiteSpace(source.Favorites))
                {
                    // Deserialize parses the whole favorites object, but only its menu items are
                    // kept here; FavoriteGroupsResolver parses the same string again for the
                    // groups.
                    var favorites = FavoritesSerializationStrategy.Deserialize(source.Favorites);
                    return favorites.FavoriteMenuItems;
                }
                return new List<FavoriteMenuItem>();
            }
        }

        /// <summary>
        /// Counterpart of FavoriteMenuItemsResolver for the FavoriteGroups list, with the same
        /// empty-string rule and a separate parse of the same JSON.
        /// </summary>
        private class FavoriteGroupsResolver : ValueResolver<Customer, List<FavoriteGroup>>
        {
            protected override List<FavoriteGroup> ResolveCore(Customer source)
            {
                if (!string.IsNullOrWhiteSpace(source.Favorites))
                {
                    var favorites = FavoritesSerializationStrategy.Deserialize(source.Favorites);
                    return favorites.FavoriteGroups;
                }
                return new List<FavoriteGroup>();
            }
        }

        /// <summary>
        /// Builds the service Customer's Favorites string from the DTO's customer id and both
        /// favorites lists, reversing what the two list resolvers read.
        /// </summary>
        private class FavoriteJsonStringResolver : ValueResolver<Renrotec.DAL.DTO.Customer.Customer, string>
        {
            protected override string ResolveCore(Renrotec.DAL.DTO.Customer.Customer source)
            {
                return FavoritesSerializationStrategy.Serialize(source.CustomerId, source.FavoriteGroups,
                    source.FavoriteMenuItems);
            }
        }
        /// <summary>
        /// Keeps the favorites JSON shape and its ASCII encoding in one place, so the string
        /// written by the reverse customer map is the one the list resolvers parse.
        /// </summary>
        private static class FavoritesSerializationStrategy
        {
            /// <summary>
            /// Null lists are written as empty lists, so the JSON always carries both collections.
            /// CustomerId is stored in the JSON, although Deserialize does not copy it back.
            /// </summary>
            public static string Serialize(Guid customerId, List<FavoriteGroup> favoriteGroups,
                List<FavoriteMenuItem> favoriteMenuItems)
            {
                var favorite = new CustomerFavorite()
                {
                    CustomerId = customerId,
                    FavoriteGroups = favoriteGroups ?? new List<FavoriteGroup>(),
                    FavoriteMenuItems = favoriteMenuItems ?? new List<FavoriteMenuItem>(),
                };
                // Uses the same ASCII encoding as Deserialize. If the utility returns null, the
                // result is an empty string, which the resolvers then treat as having no
                // favorites.
                return JsonSerializationUtility.SerializeObject(Encoding.ASCII, favorite) ?? string.Empty;
            }

            /// <summary>
            /// Returns a new object whose two lists are non-null whenever the method completes; its
            /// customer id stays at the default because only the lists are copied from the parsed
            /// object.
            /// </summary>
            public static CustomerFavorite Deserialize(string serializedFavorites)
            {
                var favorites = new CustomerFavorite();
                // Empty or whitespace input skips parsing and leaves two empty lists.
                if (!string.IsNullOrWhiteSpace(serializedFavorites))
                {
                    var deserialize = JsonSerializationUtility.DeserializeObject<CustomerFavorite>(Encoding.ASCII,
                        serializedFavorites);
                    // A null list in the parsed object is replaced with an empty one, so callers
                    // can enumerate the result without null checks.
                    favorites.FavoriteGroups = deserialize.FavoriteGroups ?? new List<FavoriteGroup>();
                    favorites.FavoriteMenuItems = deserialize.FavoriteMenuItems ?? new List<FavoriteMenuItem>();
                }
                else
                {
                    // Gives the same shape as a parsed but empty document: two empty lists.
                    favorites.FavoriteGroups = new List<FavoriteGroup>();
                    favorites.FavoriteMenuItems = new List<FavoriteMenuItem>();
                }

                return favorites;
            }
        }

    }
}
