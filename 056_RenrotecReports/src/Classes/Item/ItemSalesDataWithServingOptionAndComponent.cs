/*
 * Report container for item sales rows that add component columns on top of the serving-option
 * record. The constructor sets only BusinessDate. ComponentPrice stays out of XML. Name, count and
 * refund count are written as elements ordered from 101 upward.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Renrotec.Reports.Classes.Item
{
    [Serializable()]
    public class ItemSalesDataWithServingOptionAndComponent : ReportableBase<ItemSalesDataWithServingOptionAndComponent>
    {
        [XmlArray()]
        public List<ItemSalesRecordWithServingOptionAndComponent> ItemSales = new List<ItemSalesRecordWithServingOptionAndComponent>();
    }

    [Serializable()]
    public class ItemSalesRecordWithServingOptionAndComponent : ItemSalesRecordWithServingOption
    {
        public ItemSalesRecordWithServingOptionAndComponent()
        {
        }

        public ItemSalesRecordWithServingOptionAndComponent(DateTime businessdate)
        {
            BusinessDate = businessdate;
        }

        [XmlElement(Order = 101)]
        public string ComponentName { get; set; }

        /// <summary>
        /// Kept in memory only and never written to XML, matching OptionPrice in the base class.
        /// </summary>
        [XmlIgnore]
        public decimal ComponentPrice { get; set; }

        [XmlElement(Order = 102)]
        public decimal ComponentCount { get; set; }

        [XmlElement(Order = 103)]
        public decimal ComponentRefundCount { get; set; }
    }
}
