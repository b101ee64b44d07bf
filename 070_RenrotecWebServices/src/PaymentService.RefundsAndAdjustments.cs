/*
 * Refunds and adjusts payments on a check in a user session, through two async service operations
 * that validate the request and then route it by payment type to cash, credit, gift card or
 * alternate handling. RefundPayment first requires a non-positive total and checks that the caller
 * may act on the payment. When a parent payment is named, it confirms the parent was a purchase,
 * copies the parent's check number and records gift card refund adjustments for the check's items
 * before dispatching. AdjustPayment runs a similar parent check and rejects voided payments on a
 * refund check. It then dispatches to one of three private helpers and sends a tip-adjusted
 * message with the outcome, including "Declined" when anything throws. Both operations log and
 * rethrow every exception.
 */
using System;
using System.Globalization;
using System.ServiceModel;
using System.Threading.Tasks;
using Renrotec.Common;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Session;
using Renrotec.Common.Utils;
using Renrotec.DAL;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.DataCards.GiftCards;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.Mapper.Payment;
using Renrotec.MemberManagement;
using Renrotec.OrderManagement.Extensions;
using Renrotec.PaymentManagement;
using Renrotec.PaymentManagement.Objects;
using Renrotec.PaymentProcessor;
using Renrotec.SessionManagement;
using Renrotec.TransactionManagement;
using Renrotec.WebServices.Data;
using Renrotec.WebServices.WCF;
using Audit.WCF;
using log4net;
using CyvoFen.OrderEntry.CoinDispenserManagement;
using CyvoFen.OrderEntry.CoinDispenserManagement.Commands;
using Renrotec.WebServices.Performance;
using InterfaceType = Renrotec.DAL.DTO.Payments.PaymentOptionInterface;
namespace Renrotec.WebServices
{
	public partial class PaymentService : IPaymentService
	{
		/// <summary>
		/// Succeeded starts false and only a branch with a non-null manager result sets it. An
		/// unsupported payment type or a null result therefore returns an unsuccessful response
		/// instead of throwing.
		/// </summary>
		[AuditBehavior]
		public async Task<RefundPaymentResponse> RefundPayment(Payment request)
		{
			Log.DebugFormat("RefundPayment Called: PaymentId={0}, ParentPaymentId={1}, SessionId={2}, CheckId={3}, PayType={4}, Reference Code={5}", request.PaymentId, request.ParentPaymentId,request.SessionId,request.CheckId, request.PaymentType,request.ReferenceCode);
			// This runs before the try block, so a positive total faults without being logged by
			// the catch below. Example: Amount -10.00 with TipAmount 0.00 passes, while Amount
			// -10.00 with TipAmount 12.00 sums to 2.00 and faults.
			ValidateAmountIsNegative(request);
			var response = new RefundPaymentResponse();
			response.Succeeded = false;
			try
			{
				// This runs inside the try, so a permission failure is logged by the catch and
				// then rethrown.
				ValidateWithThrow_UserCanActOnPayment(request);
				var sessionMgr = RenrotecServices.SessionMgr;
				// A null or empty ParentPaymentId skips the parent validation and the gift card
				// adjustment step entirely.
				if (request.ParentPaymentId != null && request.ParentPaymentId != Guid.Empty)
				{
					var session = sessionMgr.GetUserSession(request.SessionId);
					// The parent is looked up across the session including reference checks, so a
					// refund can point at a payment on another check.
					var parentPayment = GetPaymentFromUserSessionIncludingReferenceChecks(session, request.ParentPaymentId.Value);
					ValidateRefundParentIsPurchase(parentPayment);
					// The refund takes the parent's check number, overwriting whatever the request
					// carried.
					request.CheckNumber = parentPayment.CheckNumber;
					var checks = sessionMgr.GetUserSession(request.SessionId).GetReadOnlyCheckList();
					var adjustments = new System.Collections.Generic.List<OrderAdjustment>();
					foreach (var check in checks)
					{
						// Only the check whose id matches request.CheckId contributes adjustments.
						// Other checks in the session are ignored.
						if (check.CheckId == request.CheckId)
						{
							foreach (var item in check.OrderItems)
							{
								if (item.GiftCardTransaction != null)
								{ 
									// Only gift card transactions that already have a transaction
									// number get an adjustment. Each is for the transaction's full
									// approved amount and the item's quantity, and is attributed
									// to the system user rather than the caller.
									if (item.GiftCardTransaction.TransactionNumber.HasValue)
									{
										adjustments.Add(new OrderAdjustment
										{
											GiftCardTransaction = item.GiftCardTransaction,
											OrderItemId = item.OrderItemId,
											AdjustmentReasonId = ServerSystemSetting.GiftCardRefundAdjustmentReasonId,
											AdjustmentReasonDescription = "GiftCardRefundAdjustmentReason",
											AdjustedOn = DateTime.Now,
											AdjustmentAmount = item.GiftCardTransaction.ApprovedAmount,
											AdjustmentId = Guid.NewGuid(),
											CheckId = check.CheckId,
											Quantity = item.Quantity,
											UserId = SystemSettings.RenrotecSystemUserId
										});
									}
								}
							}
						}
					}
					// This is called even when no adjustments were built, and it finishes before
					// the refund itself is attempted.
					_orderService.AddOrderItemAdjustments(request.SessionId, request.DeviceId, adjustments);
				}

				switch (request.PaymentType)
				{
					// When the payment option has an interface, the refund is posted to the
					// external controller first and awaited. The cash manager then records it
					// locally whether or not an interface exists.
					case PaymentType.Alternate:
						var check = sessionMgr.GetCheckById(request.SessionId, request.CheckId);
						var dal = new PaymentOptionDal();
						var paymentOption = dal.SelectRecordById(request.PaymentOptionId);

						if (paymentOption.Interface != InterfaceType.None)
						{
							var options = new Renrotec.DAL.DTO.Payments.PaymentOption
							{
								DefaultPmsCardNumber = paymentOption.DefaultPmsCardNumber,
								RequireCaptureOfPmsCardNumber = paymentOption.RequireCaptureOfPmsCardNumber
							};
							var alternateSender = PaymentControllerFactory.GetAlternatePaymentController(paymentOption.Interface);
							// If the external post throws, the local refund is never recorded and
							// the catch below rethrows.
							await alternateSender.PostPaymentAsync(request, check, options);
						}

						var cm = new CashManager(_sessionManager);
						var result = cm.RefundPayment(request.SessionId, request.DeviceId, request);
						if (result != null)
						{
							response.PaymentId = result.PaymentInfo.PaymentId;
							response.PaymentNumber = result.PaymentInfo.PaymentNumber;
							response.PaymentType = result.PaymentInfo.PaymentType;
							response.PaymentStatus = result.PaymentInfo.PaymentStatus;
							// RequestedAmount is the signed sum of amount and tip. Example: Amount
							// -10.00 and TipAmount -2.00 give -12.00.
							response.RequestedAmount = result.PaymentInfo.Amount + result.PaymentInfo.TipAmount;
							response.ApprovalCode = "ALTERNATE";
							response.StatusMsg = "Refund Approved";
							response.Timestamp = result.Timestamp;
							response.Succeeded = result.Succeeded;
							Log.DebugFormat("Refund alternate result: PaymentId={0}, PaymentNumber={1}, Succeeded={2}", result.PaymentInfo.PaymentId, result.PaymentInfo.PaymentNumber, result.Succeeded);
						}
						break;
					case PaymentType.Cash:
						var cashManager = new CashManager(_sessionManager);
						var cashPaymentResponse = cashManager.RefundPayment(request.SessionId, request.DeviceId, request);
						if (cashPaymentResponse != null)
						{
							response.PaymentId = cashPaymentResponse.PaymentInfo.PaymentId;
							response.PaymentNumber = cashPaymentResponse.PaymentInfo.PaymentNumber;
							response.PaymentType = cashPaymentResponse.PaymentInfo.PaymentType;
							response.PaymentStatus = cashPaymentResponse.PaymentInfo.PaymentStatus;
							response.RequestedAmount = cashPaymentResponse.PaymentInfo.Amount + cashPaymentResponse.PaymentInfo.TipAmount;
							response.ApprovalCode = "CASH";
							response.StatusMsg = "Refund Approved";
							response.Timestamp = cashPaymentResponse.Timestamp;
							response.Succeeded = cashPaymentResponse.Succeeded;
							Log.DebugFormat("Refund cash result: PaymentId={0}, PaymentNumber={1}, Succeeded={2}", cashPaymentResponse.PaymentInfo.PaymentId, cashPaymentResponse.PaymentInfo.PaymentNumber, cashPaymentResponse.Succeeded);
							// Coins are dispensed whenever the cash manager returns a result,
							// regardless of its Succeeded flag. The amount comes from
							// CalculateCoinChange applied to the request.
							_coinDispenserManager.DispenseCoins(new DispenseByAmountCommand(request.DeviceId, CalculateCoinChange(request)));
						}
						break;
					case PaymentType.Credit:
						var creditCardManager = CreditCardManager.CreateInstance();
						var cmResult = await creditCardManager.RefundPaymentAsync(request.SessionId, request.DeviceId, request);
						if (cmResult != null)
						{
							response.ApprovalCode = cmResult.ApprovalCode;
							// ApprovedAmount is filled from the manager's RequestedAmount, and
							// RequestedAmount itself is left unset on this path.
							response.ApprovedAmount = cmResult.RequestedAmount;
							response.Message = cmResult.Message;
							response.PaymentId = cmResult.PaymentInfo.PaymentId;
							response.PaymentNumber = cmResult.PaymentInfo.PaymentNumber;
							response.PaymentStatus = cmResult.PaymentInfo.PaymentStatus;
							response.PaymentType = cmResult.PaymentInfo.PaymentType;
							response.ReferenceCode = cmResult.ReferenceCode;
							response.StatusCode = cmResult.StatusCode;
							response.StatusMsg = cmResult.StatusMsg;
							response.Succeeded = cmResult.Succeeded;
							response.CardNumberDisplay = cmResult.PaymentInfo.CardNumberDisplay;
							Log.DebugFormat("Refund credit result: PaymentId={0}, PaymentNumber={1}, Succeeded={2}", cmResult.PaymentInfo.PaymentId, cmResult.PaymentInfo.PaymentNumber, cmResult.Succeeded);
						}
						break;
					case PaymentType.Gift:
						// A missing UserId is passed to the gift card manager as Guid.Empty.
						Guid userId = Guid.Empty;
						if (request.UserId != null)
						{
							userId = request.UserId.Value;
						}
						var gmResult = await _giftCardManager.RefundAsync(_configuration, request, userId);
						if (gmResult != null)
						{
							response.ApprovalCode = gmResult.AuthorizationCode;
							response.ApprovedAmount = gmResult.ApprovedAmount;
							response.Message = gmResult.ResponseText;
							// The payment identity fields echo the request rather than the gift
							// card result.
							response.PaymentId = request.PaymentId;
							response.PaymentNumber = request.PaymentNumber;
							response.PaymentStatus = request.PaymentStatus;
							response.PaymentType = request.PaymentType;
							response.ReferenceCode = gmResult.AuthorizationCode;
							// The numeric response code is formatted with the invariant culture so
							// the status string does not vary by server locale.
							response.StatusCode = gmResult.ResponseCode.ToString(CultureInfo.InvariantCulture);
							response.StatusMsg = gmResult.ResponseText;
							response.Succeeded = gmResult.Succeeded;
							// Only a masked form of the gift card number is returned to the
							// caller.
							response.CardNumberDisplay = gmResult.GiftCardInfo.CardNumber.GetMaskedCardNumber(false);
							Log.DebugFormat("Refund GC result: ApprovalCode={0}, ApprovedAmount={1}, Succeeded={2}, PaymentNumber={3}",gmResult.AuthorizationCode,gmResult.ApprovedAmount, gmResult.Succeeded, request.PaymentNumber);
						}
						break;
					default:
						// An unsupported type is logged but not thrown, so the caller receives
						// Succeeded false with empty fields.
						Log.Error("Refund does not support the payment type.");
						break;
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex);
				// A bare throw keeps the original stack trace after logging.
				throw;
			}
			return response;
		}
		/// <summary>
		/// Faults with an invalid-payment-type reason unless the parent is a Purchase. The message
		/// is formatted with the parent's payment type.
		/// </summary>
		private static void ValidateRefundParentIsPurchase(Payment parent)
		{
			if (parent.TransactionType != TransactionType.Purchase)
			{
				var exceptionMessage = string.Format(CommonResource.payment_type_not_supported, parent.PaymentType);
				var renrotecException = new RenrotecInvalidPaymentRequestException(exceptionMessage);
				throw new FaultException<RenrotecInvalidPaymentRequestException>(renrotecException, CommonResource.faultreason_InvalidPaymentType);
			}
		}

