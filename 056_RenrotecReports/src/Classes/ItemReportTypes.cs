/*
 * Holds a report-kind enumeration nested inside an internal class, plus a serializable paid-out
 * record. The record's properties are written by XmlSerializer as elements in the fixed sequence
 * set by their Order values.
 */
using System;

namespace Renrotec.Reports.Classes
{
    class ItemReportTypes
    {
        public enum ItemReportType
        {
            Sales,
            GiftCardsIssued,
            Paidouts,
            Dontations,
            Deposits
        }
    }

    [Serializable]
    public class PaidOutRecord
    {
        /// <summary>
        /// Once any member sets Order, XmlSerializer requires it on every element member, so a new
        /// property needs an Order of its own.
        /// </summary>
        [System.Xml.Serialization.XmlElement("BusinessDate", Order = 1)]
        public DateTime BusinessDate { get; set; }

        [System.Xml.Serialization.XmlElement(Order = 2)]
        public int PaymentNumber { get; set; }

        [System.Xml.Serialization.XmlElement(Order = 3)]
        public string UserName { get; set; }

        [System.Xml.Serialization.XmlElement(Order = 4)]
        public decimal Amount { get; set; }

        [System.Xml.Serialization.XmlElement(Order = 5)]
        public PaidOutType PaidType { get; set; }

        [System.Xml.Serialization.XmlElement(Order = 6)]
        public string Notes { get; set; }
    }    
}
