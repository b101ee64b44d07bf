/*
 * Renders one list of payments from the first PaymentData record, chosen by the ReportType given
 * to the constructor. The list can be cash, deposit, alternate, credit card, gift card or offline
 * payments, and it is sorted by the first sort option and search-filtered before printing.
 * GeneratePrintData dispatches to one of three printers; each writes a header row, then one table
 * row per payment. Two of the printers insert banner rows whenever the grouping name changes. For
 * types 8 and 9, RenderHTML uses the small-text header and falls back to the base rendering if
 * that fails.
 */
using System.Collections.Generic;
using Renrotec.PrintEngine.HTMLReport.Reports;
using Renrotec.PrintEngine.HTMLReport.Interfaces;
using CyvoFen.Core.DTO.Reporting.Payments;
using CyvoFen.Core.Localization;
using CyvoFen.Core.DTO.Reporting;
using Renrotec.Common.Utils;

namespace Renrotec.PrintEngine.HTMLReport.Reports
{
	public class PaymentDataReport : GenericPagedReport<PaymentData>
	{
		/// <summary>
		/// The ReportType is kept as its integer value, which both RenderHTML and the switch in
		/// GeneratePrintData compare against.
		/// </summary>
		private int reportType;
		private const string paymentsHeaderRow = @"<tr>	<th width='45'>Chk #</th>	<th width='165' style='text-align:left;'>Name</th>	<th width='45'>Total</th></tr>";
		private const string cardPaymentsHeaderRow = @"<tr>	<th width='42'>Chk #</th>	<th width='80' style='text-align:left;'>Details</th>	<th width='49'>Payment</th>	<th width='42'>Tip</th>	<th width='52'>Total</th></tr>";

		public PaymentDataReport(IPrintableDocument printDocument, ReportType type)
			: base(printDocument)
		{
			// The title is the enum name with "MenuPayments" removed and split by
			// ConvertCamelCase, followed by "Payment Report".
			this.ReportName = string.Format("{0} Payment Report", ConvertCamelCase(type.ToString().Replace("MenuPayments", "")));
			reportType = (int)type;
		}

		public override void RenderHTML()
		{
			bool continueRenderHtml = true;
			// Types 8 and 9 are the ones GeneratePrintData sends to the credit and gift card
			// lists; they build their output here with the small-text header instead of the base
			// header.
			if (reportType == 8 || reportType == 9)
			{
				try
				{
					htmlString.AppendLine(TokenReplace(ReportHTMLSource.GenericReport_Header_SmallText));
					htmlString.AppendLine(TokenReplace(RenderData()));
					htmlString.AppendLine(TokenReplace(ReportFooter));
					// The base rendering is skipped only when this pass finishes without an
					// exception; on failure the error is logged and base.RenderHTML runs instead.
					continueRenderHtml = false;
				}
				catch (System.Exception exc)
				{
					Log.Error("Unable to set credit header", exc);
				}
			}
			if (continueRenderHtml)
			{
				base.RenderHTML();
			}
		}

		protected override void GeneratePrintData()
		{
			base.GeneratePrintData();
			PaymentData paymentData = null;
			// With no data there is nothing to list beyond the base output.
			if (TypedData.Count > 0)
				paymentData = TypedData[0];
			else
				return;

			SortOption defaultSortOption = null;
			// SortOptions may be null here; either way, the first option, if there is one, drives
			// the sorting.
			if (this.ReportData.SortOptions != null && this.ReportData.SortOptions.Count > 0)
			{
				defaultSortOption = this.ReportData.SortOptions[0];
			}

			List<Payment> filteredSortedPayments = new List<Payment>();


			// Any type not listed here adds no payment lines.
			switch (reportType)
			{
				case 11:
					{
						List<AlternatePayment> filteredSortedAltPayments =
							GetStringFilteredList<AlternatePayment>
							(GetSortedContainer<AlternatePayment>(paymentData.AlternatePayments, defaultSortOption),
							this.ReportData.SearchFilter);
						PrintAlternatePayments(filteredSortedAltPayments);
						break;
					}
				case 8:
					{
						List<CardPayment> filteredSortedCardPayments =
							GetStringFilteredList<CardPayment>
							(GetSortedContainer<CardPayment>(paymentData.CreditCardPayments, defaultSortOption),
							this.ReportData.SearchFilter);
						PrintCardPayments(filteredSortedCardPayments, "Credit Card");
						break;
					}
				case 9:
					{
						List<CardPayment> filteredSortedCardPayments =
							GetStringFilteredList<CardPayment>
							(GetSortedContainer<CardPayment>(paymentData.GiftCardPayments, defaultSortOption),
							this.ReportData.SearchFilter);
						// Gift card rows are not split by card type.
						PrintCardPayments(filteredSortedCardPayments, "Gift Card", false);
						break;
					}
				case 7:
					{
						filteredSortedPayments =
							GetStringFilteredList<Payment>
							(GetSortedContainer<Payment>(paymentData.CashPayments, defaultSortOption),
							this.ReportData.SearchFilter);
						PrintPayments(filteredSortedPayments, "Cash");
						break;
					}
				case 10:
					{
						filteredSortedPayments =
							GetStringFilteredList<Payment>
							(GetSortedContainer<Payment>(paymentData.DepositsApplied, defaultSortOption),
							this.ReportData.SearchFilter);
						PrintPayments(filteredSortedPayments, "Deposit");
						break;
					}
				case 32:
					{
						List<CardPayment> filteredSortedCardPayments =
							GetStringFilteredList<CardPayment>
							(GetSortedContainer<CardPayment>(paymentData.OfflinePayments, defaultSortOption),
							this.ReportData.SearchFilter);
						PrintCardPayments(filteredSortedCardPayments, "Offline");
						break;
					}
			}
		}

