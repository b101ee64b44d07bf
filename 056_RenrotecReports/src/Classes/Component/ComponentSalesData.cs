/*
 * Report containers for component sales rows, plus a record subclass that adds serving-option
 * columns. Each record writes BusinessDate as a yyyy-MM-dd string element and keeps the DateTime
 * out of XML. XmlElement Order fixes the element sequence. The option fields use 101–103, so they
 * come after the base fields at 1–5. Price, OptionPrice and the display orders are XmlIgnore, so
 * they exist in memory only.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Renrotec.Reports.Classes.Component
{
    [Serializable()]
    public class ComponentSalesData : ReportableBase<ComponentSalesData>
    {
        [XmlArray()]
        public List<ComponentSalesRecord> ComponentSales = new List<ComponentSalesRecord>();
    }

    [Serializable()]
    public class ComponentSalesDataWithServingOption : ReportableBase<ComponentSalesDataWithServingOption>
    {
        [XmlArray()]
        public List<ComponentSalesRecordWithServingOption> ComponentSales = new List<ComponentSalesRecordWithServingOption>();
    }

    [Serializable()]
    public class ComponentSalesRecord : IComponentSalesRecord
    {
        public ComponentSalesRecord()
        {
        }

        public ComponentSalesRecord(DateTime businessdate)
        {
            BusinessDate = businessdate;
        }

        [XmlElement("BusinessDate", Order = 1)]
        public string BusinessDateString
        {
            // Example: a BusinessDate at 10:30 on any day serializes as that day's yyyy-MM-dd,
            // with the time dropped.
            get { return BusinessDate.ToString("yyyy-MM-dd"); }
            // XmlSerializer only writes public properties that have both a getter and a setter, so
            // this empty setter lets the string appear in output. On deserialization the value is
            // thrown away, and BusinessDate stays at its default.
            set { }
        }

        [XmlIgnore]
        public DateTime BusinessDate { get; set; }

        [XmlElement(Order = 2)]
        public string ComponentCategory { get; set; }

        [XmlElement(Order = 3)]
        public string Name { get; set; }

        /// <summary>
        /// Price is not written to XML for component sales, unlike ItemSalesRecord, which
        /// serializes its Price.
        /// </summary>
        [XmlIgnore]
        public decimal Price { get; set; }

        [XmlElement(Order = 4)]
        public decimal Count { get; set; }

        [XmlElement(Order = 5)]
        public decimal RefundCount { get; set; }

        /// <summary>
        /// Display orders stay on the object for code to use but never appear in serialized output.
        /// </summary>
        [XmlIgnore]
        public int ItemDisplayOrder { get; set; }

        [XmlIgnore]
        public int MenuItemCategoryDisplayOrder { get; set; }
    }

    public class ComponentSalesRecordWithServingOption : ComponentSalesRecord
    {
        public ComponentSalesRecordWithServingOption()
        {
        }

        public ComponentSalesRecordWithServingOption(DateTime businessdate)
        {
            BusinessDate = businessdate;
        }

        /// <summary>
        /// Order 101 places the option elements after every base element, whose orders run from 1
        /// to 5.
        /// </summary>
        [XmlElement(Order = 101)]
        public string OptionName { get; set; }

        [XmlIgnore]
        public decimal OptionPrice { get; set; }

        [XmlElement(Order = 102)]
        public decimal OptionCount { get; set; }

        [XmlElement(Order = 103)]
        public decimal OptionRefundCount { get; set; }
    }
}
