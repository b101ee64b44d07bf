/*
 * Holds one user's labor record for a business date: regular, overtime and double-time hours and
 * pay, whether the user is still on the clock, credit card, gift card and declared tips, net
 * sales, labor percentage and productivity, and paid and unpaid break hours. The many interfaces
 * it implements each expose a slice of these same properties, so one instance can be handed to
 * code that needs only hours, pay, tips or labor stats.
 */
using CyvoFen.Core.DTO.Reporting.User;
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Core.DTO.Reporting.Labor
{
	[Serializable]
	[DataContract]
	public class JobRecord: IUserInfo, IHoursRecord, IStillOnClock, IPayRecord, IBusinessDate, ISalesAndTip, IDeclaredTip, ILaborStats
	{
		[DataMember]
		public string UserName { get; set; }

		[DataMember]
		public string UserKeyCode { get; set; }

		[DataMember]
		public Guid UserId { get; set; }

		/// <summary>
		/// Hours are double while every money field is decimal; fractional hours may carry binary
		/// rounding, but pay keeps exact cents.
		/// </summary>
		[DataMember]
		public double RegularHours { get; set; }

		[DataMember]
		public double OvertimeHours { get; set; }

		[DataMember]
		public double DoubletimeHours { get; set; }

		/// <summary>
		/// TotalHours is stored, not computed from the three hour buckets, and TotalPay likewise is
		/// not summed here.
		/// </summary>
		[DataMember]
		public double TotalHours { get; set; }

		[DataMember]
		public bool StillOnClock { get; set; }

		[DataMember]
		public decimal RegularPay { get; set; }

		[DataMember]
		public decimal OvertimePay { get; set; }

		[DataMember]
		public decimal DoubleTimePay { get; set; }

		[DataMember]
		public decimal TotalPay { get; set; }

		[DataMember]
		public string BusinessDate { get; set; }

		[DataMember]
		public DateTime BusinessDateTime { get; set; }

		/// <summary>
		/// Tip amounts are split by source so each can be reported separately.
		/// </summary>
		[DataMember]
		public decimal CreditCardTips { get; set; }

		[DataMember]
		public decimal GiftCardTips { get; set; }

		/// <summary>
		/// With [DataMember], DataContractSerializer writes DeclaredTips like the other tip fields.
		/// Binary serialization also includes it.
		/// </summary>
		[DataMember]
		public decimal DeclaredTips { get; set; }

		[DataMember]
		public decimal NetSales { get; set; }

		[DataMember]
		public decimal LaborPercentage { get; set; }

		[DataMember]
		public decimal LaborProductivity { get; set; }

		/// <summary>
		/// Both break-hour properties lack [DataMember]: they are not written by
		/// DataContractSerializer and arrive as 0.
		/// </summary>
		public double PaidBreakHours { get; set; }

		public double UnPaidBreakHours { get; set; }
	}
}
