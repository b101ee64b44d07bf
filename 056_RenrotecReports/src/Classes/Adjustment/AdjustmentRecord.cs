/*
 * One row of adjustment search results: business date, area, user, adjustment type and reason, and
 * the adjusted and refunded totals, in a fixed XML element order.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Renrotec.Reports.Classes.Adjustment
{
	/// <summary>
	/// Used in the search results display.
	/// </summary>
	[Serializable]
	public class AdjustmentRecord
	{
		[XmlIgnore]
		public DateTime BusinessDate;
		/// <summary>
		/// XmlSerializer skips the DateTime and writes this year-month-day string instead, with no
		/// time of day; the empty setter means reading XML back leaves BusinessDate at its default.
		/// </summary>
		[XmlElement("BusinessDate", Order=1)]
		public string BusinessDateString { 
            get { return BusinessDate.ToString("yyyy-MM-dd"); }
			set {}
		}
		[XmlElement(Order=2)]
		public string Area;
		[XmlElement(Order=3)]
		public string UserName;
		[XmlElement(Order=4)]
		public string AdjustmentType;
		[XmlElement(Order=5)]
		public string AdjustmentReason;
		[XmlElement(Order=6)]
		public decimal AdjustmentsApplied = 0;
		[XmlElement(Order=7)]
		public decimal RefundApplied = 0;

		/// <summary>
		/// Default constructor for the class.
		/// </summary>
		public AdjustmentRecord()
		{
		}

		public AdjustmentRecord(DateTime businessdate) : this()
		{
			BusinessDate = businessdate;
		}
	}
}