		/// <summary>
		/// Only a positive total faults. A zero total passes, as does any negative total.
		/// </summary>
		private static void ValidateAmountIsNegative(Payment request)
		{
			if((request.Amount + request.TipAmount) > 0)
			{
				var exception = new RenrotecInvalidDataException(CommonResource.negative_dollar_amount_expected);
				throw new FaultException<RenrotecInvalidDataException>(exception, CommonResource.faultreason_InvalidData);
			}
		}
		
		/// <summary>
		/// Unlike RefundPayment, the response is built by a per-type helper, and every failure,
		/// including an unsupported type, ends in a thrown exception after a Declined message is
		/// sent.
		/// </summary>
		[AuditBehavior]
		public async Task<AdjustPaymentResponse> AdjustPayment(Payment request)
		{
			Log.DebugFormat("AdjustPayment Called: PaymentId={0}, ParentPaymentId={1}, SessionId={2}, CheckId={3}, PayType={4}, Reference Code={5}", request.PaymentId, request.ParentPaymentId, request.SessionId, request.CheckId, request.PaymentType, request.ReferenceCode);
			try
			{
				ValidateWithThrow_UserCanActOnPayment(request);
				if (request.ParentPaymentId != null && request.ParentPaymentId != Guid.Empty)
				{
					// Only sessions from today are consulted, both here and in the later messaging
					// calls.
					var userSession = _sessionManager.GetUserSessionFromToday(request.SessionId);
					var parentPayment = GetPaymentFromUserSessionIncludingReferenceChecks(userSession, request.ParentPaymentId.Value);
					ValidateTransactionTypeIsPurchase(parentPayment);
					// The session is fetched again before the void check, so that check reads it
					// fresh rather than reusing the earlier instance.
					userSession = _sessionManager.GetUserSessionFromToday(request.SessionId);
					if(PaymentIsVoidAndOnRefundCheck(userSession, request.PaymentId))
					{
						// This is a plain Exception, so it goes through the catch below, which
						// also sends the Declined message.
						throw new Exception("Cannot make adjustment to a refunded payment that's been voided.");
					}
					request.CheckNumber = parentPayment.CheckNumber;
				}

				AdjustPaymentResponse response;
				switch (request.PaymentType)
				{
					case PaymentType.Alternate:
						response = await AdjustAlternatePaymentAsync(request);
						break;
					case PaymentType.Credit:
						response = await AdjustCreditCardPaymentAsync(request);
						Log.DebugFormat("Adjust credit result: PaymentId={0}, Succeeded={1}, PaymentNumber={2}", request.PaymentId, response.Succeeded, response.PaymentNumber);
						break;
					case PaymentType.Gift:
						response = await AdjustGiftCardPaymentAsync(request);
						Log.DebugFormat("Adjust gift result: PaymentId={0}, Succeeded={1}, PaymentNumber={2}", request.PaymentId, response.Succeeded, response.PaymentNumber);
						break;
					// Cash and any other type land here, and the catch below turns the exception
					// into a Declined message.
					default:
						Log.ErrorFormat("Adjusting {0} payments is not supported.", request.PaymentType);
						var message = string.Format("Adjusting {0} payments is not supported.", request.PaymentType);
						throw new NotSupportedException(message);
				}

				// A result that did not succeed but raised no exception sends no message at all.
				if (response.Succeeded)
				{
					// Concatenating with an empty string turns the payment status into its string
					// form for the message.
					_sessionManager.SendTipAdjusteddMessage(_sessionManager.GetUserSessionFromToday(request.SessionId), request, response.PaymentStatus + "");
				}
				return response;
			}
			catch (Exception ex)
			{
				Log.Error(ex);
				// The request itself is marked Declined before messaging, so the message carries
				// that status.
				request.PaymentStatus = AuthorizationStatus.Declined;
				_sessionManager.SendTipAdjusteddMessage(_sessionManager.GetUserSessionFromToday(request.SessionId), request, "Declined");
				throw;
			}

		}

