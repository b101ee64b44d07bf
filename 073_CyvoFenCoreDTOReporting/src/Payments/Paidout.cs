/*
 * Holds one paid-out entry: the user who made it, when, the reason, the amount and a memo.
 */
using System;
using CyvoFen.Core.DTO.Reporting.User;

namespace CyvoFen.Core.DTO.Reporting.Payments
{
	public class Paidout : IPaidout
	{
		public string UserName { get; set; }

		public string UserKeyCode { get; set; }

		public Guid UserId { get; set; }

		/// <summary>
		/// Nullable, so an entry may have no time stamp at all.
		/// </summary>
		public DateTimeOffset? DateTimeStamp { get; set; }

		public string Reason { get; set; }

		public decimal PaymentAmount { get; set; }

		public string Memo { get; set; }
	}
}