		private void PrintPayments(List<Payment> payments, string header)
		{
			AddPrintedLine(EncloseTableRow(paymentsHeaderRow));
			foreach (var payment in payments)
			{
				// Amounts use the 0.00 custom format, so 12.5 prints as 12.50 with no currency
				// symbol.
				AddPrintedLine(
					EncloseTableRow(
						"<tr>"
						, string.Format("	<td width='45' style='text-align:left;padding-left: 4px;'>{0}</td>", payment.CheckNumber)
						, string.Format("	<td width='165' style='text-align:left;'>{0}</td>", payment.UserName)
						, string.Format("	<td width='55' style='text-align:right;'>{0:0.00}</td>", payment.TotalChargeAmount)
						, "</tr>"
						)
					);
			}
		}

		private void PrintAlternatePayments(List<AlternatePayment> payments)
		{
			AddPrintedLine(EncloseTableRow(paymentsHeaderRow));
			// Banners depend only on adjacent names: names A, A, B, A in list order produce three
			// banners, so the grouping relies on the sort order.
			string lastPayment = string.Empty;
			foreach (AlternatePayment payment in payments)
			{
				string lastPaymentName = string.Empty;
				if (lastPayment != payment.PaymentName)
				{
					if (lastPayment != string.Empty)
					{
						// A blank spacer row separates a new group from the one before it; the
						// first group gets no spacer.
						lastPaymentName = HTMLColspanRow(3, "", "");
					}

					lastPaymentName += HTMLColspanRow(3, payment.PaymentName, "border: 1px solid #000;padding: 2px;margin-top: 2px;font-weight: strong;");
					lastPayment = payment.PaymentName;
				}
				// Any banner rows go into the same printed line as the payment row they precede.
				AddPrintedLine(
					EncloseTableRow(lastPaymentName,
						"<tr>"
						, string.Format("	<td width='45' style='text-align:left;padding-left: 4px;'>{0}</td>", payment.CheckNumber)
						, string.Format("	<td width='165' style='text-align:center;'>{0}</td>", payment.UserName)
						, string.Format("	<td width='55' style='text-align:right;'>{0:0.00}</td>", payment.TotalChargeAmount)
						, "</tr>"
						)
					);
			}
		}

		private void PrintCardPayments(List<CardPayment> payments, string header, bool separateByCardType = true)
		{
			AddPrintedLine(EncloseTableRow(cardPaymentsHeaderRow));
			string lastCard = string.Empty;
			foreach (var payment in payments)
			{
				string lastCardType = string.Empty;
				// When separateByCardType is false, no banners are made and lastCard never
				// changes.
				if (separateByCardType && lastCard != payment.CardType)
				{
					if (lastCard != string.Empty)
					{
						lastCardType = HTMLColspanRow(5, "", "");
					}

					lastCardType += HTMLColspanRow(5, payment.CardType, "border: 1px solid #000;padding: 2px;margin-top: 2px;font-weight: strong;");
					lastCard = payment.CardType;
				}
				AddPrintedLine(
					EncloseTableRow(lastCardType,
						"<tr>"
						, string.Format("	<td width='42' style='text-align:left;padding-left: 4px;'>{0}</td>", payment.CheckNumber)
						, string.Format("	<td width='80' style='text-align:right;'>{0} {1}</td>", payment.CardNumber, payment.GuestName)
						, string.Format("	<td width='49' style='text-align:right;'>{0:0.00}</td>", payment.PaymentAmount)
						, string.Format("	<td width='42' style='text-align:right;'>{0:0.00}</td>", payment.TipAmount)
						, string.Format("	<td width='52' style='text-align:right;'>{0:0.00}</td>", payment.TotalChargeAmount)
						, "</tr>"
						)
					);
			}
		}
	}
}