		/// <summary>
		/// Reports Succeeded true once the controller call returns without throwing. The approved
		/// amounts and payment id come from the request's ParentPayment, not from the controller.
		/// </summary>
		private async Task<AdjustPaymentResponse> AdjustAlternatePaymentAsync(Payment request)
		{
			var check = _sessionManager.GetCheckById(request.SessionId, request.CheckId);
			var dal = new PaymentOptionDal();
			var paymentOption = dal.SelectRecordById(request.PaymentOptionId);
			var options = new Renrotec.DAL.DTO.Payments.PaymentOption
			{
				DefaultPmsCardNumber = paymentOption.DefaultPmsCardNumber,
				RequireCaptureOfPmsCardNumber = paymentOption.RequireCaptureOfPmsCardNumber
			};
			
			// A fresh transaction number is assigned before posting, so the controller and the
			// response carry the same number.
			request.PaymentNumber = new TransactionManager().GenerateTransactionNumber();

			var alternateSender = PaymentControllerFactory.GetAlternatePaymentController(paymentOption.Interface);
			await alternateSender.AdjustPaymentAsync(request, check, options);

			var response = new AdjustPaymentResponse
			{
				ApprovedAmount = request.ParentPayment.Amount + request.ParentPayment.TipAmount,
				ApprovedTipAmount = request.ParentPayment.TipAmount,
				PaymentId = request.ParentPayment.PaymentId,
				PaymentNumber = request.PaymentNumber,
				PaymentStatus = request.PaymentStatus,
				ReferenceCode = request.ReferenceCode,
				PaymentType = request.PaymentType,
				Succeeded = true,
				CardNumberDisplay = request.CardDetails == null ? null : request.CardDetails.CardNumber
			};

			return response;
		}

