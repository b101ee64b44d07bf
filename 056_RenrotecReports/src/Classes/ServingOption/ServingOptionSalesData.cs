/*
 * Serving-option sales report container: a list of per-option rows that ReportableBase exports by
 * serializing this type. Each row keeps BusinessDate out of the XML and exposes it as a yyyy-MM-dd
 * string element placed first, followed by category, name, count and refund count.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Xml.Serialization;

namespace Renrotec.Reports.Classes.ServingOption
{
    [Serializable]
    public class ServingOptionSalesData : ReportableBase<ServingOptionSalesData>
    {
        [XmlArray]
        public List<ServingOptionSalesRecord> ServingOptionSales = new List<ServingOptionSalesRecord>();
    }

    [Serializable]
    public class ServingOptionSalesRecord
    {
        [XmlIgnore]
        public DateTime BusinessDate;

        [XmlElement("BusinessDate", Order = 1)]
        public string BusinessDateString
        {
            get
            {
                // Emits only the date part, so times of day never reach the export.
                return BusinessDate.ToString("yyyy-MM-dd");
            }
            // Values read during deserialization are discarded, leaving BusinessDate at its
            // default.
            set
            {
                //nothing to do here..we need the setter because the object is serializable
            }
        }

        [XmlElement(Order = 2)]
        public string ServingOptionCategory;

        [XmlElement(Order = 3)]
        public string Name;

        [XmlElement(Order = 4)]
        public decimal Count;

        [XmlElement(Order = 5)]
        public decimal RefundCount;

        public ServingOptionSalesRecord() { }

        public ServingOptionSalesRecord(DateTime businessdate)
        {
            BusinessDate = businessdate;
        }
    }
}
