using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using log4net;
using DataPoint = CyvoFen.Core.DTO.Reporting.Shared.DataPoint;
using CyvoFen.Core.Localization;

using CyvoFen.Core.DTO.Reporting.Dsr;
using CyvoFen.Core.DTO.Reporting.Payments;
using CyvoFen.Core.DTO.Reporting.Sales; 
using CyvoFen.Reporting.BI.DTO.Sales.Adjustments;
using CyvoFen.Reporting.BI.DTO.Sales.Checks;
using CyvoFen.Reporting.BI.DTO.Sales.OrderItems;
using CyvoFen.Reporting.BI.DTO.Sales.Orders;
using CyvoFen.Reporting.BI.DTO.Sales.Payments;

namespace CyvoFen.Reporting.Domain.ReportBuilder
{
    /// <summary>
    /// The generate data points.
    /// </summary>
    public static class Shared
    {
        #region Static Fields

        /// <summary>
        /// The log.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The calculate percentage.
        /// </summary>
        /// <param name="total">
        /// The part A.
        /// </param>
        /// <param name="amount">
        /// The part B.
        /// </param>
        /// <returns>
        /// The <see cref="decimal"/>.
        /// </returns>
        public static decimal CalculatePercentage(decimal total, decimal amount)
        {
            // A zero total returns 0 instead of dividing by zero.
            if (total == 0)
            {
                return 0.0m;
            }

            // Returns a fraction rounded to two places, not a value times 100; for example 1 of 3
            // gives 0.33. Math.Round on decimal uses banker's rounding, so 0.125 gives 0.12.
            return Math.Round(amount / total, 2);
        }




        #region GenerateItems

        /// <summary>
        /// The generate category sales data point.
        /// </summary>
        /// <param name="categoryId">
        /// The category id.
        /// </param>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="percentage">
        /// The percentage.
        /// </param>
        /// <param name="netPercentage">
        /// The net percentage.
        /// </param>
        /// <param name="netSales">
        /// The net Sales.
        /// </param>
        /// <param name="comps">
        /// The comps.
        /// </param>
        /// <param name="discounts">
        /// The discounts.
        /// </param>
        /// <param name="voids">
        /// The voids.
        /// </param>
        /// <param name="quantity">
        /// The quantity.
        /// </param>
        /// <returns>
        /// The <see cref="CategorySalesDataPoint"/>.
        /// </returns>
        public static CategorySalesDataPoint GenerateCategorySalesDataPoint(
            Guid categoryId, 
            string title, 
            decimal value, 
            decimal percentage, 
            decimal netPercentage, 
            decimal netSales, 
            decimal comps, 
            decimal discounts,
            decimal voids,
            double quantity)
        {
            // The key is the category id in string form, so two points for the same category share
            // a key.
            var item = new CategorySalesDataPoint
                       {
                           Key = categoryId.ToString(), 
                           CategoryId = categoryId, 
                           Title = title, 
                           Value = value, 
                           Percentage = percentage, 
                           NetPercentage = netPercentage, 
                           NetSales = netSales, 
                           Comps = comps, 
                           Discounts = discounts, 
                           Voids = voids, 
                           Quantity = quantity
                       };

            return item;
        }

        /// <summary>
        /// The generate dsr data point.
        /// </summary>
        /// <param name="dataPointType">
        /// The data point type.
        /// </param>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// The <see cref="DsrDataPoint"/>.
        /// </returns>
        public static DsrDataPoint GenerateDsrDataPoint(DsrDataPointType dataPointType, string title, decimal value)
        {
            // The key is the data point type name, so points of the same type share a key.
            var item = new DsrDataPoint
                       {
                           DataPointType = dataPointType, 
                           Title = title, 
                           Value = value, 
                           Key = dataPointType.ToString()
                       };

            return item;
        }


        /// <summary>
        /// The generate dsr data point.
        /// </summary>
        /// <param name="dataPointType">
        /// The data point type.
        /// </param>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="quantity">
        /// The quantity.
        /// </param>
        /// <returns>
        /// The <see cref="DsrDataPoint"/>.
        /// </returns>
        public static DsrDataPoint GenerateDsrDataPoint(
            DsrDataPointType dataPointType, string title, decimal value, double quantity)
        {
            // A negative quantity is stored as 0.
            var item = new DsrDataPoint
                       {
                           DataPointType = dataPointType, 
                           Title = title, 
                           Value = value, 
                           Key = dataPointType.ToString(), 
                           Quantity = quantity >= 0 ? quantity : 0
                       };

            return item;
        }

        /// <summary>
        /// The generate dsr data point.
        /// </summary>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <param name="dataPointType">
        /// The data point type.
        /// </param>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// The <see cref="DsrDataPoint"/>.
        /// </returns>
        public static DsrDataPoint GenerateDsrDataPoint(
            string key, DsrDataPointType dataPointType, string title, decimal value)
        {
            // Takes the key from the caller, for cases where several points share a type.
            var item = new DsrDataPoint
                       {
                           DataPointType = dataPointType, 
                           Title = title, 
                           Value = value, 
                           Key = key
                       };

            return item;
        }