		private async Task<AdjustPaymentResponse> AdjustCreditCardPaymentAsync(Payment request)
		{
			// The credit card manager does the work and supplies the payment identity and status.
			// Only the card display text is taken from the request.
			var cm = CreditCardManager.CreateInstance();
			var cmResult = await cm.AdjustPaymentAsync(request.SessionId, request.DeviceId, request);
			if (cmResult != null)
			{
				return new AdjustPaymentResponse
				{
					ApprovalCode = cmResult.ApprovalCode,
					ApprovedAmount = cmResult.ApprovedAmount,
					ApprovedTipAmount = cmResult.ApprovedTipAmount,
					Message = cmResult.Message,
					PaymentId = cmResult.PaymentInfo.PaymentId,
					PaymentNumber = cmResult.PaymentInfo.PaymentNumber,
					PaymentStatus = cmResult.PaymentInfo.PaymentStatus,
					PaymentType = cmResult.PaymentInfo.PaymentType,
					ReferenceCode = cmResult.ReferenceCode,
					StatusCode = cmResult.StatusCode,
					StatusMsg = cmResult.StatusMsg,
					Succeeded = cmResult.Succeeded,
					CardNumberDisplay = request.CardNumberDisplay
				};
			}

			// A null manager result yields a response with only Succeeded false set. The caller
			// then sends no tip-adjusted message.
			return new AdjustPaymentResponse {Succeeded = false};
		}

