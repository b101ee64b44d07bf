/*
 * Turns sales, refund and paid-out checks into adjustment report rows, either one summary row per
 * adjustment reason or one detail row per order-item adjustment. Both entry points walk check →
 * order item → order adjustment and skip any level whose collection is null. PopulateAdjustment
 * fills the fields both row kinds share, and UpdateAdjustmentAmounts adds to the amounts, so a
 * summary row can keep growing. The six lookup dictionaries given to the constructor turn ids into
 * display text. Every method logs an exception and rethrows it unchanged.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using log4net;
using CyvoFen.Core.DTO.Reporting.Adjustments;
using CyvoFen.Core.Localization;
using CyvoFen.Reporting.BI.DTO.Sales.Adjustments;
using CyvoFen.Reporting.BI.DTO.Sales.Checks;

namespace CyvoFen.Reporting.Domain.ReportBuilder
{
	public class Adjustments
	{
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Each lookup is replaced by the constructor argument, so a null argument makes the later
		/// ContainsKey or TryGetValue calls throw.
		/// </summary>
		private readonly IReadOnlyDictionary<Guid, string> _adjustmentReasonDescriptionByAdjustmentReasonId = new Dictionary<Guid, string>();
		private readonly IReadOnlyDictionary<Guid, string> _adjustmentTypeNameByAdjustmentReasonId = new Dictionary<Guid, string>();
		private readonly IReadOnlyDictionary<Guid, string> _areaNamesByLocationId = new Dictionary<Guid, string>();
		private readonly IReadOnlyDictionary<Guid, string> _menuItemNamesById = new Dictionary<Guid, string>();
		private readonly IReadOnlyDictionary<Guid, string> _userNamesById = new Dictionary<Guid, string>();
		private readonly IReadOnlyDictionary<Guid, string> _keyCodesByUserId = new Dictionary<Guid, string>();

		public Adjustments(IReadOnlyDictionary<Guid, string> adjustmentReasonDescriptionByAdjustmentReasonId, IReadOnlyDictionary<Guid, string> adjustmentTypeNameByAdjustmentReasonId, IReadOnlyDictionary<Guid, string> areaNamesByLocationId, IReadOnlyDictionary<Guid, string> menuItemNamesById, IReadOnlyDictionary<Guid, string> userNamesById, IReadOnlyDictionary<Guid, string> keyCodesByUserId)
		{
			_adjustmentReasonDescriptionByAdjustmentReasonId = adjustmentReasonDescriptionByAdjustmentReasonId;
			_adjustmentTypeNameByAdjustmentReasonId = adjustmentTypeNameByAdjustmentReasonId;
			_areaNamesByLocationId = areaNamesByLocationId;
			_menuItemNamesById = menuItemNamesById;
			_userNamesById = userNamesById;
			_keyCodesByUserId = keyCodesByUserId;
		}

		/// <summary>
		/// Rows are keyed by AdjustmentReasonId: the first adjustment with a reason creates the row
		/// with its names and amounts, and each later one only adds its amounts. For example, three
		/// adjustments under one reason give one row holding the sum of all three. An empty check
		/// list returns an empty list.
		/// </summary>
		public List<Core.DTO.Reporting.Adjustments.Adjustment> GetAdjustments(DateTime startDate, DateTime endDate, List<Reporting.BI.DTO.Sales.Checks.Check> salesRefundAndPaidoutChecks)
		{
			Log.DebugFormat("method called");

			try
			{
				// Every row is stamped with startDate as its business date.
				var businessDate = startDate;

				var adjustmentsById = new Dictionary<Guid, Core.DTO.Reporting.Adjustments.Adjustment>();
				var adjustments = new List<Core.DTO.Reporting.Adjustments.Adjustment>();
				foreach (var check in salesRefundAndPaidoutChecks)
				{
					if (check.OrderItems != null)
					{
						foreach (var orderItem in check.OrderItems)
						{
							if (orderItem.OrderItemAdjustments != null)
							{
								foreach (var orderAdjustment in orderItem.OrderItemAdjustments)
								{
									if (!adjustmentsById.ContainsKey(orderAdjustment.AdjustmentReasonId))
									{
										var adjustment = new Core.DTO.Reporting.Adjustments.Adjustment();

										PopulateAdjustment(adjustment, businessDate, orderItem, orderAdjustment);

										adjustmentsById.Add(orderAdjustment.AdjustmentReasonId, adjustment);
									}
									else
									{
										UpdateAdjustmentAmounts(adjustmentsById[orderAdjustment.AdjustmentReasonId], orderItem, orderAdjustment);
									}
								}
							}
						}
					}
				}

				// The rows come from the dictionary's Values, so no ordering by reason or amount
				// is applied.
				adjustments.AddRange(adjustmentsById.Values);

				return adjustments;
			}
			catch (Exception exception)
			{
				Log.Error(exception);
				throw;
			}
		}

		/// <summary>
		/// Unlike GetAdjustments, nothing is merged here: each order adjustment gives its own row.
		/// Shared fields come from PopulateAdjustment and per-check fields from
		/// PopulateAdjustmentDetail.
		/// </summary>
		public List<AdjustmentDetail> GetAdjustmentDetails(DateTime startDate, DateTime endDate, List<Reporting.BI.DTO.Sales.Checks.Check> salesRefundAndPaidoutChecks)
		{
			Log.DebugFormat("method called");

			try
			{
				var businessDate = startDate;

				var adjustmentDetails = new List<AdjustmentDetail>();
				foreach (var check in salesRefundAndPaidoutChecks)
				{
					if (check.OrderItems != null)
					{
						foreach (var orderItem in check.OrderItems)
						{
							if (orderItem.OrderItemAdjustments != null)
							{
								foreach (var orderAdjustment in orderItem.OrderItemAdjustments)
								{
									var adjustmentDetail = new AdjustmentDetail();

									PopulateAdjustment(adjustmentDetail, businessDate, orderItem, orderAdjustment);
									PopulateAdjustmentDetail(adjustmentDetail, check, orderItem, orderAdjustment);

									adjustmentDetails.Add(adjustmentDetail);
								}
							}
						}
					}
				}

				return adjustmentDetails;
			}
			catch (Exception exception)
			{
				Log.Error(exception);
				throw;
			}
		}

		/// <summary>
		/// An id that is missing from either lookup shows as Resource.UNKNOWN rather than throwing.
		/// The amounts are added to whatever the row already holds, so this should run on a fresh
		/// row.
		/// </summary>
		public void PopulateAdjustment( IAdjustment adjustment, DateTime businessDate, Reporting.BI.DTO.Sales.OrderItems.OrderItem orderItem, OrderAdjustment orderAdjustment)
		{
			Log.DebugFormat("method called");

			try
			{
				adjustment.BusinessDate = businessDate;
				adjustment.AdjustmentReason = _adjustmentReasonDescriptionByAdjustmentReasonId.ContainsKey(orderAdjustment.AdjustmentReasonId) ? _adjustmentReasonDescriptionByAdjustmentReasonId[orderAdjustment.AdjustmentReasonId] : Resource.UNKNOWN;
				adjustment.AdjustmentType = _adjustmentTypeNameByAdjustmentReasonId.ContainsKey(orderAdjustment.AdjustmentReasonId) ? _adjustmentTypeNameByAdjustmentReasonId[orderAdjustment.AdjustmentReasonId] : Resource.UNKNOWN;
				UpdateAdjustmentAmounts(adjustment, orderItem, orderAdjustment);
			}
			catch (Exception exception)
			{
				Log.Error(exception);
				throw;
			}
		}

		/// <summary>
		/// Adds to the amounts and never sets them, which is what lets GetAdjustments build up
		/// totals for one reason across many calls.
		/// </summary>
		private void UpdateAdjustmentAmounts(IAdjustment adjustment, Reporting.BI.DTO.Sales.OrderItems.OrderItem orderItem, OrderAdjustment orderAdjustment)
		{
			try
			{
				// The test is on AdjustmentAmount, but the value added is
				// ExtendedAppliedAdjustmentAmount.
				if(orderAdjustment.AdjustmentAmount.HasValue)
				{
					adjustment.AdjustmentAmount += orderAdjustment.ExtendedAppliedAdjustmentAmount; 
				}

				var adjustmentType = string.Empty;
				// When the reason id is absent, TryGetValue leaves adjustmentType as null, so the
				// refund branch below is not taken.
				_adjustmentTypeNameByAdjustmentReasonId.TryGetValue(orderAdjustment.AdjustmentReasonId, out adjustmentType);
				// For refund-type reasons, the item value is added to both RefundAmount and
				// AdjustmentAmount. For example, ExtendedPrice 2.50 × Quantity 3 adds 7.50 to
				// each.
				if (adjustmentType == Resource.Refund)
				{
					adjustment.RefundAmount += Math.Round(orderItem.ExtendedPrice * orderItem.Quantity, 2);
					adjustment.AdjustmentAmount += Math.Round(orderItem.ExtendedPrice * orderItem.Quantity, 2);
				}
			}
			catch (Exception exception)
			{
				Log.Error(exception);
				throw;
			}
		}

		public void PopulateAdjustmentDetail(IAdjustmentDetail adjustmentDetail, Check check, Reporting.BI.DTO.Sales.OrderItems.OrderItem orderItem, OrderAdjustment orderAdjustment)
		{
			Log.DebugFormat("method called");

			try
			{
				// A check with no number leaves CheckNumber at whatever the row already holds.
				adjustmentDetail.Area = _areaNamesByLocationId.ContainsKey(check.SourceLocationId) ? _areaNamesByLocationId[check.SourceLocationId] : Resource.UNKNOWN;
				if (check.CheckNumber.HasValue)
				{
					adjustmentDetail.CheckNumber = check.CheckNumber.Value;
				}

				// A refund item's quantity goes to RefundQuantity and any other item's to
				// ItemQuantity, so each row fills only one of the two.
				if (orderItem.TransactionType == Reporting.BI.DTO.Sales.Orders.OrderTransactionType.Refund)
				{
					adjustmentDetail.RefundQuantity = orderItem.Quantity;
				}
				else
				{
					adjustmentDetail.ItemQuantity = orderItem.Quantity;
				}

				adjustmentDetail.ItemName = _menuItemNamesById.ContainsKey(orderItem.MenuItemId) ? _menuItemNamesById[orderItem.MenuItemId] : Resource.UNKNOWN;
				// Uses the unit Price, not ExtendedPrice, rounded to two decimals. For example,
				// 1.25 × 4 gives 5.00.
				adjustmentDetail.ItemPrice = Math.Round(orderItem.Price * orderItem.Quantity, 2);
				adjustmentDetail.UserId = orderAdjustment.UserId;
				adjustmentDetail.UserKeyCode = _keyCodesByUserId.ContainsKey(orderAdjustment.UserId) ? _keyCodesByUserId[orderAdjustment.UserId] : string.Empty;

				// If the user is not in the lookup, an empty UserId is shown as Resource.GUEST and
				// any other unknown id as an empty name.
				var userName = orderAdjustment.UserId == Guid.Empty ? Resource.GUEST : string.Empty;
				adjustmentDetail.UserName = _userNamesById.ContainsKey(orderAdjustment.UserId) ? _userNamesById[orderAdjustment.UserId] : userName;
			}
			catch (Exception exception)
			{
				Log.Error(exception);
				throw;
			}
		}
	}
}