        /// <summary>
        /// The generate data point.
        /// </summary>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// The <see cref="DataPoint"/>.
        /// </returns>
        public static DataPoint GenerateDataPoint(string title, decimal value)
        {
            var dataPoint = new DataPoint
                          {
                              Title = title, 
                              Value = value
                          };
            return dataPoint;
        }

        /// <summary>
        /// The generate data point.
        /// </summary>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="quantity">
        /// The quantity.
        /// </param>
        /// <returns>
        /// The <see cref="DataPoint"/>.
        /// </returns>
        public static DataPoint GenerateDataPoint(string key, string title, decimal value, double quantity)
        {
            var dataPoint = new DataPoint
                          {
                              Key = key, 
                              Title = title, 
                              Value = value, 
                              Quantity = quantity
                          };
            return dataPoint;
        }

        /// <summary>
        /// The generate media data point.
        /// </summary>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="quantity">
        /// The quantity.
        /// </param>
        /// <param name="chargedTips">
        /// The charged tips.
        /// </param>
        /// <returns>
        /// The <see cref="MediaDataPoint"/>.
        /// </returns>
        public static MediaDataPoint GenerateMediaDataPoint(
            string key, string title, decimal value, double quantity, decimal chargedTips)
        {
            var dataPoint = new MediaDataPoint
            {
                Key = key,
                Title = title,
                Value = value,
                Quantity = quantity,
                ChargedTips = chargedTips
            };
            return dataPoint;
        }



        /// <summary>
        /// The generate category sale data.
        /// </summary>
        /// <param name="categoryId">
        /// The category id.
        /// </param>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="percentage">
        /// The percentage.
        /// </param>
        /// <returns>
        /// The <see cref="CategorySalesData"/>.
        /// </returns>
        public static CategorySalesData GenerateCategorySaleData(
            Guid categoryId, string title, decimal value, decimal percentage)
        {
            var item = new CategorySalesData
                       {
                           CategoryId = categoryId, 
                           Title = title, 
                           Value = value, 
                           Percentage = percentage
                       };

            return item;
        }        


        /// <summary>
        /// The order item sales is not in gross sales.
        /// </summary>
        /// <param name="adjustmentsIdsNotInGross">
        /// The adjustments ids not in gross.
        /// </param>
        /// <param name="oi">
        /// The oi.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool OrderItemSalesIsNotInGrossSales(
            IReadOnlyCollection<Guid> adjustmentsIdsNotInGross, OrderItem oi)
        {
            // A null adjustment list means the item counts in gross sales; one matching adjustment
            // is enough to exclude it.
            return oi.OrderItemAdjustments != null
                   && oi.OrderItemAdjustments.Any(oia => adjustmentsIdsNotInGross.Contains(oia.AdjustmentReasonId));
        }

        /// <summary>
        /// The generate item sale.
        /// </summary>
        /// <param name="menuItemId">
        /// The menu item id.
        /// </param>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <param name="categoryTitle">
        /// The category Title.
        /// </param>
        /// <param name="price">
        /// The price.
        /// </param>
        /// <param name="count">
        /// The count.
        /// </param>
        /// <param name="refundCount">
        /// The refund Count.
        /// </param>
        /// <param name="percentage">
        /// The percentage.
        /// </param>
        /// <returns>
        /// The <see cref="ItemSale"/>.
        /// </returns>
        public static ItemSale GenerateItemSale(
            Guid menuItemId, string title, string categoryTitle, decimal price, decimal count, decimal refundCount, decimal percentage)
        {
            // The stored count is net of refunds: sold minus refunded, which can be negative.
            var item = new ItemSale
                       {
                           Name = title, 
                           ItemCategory = categoryTitle,
                           Price = price, 
                           Count = count - refundCount, 
                           Percentage = percentage
                       };

            return item;
        }

        /*
         The percentage of menu item component amounts for different placement locations
         */
        /// <summary>
        /// The get component portion amount.
        /// </summary>
        /// <param name="orderItemComponent">
        /// The order Item Component.
        /// </param>
        /// <returns>
        /// The <see cref="decimal"/>.
        /// </returns>
        public static decimal GetComponentPortionAmount(OrderItemComponent orderItemComponent)
        {
            // Placements not listed, including any not yet covered, count as a whole portion.
            decimal percentOfMenuItemComponent;
            if (orderItemComponent.PlacementLocation == PlacementLocationTag.Whole)
            {
                percentOfMenuItemComponent = 1.0m;
            }
            else if (orderItemComponent.PlacementLocation == PlacementLocationTag.LeftHalf
                     || orderItemComponent.PlacementLocation == PlacementLocationTag.RightHalf)
            {
                percentOfMenuItemComponent = 0.5m;
            }
            else if (orderItemComponent.PlacementLocation == PlacementLocationTag.LeftQuarter
                     || orderItemComponent.PlacementLocation == PlacementLocationTag.LeftTopQuarter
                     || orderItemComponent.PlacementLocation == PlacementLocationTag.RightBottomQuarter
                     || orderItemComponent.PlacementLocation == PlacementLocationTag.RightQuarter)
            {
                percentOfMenuItemComponent = 0.25m;
            }
            else
            {
                percentOfMenuItemComponent = 1.0m;
            }

            return percentOfMenuItemComponent;
        }