		private async Task<AdjustPaymentResponse> AdjustGiftCardPaymentAsync(Payment request)
		{
			// The device and user are taken from the instance context, not from the request. A
			// missing value comes back as Guid.Empty.
			var deviceId = OrderEntryInstanceContext.DeviceId;
			var userId = OrderEntryInstanceContext.UserId;

			// The configuration and session id are passed alongside the context-derived device and
			// user ids.
			var result = await _giftCardManager.AdjustPaymentAsync(_configuration,request.SessionId,deviceId,userId,request);
			if (result != null)
			{
				// PaymentStatus is derived from the result's Succeeded flag: Approved when true,
				// Declined otherwise. PaymentId is the adjusted payment id reported by the gift
				// card manager.
				return new AdjustPaymentResponse
				{
					ApprovalCode = result.AuthorizationCode,
					ApprovedAmount = result.ApprovedAmount,
					ApprovedTipAmount = result.Tip,
					Message = result.ResponseText,
					PaymentId = result.AdjustedPaymentId,
					PaymentNumber = request.PaymentNumber,
					PaymentStatus = result.Succeeded ? AuthorizationStatus.Approved : AuthorizationStatus.Declined,
					PaymentType = request.PaymentType,
					ReferenceCode = result.ReferenceCode,
					StatusMsg = result.ResponseText,
					Succeeded = result.Succeeded,
					CardNumberDisplay = request.ParentPayment.CardNumberDisplay
				};
						
			}

			// A null result from the gift card manager gives an unsuccessful response with every
			// other field at its default.
			return new AdjustPaymentResponse { Succeeded = false };
		}

		/// <summary>
		/// This is the same Purchase-only rule as ValidateRefundParentIsPurchase, applied to the
		/// parent of an adjustment. It faults with the same invalid-payment-type reason.
		/// </summary>
		private static void ValidateTransactionTypeIsPurchase(Payment parent)
		{
			if (parent.TransactionType != TransactionType.Purchase)
			{
				var exceptionMessage = string.Format(CommonResource.payment_type_not_supported, parent.PaymentType);
				var renrotecException = new RenrotecInvalidPaymentRequestException(exceptionMessage);
				throw new FaultException<RenrotecInvalidPaymentRequestException>(renrotecException, CommonResource.faultreason_InvalidPaymentType);
			}
		}
	}
}
