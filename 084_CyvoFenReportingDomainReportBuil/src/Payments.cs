/*
 * Sorts the payments on a set of checks into report lists by payment type and keeps a running
 * total for each type. GetPaymentData walks every check and routes each valid payment through
 * AddPayment, AddCardPayment or AddAlternatePayment. Each of these creates a DTO, fills it through
 * PopulatePayment and the card and name helpers, and appends it. Offline credit-card payments that
 * are pending or declined are also collected into a separate list. Names come from dictionaries
 * supplied to the constructor, and any id without an entry shows as Resource.UNKNOWN.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using log4net;
using CyvoFen.Core.DTO.Reporting.Payments;
using CyvoFen.Reporting.BI.Classes;
using CyvoFen.Reporting.BI.DTO.Sales.Checks;
using CyvoFen.Reporting.BI.DTO.Sales.Payments;
using CyvoFen.Core.DTO.Reporting.User;
using Payment = CyvoFen.Reporting.BI.DTO.Sales.Payments.Payment;
using IPayment = CyvoFen.Core.DTO.Reporting.Payments.IPayment;


namespace CyvoFen.Reporting.Domain.ReportBuilder
{
	public class Payments
	{
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		/// <summary>
		/// As in the other builders, these initializers are always overwritten by the constructor.
		/// </summary>
		private readonly IReadOnlyDictionary<Guid, string> _locationNamesById = new Dictionary<Guid, string>();
		private readonly IReadOnlyDictionary<Guid, string> _areaNamesByLocationId = new Dictionary<Guid, string>();
		private readonly IReadOnlyDictionary<Guid, string> _userNamesById = new Dictionary<Guid, string>();
		private readonly IReadOnlyDictionary<Guid, string> _keyCodesByUserId = new Dictionary<Guid, string>();
		private readonly IReadOnlyDictionary<Guid, string> _paymentOptionNameById = new Dictionary<Guid, string>();

		public Payments(
			IReadOnlyDictionary<Guid, string> locationNamesById,
			IReadOnlyDictionary<Guid, string> areaNamesByLocationId,
			IReadOnlyDictionary<Guid, string> userNamesById,
			IReadOnlyDictionary<Guid, string> keyCodesByUserId,
			IReadOnlyDictionary<Guid, string> paymentOptionNamesById
		)
		{
			_locationNamesById = locationNamesById;
			_areaNamesByLocationId = areaNamesByLocationId;
			_userNamesById = userNamesById;
			_keyCodesByUserId = keyCodesByUserId;
			_paymentOptionNameById = paymentOptionNamesById;
		}

		public PaymentData GetPaymentData(DateTime startDate, List<Check> salesRefundAndPaidoutChecks)
		{
			Log.DebugFormat("method called");
			try
			{
				// Every row gets startDate as its business date, whatever its own transaction
				// timestamp is.
				DateTime businessDate = startDate;

				PaymentData data = new PaymentData();
				foreach (Check c in salesRefundAndPaidoutChecks)
				{
					// Checks with no applied payments are skipped and add nothing to any list or
					// total.
					if (c.AppliedPayments.Count != 0)
					{
						foreach (Payment appliedPayment in SharedFilters.ValidPayments(c.AppliedPayments))
						{
							// Payment types outside these five cases are ignored, so they appear
							// in no list and no total.
							switch(appliedPayment.PaymentType)
							{
								case PaymentType.Cash:
									AddPayment(businessDate, data.CashPayments, c, appliedPayment);
									// Totals include tips. For example, Amount 20 with TipAmount 3
									// adds 23 to CashTotal.
									data.CashTotal += appliedPayment.Amount + appliedPayment.TipAmount;
									break;
								case PaymentType.CreditCard:
									AddCardPayment(businessDate, data.CreditCardPayments, c, appliedPayment);
									data.CreditTotal += appliedPayment.Amount + appliedPayment.TipAmount;
									break;
								case PaymentType.GiftCard:
									AddCardPayment(businessDate, data.GiftCardPayments, c, appliedPayment);
									data.GiftCardTotal += appliedPayment.Amount + appliedPayment.TipAmount;
									break;
								case PaymentType.DepositApplied:
									AddPayment(businessDate, data.DepositsApplied, c, appliedPayment);
									data.DepositsAppliedTotal += appliedPayment.Amount + appliedPayment.TipAmount;
									break;
								case PaymentType.Alternate:
									AddAlternatePayment(businessDate, data.AlternatePayments, c, appliedPayment);
									data.AlternateTotal += appliedPayment.Amount + appliedPayment.TipAmount;
									break;
							}
						}

						// This is a second pass over the same payments. Only credit-card entries
						// are kept, and no total is changed.
						foreach (Payment offlinePayment in SharedFilters.OfflinePendingOrDeclinedPayments(c.AppliedPayments))
						{
							PaymentType paymentType = offlinePayment.PaymentType;
							switch (paymentType)
							{
								case PaymentType.CreditCard:
									AddCardPayment(businessDate, data.OfflinePayments, c, offlinePayment);
									break;

							}
						}
					}
				}

				return data;
			}
			catch (Exception fileEx)
			{
				Log.Error(fileEx);
				throw;
			}
		}

		private void AddAlternatePayment(
			DateTime businessDate,
			List<AlternatePayment> alternatePayments,
			Check check,
			Payment appliedPayment
		)
		{
			AlternatePayment payment = new AlternatePayment();
			PopulatePayment(payment, businessDate, check, appliedPayment);
			PopulateNamedPayment(payment, appliedPayment);

			alternatePayments.Add(payment);
		}

		/// <summary>
		/// Used for credit, gift and offline lists alike. The DTO is filled in the order common
		/// fields, then card fields, then payment name.
		/// </summary>
		private void AddCardPayment(
			DateTime businessDate,
			List<CardPayment> creditCardPayments,
			Check check,
			Payment appliedPayment
		)
		{
			CardPayment payment = new CardPayment();
			PopulatePayment(payment, businessDate, check, appliedPayment);
			PopulateCardPayment(payment, appliedPayment);
			PopulateNamedPayment(payment, appliedPayment);

			creditCardPayments.Add(payment);
		}

		/// <summary>
		/// Fills only the common fields, with no card data or payment name. Cash and
		/// deposit-applied rows use this method.
		/// </summary>
		private void AddPayment(
			DateTime businessDate,
			List<CyvoFen.Core.DTO.Reporting.Payments.Payment> cashPayments,
			Check check,
			Payment appliedPayment
		)
		{
			CyvoFen.Core.DTO.Reporting.Payments.Payment payment = new CyvoFen.Core.DTO.Reporting.Payments.Payment();
			PopulatePayment(payment, businessDate, check, appliedPayment);

			cashPayments.Add(payment);
		}

		private void PopulatePayment(
			IPayment paymentObject,
			DateTime businessDate,
			Check check,
			CyvoFen.Reporting.BI.DTO.Sales.Payments.Payment payment
		)
		{
			paymentObject.BusinessDate = businessDate;

			// If the check has no number, CheckNumber keeps the DTO's default.
			if (check.CheckNumber.HasValue)
			{
				paymentObject.CheckNumber = check.CheckNumber.Value;
			}

			paymentObject.TransType = check.TransactionType.ToString();

			if (check.SourceLocationId == Guid.Empty)
			{
				paymentObject.Area = Resource.UNKNOWN;
				paymentObject.Location = Resource.UNKNOWN;
			}
			else
			{
				string name;
				// Area and location come from separate lookups keyed by the same location id, so
				// either one can be unknown on its own.
				paymentObject.Area = _areaNamesByLocationId.TryGetValue(check.SourceLocationId, out name)
					? name
					: Resource.UNKNOWN;
				paymentObject.Location = _locationNamesById.TryGetValue(check.SourceLocationId, out name)
					? name
					: Resource.UNKNOWN;
			}

			// The order of these checks matters. A null UserId fails the Guid.Empty comparison and
			// falls through to the guest branch, and only after both is Value read.
			if (payment.UserId == Guid.Empty)
			{
				paymentObject.UserName = Resource.UNKNOWN;
				// The unknown, guest and system branches leave the key code empty. A failed lookup
				// in the last branch gives Resource.UNKNOWN instead.
				paymentObject.UserKeyCode = "";
				Log.DebugFormat("UserId is empty for paymentId={0}, checkId={1}", payment.PaymentId, check.CheckId);
			}
			else if (payment.UserId == null)
			{
				paymentObject.UserName = Resource.GUEST;
				paymentObject.UserKeyCode = "";
				Log.DebugFormat("UserId is null for paymentId={0}, checkId={1}", payment.PaymentId, check.CheckId);
			}
			else if (payment.UserId == Renrotec.Common.Utils.SystemSettings.RenrotecSystemUserId)
			{
				paymentObject.UserName = Resource.SYSTEM;
				paymentObject.UserKeyCode = "";
				// Only the system-user branch and the resolved branch set UserId. For an empty or
				// null id, it keeps the DTO's default.
				paymentObject.UserId = payment.UserId.Value;
				Log.DebugFormat("UserId is {0} for paymentId={1}, checkId={2}", Renrotec.Common.Utils.SystemSettings.RenrotecSystemUserId, payment.PaymentId, check.CheckId);
			}
			else
			{
				string name;
				paymentObject.UserName = _userNamesById.TryGetValue(payment.UserId.Value, out name) ? name : Resource.UNKNOWN;
				paymentObject.UserKeyCode = _keyCodesByUserId.TryGetValue(payment.UserId.Value, out name) ? name : Resource.UNKNOWN;
				if (payment.UserId != null)
				{
					paymentObject.UserId = payment.UserId.Value;
					Log.DebugFormat("UserId was resolved for userId={2}, paymentId={0}, checkId={1}", payment.PaymentId, check.CheckId, payment.UserId);
				}
			}

			paymentObject.PaymentAmount = payment.Amount;
			// With Amount 20 and TipAmount 3, PaymentAmount is 20, TotalChargeAmount is 23 and
			// TipAmount is 3.
			paymentObject.TotalChargeAmount = payment.Amount + payment.TipAmount;
			paymentObject.TipAmount = payment.TipAmount;

			// When the timestamp is absent, TimeApplied is left unset.
			if (payment.TransactionTimestamp != null)
			{
				paymentObject.TimeApplied = payment.TransactionTimestamp.Value.DateTime;
			}
		}

		private void PopulateNamedPayment(INamedPayment paymentObject, CyvoFen.Reporting.BI.DTO.Sales.Payments.Payment payment)
		{
			// A payment option id with no entry in the lookup gives Resource.UNKNOWN.
			paymentObject.PaymentName = _paymentOptionNameById.ContainsKey(payment.PaymentOptionId)
				? _paymentOptionNameById[payment.PaymentOptionId]
				: Resource.UNKNOWN;
		}
		
		private void PopulateCardPayment(ICardPayment paymentObject, CyvoFen.Reporting.BI.DTO.Sales.Payments.Payment payment)
		{
			paymentObject.ApprovalCode = payment.ApprovalCode;
			paymentObject.CardNumber = Shared.Right(payment.CardDetails.CardNumber, 4);
			// The name joins first and last name with a space, so two empty parts give a single
			// space.
			paymentObject.GuestName = payment.CardDetails.FirstName + " " + payment.CardDetails.LastName;
			paymentObject.ReferencCode = payment.ReferenceCode;

			// OfflineStatus is set only for offline payments. It is Pending until a recovered
			// payment exists, and after that it is Approved only when the status is Approved, with
			// any other status meaning Declined.
			if (payment.Offline)
			{
				if (payment.OfflineRecoveredPayment == null)
				{
					paymentObject.OfflineStatus = OfflineStatusType.Pending;
				}

				if (payment.OfflineRecoveredPayment != null)
				{
					paymentObject.OfflineStatus = payment.PaymentStatus == AuthorizationStatus.Approved ? OfflineStatusType.Approved : OfflineStatusType.Declined;
				}
			}

			// Only the Credit and GiftCard card types get a label. Any other type leaves CardType
			// unset.
			switch (payment.CardDetails.PayCardType)
			{
				case CyvoFen.Reporting.BI.DTO.Sales.DataCards.CardType.Credit:
					paymentObject.CardType = "Credit";
					break;

				case CyvoFen.Reporting.BI.DTO.Sales.DataCards.CardType.GiftCard:
					paymentObject.CardType = "Gift Card";
					break;
			}
		}
	}
}
