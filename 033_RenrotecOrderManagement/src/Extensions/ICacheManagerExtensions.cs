/*
 * Fills display fields on web-ordering checks, payments and adjustments from cached reference
 * data. Location lookups supply table number and area, user lookups supply the server name, and
 * the cached CALSAVOJson data resolves adjustment reason descriptions, payment option names, and
 * component and serving option names. Lookups that find nothing yield null through the `?.`
 * operator instead of throwing. Every method except MapPaymentNameProperty writes into the object
 * it is given, and MapPaymentNameProperty returns the resolved name instead.
 */
using System;
using Renrotec.CacheManagement;
using Renrotec.CacheManagement.CALSAVOJsonDAL;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.Payments;
using Renrotec.OrderManagement.Data.WebOrdering;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using System.Linq;
using System.Threading.Tasks;
using Renrotec.DAL.DTO.Roles;

namespace Renrotec.OrderManagement.Extensions
{
    public static class ICacheManagerExtensions
    {
        /// <summary>
        /// Sets LocationNumber from the cached location whose LocationId matches. An empty
        /// LocationId, or no match, leaves the check unchanged. If several locations share the id,
        /// FirstOrDefault takes the first one.
        /// </summary>
        public static void UpdateAssignedCheckLocation(this ICacheManager cacheManager, WebOrderingCheck check)
        {
            if (check.LocationId != Guid.Empty)
            {
                Location location = cacheManager.Locations
                    .Where(tableLocation => tableLocation.LocationId.Equals(check.LocationId))
                    .FirstOrDefault();
                if (location != null)
                {
                    check.LocationNumber = location.TableNumber;
                }
            }
        }
        /// <summary>
        /// Uses the same lookup as UpdateAssignedCheckLocation but also copies AreaId, so the
        /// check's area follows its assigned location.
        /// </summary>
        public static void UpdateAssignedCheckLocationArea(this ICacheManager cacheManager, WebOrderingCheck check)
        {
            if (check.LocationId != Guid.Empty)
            {
                Location location = cacheManager.Locations
                    .Where(tableLocation => tableLocation.LocationId.Equals(check.LocationId))
                    .FirstOrDefault();
                if (location != null)
                {
                    check.AreaId = location.AreaId;
                    check.LocationNumber = location.TableNumber;
                }
            }
        }

        /// <summary>
        /// The server is looked up from sourceCheck, but the location is looked up from
        /// destinationCheck.LocationId, so that id must already be set on the destination before
        /// this call.
        /// </summary>
        public static void MapNotificationProperties(this ICacheManager cacheManager, Check sourceCheck, WebOrderingCheck destinationCheck)
        {
            var serverId = sourceCheck.ServerId;
            var user = cacheManager.Users.FirstOrDefault(u => u.UserId == serverId);
            // An unknown ServerId writes null into ServerName, overwriting any earlier value.
            destinationCheck.ServerName = user?.FullName;
            var locationId = destinationCheck.LocationId;
            var location = cacheManager.Locations.FirstOrDefault(o => o.LocationId == locationId);
            destinationCheck.TableName = location?.Name;
            // Null and empty collections are skipped here and in every block below.
            if (destinationCheck.Adjustments != null && destinationCheck.Adjustments.Any())
            {
                foreach (var adjustment in destinationCheck.Adjustments)
                {
                    adjustment.AdjustmentReasonName = cacheManager.CALSAVOJson.CacheData.AdjustmentReasons.GetItemByAdjustmentReasonId(adjustment.AdjustmentReasonId)?.Description;
                }
            }

            if (destinationCheck.Payments != null && destinationCheck.Payments.Any())
            {
                foreach (var payment in destinationCheck.Payments)
                {
                    // Only credit-card payments look up a configured payment option name. Every
                    // other type gets the enum member's name from ToString.
                    if (payment.PaymentType == PaymentType.CreditCard)
                    {
                        payment.PaymentName = cacheManager.CALSAVOJson.CacheData.PaymentOptions.GetItemByPaymentOptionId(payment.PaymentOptionId)?.Name;
                    }
                    else
                    {
                        payment.PaymentName = payment.PaymentType.ToString();
                    }
                }
            }

            if (destinationCheck.OrderItems != null && destinationCheck.OrderItems.Any())
            {
                var orderItemList = destinationCheck.OrderItems;
                // Order items are processed concurrently, and Parallel.ForEach returns only after
                // every item has been handled.
                Parallel.ForEach(orderItemList, oi =>
                {
                    if (oi.Components != null && oi.Components.Any())
                    {
                        foreach (var component in oi.Components)
                        {
                            var componentId = component.ComponentId;
                            // ComponentId is nullable. A component without an id keeps its name,
                            // and its serving options are not resolved either.
                            if (componentId != null)
                            {
                                component.ComponentName = cacheManager.CALSAVOJson.CacheData.Components.GetItemByComponentId((Guid)componentId)?.Name;
                                if (component.ServingOptions != null && component.ServingOptions.Any())
                                {
                                    foreach (var servingOption in component.ServingOptions)
                                    {
                                        var servingOptionId = servingOption.ServingOptionId;
                                        if (servingOptionId != null)
                                        {
                                            servingOption.ServingOptionName = cacheManager.CALSAVOJson.CacheData.ServingOptions.GetItemByServingOptionId((Guid)servingOptionId)?.Name;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Serving options attached directly to the item are resolved the same way as
                    // those under components.
                    if (oi.ServingOptions != null && oi.ServingOptions.Any())
                    {
                        foreach (var servingOption in oi.ServingOptions)
                        {
                            var servingOptionId = servingOption.ServingOptionId;

                            if (servingOptionId != null)
                            {
                                servingOption.ServingOptionName = cacheManager.CALSAVOJson.CacheData.ServingOptions.GetItemByServingOptionId((Guid)servingOptionId)?.Name;
                            }
                        }
                    }

                    if (oi.Adjustments != null && oi.Adjustments.Any())
                    {
                        foreach (var adjustment in oi.Adjustments)
                        {
                            adjustment.AdjustmentReasonName = cacheManager.CALSAVOJson.CacheData.AdjustmentReasons.GetItemByAdjustmentReasonId(adjustment.AdjustmentReasonId)?.Description;
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Uses the same naming rule as the payment loop in MapNotificationProperties. For a credit
        /// card whose option is not in the cache, name is reassigned to null, so the result is null
        /// rather than String.Empty.
        /// </summary>
        public static string MapPaymentNameProperty(this ICacheManager cacheManager, Payment sourcePayment)
        {
            var name = String.Empty;
            if (sourcePayment.PaymentType == PaymentType.CreditCard)
            {
                var paymentOption = cacheManager.CALSAVOJson.CacheData.PaymentOptions.GetItemByPaymentOptionId(sourcePayment.PaymentOptionId);
                name = paymentOption?.Name;
            }
            else
            {
                name = sourcePayment.PaymentType.ToString();
            }

            return name;
        }

        public static void MapAdjustmentNameProperty(this ICacheManager cacheManager, OrderAdjustment sourcePayment, WebOrderingAdjustment destinationAdjustment)
        {
            // Takes the reason id from the source adjustment and writes its description, or null
            // if the reason is unknown, onto the destination.
            destinationAdjustment.AdjustmentReasonName = cacheManager.CALSAVOJson.CacheData.AdjustmentReasons.GetItemByAdjustmentReasonId(sourcePayment.AdjustmentReasonId)?.Description;
        }
    }
}
