using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Renrotec.Reports.Classes.Item;

namespace Renrotec.Reports.Classes.Check
{
    /// <summary>
    /// One check in the check listing. The XML elements are ordered 1 to 16; the payment kinds
    /// without a column are kept for CheckVsMedia only.
    /// </summary>
    [Serializable]
    public class CheckListingRecord
    {
        public CheckListingRecord()
        {
        }

        public CheckListingRecord(DateTime businessdate)
        {
            BusinessDate = businessdate;
        }

        [XmlIgnore] public DateTime BusinessDate;
        [XmlElement("BusinessDate", Order = 1)] public string BusinessDateString { get { return BusinessDate.ToString("yyyy-MM-dd"); } set { } }
        [XmlElement(Order = 2)] public int CheckNumber;
        [XmlElement(Order = 3)] public string Area;
        [XmlElement(Order = 4)] public string Location;
        [XmlElement(Order = 5)] public string SessionOwners;
        [XmlElement(Order = 6)] public decimal ItemSales;
        [XmlElement(Order = 7)] public decimal AppliedAdjustments;
        [XmlElement(Order = 8)] public decimal Gratuities;
        [XmlElement(Order = 9)] public decimal MediaCollected;
        [XmlElement(Order = 10)] public decimal CashPayments;
        [XmlElement(Order = 11)] public decimal CreditPayments;
        [XmlElement(Order = 12)] public decimal CreditTips;
        [XmlElement(Order = 13)] public decimal TaxCollected;
        [XmlElement(Order = 14)] public decimal TaxForgiven;
        [XmlElement(Order = 15)] public decimal CheckVsMedia;

        /// <summary>
        /// Written only when ItemsSpecified is set.
        /// </summary>
        [XmlArray(Order = 16)] public List<ItemListingRecord> Items = new List<ItemListingRecord>();
        [XmlIgnore] public bool ItemsSpecified;

        [XmlIgnore] public decimal GiftCardPayments;
        [XmlIgnore] public decimal GiftCardTips;
        [XmlIgnore] public decimal DepositsApplied;
        [XmlIgnore] public decimal AlternatePayments;
        [XmlIgnore] public decimal AlternateTips;
    }
}
