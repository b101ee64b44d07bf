/*
 * Removes check-level and item-level adjustments from an order, and handles loyalty rewards,
 * coupon checks and program or coupon redemptions for the partial OrderService. Every removal path
 * goes through RemoveOrderItemAdjustment. The results are then combined with gratuity data from
 * _orderManager. The check and order tax figures (Tax, TaxOwed, TaxForgiven, Taxes) are read
 * through _sessionManager only after the removal and gratuity calls have run. The reward and
 * redemption methods log the call, run the session, device or argument validators, and delegate to
 * _orderManager. The redemption methods then attach per-check tax data through
 * GetCheckTaxInfoToResponse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Audit.WCF;
using Renrotec.Common.Session;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.DataCards.Loyalty;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.OrderManagement;
using Renrotec.OrderManagement.Data;
using Renrotec.SessionManagement;
using Renrotec.WebServices.Data;
using Renrotec.WebServices.Performance;
using Renrotec.WebServices.ValidationHandlers;
using Renrotec.WebServices.WCF;
using log4net;

namespace Renrotec.WebServices
{
	public partial class OrderService : IOrderService
	{
		#region RemoveCheckAdjustment
		///<summary>
		/// Remove check adjustment and it's children adjustments and also recalculate  autogratuityl
		///</summary>
		///<returns>List of orderItemAdjustmentResponse and autogratuity</returns>
		[AuditBehavior]
		[ApiValidation("sessionId", typeof(SessionValidator))]
		[ApiValidation("deviceId", typeof(DeviceValidator))]
		public async Task<Object> RemoveCheckAdjustment(Guid sessionId, Guid deviceId, Guid checkId, Guid checkAdjustmentId)
		{
			Log.DebugFormat("RemoveOrderItemAdjustment called:  SessionId = {0}, CheckId = {1}, AdjustmentId = {2}", sessionId, checkId, checkAdjustmentId);

			try
			{
				// Three cases return null without logging or throwing: an unknown check, a check
				// with no CheckAdjustments list, and an adjustment id that is not on the check.
				// The caller cannot tell these cases apart from the result.
				var check = GetCheck(sessionId, checkId);
				if (check == null)
					return null;
				if (check.CheckAdjustments == null)
					return null;

				// The adjustment is matched by AdjustmentId. If the id appears more than once, the
				// first match is used.
				OrderAdjustment checkAdjustment = check.CheckAdjustments.FirstOrDefault(o => o.AdjustmentId == checkAdjustmentId);
				if (checkAdjustment == null)
					return null;


				// Keeps only order items that have adjustments. From each one it takes the first
				// adjustment whose ParentAdjustmentId is this check adjustment's id, and drops
				// items with no such child. Example: three items, two of which carry a child of
				// this adjustment, give a list of two.
				var orderItemAdjustments =
					check.OrderItems.Where(orderItem => orderItem.OrderItemAdjustments != null && orderItem.OrderItemAdjustments.Any()).Select(
						orderItem => orderItem.OrderItemAdjustments.FirstOrDefault(o => o.ParentAdjustmentId == checkAdjustment.AdjustmentId))
										   .Where(orderItemAdjustment => orderItemAdjustment != null)
										   .ToList();

				List<RemoveOrderItemAdjustmentResponse> removeOrderItemAdjustmentsResponse = new List<RemoveOrderItemAdjustmentResponse>();

				// Only the first collected child adjustment is passed to
				// RemoveOrderItemAdjustment, and the list it returns becomes the response list.
				// With no children the list stays empty, and auto gratuity is still recalculated
				// for this check next.
				if (orderItemAdjustments.Any())
				{
					removeOrderItemAdjustmentsResponse =
						await RemoveOrderItemAdjustment(sessionId, deviceId, orderItemAdjustments.FirstOrDefault()).ConfigureAwait(false);
				}


				//Add Auto gratuity for checks
				_orderManager.AddAutoGratuityToChecks(_sessionManager.GetUserSession(sessionId), deviceId, new List<Guid>() { check.CheckId });
				// Create a transaction response object for the response
				RemoveCheckAdjustmentResponse response = new RemoveCheckAdjustmentResponse()
																	{
																		RemoveOrderItemAdjustmentResponses =
																			removeOrderItemAdjustmentsResponse,
																		CheckId = checkId,
																		AdjustmentId = checkAdjustmentId
																	};



				// The check is fetched again here instead of reusing the earlier variable, so the
				// tax values are read after the removal and gratuity calls. If the check is no
				// longer found, the CheckTaxResponse fields are left as the response object
				// created them.
				var updatedCheck = _sessionManager.GetCheckById(sessionId, checkId);
				// Get the tax info (tax, taxForgiven, taxOwed)
				if (updatedCheck != null)
				{
					response.CheckTaxResponse.CheckId = updatedCheck.CheckId;
					response.CheckTaxResponse.Tax = updatedCheck.Tax;
					response.CheckTaxResponse.TaxOwed = updatedCheck.TaxOwed;
					response.CheckTaxResponse.TaxForgiven = updatedCheck.TaxForgiven;
					response.CheckTaxResponse.Taxes.AddRange(updatedCheck.Taxes);
				}
				// Build and set the grand total amount
				var session = _sessionManager.GetUserSession(sessionId);
				// The session is used without a null check. If GetUserSession returns null, the
				// resulting exception reaches the catch below.
				if (session.Order != null)
				{
					response.OrderTaxResponse.Tax = session.Order.Tax;
					response.OrderTaxResponse.TaxOwed = session.Order.TaxOwed;
					response.OrderTaxResponse.TaxForgiven = session.Order.TaxForgiven;
					response.OrderTaxResponse.Taxes.AddRange(session.Order.Taxes);
				}
				return response;
			}
			catch (Exception ex)
			{
				// Every exception is logged and then rethrown with a bare throw, which keeps the
				// original stack trace. The null-return paths above never reach this handler.
				Log.Error(ex);
				throw;
			}
		}

		#endregion


		#region RemoveOrderItemAdjustments
		/// <summary>
		/// Remove a list of orderitem adjustments from the order
		/// </summary>
		/// <returns>List of orderItemAdjustmentResponse and autogratuity</returns>
		public async Task<List<RemoveOrderItemAdjustmentResponse>>
			RemoveOrderItemAdjustments(Guid sessionId, Guid deviceId, List<OrderAdjustment> adjustments)
		{
			// Removes the adjustments one at a time, awaiting each before starting the next, and
			// flattens the returned lists in input order. An empty list gives an empty result.
			// This method does no tax or gratuity recalculation.
			var results = new List<RemoveOrderItemAdjustmentResponse>();
			foreach (var adj in adjustments)
			{
				results.AddRange((await RemoveOrderItemAdjustment(sessionId, deviceId, adj).ConfigureAwait(false)).ToArray());
			}
			return results;
		}
		#endregion

		#region RemoveOrderItemAdjustmentRecalculation
		/// <summary>
		/// Remove order level adjustment from the order and recalculate tax and autogratuity
		/// </summary>
		public async Task<RemoveOrderItemAdjustmentRecalculationResponse> RemoveOrderItemAdjustmentRecalculation(Guid sessionId, Guid deviceId, OrderAdjustment adjustment)
		{
			var response = new RemoveOrderItemAdjustmentRecalculationResponse();
			// The removal is awaited before gratuity responses are requested, so the gratuity step
			// runs after the adjustment has been removed. The gratuity call gets its session
			// through RenrotecServices.SessionMgr rather than _sessionManager.
			response.RemoveOrderItemAdjustmentResponses = await RemoveOrderItemAdjustment(sessionId, deviceId, adjustment).ConfigureAwait(false);
			response.GratuityResponses = _orderManager.GetGratuityResponsesForAdjustments(RenrotecServices.SessionMgr.GetUserSession(sessionId), deviceId, new List<OrderAdjustment> { adjustment });

			// Tax data is gathered only for the check named by the adjustment's CheckId. If that
			// check is not found, CheckTaxResponses gets no entry.
			var check = _sessionManager.GetCheckById(sessionId, adjustment.CheckId);
			if (check != null)
			{
				var checkTaxResponse = new CheckTaxResponse()
				{
					CheckId = check.CheckId,
					Tax = check.Tax,
					TaxOwed = check.TaxOwed,
					TaxForgiven = check.TaxForgiven,
				};
				checkTaxResponse.Taxes.AddRange(check.Taxes);
				response.CheckTaxResponses.Add(checkTaxResponse);
			}
			// Build and set the grand total amount
			var session = _sessionManager.GetUserSession(sessionId);
			// The order-level tax totals are copied only when the session holds an order.
			// Otherwise OrderTaxResponse keeps its initial values.
			if (session.Order != null)
			{
				response.OrderTaxResponse.Tax = session.Order.Tax;
				response.OrderTaxResponse.TaxOwed = session.Order.TaxOwed;
				response.OrderTaxResponse.TaxForgiven = session.Order.TaxForgiven;
				response.OrderTaxResponse.Taxes.AddRange(session.Order.Taxes);
			}
			return response;
		}
		#endregion


		#region RemoveOrderItemAdjustmentsRecalculation
		/// <summary>
		///Remove a list of orderitem adjustments from the order and orderlevel adjustments and recalculate tax and autogratuity
		/// </summary>
		[AuditBehavior]
		public async Task<RemoveOrderItemAdjustmentRecalculationResponse> RemoveOrderItemAdjustmentsRecalculation(System.Guid sessionId, System.Guid deviceId, System.Collections.Generic.List<OrderAdjustment> adjustments)
		{
			var removeResponse = new List<RemoveOrderItemAdjustmentResponse>();
			// The removals run sequentially, and their responses are concatenated in adjustment
			// order before gratuity is computed once for the whole list.
			foreach (var adjustment in adjustments)
			{
				removeResponse.AddRange((await RemoveOrderItemAdjustment(sessionId, deviceId, adjustment).ConfigureAwait(false)).ToArray());
			}
			var response = new RemoveOrderItemAdjustmentRecalculationResponse
			{
				RemoveOrderItemAdjustmentResponses = removeResponse,
				GratuityResponses = _orderManager.GetGratuityResponsesForAdjustments(RenrotecServices.SessionMgr.GetUserSession(sessionId), deviceId, adjustments)
			};

			// Builds a list of distinct check ids in first-seen order, so each affected check
			// appears once in CheckTaxResponses. Example: adjustments on checks A, B, A give [A,
			// B] and two tax entries.
			var checkIds = new List<Guid>();
			foreach (var orderAdjustment in adjustments)
			{
				if (!checkIds.Contains(orderAdjustment.CheckId))
					checkIds.Add(orderAdjustment.CheckId);
			}
			foreach (var checkId in checkIds)
			{
				var check = _sessionManager.GetCheckById(sessionId, checkId);
				// Checks that can no longer be found are skipped without error, so
				// CheckTaxResponses can have fewer entries than checkIds.
				if (check == null)
					continue;
				var checkTaxResponse = new CheckTaxResponse()
				{
					CheckId = check.CheckId,
					Tax = check.Tax,
					TaxOwed = check.TaxOwed,
					TaxForgiven = check.TaxForgiven,
				};
				checkTaxResponse.Taxes.AddRange(check.Taxes);
				response.CheckTaxResponses.Add(checkTaxResponse);
			}

			// Build and set the grand total amount
			var session = _sessionManager.GetUserSession(sessionId);
			if (session.Order != null)
			{
				response.OrderTaxResponse.Tax = session.Order.Tax;
				response.OrderTaxResponse.TaxOwed = session.Order.TaxOwed;
				response.OrderTaxResponse.TaxForgiven = session.Order.TaxForgiven;
				response.OrderTaxResponse.Taxes.AddRange(session.Order.Taxes);
			}
			return response;
		}
		#endregion

		#region Loyalty


		public LoyaltyTransactionResponse AddRewardByEncryptedTrackData(Guid sessionId, Guid userId, Guid deviceId, Guid programId,
														PaymentCard paymentCard, decimal amount)
		{
			Log.DebugFormat("AddRewardByEncryptedTrackData called:  SessionId = {0}, DeviceID = {1}, ProgramId = {2}, Amount={3}", sessionId, deviceId, programId, amount);
			// The session and device are validated, with the throw option set, before the order
			// manager is called, so an invalid session or device stops the request here.
			Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId, true);
			return _orderManager.AddRewardByEncryptedTrackData(sessionId, userId, deviceId, programId, paymentCard, amount);
		}

		public LoyaltyTransactionResponse AddReward(Guid sessionId, Guid userId, Guid deviceId, Guid programId,
														string cardNumber, decimal amount)
		{
			Log.DebugFormat("AddReward called:  SessionId = {0}, DeviceID = {1}, ProgramId = {2}, Amount={3}", sessionId, deviceId, programId, amount);
			Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId, true);
			return _orderManager.AddReward(sessionId, userId, deviceId, programId, cardNumber, amount);

		}

		/// <summary>
		/// This variant has no session. It validates only the device and passes Guid.Empty as the
		/// session id to the same order manager method as the session-based overload.
		/// </summary>
		public LoyaltyTransactionResponse AddRewardByEncryptedTrackData2(Guid userId, Guid deviceId, Guid programId,
														PaymentCard paymentCard, decimal amount)
		{
			Log.DebugFormat("AddRewardByEncryptedTrackData2 called:  DeviceID = {0}, ProgramId = {1}, Amount={2}", deviceId, programId, amount);
			Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
			return _orderManager.AddRewardByEncryptedTrackData(Guid.Empty, userId, deviceId, programId, paymentCard, amount);
		}

		/// <summary>
		/// Same pattern as AddReward, but device-only: a device check, then Guid.Empty as the
		/// session id.
		/// </summary>
		public LoyaltyTransactionResponse AddReward2(Guid userId, Guid deviceId, Guid programId, string cardNumber,
													 decimal amount)
		{
			Log.DebugFormat("AddReward2 called:  DeviceID = {0}, ProgramId = {1}, Amount={2}", deviceId, programId, amount);
			Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
			return _orderManager.AddReward(Guid.Empty, userId, deviceId, programId, cardNumber, amount);
		}

		/// <summary>
		/// No validator is called before delegating, and the session id passed on is Guid.Empty.
		/// </summary>
		public CouponUsage ValidateCouponUsage(Guid userId, Guid deviceId, string couponCode)
		{
			Log.DebugFormat("ValidateCouponUsage called:  DeviceID = {0}, Coupon Code={1}", deviceId, couponCode);
			return _orderManager.ValidateCouponUsage(Guid.Empty, userId, deviceId, couponCode);
		}


		public RedeemProgramAdjustmentResponse RedeemOrderItemProgramAdjustmentByCustomerId(Guid sessionId, Guid userId, Guid deviceId,
								List<OrderAdjustment> adjustments, Guid customerId, bool isCombo)
		{
			// The log line builds a comma-joined list of AdjustmentReasonId values. A null
			// adjustments list would therefore throw here, before any validation runs.
			Log.DebugFormat("RedeemOrderItemProgramAdjustmentByCustomerId called:  SessionId = {0}, DeviceID = {1}, adjustmentReasonId = {2} customerId={3}",
				sessionId, deviceId, string.Join(", ", adjustments.Select(oi => oi.AdjustmentReasonId).ToArray()), customerId);
			Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId, true);

			// Runs after the session/device validation. It rejects an empty sessionId, userId or
			// customerId.
			ValidateArguments(sessionId, userId, customerId);
			RedeemProgramAdjustmentResponse response = new RedeemProgramAdjustmentResponse();
			List<RedeemProgramAdjustmentResponse> programEnrollments = new List<RedeemProgramAdjustmentResponse>();
			List<AddOrderItemAdjustmentResponse> addOrderItemAdjustmentResponses = new List<AddOrderItemAdjustmentResponse>();
			// The combo path makes a single order manager call. It uses the first adjustment as
			// the template, passes the OrderItemId of every adjustment, and takes tax data only
			// for that first adjustment's check. The other path redeems each adjustment separately
			// and takes tax data for every adjustment.
			if (isCombo)
			{
				// For an empty adjustments list, FirstOrDefault yields null, and that null is what
				// gets passed on.
				var singleProgramEnrollment = _orderManager.RedeemOrderItemsAsComboProgramAdjustmentByCustomerId(_orderManager.GetUserSession(sessionId),
					userId, deviceId, adjustments.FirstOrDefault(), adjustments.Select(a => a.OrderItemId).ToList(), customerId);
				programEnrollments.Add(singleProgramEnrollment);
				addOrderItemAdjustmentResponses.AddRange(singleProgramEnrollment.AddOrderItemAdjustmentResponses);
				response.CheckTaxResponses = GetCheckTaxInfoToResponse(sessionId, new List<OrderAdjustment> { adjustments.FirstOrDefault() });
			}
			else
			{
				foreach (var orderAdjustment in adjustments)
				{
					var singleProgramEnrollment = _orderManager.RedeemOrderItemProgramAdjustmentByCustomerId(_orderManager.GetUserSession(sessionId),
						userId, deviceId, orderAdjustment, customerId);
					programEnrollments.Add(singleProgramEnrollment);
					addOrderItemAdjustmentResponses.AddRange(singleProgramEnrollment.AddOrderItemAdjustmentResponses);
				}
				response.CheckTaxResponses = GetCheckTaxInfoToResponse(sessionId, adjustments);
			}


			// Only the last call's ProgramEnrollments are returned, while the item adjustment
			// responses from every call are concatenated. If nothing was redeemed,
			// ProgramEnrollments is left unset.
			if (programEnrollments.Any())
				response.ProgramEnrollments = programEnrollments.Last().ProgramEnrollments;

			response.AddOrderItemAdjustmentResponses = addOrderItemAdjustmentResponses;
			return response;
		}

		public RedeemProgramAdjustmentResponse RedeemCheckProgramAdjustmentByCustomerId(Guid sessionId, Guid userId, Guid deviceId, OrderAdjustment adjustment, Guid customerId)
		{
			var response = new RedeemProgramAdjustmentResponse();

			Log.DebugFormat("RedeemCheckProgramAdjustmentByCustomerId called:  SessionId = {0}, DeviceID = {1}, checkId = {2}, adjustmentReasonId = {3}, adjustmentAmount = {4}, customerId = {5}",
			sessionId, deviceId, adjustment.CheckId, adjustment.AdjustmentReasonId, adjustment.AdjustmentAmount, customerId);

			// Unlike the item-level method, the argument checks run before the session/device
			// validation here.
			ValidateArguments(sessionId, userId, customerId);
			Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId, true);
			// The response from the order manager replaces the empty object created at the top of
			// the method.
			response = _orderManager.RedeemCheckProgramAdjustmentByCustomerId(_orderManager.GetUserSession(sessionId), userId, deviceId, adjustment, customerId);
			response.CheckTaxResponses = GetCheckTaxInfoToResponse(sessionId, new List<OrderAdjustment> { adjustment });

			return response;
		}

		public RedeemProgramAdjustmentResponse RedeemOrderItemProgramAdjustmentForCoupon(Guid sessionId, Guid userId, Guid deviceId,
								List<OrderAdjustment> adjustments, int couponId)
		{
			Log.DebugFormat("RedeemOrderItemProgramAdjustmentForCoupon called:  SessionId = {0}, DeviceID = {1}, adjustmentReasonId = {2}",
				sessionId, deviceId, string.Join(", ", adjustments.Select(oi => oi.AdjustmentReasonId).ToArray()));

			// Coupon redemption validates sessionId, userId and couponId through
			// ValidateArgumentsForCouponRedemption instead of the customer-based check.
			ValidateArgumentsForCouponRedemption(sessionId, userId, couponId);
			Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId, true);
			RedeemProgramAdjustmentResponse response = new RedeemProgramAdjustmentResponse();
			List<RedeemProgramAdjustmentResponse> programEnrollments = new List<RedeemProgramAdjustmentResponse>();
			List<AddOrderItemAdjustmentResponse> addOrderItemAdjustmentResponses = new List<AddOrderItemAdjustmentResponse>();

			// One call covers all items: the first adjustment is the template and every
			// OrderItemId is applied under the same coupon, whatever the number of adjustments.
			var singleProgramEnrollment = _orderManager.ApplyOrderItemAdjustmentByCoupon(_orderManager.GetUserSession(sessionId),
			userId, deviceId, adjustments.FirstOrDefault(), adjustments.Select(a => a.OrderItemId).ToList(), couponId);
			programEnrollments.Add(singleProgramEnrollment);
			addOrderItemAdjustmentResponses.AddRange(singleProgramEnrollment.AddOrderItemAdjustmentResponses);

			// Exactly one element has been added just above, so this test always passes and the
			// enrollments come from that single call.
			if (programEnrollments.Any())
				response.ProgramEnrollments = programEnrollments.Last().ProgramEnrollments;

			response.AddOrderItemAdjustmentResponses = addOrderItemAdjustmentResponses;
			// Tax data is gathered only for the check of the first adjustment.
			response.CheckTaxResponses = GetCheckTaxInfoToResponse(sessionId, new List<OrderAdjustment> { adjustments.FirstOrDefault() });
			return response;
		}

		public RedeemProgramAdjustmentResponse RedeemCheckProgramAdjustmentForCoupon(Guid sessionId, Guid userId, Guid deviceId, OrderAdjustment adjustment, int couponId)
		{
			var response = new RedeemProgramAdjustmentResponse();

			Log.DebugFormat("RedeemCheckProgramAdjustmentForCoupon called:  SessionId = {0}, DeviceID = {1}, checkId = {2}, adjustmentReasonId = {3}, adjustmentAmount = {4}, couponId = {5}",
			sessionId, deviceId, adjustment.CheckId, adjustment.AdjustmentReasonId, adjustment.AdjustmentAmount, couponId);

			// Arguments are checked before the session and device, the same order as
			// RedeemCheckProgramAdjustmentByCustomerId.
			ValidateArgumentsForCouponRedemption(sessionId, userId, couponId);
			Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId, true);
			List<RedeemProgramAdjustmentResponse> programEnrollments = new List<RedeemProgramAdjustmentResponse>();
			List<AddOrderItemAdjustmentResponse> addOrderItemAdjustmentResponses = new List<AddOrderItemAdjustmentResponse>();

			// The check-level coupon is applied through ApplyCheckAdjustmentByCoupon. Its
			// enrollments and item adjustment responses are copied into a new response object
			// rather than returned directly.
			var singleProgramEnrollment = _orderManager.ApplyCheckAdjustmentByCoupon(_orderManager.GetUserSession(sessionId),
				userId, deviceId, adjustment, couponId);
			programEnrollments.Add(singleProgramEnrollment);
			addOrderItemAdjustmentResponses.AddRange(singleProgramEnrollment.AddOrderItemAdjustmentResponses);

			if (programEnrollments.Any())
				response.ProgramEnrollments = programEnrollments.Last().ProgramEnrollments;

			response.AddOrderItemAdjustmentResponses = addOrderItemAdjustmentResponses;
			// Tax data is taken for the single check that the adjustment's CheckId names.
			response.CheckTaxResponses = GetCheckTaxInfoToResponse(sessionId, new List<OrderAdjustment> { adjustment });
			return response;
		}

		/// <summary>
		/// Throws ArgumentException for the first empty id, checked in the order session, user,
		/// customer. Only Guid.Empty is rejected; whether the ids exist is not checked.
		/// </summary>
		private void ValidateArguments(Guid sessionId, Guid userId, Guid customerId)
		{
			if (sessionId == Guid.Empty)
			{
				throw new ArgumentException("sessionId cannot be empty guid");
			}
			if (userId == Guid.Empty)
			{
				throw new ArgumentException("userId cannot be empty guid");
			}
			if (customerId == Guid.Empty)
			{
				throw new ArgumentException("customerId cannot be empty guid");
			}
		}
		#endregion
	}

}
