/*
 * Plain data holder for one payment on a check: amount, tip, sequence number, authorization and
 * transaction state, type, user and time applied.
 */
using System;
using Xml=System.Xml;
using System.Xml.XPath;
using System.Xml.Schema;
using System.Xml.Serialization;
using Renrotec.Common;
using Renrotec.Reports.Classes;
using Renrotec.Reports.Classes.Check;

namespace Renrotec.Reports.Classes.Check
{
	[Serializable]
	public class CheckPaymentDetailData
	{
		/// <summary>
		/// No XML attributes are set here, so XmlSerializer names each element after its field.
		/// </summary>
		public decimal PaymentAmount;
		public string PaymentAuthorizationStatus;
		public int PaymentSequenceNumber;
		public decimal PaymentTipAmount;
		public string PaymentTransactionState;
		public string PaymentTransactionType;
		public string PaymentType;
		public string PaymentUser;
		public string PaymentUserKeyCode;
		public DateTime TimePaymentApplied;
	}
}
