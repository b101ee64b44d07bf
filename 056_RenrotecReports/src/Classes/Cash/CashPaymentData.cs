/*
 * Cash payment report data: CashPaymentData wraps a serialized array of CashPaymentRecord rows,
 * each one payment on a check with its amounts, user and time applied, written in a fixed XML
 * element order.
 */
using System;
using Xml=System.Xml;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;
using Renrotec.Reports.Classes;

namespace Renrotec.Reports.Classes.Cash
{
	[Serializable]
	public class CashPaymentData : ReportableBase<CashPaymentData>
	{
		[XmlArray]
		public List<CashPaymentRecord> CashPaymentDataRecords = new List<CashPaymentRecord>();
	}

	[Serializable]
	public class CashPaymentRecord
	{
		[XmlIgnore]
		public DateTime BusinessDate;
		[XmlElement("BusinessDate", Order=1)]
		public string BusinessDateString { 
			// String.Format with this custom pattern gives the same year-month-day text as the
			// DateTime.ToString calls in the other records; the setter is empty, so read-back XML
			// leaves BusinessDate at its default.
			get { return String.Format("{0:yyyy-MM-dd}", this.BusinessDate);  }
			set {}
		}
		[XmlElement(Order=2)]
		public string Area;
		[XmlElement(Order=3)]
		public string Location;
		[XmlElement(Order=4)]
		public int CheckNumber = 0;
		[XmlElement(Order=5)]
		public string TransType;
		[XmlElement(Order=6)]
		public decimal PaymentAmount = 0;
		[XmlElement(Order=7)]
		public decimal TipAmount = 0;
		[XmlElement(Order=8)]
		public decimal TotalChargeAmount = 0;
		[XmlElement(Order=9)]
		public string UserName;
		[XmlElement(Order=10)]
		public string UserKeyCode;
		[XmlElement(Order=11)]
		[XmlIgnore]
		public DateTime TimeApplied;
		/// <summary>
		/// Carries TimeApplied into the XML as date-only text at position 12.
		/// </summary>
		[XmlElement("TimeApplied", Order=12)]
		public string TimeAppliedString { 
			get { return String.Format("{0:yyyy-MM-dd}", this.TimeApplied);  }
			set {}
		}

		/// <summary>
		/// Default constructor for the class.
		/// </summary>
		public CashPaymentRecord()
		{
		}

		public CashPaymentRecord(DateTime businessdate) : this()
		{
			BusinessDate = businessdate;
		}

	}
}