        /// <summary>
        /// The get owner user names.
        /// </summary>
        /// <param name="ownerIds">
        /// The owner ids.
        /// </param>
        /// <param name="userNamesById">
        /// The user names by id.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        internal static string GetOwnerUserNames(List<Guid> ownerIds, IReadOnlyDictionary<Guid, string> userNamesById)
        {
            try
            {
                string ownerUserName;
                // Owner ids with no known name are skipped; if none resolve, the guest label is
                // used instead.
                var ownersUserNames = ownerIds.Where(ownerId => userNamesById.ContainsKey(ownerId)).Select(ownerId => userNamesById[ownerId]).ToList();
                if (ownersUserNames.Any())
                {
                    // Names are sorted and each followed by ", ", and the trailing separator is
                    // cut below; for example B and A give "A, B".
                    ownerUserName = ownersUserNames.OrderBy(o => o).Aggregate(
                        string.Empty, (current, userName) => current + userName + ", ");
                    if (ownerUserName.Length >= 2)
                    {
                        // The Math.Min always picks Length - 2, so this just strips the last two
                        // characters.
                        ownerUserName = ownerUserName.Substring(
                            0, Math.Min(ownerUserName.Length - 2, ownerUserName.Length));
                    }
                }
                else
                {
                    ownerUserName = GeneralResource.GUEST;
                }

                return ownerUserName;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// The get locations.
        /// </summary>
        /// <param name="locationIds">
        /// The location ids.
        /// </param>
        /// <param name="locationNamesById">
        /// The location names by id.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public static string GetLocationNames(List<Guid> locationIds, IReadOnlyDictionary<Guid, string> locationNamesById)
        {
            try
            {
                // Every location id must have a name; a missing one throws KeyNotFoundException,
                // which is logged and rethrown.
                var locationNames = locationIds.Select(locationId => locationNamesById[locationId]).ToList();
                var joinedLocationNames = locationNames.OrderBy(o => o).Aggregate(
                    string.Empty, (current, locationName) => current + locationName + ", ");
                // An empty id list yields an empty string, which is shorter than 2 and returned as
                // is.
                if (joinedLocationNames.Length >= 2)
                {
                    joinedLocationNames = joinedLocationNames.Substring(0, Math.Min(joinedLocationNames.Length - 2, joinedLocationNames.Length));
                }

                return joinedLocationNames;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }


        /// <summary>
        /// The populate user info.
        /// </summary>
        /// <param name="basePayment">
        /// The base payment.
        /// </param>
        /// <param name="userInfo">
        /// The user info.
        /// </param>
        /// <param name="userNamesById">
        /// The user names by id.
        /// </param>
        /// <param name="userKeyCodesById">
        /// The user key codes by id.
        /// </param>
        public static void PopulateUserInfo(
            IBasePayment basePayment, 
            CyvoFen.Core.DTO.Reporting.User.IUserInfo userInfo, 
            IReadOnlyDictionary<Guid, string> userNamesById, 
            IReadOnlyDictionary<Guid, string> userKeyCodesById)
        {
            try
            {
                // An empty Guid and a null id are told apart: empty gives the unknown label, null
                // gives the guest label. In both cases userInfo.UserId is left unchanged.
                if (basePayment.UserId == Guid.Empty)
                {
                    userInfo.UserName = Resource.UNKNOWN;
                    userInfo.UserKeyCode = string.Empty;
                    Log.DebugFormat("UserId is empty for paymentId={0}", basePayment.PaymentId);
                }
                else if (basePayment.UserId == null)
                {
                    userInfo.UserName = Resource.GUEST;
                    userInfo.UserKeyCode = string.Empty;
                    Log.DebugFormat("UserId is null for paymentId={0}", basePayment.PaymentId);
                }
                else
                {
                    // An id missing from either dictionary gets the unknown label for that field
                    // alone, so name and key code can resolve independently.
                    userInfo.UserName = !userNamesById.ContainsKey(basePayment.UserId.Value)
                                            ? Resource.UNKNOWN
                                            : userNamesById[basePayment.UserId.Value];
                    userInfo.UserKeyCode = !userKeyCodesById.ContainsKey(basePayment.UserId.Value)
                                               ? Resource.UNKNOWN
                                               : userKeyCodesById[basePayment.UserId.Value];
                    userInfo.UserId = basePayment.UserId.Value;

                    // The format arguments are ordered paymentId then userId, matched by the
                    // placeholder indexes.
                    Log.DebugFormat(
                        "UserId was resolved for userId={1}, paymentId={0}", basePayment.PaymentId, basePayment.UserId);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }
        #endregion
        #endregion


        #region right

        /// <summary>
        /// Returns the last length characters; a null value instead gives a string of length zeros.
        /// </summary>
        public static string Right(this string value, int length)
        {
            if (value == null)
            {
                return new string('0', length);
            }

            // A length greater than the string's length makes the start index negative and throws
            // ArgumentOutOfRangeException.
            return value.Substring(value.Length - length);
        }
        #endregion
    }



}
