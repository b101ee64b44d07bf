/*
 * Cash handling report data: CashData holds a serialized array of CashHandlingRecord rows, each
 * giving the cash payments applied for one business date, area and user.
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
	public class CashData : ReportableBase<CashData>
	{
		[XmlArray]
		public List<CashHandlingRecord> CashHandlingData = new List<CashHandlingRecord>();
	}


	[Serializable]
	public class CashHandlingRecord
	{
		[XmlIgnore]
		public DateTime BusinessDate;
		/// <summary>
		/// BusinessDate reaches the XML only as this year-month-day text, and the empty setter
		/// means it is not restored when XML is read back.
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
		public decimal CashPaymentsApplied = 0;

		/// <summary>
		/// Default constructor for the class.
		/// </summary>
		public CashHandlingRecord()
		{
		}

		public CashHandlingRecord(DateTime businessdate) : this()
		{
			BusinessDate = businessdate;
		}

	}
}
