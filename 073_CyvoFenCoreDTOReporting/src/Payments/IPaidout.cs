/*
 * Internal contract for a paid-out record tied to a user, with a nullable timestamp, a reason, an
 * amount and a memo.
 */
namespace CyvoFen.Core.DTO.Reporting.Payments
{
	using System;
	using CyvoFen.Core.DTO.Reporting.User;

	internal interface IPaidout : IUserInfo
	{
		DateTimeOffset? DateTimeStamp { get; set; }
		string Reason { get; set; }
		decimal PaymentAmount { get; set; }
		string Memo { get; set; }
	}
}
