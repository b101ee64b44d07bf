/*
 * Public contract for one payment tied to a user, placed by business date, check number, area and
 * location, with a transaction type, payment, tip and total charge amounts, and the time it was
 * applied.
 */
namespace CyvoFen.Core.DTO.Reporting.Payments
{
	using System;
	using CyvoFen.Core.DTO.Reporting.User;

	public interface IPayment : IUserInfo
	{
		DateTime BusinessDate { get; set; }
		
		int CheckNumber { get; set; }
		
		string Area { get; set; }
		
		string Location { get; set; }
		
		string TransType { get; set; }

		decimal PaymentAmount { get; set; }

		decimal TipAmount { get; set; }
		
		decimal TotalChargeAmount { get; set; }
		
		DateTime TimeApplied { get; set; }
	}
}
