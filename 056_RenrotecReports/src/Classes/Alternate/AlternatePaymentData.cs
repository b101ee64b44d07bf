/*
 * Report data for alternate payments: AlternatePaymentData wraps a serialized array of
 * AlternatePaymentRecord rows, each one payment on a check with its amounts, user and time
 * applied. Both DateTime fields are ignored by XmlSerializer and emitted through string properties
 * at positions 1 and 12.
 */
using System;
using Xml=System.Xml;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;
using Renrotec.Reports.Classes;

namespace Renrotec.Reports.Classes.Alternate
{
	[Serializable]
	public class AlternatePaymentData : ReportableBase<AlternatePaymentData>
	{
		[XmlArray]
		public List<AlternatePaymentRecord> AlternatePaymentDataRecords = new List<AlternatePaymentRecord>();
	}

	[Serializable]
	public class AlternatePaymentRecord 
	{
		[XmlIgnore]
		public DateTime BusinessDate;
		/// <summary>
		/// Emits BusinessDate as year-month-day text; the setter does nothing, so deserialized
		/// records keep the default date.
		/// </summary>
		[XmlElement("BusinessDate", Order=1)]
		public string BusinessDateString { 
			get { return BusinessDate.ToString("yyyy-MM-dd");  }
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
		public string PaymentName;
		[XmlElement(Order=7)]
		public decimal PaymentAmount = 0;
		[XmlElement(Order=8)]
		public decimal TipAmount = 0;
		[XmlElement(Order=9)]
		public decimal TotalChargeAmount = 0;
		[XmlElement(Order=10)]
		public string UserName;
		[XmlElement(Order=11)]
		public string UserKeyCode;
		[XmlIgnore]
		public DateTime TimeApplied;
		/// <summary>
		/// TimeApplied is written in the same date-only form, so its time of day does not appear in
		/// the XML.
		/// </summary>
		[XmlElement("TimeApplied", Order=12)]
		public string TimeAppliedString { 
			get { return TimeApplied.ToString("yyyy-MM-dd");  }
			set {}
		}

		/// <summary>
		/// Default constructor for the class.
		/// </summary>
		public AlternatePaymentRecord()
		{
		}

		public AlternatePaymentRecord(DateTime businessdate) : this()
		{
			BusinessDate = businessdate;
		}

	}
}
