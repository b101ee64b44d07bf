using System;
using Xml=System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Renrotec.Reports.Classes;

namespace Renrotec.Reports.Classes.Adjustment
{
	/// <summary>
	/// The record is its own ReportableBase, so a single adjustment line can be handled as a whole
	/// report.
	/// </summary>
	[Serializable]
	public class AdjustmentDetailRecord : ReportableBase<AdjustmentDetailRecord>
	{
		[XmlIgnore]
		public DateTime BusinessDate;
		[XmlElement("BusinessDate", Order=1)]
		public string BusinessDateString { 
			get { return BusinessDate.ToString("yyyy-MM-dd");  }
			set {}
		}
		[XmlElement(Order=2)]
		public int CheckNumber = 0;
		[XmlElement(Order=3)]
		public string ItemName;
		/// <summary>
		/// Decimal quantities allow fractional counts.
		/// </summary>
		[XmlElement(Order=4)]
		public decimal ItemQuantity = 0;
		/// <summary>
		/// Refund quantity and refund amount are kept apart from the item quantity and adjustment
		/// amount.
		/// </summary>
		[XmlElement(Order=5)]
		public decimal RefundQuantity = 0;
		[XmlElement(Order=6)]
		public decimal ItemPrice = 0;
		[XmlElement(Order=7)]
		public string AdjustmentType;
		[XmlElement(Order=8)]
		public string AdjustmentReason;
		[XmlElement(Order=9)]
		public decimal AdjustmentAmount = 0;
		[XmlElement(Order=10)]
		public decimal RefundAmount = 0;
		[XmlElement(Order=11)]
		public string UserName;
		[XmlElement(Order=12)]
		public string UserKeyCode;

		/// <summary>
		/// Default constructor for the class.
		/// </summary>
		public AdjustmentDetailRecord()
		{
			// The default constructor sets TransformTemplate; it is also the one
			// XmlSerializer uses, and the dated overload chains to it.
			TransformTemplate = XSLTemplate.ArrayOfItem;
		}

		/// <summary>
		/// This overload chains to this(), so TransformTemplate is also set when a record
		/// is built with a date.
		/// </summary>
		public AdjustmentDetailRecord(DateTime businessdate) : this()
		{
			BusinessDate = businessdate;
		}

	}
}
