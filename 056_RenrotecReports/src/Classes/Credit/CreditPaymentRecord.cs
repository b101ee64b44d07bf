/*
 * One credit payment line that is also a reportable in its own right, set to the ArrayOfItem
 * transform template. It serializes in Order 1–11, with the business date written as a yyyy-MM-dd
 * string.
 */
using System;
using System.Xml.Serialization;

namespace Renrotec.Reports.Classes.Credit
{
    [Serializable]
    public class CreditPaymentRecord : ReportableBase<CreditPaymentRecord>
    {
        public CreditPaymentRecord()
        {
            // The parameterless constructor sets the template; the dated constructor chains here
            // so both use it.
            TransformTemplate = XSLTemplate.ArrayOfItem;
        }

        public CreditPaymentRecord(System.DateTime businessdate) : this()
        {
            BusinessDate = businessdate;
        }


        /// <summary>
        /// The DateTime is kept out of XML; the string property below stands in for it.
        /// </summary>
        [XmlIgnore] public DateTime BusinessDate;
        /// <summary>
        /// The empty setter keeps the property serializable. Values read back from XML are
        /// discarded, so BusinessDate is not restored.
        /// </summary>
        [XmlElement("BusinessDate", Order = 1)] public string BusinessDateString { get { return BusinessDate.ToString("yyyy-MM-dd"); } set { } }
        [XmlElement(Order = 2)] public int CheckNumber;
        [XmlElement(Order = 3)] public string TransType;
        [XmlElement(Order = 4)] public string PaymentName;
        [XmlElement(Order = 5)] public decimal PaymentAmount;
        [XmlElement(Order = 6)] public decimal TipAmount;
        [XmlElement(Order = 7)] public decimal TotalChargeAmount;
        [XmlElement(Order = 8)] public string GuestName;
        [XmlElement(Order = 9)] public string GuestCardInfo;
        [XmlElement(Order = 10)] public string ApprovalCode;
        [XmlElement(Order = 11)] public string ReferencCode;
    }
}
